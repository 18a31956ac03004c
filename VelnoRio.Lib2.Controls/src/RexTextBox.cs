/*
 * TextBox that checks its text against a regular expression when focus leaves it and reports a
 * failure in the way ShowMode selects: text in another control, a message box, an exception, one
 * of two events, or nothing. On Enter it stores the current text, or DefaultValue if the text does
 * not match, so that Escape can restore it. OnEnter uses the compiled regex directly, so
 * RegExpression must be assigned before the control first gets focus.
 */
using System; 
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;


namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Extended TextBox using regular expression.
	/// </summary>
	[ToolboxBitmap(typeof(RexTextBox), "VelnoRio.Lib2.Controls.RexTextBox.ico")]
	public class RexTextBox : TextBox
	{
		private ShowErrorMode mode;
		private bool beepOnError;
		private MessageBoxIcon icon;
		private Control ctr=null;
		/// <summary>
		/// When true, an empty Text fails Validate before the regex is tried.
		/// </summary>
		private bool isRequired = true;
		private string msg=string.Empty;
		private string title = string.Empty;
		/// <summary>
		/// Text restored on Escape; captured on each Enter while resetInValue is set.
		/// </summary>
		private string inValue;
		private bool resetInValue = true;
		private string defVal=string.Empty;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// While this stays empty, Validate returns false for any text.
		/// </summary>
		protected string regText = string.Empty;

		public event EventHandler OnErrorValidate;
		public event EventHandler OnNoErrorValidate;
		
		protected Regex re;

		/// <summary>
		/// Default value if initial value doesn't match regex; must be assigned
		/// </summary>
		[Category("Extended"), Description("Default Value if initial value doesn't match regex; must be assigned"), Localizable(true)]
		public string DefaultValue {
			get {return this.defVal;}
			set {
				if (value==null)
					throw new ArgumentException("DefaultValue cannot be null", "DefaultValue");
				this.defVal=value;
			}
		}
		
		/// <summary>
		/// If True check for validation
		/// </summary>
		[Category("Extended"), Description("If True check for validation"),DefaultValue(true), Localizable(true)]
		public bool IsRequired {
			get {return this.isRequired;}
			set {this.isRequired=value;}
		}
		
		/// <summary>
		/// ShowMode type
		/// </summary>
		[Category("Extended"), Description("ShowMode type"), RefreshProperties(RefreshProperties.All)]
		public ShowErrorMode ShowMode {
			get {return this.mode;}
			set {
				this.mode=value;
				// Clears the settings the new mode does not use: Control keeps DisplayControl and
				// drops Title and IconType, MessageBox keeps Title and IconType and drops
				// DisplayControl, and the other modes drop all three.
				switch(this.mode) {
					case ShowErrorMode.Control :
						this.title = string.Empty;
						this.icon=MessageBoxIcon.None;
						break;
					case ShowErrorMode.MessageBox:
						this.ctr=null;
						break;
					case ShowErrorMode.Exception:
						this.ctr=null;
						this.title = string.Empty;
						this.icon=MessageBoxIcon.None;
						break;
					case ShowErrorMode.None:
						this.ctr = null;
						this.title = string.Empty;
						this.icon = MessageBoxIcon.None;
						break;
					case ShowErrorMode.RaiseEvent:
						this.ctr = null;
						this.title = string.Empty;
						this.icon = MessageBoxIcon.None;
						break;
				}
			}
		}

		/// <summary>
		/// Regular expression to validate text; Must be assigned
		/// </summary>
		[Category("Extended"), Description("Regular expression to validate text; Must be assigned")]
		public virtual string RegExpression {
			get {return this.regText;}
			set {
				if (value==null)
					throw new ArgumentException("RegExpression must be a not null value", "RegExpression");
				// regText is stored before the Regex is built, so an invalid pattern makes the
				// constructor throw and leaves regText updated while re still holds the previous
				// pattern.
				this.regText=value;
				this.re = new Regex(this.regText , RegexOptions.None);
			}
		}

		/// <summary>
		/// Error message to show
		/// </summary>
		[Category("Extended"), Description("Error message to show"), Localizable(true)]
		public string Message {
			get {return this.msg;}
			set {
				// Null is stored as an empty string so ShowMessage never passes null text.
				if (value==null) this.msg=string.Empty;
				else this.msg=value;
			}
		}
		
		/// <summary>
		/// If True beep in case of error
		/// </summary>
		[Category("Extended"), Description("If True beep in case of error"), DefaultValue(false)]
		public bool BeepOnError {
			get {return this.beepOnError;}
			set {this.beepOnError=value;}
		}

		/// <summary>
		/// Control where show error message if ShowMode=Control 
		/// </summary>
		[Category("Extended"), Description("Control where show error message if ShowMode=Control ")]
		public Control DisplayControl {
			get {return this.ctr;}
			set {this.ctr=value;}
		}
		
		/// <summary>
		/// MessageBox Title if ShowMode=MessageBox
		/// </summary>
		[Category("Extended"), Description("MessageBox Title if ShowMode=MessageBox"), Localizable(true)]
		public string Title {
			get {return this.title;}
			set {this.title = value;}
		}
		
		/// <summary>
		/// Message Box icon if se ShowMode=MessageBox
		/// </summary>
		[Category("Extended"), Description("Message Box icon if se ShowMode=MessageBox")]
		public MessageBoxIcon IconType {
			get {return this.icon;}
			set {this.icon=value;}
		}

		/// <summary>
		/// Initializes a new instance of the RexTextBox class.
		/// </summary>
		public RexTextBox()
		{
			// This call is required by the Windows.Forms Designer.
            		InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any used resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
                		components.Dispose();
	   		base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// res is the result of Validate. Control mode clears the target on success and writes
		/// Message on failure; MessageBox and Exception act only on failure; RaiseEvent fires
		/// OnNoErrorValidate or OnErrorValidate; None does nothing.
		/// </summary>
		private void ShowMessage(bool res) {
			switch(this.mode) {
				case ShowErrorMode.Control :
					if (this.ctr!=null) {
						if (res) this.ctr.Text="";
						else this.ctr.Text=this.msg;
					}
					break;
				case ShowErrorMode.MessageBox:
					if (!res) MessageBox.Show(this, this.msg, this.title, MessageBoxButtons.OK, this.icon);
					break;
				case ShowErrorMode.Exception:
					// Thrown from inside OnValidating, so base.OnValidating is not reached.
					if (!res) throw new ApplicationException(this.Text+" is not a valid value");
					break;
				case ShowErrorMode.RaiseEvent:
					if (!res) {
						if (this.OnErrorValidate!=null)
							this.OnErrorValidate(this, new ControlErrorEventArgs(this.Text, this.msg));
					} else {
						if (this.OnNoErrorValidate!=null)
							this.OnNoErrorValidate(this, new ControlErrorEventArgs(this.Text, string.Empty));
					}
					break;
			}
		}

		/// <summary>
		/// Returns true only when a regex is set and matches. With IsRequired false, empty text
		/// still goes to the regex: for the pattern ^\d+$ an empty box fails, while ^\d*$ accepts
		/// it.
		/// </summary>
		protected virtual bool Validate() {
			if (this.isRequired) {
				if (this.Text =="") return false;
			}
			if (this.regText!=string.Empty) {
				if (this.re.IsMatch(this.Text))
					return true;
				else
					return false;
			}
			return false;		
		}

		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			if (this.resetInValue) {
				if (this.re.IsMatch(base.Text)) {
					this.inValue=this.Text;
				} else {
					// Falls back to DefaultValue. The default empty DefaultValue only passes when
					// the regex matches an empty string.
					if (this.re.IsMatch(this.defVal)) {
						this.inValue=this.defVal;
					} else {
						throw new ArgumentException("DefaultValue must be assigned and must be valid", "DefaultValue");
					}
				}
			}
		}
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if (e.KeyCode==Keys.Escape) {
				if (this.resetInValue) {
					// Restores the stored value only if it still matches the current regex, which
					// may have changed since Enter.
					if (this.re.IsMatch(this.inValue)) this.Text=this.inValue;
				}
			}
		}
		protected override void OnValidating(CancelEventArgs e)
		{
			// The result drives both the feedback and whether leaving the control is allowed.
			bool ret = this.Validate();
			this.ShowMessage(ret);
			// Validating subscribers run only for valid text, so they never see a rejected value.
			if (ret)
				base.OnValidating(e);
			else {
				// In None mode invalid text is not reported and does not cancel, so focus may
				// leave with an invalid value.
				if (this.mode!=ShowErrorMode.None)
					e.Cancel=true;
			}
		}
	}
}
