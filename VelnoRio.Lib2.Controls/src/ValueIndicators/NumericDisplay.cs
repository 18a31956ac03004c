/*
 * A Windows Forms control that shows a float value on a child SevenSegmentNumber, with an optional
 * caption (Text) drawn in the upper half. Values arrive through the IControlBase members Value,
 * Error or SetValue; each real change reruns the alarm check, which sets the child's Alarm flag,
 * and rewrites the child's text from the format string, or as "Err". The layout depends on the
 * caption: without one the child fills the full height, with one it takes the lower half, and it
 * is narrowed when it has fewer than four digits. Mouse events on the child are re-raised as this
 * control's own, and hovering shows ValueDate in a tooltip.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
	/// <summary>
	/// Numeric indicator with 7 segment display
	/// </summary>
	public class NumericDisplay : System.Windows.Forms.Control, IControlBase, IControlWithAlarm, IControlWithNumericDisplay
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Brush for the caption, rebuilt from ForeColor when the control is built and whenever
		/// ForeColor changes.
		/// </summary>
		private System.Drawing.Brush brushFullForeColor;
		/// <summary>
		/// Caption font, sized from the control width by RecalcFont; it copies the family and style
		/// of the inherited Font but not its size.
		/// </summary>
		private Font font;
		private SevenSegmentNumber numericValue;
		private String numericValueFormat;
		private float actValue;
		private bool error;
		private float lowAlarm;
		private float hiAlarm;
		private AlarmMode alarmCheckType;
		private BorderStyle borderStyle;
		private string key;
        private ToolTip toolTip;
		/// <summary>
		/// Divisor for the caption height: height = client width / fontRatio. For example, width
		/// 200 with ratio 10 gives 20.
		/// </summary>
		private int fontRatio = 10;
		/// <summary>
		/// Ratio the current caption font was built with; OnPaint rebuilds the font when this
		/// differs from fontRatio. Starting at 0 makes the first painted caption build a font even
		/// before any resize.
		/// </summary>
		private int lastFontRatio = 0;
		/// <summary>
		/// Timestamp of the last value, shown only in the hover tooltip.
		/// </summary>
		private DateTime vDate;

		[
			Category("Behavior"),
			Description("If activated sound when alarm happens"),
			DefaultValue(false)
		]
		bool isSoundActivated = false; 
		/// <summary>
		/// Only stored through IsOnAlarm; CheckAlarmCondition does not write it.
		/// </summary>
		[
			Category("Behavior"),
			Description("True if an alarm arises NOT USED"),
			DefaultValue(false)
		]
		bool isOnAlarm = false; 
		/// <summary>
		/// Only stored through IsAlarmOnError; the alarm check in this class does not read it.
		/// </summary>
		[
			Category("Behavior"),
			Description("If activated consider alarm if when value is on error"),
			DefaultValue(false)
		]
		bool isAlarmOnError = false;

		/// <summary>
		/// constructor
		/// </summary>
		public NumericDisplay()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// With these flags all drawing happens in OnPaint into an off-screen buffer, which
			// keeps the repaint from flickering.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ContainerControl, true);

			// The brush must exist before the first paint that draws a caption.
			CreateForeColorObjects();
			this.borderStyle = BorderStyle.None;
			this.numericValue = new SevenSegmentNumber ();
			this.numericValue.SegmentOffset = 1;
			// Four digits match the four digit places in "000.0"; for example, 12.34 is shown as
			// "012.3".
			this.numericValue.Digits = 4;
			this.numericValueFormat = ("000.0");
			this.numericValue.Name = ("NumericValue");
			this.numericValue.BorderStyle = this.borderStyle;
			// The child covers most of the client area, so its events are forwarded here to reach
			// handlers attached to this control.
			this.numericValue.Click += new System.EventHandler (this.numericValue_Click);
			this.numericValue.DoubleClick += new System.EventHandler (this.numericValue_DoubleClick);
			this.numericValue.MouseDown += new System.Windows.Forms.MouseEventHandler (this.numericValue_MouseDown);
			this.numericValue.MouseMove += new System.Windows.Forms.MouseEventHandler (this.numericValue_MouseMove);
			this.numericValue.MouseUp += new System.Windows.Forms.MouseEventHandler (this.numericValue_MouseUp);
			this.numericValue.MouseHover += new EventHandler(numericValue_MouseHover);
			
			Controls.Add(numericValue);

			// The alarm check is not run here, so the child's Alarm flag is not set from these
			// defaults. Value 0 lies outside 10..90, but it is not evaluated until a property
			// changes.
			this.actValue = 0;
			this.lowAlarm = 10;
			this.hiAlarm = 90;
			this.alarmCheckType = AlarmMode.OutsideRange;
			toolTip = new ToolTip();
			toolTip.AutoPopDelay = 5000;
			toolTip.InitialDelay = 250;
			toolTip.ReshowDelay = 50;
			toolTip.ShowAlways = true;
		}

		#region Type handling

		/// <summary>
		/// Keeps the caption brush and font in step with ForeColor and Font changes.
		/// </summary>
		private void InitializeComponent()
		{
			this.ForeColorChanged += new EventHandler(NumericDisplay_ForeColorChanged);
			this.FontChanged += new EventHandler(NumericDisplay_FontChanged);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Divides the client width by fontRatio and clamps the result to at least 6. For example,
		/// width 40 with ratio 10 gives 4, which becomes 6.
		/// </summary>
		private void RecalcFont()
		{
			// A zero ratio would divide by zero, so it falls back to 10.
			if (fontRatio == 0) fontRatio = 10;
			int fontHeight = this.ClientRectangle.Width / fontRatio;
			if (fontHeight < 6) fontHeight = 6;
			this.font = new Font (Font.FontFamily.Name, fontHeight, Font.Style);
			lastFontRatio = fontRatio;
		}

		/// <summary>
		/// Centres the child horizontally. With a caption it sits in the lower half; without one it
		/// uses the full height.
		/// </summary>
		private void RecalcNumericValuePosition()
		{
			// Substract 2 px for left & right borders
			if (this.Text != null && this.Text != string.Empty)
			{
				// Example: client width 202 leaves 200; with 3 digits that becomes 150, placed at
				// x = (202 - 150) / 2 = 26. Digit counts above 4 are not widened. For an odd
				// height of 101, heigh is 50 and y is 51.
				int width = this.ClientRectangle.Width - 2;
				int heigh = this.ClientRectangle.Height / 2;
				if (numericValue.Digits < 4) width = width * numericValue.Digits / 4;
				this.numericValue.Location = new Point(((this.ClientRectangle.Width - width) / 2), (this.ClientRectangle.Height - heigh)) ;
				this.numericValue.Size = new Size(width, heigh);
			}
			else
			{
				int width = this.ClientRectangle.Width - 2;
				int heigh = this.ClientRectangle.Height;
				if (numericValue.Digits < 4) width = width * numericValue.Digits / 4;
				this.numericValue.Location = new Point(((this.ClientRectangle.Width - width) / 2), 0);
				this.numericValue.Size = new Size( width, heigh);
			}
		}

		#endregion

		#region Event handling

		protected override void OnPaint (PaintEventArgs e)
		{
			// Below 50 px of width nothing is painted, not even the caption or the border.
			if (this.ClientRectangle.Width < 50) return;
			StringFormat stringFormat = new StringFormat ();
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;

			if (Text != null && Text != string.Empty)
			{
				// The FontRatio setter only invalidates, so the new ratio is applied here on the
				// next paint.
				if (fontRatio != lastFontRatio) RecalcFont ();
				Rectangle textRectangle = new Rectangle (0, 0, ClientRectangle.Width,
				                                         ClientRectangle.Height / 2);
				e.Graphics.DrawString (this.Text, this.font, this.brushFullForeColor, textRectangle, stringFormat);
			}

			// BorderStyle.None draws no border. The child receives the same style and draws its
			// own border.
			switch (this.borderStyle)
			{
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder3D (e.Graphics, this.ClientRectangle, Border3DStyle.Flat);
					break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder3D (e.Graphics, this.ClientRectangle, Border3DStyle.Raised);
					break;
			}
		}

		/// <summary>
		/// The child is repositioned before the caption font is rebuilt and the control repainted,
		/// so both match the new size.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			RecalcNumericValuePosition();
			RecalcFont();
			Invalidate();
		}

		/// <summary>
		/// Checks if the alarm condition is reached. Since this function is called when
		/// some changes happen it also takes care of the view refresh when the alarm condition
		/// changes
		/// </summary>
		private void CheckAlarmCondition()
		{
			// An error raises the alarm whatever the mode. Both range tests are strict: with
			// 10..90, InsideRange alarms at 50 but not at 10, and OutsideRange alarms at 9.9 and
			// 95 but not at 10. Any other mode leaves the alarm off.
			bool newAlarm = false;
			if (error) newAlarm = true;
			else switch (alarmCheckType)
			{
				case AlarmMode.InsideRange:
					if (actValue > lowAlarm && actValue < hiAlarm)
						newAlarm = true;
					break;
				case AlarmMode.OutsideRange:
					if (actValue < lowAlarm || actValue > hiAlarm)
						newAlarm = true;
					break;
			}
			// Written on every check; the callers invalidate afterwards.
			numericValue.Alarm = newAlarm;
		}

		private void CreateForeColorObjects()
		{
			this.brushFullForeColor = new SolidBrush (this.ForeColor);
		}

		protected override void OnMouseHover(EventArgs e)
		{
            try
            {
			    base.OnMouseHover(e);
			    // Shows ValueDate for 3 seconds. Any exception from the tooltip is swallowed.
			    toolTip.Show(ValueDate.ToString(), this, 3000);
            }
            catch { }
		}

		private void numericValue_MouseHover(object sender, EventArgs e)
		{
            try
            {
			    // Raises this control's own MouseHover for hovers over the child, and anchors the
			    // tooltip to the child.
			    base.OnMouseHover(e);
			    toolTip.Show(ValueDate.ToString(), this.numericValue, 3000);
            }
            catch { }
		}

		private void NumericDisplay_FontChanged(object sender, EventArgs e)
		{
			RecalcFont();
			Invalidate();
		}
		private void NumericDisplay_ForeColorChanged(object sender, EventArgs e)
		{
			CreateForeColorObjects();
			Invalidate();
		}

		private void UpdateNumericValue()
		{
			// float.ToString uses the current culture, so the decimal separator follows the user's
			// settings.
			this.numericValue.Text = this.error ? "Err" : this.actValue.ToString(this.numericValueFormat);
		}

		private void numericValue_Click(object sender, EventArgs e)
		{
			this.OnClick(e);
		}

		private void numericValue_DoubleClick(object sender, EventArgs e)
		{
			this.OnDoubleClick(e);
		}

		private void numericValue_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}

		private void numericValue_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}

		private void numericValue_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}
		#endregion

		#region Defaults overrides

		[
			Browsable(true), // Avoid hiding from property browser
			DefaultValue("") // Avoid different default values in different culture settings
		]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// The caption changes the layout, so the display is repositioned before the
				// repaint.
				base.Text = value;
				// A caption moves the child between full height and the lower half, so the layout
				// is redone before the repaint.
				RecalcNumericValuePosition();
				Invalidate();
			}
		}
		#endregion
		#region IControlBase Members

		[
			Category("Behavior"),
			DefaultValue(0.00f),
			Description("Determines the actual value indicated.")
		]
		float IControlBase.Value
		{
			get 
			{
				return this.actValue;
			}
			set
			{
				// An unchanged value skips everything, so setting 0 right after construction does
				// not evaluate the alarm or write the child's text.
				if (actValue == value) return;
				this.actValue = value;
				CheckAlarmCondition();
				UpdateNumericValue();
				Invalidate();
			}
		}

		public System.DateTime ValueDate
		{
			get
			{
				return vDate;
			}
			set
			{
				vDate = value;
			}
		}
		[
			Category("Behavior"),
			DefaultValue(0),
			Description("Determines if the control should indicate an error condition")
		]
		bool IControlBase.Error
		{
			get 
			{
				return this.error;
			}
			set
			{
				// As with Value, an unchanged flag triggers no recheck or text update.
				if (error == value) return;
				this.error = value;
				CheckAlarmCondition();
				UpdateNumericValue();
				Invalidate();
			}
		}

		[
			Category("Appearance"),
			DefaultValue(BorderStyle.None),
			Description("Determines if the control has a visible border.")
		]
		BorderStyle IControlBase.BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				this.borderStyle = value;
				// The border style is mirrored to the child so both draw the same frame.
				this.numericValue.BorderStyle = this.borderStyle;
				Invalidate();
			}
		}

		string IControlBase.Key {
			get {
				return this.key;
			}
			set {
				this.key = value;
			}
		}

		/// <summary>
		/// The date is stored first, so a tooltip shown after this call already has it. Value and
		/// Error each rerun the check, so the final alarm and text reflect both. When err is true
		/// the last text written is "Err".
		/// </summary>
		void IControlBase.SetValue (float val, DateTime dt, bool err)
		{
			this.ValueDate = dt;
			((IControlBase)this).Value       = val;
			((IControlBase)this).Error       = err;
		}

		public int FontRatio
		{
			get	{ return this.fontRatio; }
			// Only invalidates; OnPaint notices the new ratio through lastFontRatio. A value of 0
			// becomes 10 when the font is rebuilt.
			set
			{
				this.fontRatio = value;
				Invalidate ();
			}
		}
		#endregion

		#region IControlWithAlarm Members

		[
			Category("Behavior"),
			DefaultValue(AlarmMode.OutsideRange),
			Description("The type of alarm check.")
		]
		AlarmMode IControlWithAlarm.AlarmCheckType
		{
			get
			{
				return this.alarmCheckType;
			}
			set
			{
				// Alarm settings rerun the check at once but leave the displayed text as it is.
				this.alarmCheckType = value;
				CheckAlarmCondition();
				Invalidate();
			}
		}
		
		[
			Category("Behavior"),
			DefaultValue(10f),
			Description("The low alarm set point.")
		]
		float IControlWithAlarm.LowAlarm
		{
			get
			{
				return this.lowAlarm;
			}
			set
			{
				this.lowAlarm = value;
				CheckAlarmCondition();
				Invalidate();
			}
		}

		[
			Category("Behavior"),
			DefaultValue(90f),
			Description("The high alarm set point.")
		]
		float IControlWithAlarm.HiAlarm
		{
			get
			{
				return this.hiAlarm;
			}
			set
			{
				this.hiAlarm = value;
				CheckAlarmCondition();
				Invalidate();
			}
		}

		/// <summary>
		/// These three flags are only stored and read back here.
		/// </summary>
		public bool IsSoundActivated
		{
			get { return isSoundActivated; }
			set { this.isSoundActivated = value; }
		}
		public bool IsOnAlarm
		{
			get { return isOnAlarm; }
			set { this.isOnAlarm = value; }
		}
		public bool IsAlarmOnError
		{
			get { return isAlarmOnError; }
			set { this.isAlarmOnError = value; }
		}
		#endregion

		#region IControlWithNumericDisplay Members

		[
			Category("Appearance"),
			DefaultValue(3),
			Description("Determines how many digits are displayed by the numeric indicator.")
		]
		int IControlWithNumericDisplay.NumericValueDigits
		{
			get
			{
				return this.numericValue.Digits;
			}
			set
			{
				// Changing the digit count does not change numericValueFormat, so the format may
				// need setting as well.
				this.numericValue.Digits = value; 
				RecalcNumericValuePosition();
				Invalidate();
			}
		}
		
		[
			Category("Appearance"),
			DefaultValue("000"),
			Description("Determines the digits format inside the numeric indicator.")
		]
		string IControlWithNumericDisplay.NumericValueFormat
		{
			get
			{
				return this.numericValueFormat;
			}
			set
			{
				this.numericValueFormat = value;
				// Update the current displayed value with the new format
				this.numericValue.Text = this.actValue.ToString(this.numericValueFormat);
			}
		}
		
		[
			Category("Appearance"),
			DefaultValue(true),
			Description("Determines if the numeric value is displayed.")
		]
		bool IControlWithNumericDisplay.ShowNumericValue
		{
			get
			{
				return this.numericValue.Visible;
			}
			set
			{
				// Hiding the child leaves the caption and border painted.
				this.numericValue.Visible = value;
				Invalidate();
			}
		}

		[
			Category("Appearance"),
			Description("Determines the numeric value foreground color.")
		]
		Color IControlWithNumericDisplay.NumericValueForeColor
		{
			get
			{
				return this.numericValue.ForeColor;
			}
			set
			{
				// These colours go straight to the child, which handles its own repaint.
				this.numericValue.ForeColor = value;
			}
		}

		[
			Category("Appearance"),
			Description("Determines the numeric value background color.")
		]
		Color IControlWithNumericDisplay.NumericValueBackColor
		{
			get
			{
				return this.numericValue.BackColor;
			}
			set
			{
				this.numericValue.BackColor = value;
			}
		}

		[
			Category("Appearance"),
			Description("Determines the numeric value color during the alarm condition.")
		]
		Color IControlWithNumericDisplay.NumericValueAlarmColor
		{
			get
			{
				return this.numericValue.AlarmColor;
			}
			set
			{
				this.numericValue.AlarmColor = value;
			}
		}

		#endregion
	}
}
