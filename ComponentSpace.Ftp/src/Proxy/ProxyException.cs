using System;

namespace ComponentSpace.Ftp.Proxy
{
	/// <summary>
	/// Proxy client exception.
	/// </summary>
	[Serializable]
	internal class ProxyException : ApplicationException
	{
		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="message">The message.</param>
		internal ProxyException(string message) : base(message)
		{
		}

		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		internal ProxyException(string message, Exception innerException) : base(message, innerException)
		{
		}
	};
}
