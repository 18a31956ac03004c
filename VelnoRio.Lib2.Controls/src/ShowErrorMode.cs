using System;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// How RexTextBox reports a validation result (see RexTextBox.ShowMessage).
	/// </summary>
	public enum ShowErrorMode
	{
		Control,
		MessageBox,
		Exception,
		None,
		RaiseEvent
	}

	/// <summary>
	/// Payload of RexTextBox.OnErrorValidate / OnNoErrorValidate: the validated text and the
	/// error message (empty when the text is valid).
	/// </summary>
	public class ControlErrorEventArgs : EventArgs
	{
		private string text;
		private string message;

		public ControlErrorEventArgs(string text, string msg)
		{
			this.text = text;
			this.message = msg;
		}

		public string Text
		{
			get { return text; }
		}

		public string Message
		{
			get { return message; }
		}
	}
}
