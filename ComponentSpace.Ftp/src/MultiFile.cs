using System;
using System.IO;
using System.Text;

using System.ComponentModel;
using System.Runtime.Remoting.Messaging;
using System.Text.RegularExpressions;

using ComponentSpace.Ftp.Commands;

namespace ComponentSpace.Ftp
{
	/// <summary>
	///  Encapsulates the FTP multiple file service.
	/// </summary>
	public class MultiFile
	{
		/// <summary>
		/// These private delegates exist so that BeginInvoke/EndInvoke can run the matching method
		/// asynchronously. EndX casts AsyncDelegate back to the same delegate type, so the two must
		/// match.
		/// </summary>
		private delegate void RemoveCallback(string pathName);
		private delegate void DownloadCallback(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter);
		private delegate void UploadCallback(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter);
	
		private const string className = "MultiFile";
		private const char remoteDirectorySeparator = '/';

		private FtpClient ftpClient;

		/// <summary>
		/// Occurs when a remote file has been deleted.
		/// </summary>
		public event MultiFileEventHandler FileDeleted;

		/// <summary>
		/// Occurs when a remote directory has been removed.
		/// </summary>
		public event MultiFileEventHandler DirectoryRemoved;

		/// <summary>
		/// Occurs when the remove operation has completed.
		/// </summary>
		public event FtpOperationCompletedEventHandler RemoveCompleted;

		/// <summary>
		/// Occurs when a file has been downloaded.
		/// </summary>
		public event MultiFileEventHandler FileDownloaded;

		/// <summary>
		/// Occurs when the download operation has completed.
		/// </summary>
		public event FtpOperationCompletedEventHandler DownloadCompleted;

		/// <summary>
		/// Occurs when a file has been uploaded.
		/// </summary>
		public event MultiFileEventHandler FileUploaded;

		/// <summary>
		/// Occurs when the upload operation has completed.
		/// </summary>
		public event FtpOperationCompletedEventHandler UploadCompleted;

		/// <summary>
		/// Raises the FileDeleted event.
		/// </summary>
		/// <param name="remotePath">The remote path.</param>
		private void OnFileDeleted(string remotePath)
		{
			if (FileDeleted != null)
			{
				// When SynchronizingObject is set, the event is posted asynchronously to that
				// object's thread, such as a Windows Forms control, and the worker thread does not
				// wait for the handler to run.
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					// The event arguments are built here, before the post, so the handler receives
					// the path as it was at this moment.
					synchronizingObject.BeginInvoke(FileDeleted, new object[] {this, new MultiFileEventArgs(remotePath) });
				}
				else
				{
					FileDeleted(this, new MultiFileEventArgs(remotePath));
				}
			}
		}
		
