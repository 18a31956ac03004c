namespace ComponentSpace.Ftp
{
	using System;

	/// <summary>
	/// The list receive event arguments.
	/// </summary>
	/// <remarks>
	/// Passed to the list receive event handler providing information associated with events.
	/// </remarks>
	public class ListLineAvailableEventArgs : EventArgs
	{
		private string listLine;

		internal ListLineAvailableEventArgs(string listLine)
		{
			// Holds one listing line as received, before any parsing.
			this.listLine = listLine;
		}

		/// <summary>
		/// Gets the list line.
		/// </summary>
		/// <value>The list line.</value>
		public string ListLine
		{
			get
			{
				return listLine;
			}
		}
	}
}
