using System;

namespace ComponentSpace.Ftp
{
	/// <summary>
	/// Provides data for the CommandTraced event.
	/// </summary>
	public class CommandTracedEventArgs : EventArgs
	{
		/// <summary>
		/// Tells handlers which kind of trace entry the text belongs to.
		/// </summary>
		CommandTraceEntryType commandTraceEntryType;
		string traceText;

		/// <summary>
		/// Internal so that only this library creates trace entries; handlers get them read-only.
		/// </summary>
		internal CommandTracedEventArgs(CommandTraceEntryType commandTraceEntryType, string traceText)
		{
			this.commandTraceEntryType = commandTraceEntryType;
			this.traceText = traceText;
		}

		/// <summary>
		/// Gets the command trace entry type.
		/// </summary>
		public CommandTraceEntryType CommandTraceEntryType
		{
			get {return commandTraceEntryType;}
		}

		/// <summary>
		/// The trace text.
		/// </summary>
		public string TraceText
		{
			get {return traceText;}
		}
	}
}
