namespace ComponentSpace.Ftp
{

/// <summary>
/// Nominates if a remote file or local file should be filtered out when downloading or uploading, respectively.
/// </summary>
public interface IFileFilter
{
  /// <summary>
  /// Called to determine if a remote file is to be downloaded.
  /// </summary>
  /// <returns>True if the file is to be downloaded. False to filter out the file.</returns>
  bool IsFileToBeDownloaded(DirectoryListItem directoryListItem);

  /// <summary>
  /// Called to determine if a local file is to be uploaded.
  /// </summary>
  /// <returns>True if the file is to be uploaded. False to filter out the file.</returns>
  bool IsFileToBeUploaded(string fileName);
}
} // namespace ComponentSpace.Ftp
