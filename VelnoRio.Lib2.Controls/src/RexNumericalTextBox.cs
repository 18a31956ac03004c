/*
 * A numeric text box built on RexTextBox. Key presses are filtered one character at a time, and
 * the full text is matched against a pattern rebuilt from the current culture's decimal separator.
 * Validate adds an optional inclusive MinValue–MaxValue check on top of the base check.
 * GetNumericalValue reads the text as a decimal and falls back to double parsing so that exponent
 * notation works. SetNumericalValue clamps to the limits while CheckLimits is on, and Escape
 * restores DefaultValue, or MinValue when the default also fails validation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Summary description for NumericalRexTextBox.
	/// </summary>
	[ToolboxBitmap(typeof(RexNumericalTextBox), "VelnoRio.Lib2.Controls.Icon.RexNumericalTextBox.ico")]
	public class RexNumericalTextBox : RexTextBox
	{ 
 		#region Private Data Members
		private System.ComponentModel.Container components = null;
		
		// Limits properties
		private System.Decimal	maxVal		= 10000;
		private System.Decimal	minVal		= 0;

		private System.Decimal	defVal		= 0;		// Default value
		private Boolean					cLim			= true;		// Check Limits
 		/// <summary>
 		/// Per-character filter used by OnKeyPress: signs, digits, e/E and the decimal separator
 		/// that was current when the control was built.
 		/// </summary>
 		private System.Text.RegularExpressions.Regex  rnum      = null; // Regular expression test
		private System.Globalization.NumberFormatInfo nf        = null;
		#endregion Private Data Members

		#region RexNumericalTextBox
		/// <summary>
		/// Constructor
		/// </summary>
		public RexNumericalTextBox()
		{
			InitializeComponent();
			// The separator is read once here, so rnum keeps the one in effect at construction.
			nf = (NumberFormatInfo)(NumberFormatInfo.CurrentInfo.Clone());
			String reg = @"[-+0-9eE"+nf.NumberDecimalSeparator+"]+";
			rnum = new Regex(reg);
			// Any assignment runs the RegExpression setter, which installs the full-number pattern
			// in the base control.
			this.RegExpression = String.Empty;

		}
		#endregion RexNumericalTextBox

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Dispose

		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion InitializeComponent
		
		#region Events
		protected override Boolean Validate()
		{
			if (base.Validate())
			{
				try
				{
					if (cLim)
					{
						// Both bounds are inclusive. If GetNumericalValue cannot parse the text,
						// the exception lands in the catch and the text counts as invalid.
						if (	GetNumericalValue() >= minVal &&
							GetNumericalValue() <= maxVal)
						{
							return true;
						}
					}
					else
					{
						return true;
					}
				}
				catch
				{
					return false;
				}

			}
			return false;
		}

		/// <summary>
		/// If user press escape key it come back to default value
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown ( System.Windows.Forms.KeyEventArgs e) 
		{
			base.OnKeyDown (e);

			if (e.KeyCode == Keys.Escape)
			{
				// This is a two-step fallback because DefaultValue is only clamped from below and
				// can exceed MaxValue. For example, with MaxValue 100 and DefaultValue 500, the
				// text first becomes "500", which fails, and the second check then writes
				// MinValue.
				if (!this.Validate())
				{
					this.Text = defVal.ToString();
				}

				if (!this.Validate())
				{
					this.Text = minVal.ToString();
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			// Enter (character 13) moves focus to the next control instead of being typed.
			if (e.KeyChar == 13)
			{
				Parent.SelectNextControl(this,true,true,true,true);
				return;
			}

			// Makes an exception for the Backspace and the '%'
			if	(	e.KeyChar != 8 &&		// The Backspace
					e.KeyChar != 37&&		// The '%'
					e.KeyChar != 39&&		// The '
					e.KeyChar != 3)			// ^C
			{
				System.String keyPressed = Convert.ToString(e.KeyChar);

				// A character outside rnum is swallowed by marking the event handled. Sign
				// position and character order are not checked here.
				if (!rnum.IsMatch(keyPressed))
				{
					e.Handled = true;
				}
			}
		}
		#endregion Events
		
		#region Public Methods
		public System.Decimal GetNumericalValue()
		{
			try
			{
				// Convert.ToDecimal rejects exponent notation, so "1e3" fails here and GetExpValue
				// parses it as 1000. If that also fails, the exception reaches the caller.
				return Convert.ToDecimal(this.Text);
			}
			catch
			{
				return Convert.ToDecimal(GetExpValue());
			}
		}
		public void SetNumericalValue(System.Decimal value)
		{
			// With the default limits 0 and 10000, a value of 12000 is shown as 10000 and -5 as 0.
			if (cLim)
			{
				if (value < minVal)
				{
					value = minVal;
				}

				if (value > maxVal)
				{
					value = maxVal;
				}
			}
			
			this.Text = value.ToString();
		}
		public Double GetExpValue()
		{
			return Double.Parse(Text);
		}
		public void SetExpValue(System.Decimal value)
		{
			// No limit clamping is applied here, unlike SetNumericalValue.
			this.Text = value.ToString();
		}
		#endregion Public Methods
		
		#region Public Properties
		[Browsable(false)]
		public override System.String RegExpression
		{
			set 
			{
				// The assigned value is ignored and the pattern always comes from the current
				// culture. It requires a digit before the separator, so "1.5e-3" and "-12" match
				// but ".5" does not.
				NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
				// be careful when using parentesys in the regular expression
				// be carefull using "" string for regular expression
				regText = "^[-+]?[0-9]+[" + nfi.NumberDecimalSeparator + "]?[0-9]*[eE]?[-+]?[0-9]*$";
				re = new System.Text.RegularExpressions.Regex(regText, RegexOptions.None);
			}
			get 
			{
				return regText;
			}
		}
		[Description("Default numerical Value")]
		[Category("Extended")]
		[System.ComponentModel.DefaultValue(0)]
		public System.Decimal DefaultValue
		{
			set 
			{
				// Only the lower limit is applied. The stored value is also passed to the base
				// control as text.
				if (value < minVal)
				{
					value = minVal;
				}
				defVal = value;
				base.DefaultValue = defVal.ToString();
			}
			get 
			{
				return defVal;
			}
		}
		[Category("Extended")]
		[Description("If True checks for limit")]
		[System.ComponentModel.DefaultValue(true)]
		public Boolean CheckLimits
		{
			set 
			{
				this.cLim = value;
			}
			get 
			{
				return this.cLim;
			}
		}
		[Category("Extended")]
		[Description("Min Value to check for")]
		[System.ComponentModel.DefaultValue(0)]
		public System.Decimal MinValue
		{
			set 
			{
				this.minVal = value;
			}
			get 
			{
				return this.minVal;
			}
		}
		[Description("Max Value to check for")]
		[Category("Extended")]
		[System.ComponentModel.DefaultValue(10000)]
		public System.Decimal MaxValue
		{
			set 
			{
				this.maxVal = value;
			}
			get 
			{
				return this.maxVal;
			}
		}
		#endregion Public Properties
	}
}