		/// <summary>
		/// Raises the DirectoryRemoved event.
		/// </summary>
		/// <param name="remotePath">The remote path.</param>
		private void OnDirectoryRemoved(string remotePath)
		{
			if (DirectoryRemoved != null)
			{
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					synchronizingObject.BeginInvoke(DirectoryRemoved, new object[] {this, new MultiFileEventArgs(remotePath) });
				}
				else
				{
					DirectoryRemoved(this, new MultiFileEventArgs(remotePath));
				}
			}
		}
		
		/// <summary>
		/// Raises the RemoveCompleted event.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		private void OnRemoveCompleted(IAsyncResult asyncResult)
		{
			if (RemoveCompleted != null)
			{
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					synchronizingObject.BeginInvoke(RemoveCompleted, new object[] {this, new FtpOperationCompletedEventArgs(asyncResult) });
				}
				else
				{
					RemoveCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}

		/// <summary>
		/// Raises the FileDownloaded event.
		/// </summary>
		/// <param name="remotePath">The remote path.</param>
		private void OnFileDownloaded(string remotePath)
		{
			if (FileDownloaded != null)
			{
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					synchronizingObject.BeginInvoke(FileDownloaded, new object[] {this, new MultiFileEventArgs(remotePath) });
				}
				else
				{
					FileDownloaded(this, new MultiFileEventArgs(remotePath));
				}
			}
		}
		
		/// <summary>
		/// Raises the DownloadCompleted event.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		private void OnDownloadCompleted(IAsyncResult asyncResult)
		{
			if (DownloadCompleted != null)
			{
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					synchronizingObject.BeginInvoke(DownloadCompleted, new object[] {this, new FtpOperationCompletedEventArgs(asyncResult) });
				}
				else
				{
					DownloadCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}

		/// <summary>
		/// Raises the FileUploaded event.
		/// </summary>
		/// <param name="remotePath">The remote path.</param>
		private void OnFileUploaded(string remotePath)
		{
			if (FileUploaded != null)
			{
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					synchronizingObject.BeginInvoke(FileUploaded, new object[] {this, new MultiFileEventArgs(remotePath) });
				}
				else
				{
					FileUploaded(this, new MultiFileEventArgs(remotePath));
				}
			}
		}
		
		/// <summary>
		/// Raises the UploadCompleted event.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		private void OnUploadCompleted(IAsyncResult asyncResult)
		{
			if (UploadCompleted != null)
			{
				if (ftpClient.SynchronizingObject != null)
				{
					ISynchronizeInvoke synchronizingObject = ftpClient.SynchronizingObject;

					synchronizingObject.BeginInvoke(UploadCompleted, new object[] {this, new FtpOperationCompletedEventArgs(asyncResult) });
				}
				else
				{
					UploadCompleted(this, new FtpOperationCompletedEventArgs(asyncResult));
				}
			}
		}
							
		/// <summary>
		/// Called when the remove operation has completed asynchronously.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		private void RemoveAsyncCallback(IAsyncResult asyncResult)
		{
			// RemoveAsyncCallback code executes in the background thread.
			OnRemoveCompleted(asyncResult);
		}
		
		/// <summary>
		/// Called when the download operation has completed asynchronously.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		private void DownloadAsyncCallback(IAsyncResult asyncResult)
		{
			// DownloadAsyncCallback code executes in the background thread.
			OnDownloadCompleted(asyncResult);
		}
		
		/// <summary>
		/// Called when the upload operation has completed asynchronously.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		private void UploadAsyncCallback(IAsyncResult asyncResult)
		{
			// UploadAsyncCallback code executes in the background thread.
			OnUploadCompleted(asyncResult);
		}
		
		/// <summary>
		/// Create the full name by combining the path and name, if specified, using the given directory separator.
		/// </summary>
		/// <param name="pathName">The path name.</param>
		/// <param name="name">The name.</param>
		/// <param name="directorySeparator">The directory separator to use.</param>
		/// <returns>The combined name.</returns>
		private string CreateFullName(string pathName, string name, char directorySeparator)
		{
			StringBuilder stringBuilder = new StringBuilder();
						
			stringBuilder.Append(pathName);

			// A separator is added only when pathName does not already end with one. For example,
			// "a" + "b" gives "a/b", and "a/" + "b" also gives "a/b". An empty pathName throws
			// IndexOutOfRangeException.
			if (pathName[pathName.Length - 1] != directorySeparator)
			{
				stringBuilder.Append(directorySeparator);
			}
			
			stringBuilder.Append(name);

			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Indicates whether the full name lies beneath the given local directory.
		/// </summary>
		/// <param name="directoryName">The local directory name.</param>
		/// <param name="fullName">The full local name.</param>
		/// <returns>True if the full name lies beneath the directory.</returns>
		private static bool IsWithinDirectory(string directoryName, string fullName)
		{
			// Both paths are made absolute so that relative segments such as ".." are resolved
			// before the prefix comparison.
			string basePath = Path.GetFullPath(directoryName);

			// The trailing separator stops a sibling directory from matching by prefix. For
			// example, "C:\data" must not accept "C:\data2\x".
			if (basePath[basePath.Length - 1] != Path.DirectorySeparatorChar)
			{
				basePath += Path.DirectorySeparatorChar;
			}

			// The comparison ignores case because Windows file system paths are case-insensitive.
			return Path.GetFullPath(fullName).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}
		
		/// <summary>
		/// List the given remote directory.
		/// </summary>
		/// <param name="directoryName">The remote directory name.</param>
		/// <returns>The list of directory entries.</returns>
		private string[] ListRemoteDirectory(string directoryName)
		{
			// The listing changes the shared working directory. It is restored afterwards so later
			// relative commands are not affected. If List throws, the directory is not restored.
			string savedWorkingDirectory = ftpClient.RemoteDirectory.GetCurrent();
			ftpClient.RemoteDirectory.Change(directoryName);
			string[] directoryList = ftpClient.RemoteDirectory.List(null);
			ftpClient.RemoteDirectory.Change(savedWorkingDirectory);
			
			return directoryList;
		}
		
		/// <summary>
		/// Constructs an instance of the MultiFile class.
		/// </summary>
		/// <param name="ftpClient">The encapsulating FTP client.</param>
		internal MultiFile(FtpClient ftpClient)
		{
			this.ftpClient = ftpClient;
		}
				
		/// <summary>
		/// Recursively remove all the contents of the specified directory on the remote file system.
		/// </summary>
		/// <param name="pathName">The path name.</param>
		public void Remove(string pathName)
		{
			try
			{
				Ftp.TraceEntry(className, "Remove", new object[] {pathName});

				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Removing directory and contents " + pathName);
				}
				
				// The tree is deleted depth-first. Each child is removed before its parent,
				// because a directory must be empty before it can be removed.
				string[] directoryEntries = ListRemoteDirectory(pathName);
			
				DirectoryListItem[] directoryList = DirectoryListParser.ParseDirectoryList(directoryEntries);
			
				foreach (DirectoryListItem directoryListItem in directoryList)
				{
					string fullName = CreateFullName(pathName, directoryListItem.Name, remoteDirectorySeparator);
					
					switch (directoryListItem.ItemType)
					{
						// Every entry that is not a directory, including any other item types, is
						// deleted as a file.
						case DirectoryListItemType.Directory:
							// Remove the sub-directory and its contents recursively.
							Remove(fullName);
						
							// Notify the application that the directory has been removed.
							OnDirectoryRemoved(fullName);
							break;
							
						default:
							// Delete the file.
							ftpClient.RemoteFile.Delete(fullName);

							// Notify the application that the file has been deleted.
							OnFileDeleted(fullName);
							break;
					}
				}
			
				// Remove the now empty directory.
				ftpClient.RemoteDirectory.Remove(pathName);
			}
			catch (Exception ex)
			{
				Ftp.Trace(ex);
				// Using "throw ex" resets the stack trace to this frame, and each level of
				// recursion logs the exception again.
				throw ex;
			}
			finally
			{
				Ftp.TraceExit(className, "Remove");
			}
		}

		/// <summary>
		/// Recursively download the files from the given remote directory to the specified destination directory(ies).
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		public void Download(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter)
		{
			try
			{
				Ftp.TraceEntry(className, "Download", new object[] {sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter});

				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Downloading files from " + sourcePathName + " to " + destinationPathName);
					Ftp.Trace("Include subdirectories: " + includeSubDirectories.ToString());

					if (matchRegularExpression != null)
					{
						Ftp.Trace("Regular expression: " + matchRegularExpression.ToString());
					}
					
					if (fileFilter != null)
					{
						Ftp.Trace("File filter: " + fileFilter.GetType().FullName);
					}
				}

				// List the specified directory.
				string[] directoryEntries = ListRemoteDirectory(sourcePathName);

				DirectoryListItem[] directoryList = DirectoryListParser.ParseDirectoryList(directoryEntries);
							
				foreach (DirectoryListItem directoryListItem in directoryList)
				{
					string fromName = CreateFullName(sourcePathName, directoryListItem.Name, remoteDirectorySeparator);
					string toName = CreateFullName(destinationPathName, directoryListItem.Name, Path.DirectorySeparatorChar);

					// Entry names come from the server. Any name that would resolve outside the
					// destination, such as "..\x" or an absolute path, is skipped rather than
					// written.
					if (!IsWithinDirectory(destinationPathName, toName))
					{
						if (Ftp.TraceEnabled)
						{
							Ftp.Trace(directoryListItem.Name + " does not name an entry within " + destinationPathName);
						}

						continue;
					}

					switch (directoryListItem.ItemType)
					{
						// Download from sub-directories recursively.
						case DirectoryListItemType.Directory:
						
							// Create a local directory.
							if (includeSubDirectories)
							{
								if (!Directory.Exists(toName))
								{
									Directory.CreateDirectory(toName);
								}

								Download(fromName, toName, includeSubDirectories, matchRegularExpression, fileFilter);
							}

							break;
							
						default:
							// Match the regular expression?
							if (matchRegularExpression == null || matchRegularExpression.IsMatch(directoryListItem.Name))
							{
								// Match the file filter?
								if (fileFilter == null || fileFilter.IsFileToBeDownloaded(directoryListItem))
								{
									// Create a local directory.
									if (!Directory.Exists(destinationPathName))
									{
										Directory.CreateDirectory(destinationPathName);
									}

									// Download the file.
									ftpClient.RemoteFile.Download(fromName, toName);

									// Notify the application that the file has been downloaded.
									OnFileDownloaded(fromName);
								}
								else if (Ftp.TraceEnabled)
								{
									Ftp.Trace(directoryListItem.Name + " does not match file filter");
								}
							}
							else if (Ftp.TraceEnabled)
							{
								Ftp.Trace(directoryListItem.Name + " does not match regular expression");
							}
							break;
					}
				}
			}
			catch (Exception ex)
			{
				Ftp.Trace(ex);
				throw ex;
			}
			finally
			{
				Ftp.TraceExit(className, "Download");
			}
		}

		/// <summary>
		/// Recursively upload the files from the given directory to the specified remote directory(ies).
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		public void Upload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter)
		{
			try
			{
				Ftp.TraceEntry(className, "Upload", new object[] {sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter});

				if (Ftp.TraceEnabled)
				{
					Ftp.Trace("Uploading files from " + sourcePathName + " to " + destinationPathName);
					Ftp.Trace("Include subdirectories: " + includeSubDirectories.ToString());

					if (matchRegularExpression != null)
					{
						Ftp.Trace("Regular expression: " + matchRegularExpression.ToString());
					}
					
					if (fileFilter != null)
					{
						Ftp.Trace("File filter: " + fileFilter.GetType().FullName);
					}
				}

				// Attempt to create the remote directory if it doesn't already exist.
				try
				{
					// Make failing for any reason is swallowed. A real permission error will only
					// show up later, when the upload itself fails.
					ftpClient.RemoteDirectory.Make(destinationPathName);
				}
				catch
				{
					// Ignore any error in case the directory already exists.
				}

				// Upload the files in this directory.
				string[] files = Directory.GetFiles(sourcePathName);
				
				for (int index = 0; index < files.Length; index++)
				{
					string name = Path.GetFileName(files[index]);

					// Match the regular expression?
					if (matchRegularExpression == null || matchRegularExpression.IsMatch(name))
					{
						// Match the file filter?
						if (fileFilter == null || fileFilter.IsFileToBeUploaded(name))
						{
							string remotePath = CreateFullName(destinationPathName, name, remoteDirectorySeparator);
		
							ftpClient.RemoteFile.Upload(files[index], remotePath);

							// Notify the application that the file has been uploaded.
							OnFileUploaded(remotePath);
						}
						else if (Ftp.TraceEnabled)
						{
							Ftp.Trace(name + " does not match file filter");
						}
					}
					else if (Ftp.TraceEnabled)
					{
						Ftp.Trace(name + " does not match regular expression");
					}
				}

				// Upload in sub-directories recursively.
				if (includeSubDirectories)
				{
					// Recursively process directories.
					string[] directories = Directory.GetDirectories(sourcePathName);

					for (int index = 0; index < directories.Length; index++)
					{
						string remotePath = CreateFullName(destinationPathName, Path.GetFileName(directories[index]), remoteDirectorySeparator);
						 
						Upload(directories[index], remotePath, includeSubDirectories, matchRegularExpression, fileFilter);
					}
				}
			}
			catch (Exception ex)
			{
				Ftp.Trace(ex);
				throw ex;
			}
			finally
			{
				Ftp.TraceExit(className, "Upload");
			}
		}

		/// <summary>
		/// Commence remove asynchronously. Exceptions are handled in the RemoveCompleted event.
		/// </summary>
		/// <param name="pathName">The path name.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginRemove(string pathName)
		{
			return BeginRemove(pathName, null);
		}

		/// <summary>
		/// Commence remove asynchronously. Exceptions are handled in the RemoveCompleted event.
		/// </summary>
		/// <param name="pathName">The path name.</param>
		/// <param name="stateObject">State information for this request. Can be null.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginRemove(string pathName, object stateObject)
		{
			return BeginRemove(pathName, stateObject, new AsyncCallback(RemoveAsyncCallback));
		}

		/// <summary>
		/// Commence remove asynchronously.
		/// </summary>
		/// <param name="pathName">The path name.</param>
		/// <param name="stateObject">State information for this request. Can be null.</param>
		/// <param name="asyncCallback">The async callback.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginRemove(string pathName, object stateObject, AsyncCallback asyncCallback)
		{
			MultiFile.RemoveCallback removeCallback = new MultiFile.RemoveCallback(Remove);

			// BeginInvoke runs Remove on a thread-pool thread. The callback is passed before
			// stateObject, following the delegate BeginInvoke signature.
			return removeCallback.BeginInvoke(pathName, asyncCallback, stateObject);
		}

		/// <summary>
		/// End the remove operation.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void EndRemove(IAsyncResult asyncResult)
		{
			// This only works when asyncResult came from BeginRemove. The cast fails for any other
			// IAsyncResult. EndInvoke rethrows any exception from Remove.
			MultiFile.RemoveCallback removeCallback = (MultiFile.RemoveCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			removeCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Commence download asynchronously. Exceptions are handled in the DownloadCompleted event.
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter)
		{
			return BeginDownload(sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter, null);
		}

		/// <summary>
		/// Commence download asynchronously. Exceptions are handled in the DownloadCompleted event.
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		/// <param name="stateObject">State information for this request. Can be null.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter, object stateObject)
		{
			return BeginDownload(sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter, stateObject, new AsyncCallback(DownloadAsyncCallback));
		}

		/// <summary>
		/// Commence download asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		/// <param name="stateObject">State information for this request. Can be null.</param>
		/// <param name="asyncCallback">The async callback.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter, object stateObject, AsyncCallback asyncCallback)
		{
			MultiFile.DownloadCallback downloadCallback = new MultiFile.DownloadCallback(Download);

			// Download and Upload share the same MultiFile, so running them at the same time
			// interleaves commands on one FTP connection.
			return downloadCallback.BeginInvoke(sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter, asyncCallback, stateObject);
		}

		/// <summary>
		/// End the download operation.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void EndDownload(IAsyncResult asyncResult)
		{
			// asyncResult must come from BeginDownload, because the delegate type has to match for
			// the cast to succeed.
			MultiFile.DownloadCallback downloadCallback = (MultiFile.DownloadCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			downloadCallback.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Commence upload asynchronously. Exceptions are handled in the UploadCompleted event.
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter)
		{
			return BeginUpload(sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter, null);
		}

		/// <summary>
		/// Commence upload asynchronously. Exceptions are handled in the UploadCompleted event.
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		/// <param name="stateObject">State information for this request. Can be null.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter, object stateObject)
		{
			return BeginUpload(sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter, stateObject, new AsyncCallback(UploadAsyncCallback));
		}

		/// <summary>
		/// Commence upload asynchronously.
		/// </summary>
		/// <param name="sourcePathName">The source path name.</param>
		/// <param name="destinationPathName">The destination path name.</param>
		/// <param name="includeSubDirectories">Indicates whether to include sub-directories.</param>
		/// <param name="matchRegularExpression">Regular expression that the file name is required to match. Specify null is no match required.</param>
		/// <param name="fileFilter">File filter that the file is required to match. Specify null if no match required.</param>
		/// <param name="stateObject">State information for this request. Can be null.</param>
		/// <param name="asyncCallback">The async callback.</param>
		/// <returns>The async result.</returns>
		public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, bool includeSubDirectories, Regex matchRegularExpression, IFileFilter fileFilter, object stateObject, AsyncCallback asyncCallback)
		{
			MultiFile.UploadCallback uploadCallback = new MultiFile.UploadCallback(Upload);

			return uploadCallback.BeginInvoke(sourcePathName, destinationPathName, includeSubDirectories, matchRegularExpression, fileFilter, asyncCallback, stateObject);
		}

		/// <summary>
		/// End the upload operation.
		/// </summary>
		/// <param name="asyncResult">The async result.</param>
		public void EndUpload(IAsyncResult asyncResult)
		{
			// asyncResult must come from BeginUpload, because the delegate type has to match for
			// the cast to succeed.
			MultiFile.UploadCallback uploadCallback = (MultiFile.UploadCallback) ((AsyncResult) asyncResult).AsyncDelegate;

			uploadCallback.EndInvoke(asyncResult);
		}
	} // End of MultiFile class
}
