namespace ComponentSpace.Ftp
{
    using System;
    using System.IO;
    using System.Runtime.Remoting.Messaging;
    using System.Text;
    using System.Text.RegularExpressions;
    using ComponentSpace.Ftp.Commands;

    /// <summary>
    /// Represents a file on a remote system.
    /// </summary>
    public class RemoteFile
    {
        private const string className = "RemoteFile";
        private const int receiveBufferSize = 32768;
        private const int fileBufferSize = 32768;
        private FtpClient ftpClient;
        private TransferMode transferMode;
        private bool useRemoteFileTime = false;

        private event FtpOperationCompletedEventHandler RenameOC;
        private event FtpOperationCompletedEventHandler DeleteOC;
        private event FtpOperationCompletedEventHandler AppendOC;
        private event FtpOperationCompletedEventHandler UploadOC;
        private event FtpOperationCompletedEventHandler RestartUploadOC;
        private event FtpOperationCompletedEventHandler DownloadOC;
        private event FtpOperationCompletedEventHandler RestartDownloadOC;
        private event FtpOperationCompletedEventHandler ListOC;
        private event FtpOperationCompletedEventHandler GetModificationTimeOC;

        private event DataTransferredEventHandler DataTransferredEH;

        /// <summary>
        /// Completion events are posted through SynchronizingObject when one is set. BeginInvoke
        /// returns without waiting, so the handler runs later on that object's thread. Without one,
        /// the handler runs on the thread pool thread that finished the operation.
        /// </summary>
        private void OnRenameCompleted(IAsyncResult asyncResult)
        {
            if (RenameOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    // The event args carry the IAsyncResult, so a handler can call EndRename to
                    // get any exception thrown by the operation.
                    ftpClient.SynchronizingObject.BeginInvoke(RenameOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult)});
                }
                else
                {
                    RenameOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnDeleteCompleted(IAsyncResult asyncResult)
        {
            if (DeleteOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(DeleteOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    DeleteOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnAppendCompleted(IAsyncResult asyncResult)
        {
            if (AppendOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(AppendOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    AppendOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnUploadCompleted(IAsyncResult asyncResult)
        {
            if (UploadOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(UploadOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    UploadOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnRestartUploadCompleted(IAsyncResult asyncResult)
        {
            if (RestartUploadOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(RestartUploadOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    RestartUploadOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnDownloadCompleted(IAsyncResult asyncResult)
        {
            if (DownloadOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(DownloadOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    DownloadOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnRestartDownloadCompleted(IAsyncResult asyncResult)
        {
            if (RestartDownloadOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(RestartDownloadOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    RestartDownloadOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnListCompleted(IAsyncResult asyncResult)
        {
            if (ListOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(ListOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    ListOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        private void OnGetModificationTimeCompleted(IAsyncResult asyncResult)
        {
            if (GetModificationTimeOC != null)
            {
                if (ftpClient.SynchronizingObject != null)
                {
                    ftpClient.SynchronizingObject.BeginInvoke(GetModificationTimeOC, new object[] { this, new FtpOperationCompletedEventArgs(asyncResult) });
                }
                else
                {
                    GetModificationTimeOC(this, new FtpOperationCompletedEventArgs(asyncResult));
                }
            }
        }

        /// <summary>
        /// This is the default AsyncCallback used by the Begin overloads without a callback
        /// parameter. Passing your own callback means RenameCompleted is not raised.
        /// </summary>
        private void RenameAsyncCallback(IAsyncResult asyncResult)
        {
            OnRenameCompleted(asyncResult);
        }

        private void DeleteAsyncCallback(IAsyncResult asyncResult)
        {
            OnDeleteCompleted(asyncResult);
        }

        private void AppendAsyncCallback(IAsyncResult asyncResult)
        {
            OnAppendCompleted(asyncResult);
        }

        private void UploadAsyncCallback(IAsyncResult asyncResult)
        {
            OnUploadCompleted(asyncResult);
        }

        private void RestartUploadAsyncCallback(IAsyncResult asyncResult)
        {
            OnRestartUploadCompleted(asyncResult);
        }

        private void DownloadAsyncCallback(IAsyncResult asyncResult)
        {
            OnDownloadCompleted(asyncResult);
        }

        private void RestartDownloadAsyncCallback(IAsyncResult asyncResult)
        {
            OnRestartDownloadCompleted(asyncResult);
        }

        private void ListAsyncCallback(IAsyncResult asyncResult)
        {
            OnListCompleted(asyncResult);
        }

        private void GetModificationTimeAsyncCallback(IAsyncResult asyncResult)
        {
            OnGetModificationTimeCompleted(asyncResult);
        }

        /// <summary>
        /// The type command is sent before every transfer, so a change to TransferMode takes effect
        /// on the next operation. Ascii maps to 'A' and Binary to 'I'. Any other value leaves
        /// TypeCode at the command's default.
        /// </summary>
        private void SetTransferMode()
        {
            TypeCommand command = new TypeCommand();

            switch (transferMode)
            {
                case TransferMode.Ascii:
                    command.TypeCode = 'A';
                    break;

                case TransferMode.Binary:
                    command.TypeCode = 'I';
                    break;
            }

            ftpClient.FtpCommandConnection.Send(command);

            FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

            // Only a completion reply is accepted. The transfer never starts if the server refuses
            // the type.
            if (!ftpCommandReply.IsPositiveCompletionReply())
            {
                string message = "Set transfer mode failed - " + ftpCommandReply.ToString();

                Ftp.Trace(message);

                throw new FtpException(message, ftpCommandReply);
            }
        }

        /// <summary>
        /// Each file stream is wrapped in a 32768-byte buffer. Open failures are rethrown as
        /// FtpException with the original exception inside.
        /// </summary>
        private Stream OpenFileStream(string fileName, bool readOnly, bool truncate = false)
        {
            try
            {
                if (readOnly)
                {
                    return new BufferedStream(System.IO.File.OpenRead(fileName), fileBufferSize);
                }
                else
                {
                    // File.OpenWrite creates the file if it is missing and does not truncate an
                    // existing file, which a restart needs; a whole download truncates it.
                    return new BufferedStream(truncate ? System.IO.File.Create(fileName) : System.IO.File.OpenWrite(fileName), fileBufferSize);
                }
            }
            catch (Exception exception)
            {
                string message = "Failed to open file " + fileName + " - " + exception.ToString();

                Ftp.Trace(message);

                throw new FtpException(message, exception);
            }
        }

        /// <summary>
        /// This is the core append routine shared by the synchronous and asynchronous entry points.
        /// The order is fixed: set the type, open the data connection, send the command, receive a
        /// preliminary reply, transfer the data, then receive the final reply. autoCloseStream
        /// states who owns sourceData.
        /// </summary>
        private void Append(Stream sourceData, string destinationPathName, bool autoCloseStream)
        {
            try
            {
                SetTransferMode();
                // The data connection is prepared before the command is sent, so the server can
                // connect or be connected to as soon as it replies with a preliminary reply.
                ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

                AppendCommand command = new AppendCommand();

                command.PathName = destinationPathName;

                ftpClient.FtpCommandConnection.Send(command);

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                // A preliminary reply, meaning the transfer is about to start, is required before
                // the data connection is used. Any other reply ends the operation with no data
                // sent.
                if (!ftpCommandReply.IsPositivePreliminaryReply())
                {
                    string message = "Failed to append - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // Any failure on the data connection is held here rather than thrown, so the
                // server's closing reply is still read from the command connection. Throwing at
                // once would leave that reply unread, and the next command would then receive it
                // as its own reply.
                Exception dataConnectionException = null;

                try
                {
                    ftpClient.FtpDataConnection.Accept();
                    ftpClient.FtpDataConnection.Send(sourceData);
                    ftpClient.FtpDataConnection.Disconnect();
                }
                catch (Exception exception)
                {
                    dataConnectionException = exception;
                }

                // Receive the received ok or 150 reply messages.
                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (ftpCommandReply.IsPositiveIntermediateReply())
                {
                    ftpCommandReply = ftpClient.FtpCommandConnection.Receive();
                }

                // A failing server reply takes precedence over a held data connection exception,
                // so the caller sees the server's reason whenever there is one.
                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to append - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // Rethrow the data connection exception.
                if (dataConnectionException != null)
                {
                    throw dataConnectionException;
                }
            }
            finally
            {
                // This also runs on every failure path, so no data connection is left open. On
                // success it runs after the Disconnect inside the try, so Disconnect must tolerate
                // a connection that is already closed.
                ftpClient.FtpDataConnection.Disconnect();

                // The stream is closed only when this class opened it. Streams passed in by the
                // caller stay open and remain the caller's to close.
                if (autoCloseStream)
                {
                    sourceData.Close();
                }
            }
        }

        /// <summary>
        /// This works like Append but can also let the server choose the remote name. It returns
        /// the name actually used on the server.
        /// </summary>
        private string Upload(Stream sourceData, string destinationPathName, bool autoCloseStream)
        {
            try
            {
                SetTransferMode();
                ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

                // A null or empty destination sends the store-unique command, and the server
                // chooses the remote name. Any other value stores under exactly that name.
                if ((destinationPathName != null) &&
                    (destinationPathName.Length > 0))
                {
                    StoreCommand command = new StoreCommand();

                    command.PathName = destinationPathName;

                    ftpClient.FtpCommandConnection.Send(command);
                }
                else
                {
                    StoreUniqueCommand command = new StoreUniqueCommand();

                    ftpClient.FtpCommandConnection.Send(command);
                }

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (!ftpCommandReply.IsPositivePreliminaryReply())
                {
                    string message = "Failed to upload - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }
                else if ((destinationPathName == null) ||
                    (destinationPathName.Length == 0))
                {
                    // The lookbehind matches everything after "FILE: " up to the end of the line.
                    // For example, reply text "FILE: upload1.tmp" yields "upload1.tmp" once
                    // trimmed. A reply without that marker fails the upload before any data is
                    // sent.
                    Regex regex = new Regex("(?<=FILE: ).+");
                    Match match = regex.Match(ftpCommandReply.Text);

                    if (!match.Success)
                    {
                        string message = "Failed to receive unique remote file name - " + ftpCommandReply.ToString();

                        Ftp.Trace(message);

                        throw new FtpException(message, ftpCommandReply);
                    }

                    destinationPathName = match.Value.Trim();
                }

                // This follows the same pattern as Append: any data connection failure is held
                // until the server's final reply has been read.
                Exception dataConnectionException = null;

                try
                {
                    ftpClient.FtpDataConnection.Accept();
                    ftpClient.FtpDataConnection.Send(sourceData);
                    ftpClient.FtpDataConnection.Disconnect();
                }
                catch (Exception exception)
                {
                    dataConnectionException = exception;
                }

                // Receive the received ok or 150 reply messages.
                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (ftpCommandReply.IsPositiveIntermediateReply())
                {
                    ftpCommandReply = ftpClient.FtpCommandConnection.Receive();
                }

                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to upload - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // Rethrow the data connection exception.
                if (dataConnectionException != null)
                {
                    throw dataConnectionException;
                }

                // The returned name is the caller's only way to find a file stored through the
                // store-unique command.
                return destinationPathName;
            }
            finally
            {
                ftpClient.FtpDataConnection.Disconnect();

                if (autoCloseStream)
                {
                    sourceData.Close();
                }
            }
        }

        /// <summary>
        /// The core download routine. It uses the same reply sequence as Append, but moves data
        /// from the data connection into destinationData.
        /// </summary>
        private void Download(string sourcePathName, Stream destinationData, bool autoCloseStream)
        {
            try
            {
                SetTransferMode();
                ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

                RetrieveCommand command = new RetrieveCommand();

                command.PathName = sourcePathName;

                ftpClient.FtpCommandConnection.Send(command);

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (!ftpCommandReply.IsPositivePreliminaryReply())
                {
                    string message = "Failed to download - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                Exception dataConnectionException = null;

                try
                {
                    ftpClient.FtpDataConnection.Accept();
                    ftpClient.FtpDataConnection.Receive(destinationData);
                    ftpClient.FtpDataConnection.Disconnect();
                }
                catch (Exception exception)
                {
                    dataConnectionException = exception;
                }

                // Flush the data to disk.
                destinationData.Flush();

                // Receive the received ok or 150 reply messages.
                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (ftpCommandReply.IsPositiveIntermediateReply())
                {
                    ftpCommandReply = ftpClient.FtpCommandConnection.Receive();
                }

                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to download - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // Rethrow the data connection exception.
                if (dataConnectionException != null)
                {
                    throw dataConnectionException;
                }
            }
            finally
            {
                ftpClient.FtpDataConnection.Disconnect();

                if (autoCloseStream)
                {
                    destinationData.Close();
                }
            }
        }

        /// <summary>
        /// This continues an upload at a byte offset. The restart command is sent immediately
        /// before the store command, so the server applies the marker to that store.
        /// </summary>
        private void RestartUpload(Stream sourceData, string destinationPathName, long restartMarker, bool autoCloseStream)
        {
            try
            {
                SetTransferMode();
                ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

                RestartCommand restartCommand = new RestartCommand();

                restartCommand.Marker = restartMarker;

                ftpClient.FtpCommandConnection.Send(restartCommand);

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                // The restart command must get a positive intermediate reply, meaning the server
                // accepted the marker. A completion or error reply stops the upload before
                // anything is stored.
                if (!ftpCommandReply.IsPositiveIntermediateReply())
                {
                    string message = "Failed to restart upload - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                StoreCommand command = new StoreCommand();

                command.PathName= destinationPathName;

                ftpClient.FtpCommandConnection.Send(command);

                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (!ftpCommandReply.IsPositivePreliminaryReply())
                {
                    string message = "Failed to restart upload - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                Exception dataConnectionException = null;

                // The source is positioned at the marker only after the server has accepted the
                // store. The marker is a byte offset from the start, so a marker of 4096 sends
                // from the 4097th byte onward. The stream must support seeking, and a seek failure
                // is held and reported like any data connection failure.
                try
                {
                    sourceData.Seek(restartMarker, SeekOrigin.Begin);
                    ftpClient.FtpDataConnection.Accept();
                    ftpClient.FtpDataConnection.Send(sourceData);
                    ftpClient.FtpDataConnection.Disconnect();
                }
                catch (Exception exception)
                {
                    dataConnectionException = exception;
                }

                // Receive the received ok or 150 reply messages.
                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (ftpCommandReply.IsPositiveIntermediateReply())
                {
                    ftpCommandReply = ftpClient.FtpCommandConnection.Receive();
                }

                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to restart upload - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // Rethrow the data connection exception.
                if (dataConnectionException != null)
                {
                    throw dataConnectionException;
                }
            }
            finally
            {
                ftpClient.FtpDataConnection.Disconnect();

                if (autoCloseStream)
                {
                    sourceData.Close();
                }
            }
        }

        /// <summary>
        /// This continues a download at a byte offset. The restart command is sent immediately
        /// before the retrieve command, and the destination is positioned at the same offset.
        /// </summary>
        private void RestartDownload(string sourcePathName, Stream destinationData, long restartMarker, bool autoCloseStream)
        {
            try
            {
                SetTransferMode();
                ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

                RestartCommand restartCommand = new RestartCommand();

                restartCommand.Marker = restartMarker;

                ftpClient.FtpCommandConnection.Send(restartCommand);

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                // This works the same way as for the upload: the marker must be accepted with an
                // intermediate reply before the retrieve command is sent.
                if (!ftpCommandReply.IsPositiveIntermediateReply())
                {
                    string message = "Failed to restart download - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                RetrieveCommand command = new RetrieveCommand();

                command.PathName = sourcePathName;

                ftpClient.FtpCommandConnection.Send(command);

                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (!ftpCommandReply.IsPositivePreliminaryReply())
                {
                    string message = "Failed to restart download - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                Exception dataConnectionException = null;

                try
                {
                    // Writing resumes at the marker offset in the destination. Because
                    // File.OpenWrite does not truncate, the bytes already downloaded before the
                    // marker are kept. With a marker of 4096, received data overwrites from offset
                    // 4096 onward.
                    destinationData.Seek(restartMarker, SeekOrigin.Begin);
                    ftpClient.FtpDataConnection.Accept();
                    ftpClient.FtpDataConnection.Receive(destinationData);
                    ftpClient.FtpDataConnection.Disconnect();
                }
                catch (Exception exception)
                {
                    dataConnectionException = exception;
                }

                // Flush the data to disk.
                destinationData.Flush();

                // Receive the received ok or 150 reply messages.
                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (ftpCommandReply.IsPositiveIntermediateReply())
                {
                    ftpCommandReply = ftpClient.FtpCommandConnection.Receive();
                }

                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to restart download - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // Rethrow the data connection exception.
                if (dataConnectionException != null)
                {
                    throw dataConnectionException;
                }
            }
            finally
            {
                ftpClient.FtpDataConnection.Disconnect();

                if (autoCloseStream)
                {
                    destinationData.Close();
                }
            }
        }

        #region Data Connection Events

        /// <summary>
        /// Progress notifications from the shared data connection are forwarded with their original
        /// sender, not this object. They are raised synchronously on the transferring thread,
        /// without SynchronizingObject marshalling.
        /// </summary>
        private void OnDataTransferred(object sender, DataTransferredEventArgs e)
        {
            if (DataTransferredEH != null)
            {
                DataTransferredEH(sender, e);
            }
        }

        #endregion

        private void SetFileTime(string fileName, DateTime dateTime)
        {
            try
            {
                if (Ftp.TraceEnabled)
                {
                    Ftp.Trace("Setting file time for " + fileName + " to " + dateTime.ToString());
                }

                // All three timestamps receive the same remote time. Any failure, such as a
                // missing file or denied access, is wrapped in an FtpException.
                System.IO.File.SetCreationTime(fileName, dateTime);
                System.IO.File.SetLastWriteTime(fileName, dateTime);
                System.IO.File.SetLastAccessTime(fileName, dateTime);
            }
            catch (Exception exception)
            {
                string message = "Failed to set time for file " + fileName + " - " + exception.ToString();

                Ftp.Trace(message);

                throw new FtpException(message, exception);
            }
        }

        private DateTime GetRemoteFileTime(string remoteFileName)
        {
            // This issues a full LIST on the shared connections, so it must not run while another
            // transfer is in progress.
            string detailedList = List(remoteFileName);

            DirectoryListItem directoryListItem = DirectoryListParser.ParseDirectoryListItem(detailedList);

            DateTime dateTime = directoryListItem.DateTime;

            if (Ftp.TraceEnabled)
            {
                Ftp.Trace("Remote file time is " + dateTime.ToString());
            }

            return dateTime;
        }

        /// <summary>
        /// The remote time comes from the parsed listing entry, not from the modification time
        /// command.
        /// </summary>
        private void SetLocalFileTimeToRemoteFileTime(string sourcePathName, string destinationPathName)
        {
            DateTime dateTime = GetRemoteFileTime(sourcePathName);

            SetFileTime(destinationPathName, dateTime);
        }

        /// <summary>
        /// Both instances share the client's connections. The handler is added once per instance
        /// and never removed, so the data connection keeps this object alive.
        /// </summary>
        internal RemoteFile(FtpClient ftpClient)
        {
            this.ftpClient = ftpClient;

            // Every RemoteFile built on the same client receives progress from every transfer on
            // that data connection.
            ftpClient.FtpDataConnection.DataTransferred += new DataTransferredEventHandler(OnDataTransferred);
        }

        /// <summary>
        /// Occurs when the asynchronous rename operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler RenameCompleted
        {
            add
            {
                RenameOC += value;
            }

            remove
            {
                RenameOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous delete operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler DeleteCompleted
        {
            add
            {
                DeleteOC += value;
            }

            remove
            {
                DeleteOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous append operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler AppendCompleted 
        {
            add
            {
                AppendOC += value;
            }

            remove
            {
                AppendOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous upload operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler UploadCompleted
        {
            add
            {
                UploadOC += value;
            }

            remove
            {
                UploadOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous restart upload operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler RestartUploadCompleted
        {
            add
            {
                RestartUploadOC += value;
            }

            remove
            {
                RestartUploadOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous download operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler DownloadCompleted
        {
            add
            {
                DownloadOC += value;
            }

            remove
            {
                DownloadOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous restart download operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler RestartDownloadCompleted
        {
            add
            {
                RestartDownloadOC += value;
            }

            remove
            {
                RestartDownloadOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous list operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler ListCompleted
        {
            add
            {
                ListOC += value;
            }

            remove
            {
                ListOC -= value;
            }
        }

        /// <summary>
        /// Occurs when the asynchronous get modification time operation has completed.
        /// </summary>
        public event FtpOperationCompletedEventHandler GetModificationTimeCompleted
        {
            add
            {
                GetModificationTimeOC += value;
            }

            remove
            {
                GetModificationTimeOC -= value;
            }
        }

        /// <summary>
        /// Occurs when a data transfer has occurred.
        /// </summary>
        /// <remarks>
        /// A notification is sent when data has been sent or received.
        /// </remarks>
        public event DataTransferredEventHandler DataTransferred
        {
            add
            {
                DataTransferredEH += value;
            }

            remove
            {
                DataTransferredEH -= value;
            }
        }

        /// <summary>
        /// Gets or sets the transfer mode for subsequent data transfers.
        /// </summary>
        public TransferMode TransferMode
        {
            // This value is read only when SetTransferMode runs at the start of a transfer, so
            // changing it during a transfer has no effect on that transfer.
            get
            {
                return transferMode;
            }

            set
            {
                transferMode = value;
                
                if (Ftp.TraceEnabled)
                {
                    Ftp.Trace("Data transfer mode: " + transferMode);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the remote file time is used update the corresponding local file time.
        /// </summary>
        public bool UseRemoteFileTime
        {
            get
            {
                return useRemoteFileTime;
            }

            // This is read only by the synchronous Download and RestartDownload overloads that
            // take a local path name.
            set
            {
                useRemoteFileTime = value;
            }
        }

        /// <summary>
        /// Synchronously rename a remote file.
        /// </summary>
        /// <param name="oldPathName">The remote file's current path name.</param>
        /// <param name="newPathName">The remote file's new path name.</param>
        /// <exception cref="FtpException"/>
        public void Rename(string oldPathName, string newPathName)
        {
            // RNFR and RNTO must be sent as a pair. The first must get an intermediate reply
            // before the second is sent. If the first is refused, the second is never sent.
            try
            {
                Ftp.TraceEntry(className, "Rename", oldPathName, newPathName);

                RenameFromCommand renameFromCommand = new RenameFromCommand();

                renameFromCommand.PathName = oldPathName;

                ftpClient.FtpCommandConnection.Send(renameFromCommand);

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (!ftpCommandReply.IsPositiveIntermediateReply())
                {
                    string message = "Failed to rename file - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                RenameToCommand renameToCommand = new RenameToCommand();

                renameToCommand.PathName = newPathName;

                ftpClient.FtpCommandConnection.Send(renameToCommand);

                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to rename file - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Rename");
            }
        }

        /// <summary>
        /// Asynchronously rename a remote file.
        /// </summary>
        /// <param name="oldPathName">The remote file's current path name.</param>
        /// <param name="newPathName">The remote file's new path name.</param>
        public IAsyncResult BeginRename(string oldPathName, string newPathName)
        {
            return BeginRename(oldPathName, newPathName, null);
        }

        /// <summary>
        /// Asynchronously rename a remote file.
        /// </summary>
        /// <param name="oldPathName">The remote file's current path name.</param>
        /// <param name="newPathName">The remote file's new path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginRename(string oldPathName, string newPathName, object stateObject)
        {
            return BeginRename(oldPathName, newPathName, stateObject, new AsyncCallback(RenameAsyncCallback));
        }

        /// <summary>
        /// Asynchronously rename a remote file.
        /// </summary>
        /// <param name="oldPathName">The remote file's current path name.</param>
        /// <param name="newPathName">The remote file's new path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginRename(string oldPathName, string newPathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The synchronous Rename runs on a thread pool thread through the delegate's
            // BeginInvoke. Nothing here serialises it against other operations on the same client
            // connections.
            RenameCallback renameCallback = new RenameCallback(Rename);

            return renameCallback.BeginInvoke(oldPathName, newPathName, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously rename a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public void EndRename(IAsyncResult asyncResult)
        {
            // The IAsyncResult must come from BeginRename on this class. A result from another
            // source fails the cast. EndInvoke rethrows any exception from the operation.
            RenameCallback renameCallback = (RenameCallback)((AsyncResult)asyncResult).AsyncDelegate;

            renameCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously delete a remote file.
        /// </summary>
        /// <param name="pathName">The file's path name.</param>
        /// <exception cref="FtpException"/>
        public void Delete(string pathName)
        {
            try
            {
                Ftp.TraceEntry(className, "Delete", pathName);

                DeleteCommand deleteCommand = new DeleteCommand();

                deleteCommand.PathName = pathName;

                ftpClient.FtpCommandConnection.Send(deleteCommand);

                FtpCommandReply ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                // DELE succeeds only on a completion reply. Any other reply throws with the
                // server's text.
                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to delete file - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Delete");
            }
        }

        /// <summary>
        /// Asynchronously delete a remote file.
        /// </summary>
        /// <param name="pathName">The file's path name.</param>
        public IAsyncResult BeginDelete(string pathName)
        {
            return BeginDelete(pathName, null);
        }

        /// <summary>
        /// Asynchronously delete a remote file.
        /// </summary>
        /// <param name="pathName">The file's path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginDelete(string pathName, object stateObject)
        {
            return BeginDelete(pathName, stateObject, new AsyncCallback(DeleteAsyncCallback));
        }

        /// <summary>
        /// Asynchronously delete a remote file.
        /// </summary>
        /// <param name="pathName">The file's path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginDelete(string pathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The same rules as BeginRename apply: the operation runs on the thread pool, and the
            // default callback raises DeleteCompleted.
            DeleteCallback deleteCallback = new DeleteCallback(Delete);

            return deleteCallback.BeginInvoke(pathName, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously delete a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public void EndDelete(IAsyncResult asyncResult)
        {
            // Only results from BeginDelete can be ended here. Exceptions from the delete surface
            // on this call.
            DeleteCallback deleteCallback = (DeleteCallback)((AsyncResult)asyncResult).AsyncDelegate;

            deleteCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously append a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public void Append(string sourcePathName, string destinationPathName)
        {
            try
            {
                Ftp.TraceEntry(className, "Append", sourcePathName, destinationPathName);

                // The file stream is opened here and passed with autoCloseStream true, so the
                // inner routine closes it even if the transfer fails. Disposing it again
                // afterwards has no further effect.
                using (Stream stream = OpenFileStream(sourcePathName, true))
                {
                    Append(stream, destinationPathName, true);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Append");
            }
        }

        /// <summary>
        /// Synchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public void Append(Stream sourceData, string destinationPathName)
        {
            try
            {
                Ftp.TraceEntry(className, "Append", sourceData, destinationPathName);

                // Caller-supplied streams are appended from their current position and are left
                // open.
                Append(sourceData, destinationPathName, false);
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Append");
            }
        }

        /// <summary>
        /// Asynchronously append a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public IAsyncResult BeginAppend(string sourcePathName, string destinationPathName)
        {
            return BeginAppend(sourcePathName, destinationPathName, null);
        }

        /// <summary>
        /// Asynchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public IAsyncResult BeginAppend(Stream sourceData, string destinationPathName)
        {
            return BeginAppend(sourceData, destinationPathName, null);
        }

        /// <summary>
        /// Asynchronously append a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginAppend(string sourcePathName, string destinationPathName, object stateObject)
        {
            return BeginAppend(sourcePathName, destinationPathName, stateObject, new AsyncCallback(AppendAsyncCallback));
        }

        /// <summary>
        /// Asynchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginAppend(Stream sourceData, string destinationPathName, object stateObject)
        {
            return BeginAppend(sourceData, destinationPathName, stateObject, new AsyncCallback(AppendAsyncCallback));
        }

        /// <summary>
        /// Asynchronously append a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginAppend(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The local file is opened on the calling thread before the work is queued, so a bad
            // path throws from BeginAppend itself. The worker closes the stream when it finishes.
            AppendCallback appendCallback = new AppendCallback(Append);

            return appendCallback.BeginInvoke(OpenFileStream(sourcePathName, true), destinationPathName, true, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginAppend(Stream sourceData, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The stream is read on a thread pool thread, so the caller must not use it until
            // EndAppend returns. It is not closed.
            AppendCallback appendCallback = new AppendCallback(Append);

            return appendCallback.BeginInvoke(sourceData, destinationPathName, false, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously append a local file to a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public void EndAppend(IAsyncResult asyncResult)
        {
            // Exceptions from the append surface here.
            AppendCallback appendCallback = (AppendCallback)((AsyncResult)asyncResult).AsyncDelegate;

            appendCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously upload a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <returns>The destination path name on the remote system.</returns>
        /// <remarks>
        /// The returned path name is typically the same as the destination path name unless
        /// a destination path name isn't provided whereby the path name is determined by the
        /// FTP server.
        /// </remarks>
        public string Upload(string sourcePathName, string destinationPathName)
        {
            string fileName = null;

            try
            {
                Ftp.TraceEntry(className, "Upload", sourcePathName, destinationPathName);

                using (Stream stream = OpenFileStream(sourcePathName, true))
                {
                    // An empty or null destination lets the server choose the name, and that name
                    // is what gets returned.
                    fileName = Upload(stream, destinationPathName, true);
                }

                return fileName;
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                // fileName is still null when the upload failed, so the exit trace then records
                // null.
                Ftp.TraceExit(className, "Upload", fileName);
            }
        }

        /// <summary>
        /// Synchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <returns>The destination path name on the remote system.</returns>
        /// <remarks>
        /// The returned path name is typically the same as the destination path name unless
        /// a destination path name isn't provided whereby the path name is determined by the
        /// FTP server.
        /// </remarks>
        public string Upload(Stream sourceData, string destinationPathName)
        {
            string fileName = null;

            try
            {
                Ftp.TraceEntry(className, "Upload", sourceData, destinationPathName);

                // The caller keeps ownership of sourceData. It is read from its current position.
                fileName = Upload(sourceData, destinationPathName, false);

                return fileName;
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Upload", fileName);
            }
        }

        /// <summary>
        /// Asynchronously upload a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName)
        {
            return BeginUpload(sourcePathName, destinationPathName, null);
        }

        /// <summary>
        /// Asynchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public IAsyncResult BeginUpload(Stream sourceData, string destinationPathName)
        {
            return BeginUpload(sourceData, destinationPathName, null);
        }

        /// <summary>
        /// Asynchronously upload a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, object stateObject)
        {
            return BeginUpload(sourcePathName, destinationPathName, stateObject, new AsyncCallback(UploadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginUpload(Stream sourceData, string destinationPathName, object stateObject)
        {
            return BeginUpload(sourceData, destinationPathName, stateObject, new AsyncCallback(UploadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously upload a local file to a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginUpload(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The source file is opened synchronously, so an open failure throws from BeginUpload.
            // The worker owns and closes the stream.
            UploadCallback uploadCallback = new UploadCallback(Upload);

            return uploadCallback.BeginInvoke(OpenFileStream(sourcePathName, true), destinationPathName, true, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously upload data from a stream to a remote file.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginUpload(Stream sourceData, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
        {
            UploadCallback uploadCallback = new UploadCallback(Upload);

            return uploadCallback.BeginInvoke(sourceData, destinationPathName, false, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously upload a local file to a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        /// <returns>The destination path name on the remote system.</returns>
        public string EndUpload(IAsyncResult asyncResult)
        {
            // This returns the remote path name, which is the server's choice when no destination
            // was given.
            UploadCallback uploadCallback = (UploadCallback)((AsyncResult)asyncResult).AsyncDelegate;

            return uploadCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously restart a partial upload.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public void RestartUpload(string sourcePathName, string destinationPathName, long restartMarker)
        {
            try
            {
                Ftp.TraceEntry(className, "RestartUpload", sourcePathName, destinationPathName, restartMarker);

                // The file is opened read-only and closed by the inner routine, which seeks it to
                // restartMarker itself.
                using (Stream stream = OpenFileStream(sourcePathName, true))
                {
                    RestartUpload(stream, destinationPathName, restartMarker, true);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "RestartUpload");
            }
        }

        /// <summary>
        /// Synchronously restart a partial upload.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public void RestartUpload(Stream sourceData, string destinationPathName, long restartMarker)
        {
            try
            {
                Ftp.TraceEntry(className, "RestartUpload", sourceData, destinationPathName, restartMarker);

                // sourceData must be seekable, because it is moved to restartMarker regardless of
                // its current position.
                RestartUpload(sourceData, destinationPathName, restartMarker, false);
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "RestartUpload");
            }
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public IAsyncResult BeginRestartUpload(string sourcePathName, string destinationPathName, long restartMarker)
        {
            return BeginRestartUpload(sourcePathName, destinationPathName, restartMarker, null);
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public IAsyncResult BeginRestartUpload(Stream sourceData, string destinationPathName, long restartMarker)
        {
            return BeginRestartUpload(sourceData, destinationPathName, restartMarker, null);
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginRestartUpload(string sourcePathName, string destinationPathName, long restartMarker, object stateObject)
        {
            return BeginRestartUpload(sourcePathName, destinationPathName, restartMarker, stateObject, new AsyncCallback(RestartUploadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginRestartUpload(Stream sourceData, string destinationPathName, long restartMarker, object stateObject)
        {
            return BeginRestartUpload(sourceData, destinationPathName, restartMarker, stateObject, new AsyncCallback(RestartUploadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginRestartUpload(string sourcePathName, string destinationPathName, long restartMarker, object stateObject, AsyncCallback asyncCallback)
        {
            // The local file is opened on the calling thread and then owned by the worker.
            RestartUploadCallback restartUploadCallback = new RestartUploadCallback(RestartUpload);

            return restartUploadCallback.BeginInvoke(OpenFileStream(sourcePathName, true), destinationPathName, restartMarker, true, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="sourceData">The stream containing the source data.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginRestartUpload(Stream sourceData, string destinationPathName, long restartMarker, object stateObject, AsyncCallback asyncCallback)
        {
            RestartUploadCallback restartUploadCallback = new RestartUploadCallback(RestartUpload);

            return restartUploadCallback.BeginInvoke(sourceData, destinationPathName, restartMarker, false, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously restart a partial upload.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public void EndRestartUpload(IAsyncResult asyncResult)
        {
            // Only results from BeginRestartUpload are accepted.
            RestartUploadCallback restartUploadCallback = (RestartUploadCallback)((AsyncResult)asyncResult).AsyncDelegate;

            restartUploadCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public void Download(string sourcePathName, string destinationPathName)
        {
            try
            {
                Ftp.TraceEntry(className, "Download", sourcePathName, destinationPathName);

                // The local file is opened before anything is sent, so a bad local path fails
                // without contacting the server.
                using (Stream stream = OpenFileStream(destinationPathName, false, true))
                {
                    Download(sourcePathName, stream, true);
                }

                // The remote time is applied only after the using block has closed the file.
                // Closing it later would update the last write time again. Getting the time sends
                // a separate listing request after the download has finished.
                if (useRemoteFileTime)
                {
                    SetLocalFileTimeToRemoteFileTime(sourcePathName, destinationPathName);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Download");
            }
        }

        /// <summary>
        /// Synchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        public void Download(string sourcePathName, Stream destinationData)
        {
            try
            {
                Ftp.TraceEntry(className, "Download", sourcePathName, destinationData);

                Download(sourcePathName, destinationData, false);
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "Download");
            }
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName)
        {
            return BeginDownload(sourcePathName, destinationPathName, null);
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        public IAsyncResult BeginDownload(string sourcePathName, Stream destinationData)
        {
            return BeginDownload(sourcePathName, destinationData, null);
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, object stateObject)
        {
            return BeginDownload(sourcePathName, destinationPathName, stateObject, new AsyncCallback(DownloadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginDownload(string sourcePathName, Stream destinationData, object stateObject)
        {
            return BeginDownload(sourcePathName, destinationData, stateObject, new AsyncCallback(DownloadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginDownload(string sourcePathName, string destinationPathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The destination file is opened before queuing, so an open failure throws here. The
            // asynchronous path never applies UseRemoteFileTime.
            DownloadCallback downloadCallback = new DownloadCallback(Download);

            return downloadCallback.BeginInvoke(sourcePathName, OpenFileStream(destinationPathName, false, true), true, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginDownload(string sourcePathName, Stream destinationData, object stateObject, AsyncCallback asyncCallback)
        {
            // The caller's stream is written on a worker thread and left open.
            DownloadCallback downloadCallback = new DownloadCallback(Download);

            return downloadCallback.BeginInvoke(sourcePathName, destinationData, false, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously download a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public void EndDownload(IAsyncResult asyncResult)
        {
            DownloadCallback downloadCallback = (DownloadCallback)((AsyncResult)asyncResult).AsyncDelegate;

            downloadCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <exception cref="FtpException"/>
        public void RestartDownload(string sourcePathName, string destinationPathName, long restartMarker)
        {
            try
            {
                Ftp.TraceEntry(className, "RestartDownload", sourcePathName, destinationPathName, restartMarker);

                // The file is opened without truncation, so the bytes before restartMarker are
                // kept and the rest are overwritten from there.
                using (Stream stream = OpenFileStream(destinationPathName, false))
                {
                    RestartDownload(sourcePathName, stream, restartMarker, true);
                }

                // This does the same as in Download: timestamps are set only after the stream is
                // closed, and only on this synchronous path-based overload.
                if (useRemoteFileTime)
                {
                    SetLocalFileTimeToRemoteFileTime(sourcePathName, destinationPathName);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "RestartDownload");
            }
        }

        /// <summary>
        /// Synchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public void RestartDownload(string sourcePathName, Stream destinationData, long restartMarker)
        {
            try
            {
                Ftp.TraceEntry(className, "RestartDownload", sourcePathName, destinationData, restartMarker);

                // destinationData must be seekable and writable. It is repositioned to
                // restartMarker.
                RestartDownload(sourcePathName, destinationData, restartMarker, false);
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                Ftp.TraceExit(className, "RestartDownload");
            }
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public IAsyncResult BeginRestartDownload(string sourcePathName, string destinationPathName, long restartMarker)
        {
            return BeginRestartDownload(sourcePathName, destinationPathName, restartMarker, null);
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        /// <param name="restartMarker">The restart marker.</param>
        public IAsyncResult BeginRestartDownload(string sourcePathName, Stream destinationData, long restartMarker)
        {
            return BeginRestartDownload(sourcePathName, destinationData, restartMarker, null);
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginRestartDownload(string sourcePathName, string destinationPathName, long restartMarker, object stateObject)
        {
            return BeginRestartDownload(sourcePathName, destinationPathName, restartMarker, stateObject, new AsyncCallback(RestartDownloadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginRestartDownload(string sourcePathName, Stream destinationData, long restartMarker, object stateObject)
        {
            return BeginRestartDownload(sourcePathName, destinationData, restartMarker, stateObject, new AsyncCallback(RestartDownloadAsyncCallback));
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationPathName">The destination file path name.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginRestartDownload(string sourcePathName, string destinationPathName, long restartMarker, object stateObject, AsyncCallback asyncCallback)
        {
            RestartDownloadCallback restartDownloadCallback = new RestartDownloadCallback(RestartDownload);

            // The destination is opened without truncation on the calling thread and then owned by
            // the worker.
            return restartDownloadCallback.BeginInvoke(sourcePathName, OpenFileStream(destinationPathName, false), restartMarker, true, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="sourcePathName">The source file path name.</param>
        /// <param name="destinationData">The stream to containing the destination data.</param>
        /// <param name="restartMarker">The restart marker.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginRestartDownload(string sourcePathName, Stream destinationData, long restartMarker, object stateObject, AsyncCallback asyncCallback)
        {
            RestartDownloadCallback restartDownloadCallback = new RestartDownloadCallback(RestartDownload);

            return restartDownloadCallback.BeginInvoke(sourcePathName, destinationData, restartMarker, false, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously restart a partial download.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public void EndRestartDownload(IAsyncResult asyncResult)
        {
            RestartDownloadCallback restartDownloadCallback = (RestartDownloadCallback)((AsyncResult)asyncResult).AsyncDelegate;

            restartDownloadCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Synchronously retrieve a detailed list for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        /// <returns>The detailed list.</returns>
        /// <exception cref="FtpException"/>
        public string List(string pathName)
        {
            string detailedList = null;

            FtpCommandReply ftpCommandReply;

            try
            {
                Ftp.TraceEntry(className, "List", pathName);

                // No type command is sent before LIST, so the listing uses whatever type the
                // previous command set.
                ftpClient.FtpCommandConnection.OpenDataConnection(ftpClient.FtpDataConnection, ftpClient.DataConnectionType);

                ListCommand listCommand = new ListCommand();

                listCommand.PathName = pathName;

                ftpClient.FtpCommandConnection.Send(listCommand);

                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                // A preliminary reply is required before the data connection is accepted.
                if (!ftpCommandReply.IsPositivePreliminaryReply())
                {
                    string message = "Failed to list file - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // The listing is buffered in memory. The server's reply is checked before any text
                // is decoded, so a failed listing returns no partial text.
                using (MemoryStream memoryStream = new MemoryStream(receiveBufferSize))
                {
                    Exception dataConnectionException = null;

                    try
                    {
                        ftpClient.FtpDataConnection.Accept();
                        // The whole listing is received into memory before anything is decoded.
                        ftpClient.FtpDataConnection.Receive(memoryStream);
                        ftpClient.FtpDataConnection.Disconnect();
                    }
                    catch (Exception exception)
                    {
                        dataConnectionException = exception;
                    }

                    // The stream is rewound so the reader starts at the first received byte rather
                    // than at the end of the written data.
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    // The listing is decoded with the machine's default ANSI code page, so names
                    // outside that code page may not survive the round trip.
                    StreamReader streamReader = new StreamReader(memoryStream, Encoding.Default);

                    ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                    if (!ftpCommandReply.IsPositiveCompletionReply())
                    {
                        string message = "Failed to list file - " + ftpCommandReply.ToString();

                        Ftp.Trace(message);

                        throw new FtpException(message, ftpCommandReply);
                    }

                    // Rethrow the data connection exception.
                    if (dataConnectionException != null)
                    {
                        throw dataConnectionException;
                    }

                    // The text is read only after both the reply check and the rethrow, so a
                    // caller never receives the text of a failed transfer.
                    detailedList = streamReader.ReadToEnd();

                    return detailedList;
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                // This runs on every path, including failures before the transfer, so the data
                // connection opened above is always closed.
                ftpClient.FtpDataConnection.Disconnect();

                Ftp.TraceExit(className, "List", detailedList);
            }
        }

        /// <summary>
        /// Synchronously check if a remote file exists.
        /// </summary>
        /// <param name="pathName">The file's path name.</param>
        /// <returns>Whether the file exists.</returns>
        public bool Exists(string pathName)
        {
            bool fileExists = false;

            try
            {
                Ftp.TraceEntry(className, "Exists", pathName);

                // List throws on any failure. The catch below turns that into false.
                string detailedList = List(pathName);

                // An empty listing counts as "not found" without being parsed.
                if ((detailedList != null) && (detailedList.Length > 0))
                {
                    DirectoryListItem directoryListItem = DirectoryListParser.ParseDirectoryListItem(detailedList);

                    // The parsed name must be a suffix of the requested path. For example, a
                    // request for "dir/a.txt" matches the listed name "a.txt". A listing of some
                    // other entry counts as "not found".
                    if ((directoryListItem != null) && pathName.EndsWith(directoryListItem.Name))
                    {
                        fileExists = true;
                    }
                }

                return fileExists;
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                return false;
            }
            finally
            {
                ftpClient.FtpDataConnection.Disconnect();

                Ftp.TraceExit(className, "Exists", fileExists);
            }
        }

        /// <summary>
        /// Synchronously retrieve the modification time for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        /// <returns>The modification time.</returns>
        /// <exception cref="FtpException"/>
        public DateTime GetModificationTime(string pathName)
        {
            // MinValue is what the exit trace records when the call fails.
            DateTime dateTime = DateTime.MinValue;

            FtpCommandReply ftpCommandReply;
            
            string fileMTime;

            try
            {
                Ftp.TraceEntry(className, "GetModificationTime", pathName);

                FileModificationTimeCommand fileModificationTimeCommand = new FileModificationTimeCommand();

                fileModificationTimeCommand.PathName = pathName;

                ftpClient.FtpCommandConnection.Send(fileModificationTimeCommand);

                ftpCommandReply = ftpClient.FtpCommandConnection.Receive();

                // Only a completion reply holds a time. Any other reply throws before parsing.
                if (!ftpCommandReply.IsPositiveCompletionReply())
                {
                    string message = "Failed to get file modification time  - " + ftpCommandReply.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, ftpCommandReply);
                }

                // The reply text is expected to be digits in the form YYYYMMDDHHMMSS, optionally
                // followed by a dot and a fraction. Anything shorter than 14 characters makes
                // Substring throw, and that is reported as a parse failure.
                fileMTime = ftpCommandReply.Text.Trim();

                try
                {
                    string year = fileMTime.Substring(0, 4);
                    string month = fileMTime.Substring(4, 2);
                    string day = fileMTime.Substring(6, 2);
                    string hour = fileMTime.Substring(8, 2);
                    string minute = fileMTime.Substring(10, 2);
                    string second = fileMTime.Substring(12, 2);
                    string millisecond = "0";

                    // A fraction is read only when a dot sits at index 14 and at least one
                    // character follows it. Otherwise milliseconds stay 0.
                    if ((fileMTime.Length > 15) && (fileMTime[14] == '.'))
                    {
                        millisecond = fileMTime.Substring(15);
                    }

                    // The value is built from the fields exactly as sent, with no time zone
                    // conversion, and the resulting DateTime has an unspecified kind.
                    dateTime = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day), int.Parse(hour), int.Parse(minute), int.Parse(second), int.Parse(millisecond));

                    return dateTime;
                }
                catch (Exception exception)
                {
                    string message = "Failed to parse modification time " + fileMTime + " - " + exception.ToString();

                    Ftp.Trace(message);

                    throw new FtpException(message, exception);
                }
            }
            catch (Exception exception)
            {
                Ftp.Trace(exception);

                throw exception;
            }
            finally
            {
                // No data connection is opened here. This Disconnect is the same unconditional
                // close used after the other operations.
                ftpClient.FtpDataConnection.Disconnect();

                Ftp.TraceExit(className, "GetModificationTime", dateTime);
            }
        }

        /// <summary>
        /// Asynchronously retrieve a detailed list for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        public IAsyncResult BeginList(string pathName)
        {
            return BeginList(pathName, null);
        }

        /// <summary>
        /// Asynchronously retrieve a detailed list for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginList(string pathName, object stateObject)
        {
            return BeginList(pathName, stateObject, new AsyncCallback(ListAsyncCallback));
        }

        /// <summary>
        /// Asynchronously retrieve a detailed list for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginList(string pathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The listing runs on a worker thread. EndList gives back its text.
            ListCallback listCallback = new ListCallback(List);

            return listCallback.BeginInvoke(pathName, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously retrieve a detailed list for a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public string EndList(IAsyncResult asyncResult)
        {
            ListCallback listCallback = (ListCallback)((AsyncResult)asyncResult).AsyncDelegate;

            return listCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Asynchronously retrieve the modification time for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        public IAsyncResult BeginGetModificationTime(string pathName)
        {
            return BeginGetModificationTime(pathName, null);
        }

        /// <summary>
        /// Asynchronously retrieve the modification time for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        public IAsyncResult BeginGetModificationTime(string pathName, object stateObject)
        {
            return BeginGetModificationTime(pathName, stateObject, new AsyncCallback(GetModificationTimeAsyncCallback));
        }

        /// <summary>
        /// Asynchronously retrieve the modification time for a remote file.
        /// </summary>
        /// <param name="pathName">The path name.</param>
        /// <param name="stateObject">An object containing state information for the procedure.</param>
        /// <param name="asyncCallback">The asynchronous callback</param>
        public IAsyncResult BeginGetModificationTime(string pathName, object stateObject, AsyncCallback asyncCallback)
        {
            // The same rules as the other Begin methods apply: the worker runs
            // GetModificationTime, and the default callback raises GetModificationTimeCompleted.
            GetModificationTimeCallback getModificationTimeCallback = new GetModificationTimeCallback(GetModificationTime);

            return getModificationTimeCallback.BeginInvoke(pathName, asyncCallback, stateObject);
        }

        /// <summary>
        /// Asynchronously retrieve the modification time for a remote file.
        /// </summary>
        /// <param name="asyncResult">The asynchronous result.</param>
        public DateTime EndGetModificationTime(IAsyncResult asyncResult)
        {
            // This returns the parsed time. Parse and server failures are rethrown here.
            GetModificationTimeCallback getModificationTimeCallback = (GetModificationTimeCallback)((AsyncResult)asyncResult).AsyncDelegate;

            return getModificationTimeCallback.EndInvoke(asyncResult);
        }

        /// <summary>
        /// These delegate signatures match the private routines, and their BeginInvoke and
        /// EndInvoke provide the asynchronous pattern used above. Changing a routine's parameters
        /// requires changing its delegate to match.
        /// </summary>
        private delegate void AppendCallback(Stream sourceData, string destinationPathName, bool autoCloseStream);
        private delegate void DeleteCallback(string pathName);
        private delegate void DownloadCallback(string sourcePathName, Stream destinationData, bool autoCloseStream);
        private delegate DateTime GetModificationTimeCallback(string pathName);
        private delegate string ListCallback(string pathName);
        private delegate void RenameCallback(string oldPathName, string newPathName);
        private delegate void RestartDownloadCallback(string sourcePathName, Stream destinationData, long restartMarker, bool autoCloseStream);
        private delegate void RestartUploadCallback(Stream sourceData, string destinationPathName, long restartMarker, bool autoCloseStream);
        private delegate string UploadCallback(Stream sourceData, string destinationPathName, bool autoCloseStream);
    }
}
