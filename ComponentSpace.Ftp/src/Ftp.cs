namespace ComponentSpace.Ftp
{
	using System;
	using System.Text;
	using System.Diagnostics;

	/// <summary>
	/// Utility class.
	/// </summary>
	internal class Ftp
	{
		/// <summary>
		/// BooleanSwitch is off by default, so nothing is traced unless the "ComponentSpace.Ftp"
		/// switch is enabled in configuration.
		/// </summary>
		private static BooleanSwitch	traceSwitch = new BooleanSwitch("ComponentSpace.Ftp", "FTP Class Library");


		/// <summary>
		/// Evaluation nag.
		/// </summary>
		public static void ShowNagDialog()
		{
		}


		/// <summary>
		/// Provides details of the trace switch.
		/// </summary>
		public static bool TraceEnabled
		{
			get { return traceSwitch.Enabled; }
		}

		
		/// <summary>
		/// Trace text output.
		/// </summary>
		/// <param name="text">Text.</param>
		public static void Trace(string text)
		{
			if (!TraceEnabled)
			{
				return;
			}

			StringBuilder stringBuilder = new StringBuilder();

			// The "T" format gives the current culture's long time pattern, e.g. "14:05:09: text".
			stringBuilder.Append(System.DateTime.Now.ToString("T"));
			stringBuilder.Append(": ");
			stringBuilder.Append(text);

			string trace = stringBuilder.ToString();

			System.Diagnostics.Trace.WriteLine(trace);
			// Flushing after every line writes output immediately rather than when the listener
			// buffers fill.
			System.Diagnostics.Trace.Flush();
		}


		/// <summary>
		/// Trace exception output.
		/// </summary>
		/// <param name="exception">Exception.</param>
		public static void Trace(Exception exception)
		{
			if (!TraceEnabled)
			{
				return;
			}

			Trace("Exception: " + exception.ToString());
		}


		/// <summary>
		/// Trace a method entry.
		/// </summary>
		/// <param name="className">Class name.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="arguments">Array containing method arguments.</param>
		public static void TraceEntry(string className, string methodName, params object[] arguments)
		{
			if (!TraceEnabled)
			{
				return;
			}

			StringBuilder stringBuilder = new StringBuilder();

			stringBuilder.Append("Enter ");
			stringBuilder.Append(className);
			stringBuilder.Append(".");
			stringBuilder.Append(methodName);
			if (arguments.Length > 0)
			{
				stringBuilder.Append("(");
				for (int i = 0; i < arguments.Length; i++)
				{
					if (i > 0)
					{
						stringBuilder.Append(", ");
					}

					// A null argument appends nothing, leaving an empty slot between commas.
					stringBuilder.Append(arguments[i]);
				}
				stringBuilder.Append(")");
			}

			string trace = stringBuilder.ToString();

			Ftp.Trace(trace);
		}


		/// <summary>
		/// Trace void method exit.
		/// </summary>
		/// <param name="className">Class name.</param>
		/// <param name="methodName">Method name.</param>
		public static void TraceExit(string className, string methodName)
		{
			if (!TraceEnabled)
			{
				return;
			}

			// Passing null writes the exit line with no return-value part.
			TraceExit(className, methodName, null);
		}


		/// <summary>
		/// Trace method exit.
		/// </summary>
		/// <param name="className">Class name.</param>
		/// <param name="methodName">Method name.</param>
		/// <param name="returnValue">Method return value.</param>
		public static void TraceExit(string className, string methodName, object returnValue)
		{
			if (!TraceEnabled)
			{
				return;
			}

			StringBuilder stringBuilder = new StringBuilder();

			stringBuilder.Append("Exit ");
			stringBuilder.Append(className);
			stringBuilder.Append(".");
			stringBuilder.Append(methodName);
			// A null return value produces the same line as a void exit.
			if (returnValue != null)
			{
				stringBuilder.Append("(");
				stringBuilder.Append(returnValue);
				stringBuilder.Append(")");
			}

			string trace = stringBuilder.ToString();

			Ftp.Trace(trace);
		}
	}
}
