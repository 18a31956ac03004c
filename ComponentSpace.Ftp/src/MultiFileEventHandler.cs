namespace ComponentSpace.Ftp
{

/// <summary>
/// The ComponentSpace.Ftp.MultiFileEventHandler delegate represents the method that handles
/// the ComponentSpace.Ftp.MultiFileEvent event.
/// </summary>
public delegate void MultiFileEventHandler(object sender, MultiFileEventArgs e);
} // namespace ComponentSpace.Ftp
