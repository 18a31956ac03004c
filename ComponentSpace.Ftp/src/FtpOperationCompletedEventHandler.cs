namespace ComponentSpace.Ftp
{

/// <summary>
/// The ComponentSpace.Ftp.FtpOperationCompletedEventHandler delegate represents the method that handles 
/// the ComponentSpace.Ftp.FtpOperationCompleted event.
/// </summary>
public delegate void FtpOperationCompletedEventHandler(object sender, FtpOperationCompletedEventArgs e);
} // namespace ComponentSpace.Ftp
