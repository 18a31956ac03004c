namespace ComponentSpace.Ftp
{

/// <summary>
/// The ComponentSpace.Ftp.CommandTracedEventHandler delegate represents the method that handles the
/// ComponentSpace.Ftp.FtpClient.CommandTraced event.
/// </summary>
public delegate void CommandTracedEventHandler(object sender, CommandTracedEventArgs e);
} // namespace ComponentSpace.Ftp
