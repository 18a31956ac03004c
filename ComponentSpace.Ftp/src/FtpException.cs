namespace ComponentSpace.Ftp
{
	using ComponentSpace.Ftp.Commands;
	using System;

    /// <summary>
    /// Exception thrown when an FTP command fails.
    /// </summary>
    [Serializable()]
    public class FtpException : ApplicationException
    {
        /// <summary>
        /// Set only by the reply constructor, so it is null when the failure did not come from a
        /// negative server reply.
        /// </summary>
        private FtpCommandReply ftpCommandReply;

        /// <summary>
        /// Constructs the FTP exception.
        /// </summary>
        /// <param name="message">A message that describes the exception.</param>
        internal FtpException(string message) : base(message)
        {
        }
        
        /// <summary>
        /// Constructs the FTP exception.
        /// </summary>
        /// <param name="message">A message that describes the exception.</param>
        /// <param name="innerException">The exception that is the cause of the FTP exception.</param>
        internal FtpException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructs the FTP exception.
        /// </summary>
        /// <param name="message">A message that describes the exception.</param>
        /// <param name="ftpCommandReply">The FTP command reply.</param>
        internal FtpException(string message, FtpCommandReply ftpCommandReply) : base(message)
        {
            // The reply is kept so callers can inspect the server's code and text after catching.
            this.ftpCommandReply = ftpCommandReply;
        }

        /// <summary>
        /// Gets the FTP command reply.
        /// </summary>
        public FtpCommandReply FtpCommandReply { get {return ftpCommandReply;} }
	}
}
