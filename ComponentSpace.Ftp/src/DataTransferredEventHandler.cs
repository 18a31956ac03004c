namespace ComponentSpace.Ftp
{

/// <summary>
/// The ComponentSpace.Ftp.DataTransferredEventHandler delegate represents
/// the method that handles the ComponentSpace.Ftp.FtpClient.DataTransferred event.
/// </summary>
public delegate void DataTransferredEventHandler(object sender, DataTransferredEventArgs e);
} // namespace ComponentSpace.Ftp
