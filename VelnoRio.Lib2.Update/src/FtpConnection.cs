using System;

namespace VelnoRio.Lib2.Update
{
	/// <summary>
	/// Parameters of an FTP download: server, path and name of the file, login and the local
	/// file to save.
	/// </summary>
	public class FtpConnection
	{
		private string server;
		private string filePath;
		private string fileName;
		private string userName;
		private string userPsw;
		private string fileToSave = string.Empty;

		/// <summary>
		/// Reads a link "ftp://user:password@server/path/file" (without a user the login is
		/// anonymous); the path is relative to the login directory, "." for a file there.
		/// </summary>
		/// <param name="url">The link.</param>
		/// <returns>The connection, or null if the link is not an ftp link to a file.</returns>
		public static FtpConnection ParseLink(string url)
		{
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Scheme != Uri.UriSchemeFtp)
				return null;

			string path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
			int slash = path.LastIndexOf('/');
			if (slash == path.Length - 1)
				return null;

			string[] login = uri.UserInfo.Split(new char[] {':'}, 2);
			FtpConnection conn = new FtpConnection();
			conn.server = uri.Host;
			conn.filePath = (slash < 0) ? "." : path.Substring(0, slash);
			conn.fileName = path.Substring(slash + 1);
			conn.userName = (login[0].Length > 0) ? Uri.UnescapeDataString(login[0]) : "anonymous";
			conn.userPsw = (login.Length > 1) ? Uri.UnescapeDataString(login[1]) : string.Empty;
			return conn;
		}

		public string Server
		{
			get {return server;}
		}

		public string FilePath
		{
			get {return filePath;}
		}

		public string FileName
		{
			get {return fileName;}
		}

		public string UserName
		{
			get {return userName;}
		}

		public string UserPsw
		{
			get {return userPsw;}
		}

		/// <summary>
		/// The local file to save to; empty until set.
		/// </summary>
		public string FileToSave
		{
			get {return fileToSave;}
			set {fileToSave = value;}
		}
	}
}
