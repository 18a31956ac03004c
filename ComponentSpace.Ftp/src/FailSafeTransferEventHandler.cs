namespace ComponentSpace.Ftp
{

/// <summary>
/// The ComponentSpace.Ftp.FailSafeTransferEventHandler delegate represents
/// the method that handles the ComponentSpace.Ftp.FailSafeTransferEvent event.
/// </summary>
public delegate void FailSafeTransferEventHandler(object sender, FailSafeTransferEventArgs e);
} // namespace ComponentSpace.Ftp
