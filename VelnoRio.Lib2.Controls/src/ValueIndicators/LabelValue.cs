/*
 * A WinForms label that paints its Text, optionally followed by a formatted value or " Err",
 * centred in its client area. The font size is derived from the control width. Values arrive
 * through the IControlBase members, usually SetValue, which stores the timestamp, value and error
 * flag and switches on the numeric display. The value and error setters repaint only when
 * something changes. The font is rebuilt on resize, on font change and at the first paint after
 * FontRatio changes, and hovering shows the value timestamp in a tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using VelnoRio.Lib2.Utilities;
using VelnoRio.Lib2.Math;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
	/// <summary>
	/// Summary description for Numeric.
	/// </summary>
	public class LabelValue : System.Windows.Forms.Control, IControlBase
	{ 
		#region Private Data Members
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Recreated on every ForeColor change so the text follows the current colour.
		/// </summary>
		private System.Drawing.Brush		brushFullForeColor  = null;
		private System.Drawing.Font			font                = null;
		private System.Single						actValue						= 0F;
		private Boolean									error								= false;
		private BorderStyle							borderStyle					= BorderStyle.None;
		private Boolean									showNumericValue		= false;
		private String									numericValueFormat;
		/// <summary>
		/// Starts at 0 so it differs from fontRatio until RecalcFont has run once.
		/// </summary>
		private Int32                   lastFontRatio							= 0;
		/// <summary>
		/// Divisor from control width to font size; a larger value gives smaller text.
		/// </summary>
		private Int32                   fontRatio						= 10;
		private String									key;
		private System.Windows.Forms.ToolTip toolTip;
		private DateTime								vDate;
		#endregion Private Data Members
		
		#region Constructors
		
		public LabelValue()
		{
			InitializeComponent();
			// Double-buffered user painting avoids flicker, and ResizeRedraw repaints on every
			// size change.
			SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.ResizeRedraw       ,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.ContainerControl, true);

			this.CreateForeColorObjects();
			this.borderStyle    = BorderStyle.None;
			this.numericValueFormat = "0.00";
			this.actValue = 0F;
			this.toolTip = new System.Windows.Forms.ToolTip();
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 250;
			this.toolTip.ReshowDelay = 50;
			this.toolTip.ShowAlways = true;
		}
		#endregion Constructors
		
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.ForeColorChanged += new System.EventHandler(this.LabelValue_ForeColorChanged);
			this.FontChanged += new System.EventHandler(this.LabelValue_FontChanged);
		}
		#endregion InitializeComponent
		
		#region Private Methods
		private void RecalcFont()
		{
			// A ratio of 0 would divide by zero, so it is replaced by 20 and kept.
			if (fontRatio == 0)
			{
				fontRatio = 20;
			}

			// For example, width 200 with ratio 10 gives a size-20 font. Width 40 gives 4, which
			// is raised to the minimum of 6.
			int fontsize = ClientRectangle.Width / fontRatio;
			if (fontsize < 6)
			{
				// 6 is the min number of pixel that is possible to draw a character
				fontsize = 6;
			}

			// Only the family and style come from Font; the size always comes from the width.
			font = new Font(Font.FontFamily.Name, (float)fontsize ,Font.Style);
			lastFontRatio = fontRatio;
		}
		#endregion Private Methods
   
		#region Events
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Below 50 pixels of width nothing is drawn, not even the border.
			if(ClientRectangle.Width < 50)
			{
				return;
			}
			
			System.Drawing.StringFormat formatCenterCenter = new System.Drawing.StringFormat();
			formatCenterCenter.Alignment     = StringAlignment.Center;
			formatCenterCenter.LineAlignment = StringAlignment.Center;
			String s = null;
			if((Text != null)&&(Text != String.Empty))
			{
				s = Text;
			}
			// With Text "Temp", value 21.456 and format "0.00", this draws "Temp 21.46"; with the
			// error flag set it draws "Temp Err". With no Text, the string starts with a space.
			if(showNumericValue)
			{
				if(error)
				{
					s += " Err";
				}
				else
				{
					s += " " + actValue.ToString(numericValueFormat);
				}
			}
			if((s != null) && (s != String.Empty))
			{
				// Picks up a FontRatio change made since the last recalculation.
				if(fontRatio != lastFontRatio)
				{
					this.RecalcFont();
				}
				System.Drawing.Rectangle txtRect    = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height);
				e.Graphics.DrawString(s, font, brushFullForeColor, txtRect, formatCenterCenter);
			}
			switch(borderStyle)
			{
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Flat);
					break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
					break;
			}
		}
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			this.RecalcFont();
			this.Invalidate();
		}		
		private void CreateForeColorObjects()
		{
			this.brushFullForeColor = new SolidBrush(ForeColor);
		}
		
		protected override void OnMouseHover(EventArgs e)
		{
			try
			{
				base.OnMouseHover (e);
				// Shows the ValueDate timestamp for 3 seconds. Any exception from showing the
				// tooltip is ignored.
				toolTip.Show(this.ValueDate.ToString(), this, 3000);
			}
			catch{}
		}

		private void LabelValue_FontChanged(object sender, System.EventArgs e)
		{
			this.RecalcFont();
			this.Invalidate();
		}
		
		private void LabelValue_ForeColorChanged(object sender, System.EventArgs e)
		{
			this.CreateForeColorObjects();
			this.Invalidate();
		}
		#endregion Events
		
		#region Public Properties
		[Browsable(true)]
		[DefaultValue("")]
		public override String Text
		{
			set 
			{
				base.Text = value;
				this.Invalidate();
			}
			get 
			{
				return base.Text;
			}
		}
		#endregion Public Properties

		#region IControlBase
		String IControlBase.Key
		{
			set
			{
				key = value;
			}
			get
			{
				return key;
			}
		}
		[System.ComponentModel.Description("Determines the actual value indicated.")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Category("Behavior")]
		System.Single IControlBase.Value
		{
			set 
			{
				// An equal value returns early, so repeated identical updates cause no repaint.
				if(actValue == value)
				{
					return;
				}

				actValue = value;
				this.Invalidate();
			}
			get 
			{
				return actValue;
			}
		}
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Determines if the current value is displayed after the label")]
		[System.ComponentModel.DefaultValue(false)]
		public Boolean ShowNumericValue
		{
			set 
			{
				showNumericValue = value;
			}
			get 
			{
				return showNumericValue;
			}
		}
		public DateTime ValueDate
		{
			set 
			{
				vDate = value;
			}
			get 
			{
				return vDate;
			}
		}
		[System.ComponentModel.Description("Determines the format of the numeric indicator.")]
		[System.ComponentModel.DefaultValue("0.00")]
		[System.ComponentModel.Category("Appearance")]
		public String NumericValueFormat
		{
			set 
			{
				// An empty string is rejected with the same ArgumentNullException as null.
				if(	(value == null)    || 
					(value == String.Empty))
				{
					throw(new ArgumentNullException());
				}
				numericValueFormat = value;
			}
			get 
			{
				return numericValueFormat;
			}
		}
		[System.ComponentModel.Description("Determines if the control should indicate an error condition")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Category("Behavior")]
		Boolean IControlBase.Error
		{
			set 
			{
				if(error == value)
				{
					return;
				}

				error = value;
				this.Invalidate();
			}
			get
			{
				return error;
			}
		}
		[System.ComponentModel.Description("Determines if the control has a visible border.")]
		[System.ComponentModel.DefaultValue(BorderStyle.None)]
		[System.ComponentModel.Category("Appearance")]
		BorderStyle IControlBase.BorderStyle
		{
			set 
			{
				borderStyle = value;
				this.Invalidate();
			}
			get 
			{
				return borderStyle;
			}
		}
		public Int32 FontRatio
		{
			set 
			{
				// This only invalidates. OnPaint then sees the ratio differ from lastFontRatio and
				// rebuilds the font.
				fontRatio = value;
				this.Invalidate();
			}
			get 
			{
				return fontRatio;
			}
		}
		void IControlBase.SetValue(System.Single val, DateTime dt, bool err)
		{
			// The value and error go through the interface setters, which keep their change checks
			// and repaints. The numeric display is then switched on and stays on.
			ValueDate = dt;
			((IControlBase)this).Value = val;
			((IControlBase)this).Error = err;
			showNumericValue = true;
		}
		#endregion IControlBase
	}
}
