namespace ComponentSpace.Ftp
{

/// <summary>
/// The ComponentSpace.Ftp.ListLineAvailableEventHandler delegate represents the method that handles
/// the ComponentSpace.Ftp.FtpClient.ListLineAvailable event.
/// </summary>
public delegate void ListLineAvailableEventHandler(object sender, ListLineAvailableEventArgs e);
} // namespace ComponentSpace.Ftp
