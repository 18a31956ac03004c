/*
 * A WinForms on/off indicator that paints its Text in the upper half and the state in the lower
 * half. The state is shown either as one of three loaded images or as a drawn LED circle, which is
 * crossed out in red on error. State arrives through IControlBase as a float, where any nonzero
 * value means on, together with an error flag and a timestamp that a hover tooltip shows. The
 * IControlWithAlarm members and the alarm flags are stored and returned, and IsOnAlarm reads and
 * writes the same on/off field as Value. The text font is sized from the control width and rebuilt
 * on resize, on font change or after FontRatio changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
	/// <summary>
	/// Description of OnOffStatus.
	/// </summary>
	public class OnOffStatus : System.Windows.Forms.Control, IControlBase, IControlWithAlarm
	{ 
		#region Private Data Members
		private System.ComponentModel.Container components = null;
		private System.Drawing.Brush      brushFullForeColor  = null;
		private System.Drawing.Font       font                = null;
		/// <summary>
		/// Thin black outline drawn around the LED.
		/// </summary>
		private System.Drawing.Pen				penBlack						= null;
		/// <summary>
		/// Five-pixel red pen for the two diagonals that cross out the LED on error.
		/// </summary>
		private System.Drawing.Pen				penError						= null;
		/// <summary>
		/// Set by the path properties. In image mode, a null image leaves that state's half empty.
		/// </summary>
		private System.Drawing.Image			onImage							= null;
		private System.Drawing.Image			offImage						= null;
		private System.Drawing.Image			errorImage					= null;
		private System.Drawing.Color			ledColorOn;
		private System.Drawing.Color			ledColorOff;
		private Boolean                   useAntiAlias        = false;
		private Boolean                   useImages           = false;
		/// <summary>
		/// The on/off state, shared by Value and IsOnAlarm.
		/// </summary>
		private Boolean										actValue						= false;
		private Boolean										error								= false;
		private BorderStyle								borderStyle					= BorderStyle.None;
		private Boolean                   drawFlat            = false;
		private String                    onImagePath;
		private String				            offImagePath;
		private String						        errorImagePath;
		/// <summary>
		/// Starts at 0 so it differs from fontRatio until RecalcFont has run once.
		/// </summary>
		private Int32                     lastFontRatio             = 0;
		/// <summary>
		/// Divisor from control width to font size; a larger value gives smaller text.
		/// </summary>
		private Int32                     fontRatio           = 12;
		private String										key;
		private System.Windows.Forms.ToolTip toolTip;
		private DateTime									vDate;

		/// <summary>
		/// The alarm mode and limits are read and written only through the IControlWithAlarm
		/// properties below; OnPaint does not consult them.
		/// </summary>
		[System.ComponentModel.DefaultValue(AlarmMode.OutsideRange)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Not Used")]
		private AlarmMode				alarmCheckType;

		[System.ComponentModel.Description("Not Used")]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.DefaultValue(10)]
		private System.Single				lowAlarm;

		[System.ComponentModel.DefaultValue(90)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("Not Used")]
		private System.Single hiAlarm;

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("If activated sound when alarm happens")]
		private Boolean	isSoundActivated								= false;

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Category("Behavior")]
		[System.ComponentModel.Description("If activated consider alarm if when value is on error")]
		private Boolean	isAlarmOnError									= false;
		#endregion Private Data Members
		
		#region Constructors
		/// <summary>
		///  Constructor
		/// </summary>
		public OnOffStatus()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.ResizeRedraw       ,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// The pens are created once here and reused on every paint.
			this.penBlack     = new System.Drawing.Pen(Color.Black, 1.0F);
			this.penError     = new System.Drawing.Pen(Color.Red, 5.0F);
			this.CreateForeColorObjects();

			// LED colours used when UseImages is off. An error also uses the off colour.
			this.ledColorOn = Color.LimeGreen;
			this.ledColorOff = Color.DarkSlateGray;
			borderStyle     = BorderStyle.None;
			useAntiAlias    = true;
			useImages = false;
			this.actValue = false;
			// Tooltip timing is set here, but OnMouseHover shows the tooltip explicitly with its
			// own 3-second duration.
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
			this.ForeColorChanged += new System.EventHandler(this.OnOffStatus_ForeColorChanged);
			this.FontChanged += new System.EventHandler(this.OnOffStatus_FontChanged);
		}
		#endregion InitializeComponent
		
		#region Events
		#region RecalcFont
		private void CreateForeColorObjects()
		{
			// A new brush replaces the old one on each ForeColor change.
			this.brushFullForeColor = new SolidBrush(ForeColor);
		}
		#endregion RecalcFont
		
		#region OnOffStatus_FontChanged
		private void OnOffStatus_FontChanged(object sender, System.EventArgs e)
		{
			this.RecalcFont();
			this.Invalidate();
		}
		#endregion OnOffStatus_FontChanged
		
		#region OnOffStatus_ForeColorChanged
		private void OnOffStatus_ForeColorChanged(object sender, System.EventArgs e)
		{
			this.CreateForeColorObjects();
			this.Invalidate();
		}
		#endregion OnOffStatus_ForeColorChanged
		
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

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Below 50 pixels of width only the border is drawn.
			if(ClientRectangle.Width >= 50)
			{
				if(useAntiAlias)
				{
					// Smooths the LED circle and the error cross.
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				}

				System.Drawing.StringFormat formatCenterCenter = new System.Drawing.StringFormat();
				formatCenterCenter.Alignment     = StringAlignment.Center;
				formatCenterCenter.LineAlignment = StringAlignment.Center;
					
				if((Text != null)&&(Text != String.Empty))
				{
					// Picks up a FontRatio change made since the last recalculation, but only when
					// there is text to draw.
					if(fontRatio != lastFontRatio)
					{
						this.RecalcFont();
					}

					// The text is centred in the top half; the bottom half holds the state.
					System.Drawing.Rectangle txtRect    = new Rectangle(0, 0, ClientRectangle.Width, ClientRectangle.Height / 2);
					e.Graphics.DrawString(Text, font, brushFullForeColor, txtRect, formatCenterCenter);
				}
				if(useImages)
				{
					// Each image is stretched to fill the whole lower half.
					System.Drawing.Rectangle rectFrames  = new Rectangle(0, (ClientRectangle.Height / 2), ClientRectangle.Width, ClientRectangle.Height / 2);
					// An error takes priority over the on/off state. If the chosen state has no
					// loaded image, that half stays empty.
					if(error)
					{
						if(errorImage != null)
						{
							e.Graphics.DrawImage(errorImage, rectFrames);
						}
					}
					else if (actValue)
					{
						if(onImage != null)
						{
							e.Graphics.DrawImage(onImage, rectFrames);
						}
					}
					else
					{
						if(offImage != null)
						{
							e.Graphics.DrawImage(offImage, rectFrames);
						}
					}
				}
				else
				{
					// The diameter is half the smaller side, centred horizontally and on the
					// middle of the lower half, then raised by 3 pixels. For example, 100 wide by
					// 80 high gives diameter 40 at x 30, y 37.
					int diameter = System.Math.Min(ClientRectangle.Height, ClientRectangle.Width) / 2;
					System.Drawing.Rectangle rectFrames2  = new Rectangle(	ClientRectangle.Width / 2 - (diameter / 2), 
																																 ClientRectangle.Height / 2 + ClientRectangle.Height / 4 - (diameter / 2) - 3, 
																																 diameter, 
																																 diameter);
					System.Drawing.Brush ledBrush;
					// An error shows the off colour, so only the red cross distinguishes an error
					// from off.
					if(error)
					{
						ledBrush= new System.Drawing.SolidBrush(this.ledColorOff);
					}
					else if (actValue)
					{
						ledBrush= new System.Drawing.SolidBrush(this.ledColorOn);
					}
					else
					{
						ledBrush= new System.Drawing.SolidBrush(this.ledColorOff);
					}
					
					e.Graphics.FillEllipse(ledBrush, rectFrames2);
					e.Graphics.DrawEllipse(penBlack, rectFrames2);
					
					// The two diagonals of the LED's bounding square form an X.
					if(error)
					{
						e.Graphics.DrawLine(this.penError, rectFrames2.X, rectFrames2.Y, rectFrames2.X + rectFrames2.Width, rectFrames2.Y + rectFrames2.Height);
						e.Graphics.DrawLine(this.penError, rectFrames2.X, rectFrames2.Y + rectFrames2.Height, rectFrames2.X + rectFrames2.Width, rectFrames2.Y);
					}
				}
			}
			
			// Fixed3D draws a raised edge; any other style besides FixedSingle draws no border.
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
		#endregion Events

		#region Private Methods
		private void RecalcFont()
		{
			// A ratio of 0 would divide by zero, so it falls back to 12, the starting ratio.
			if (fontRatio == 0)
			{
				fontRatio = 12;
			}

			// For example, width 240 with ratio 12 gives a size-20 font. Width 60 gives 5, which
			// is raised to the minimum of 6.
			int fontsize = this.ClientRectangle.Width / fontRatio;
			if (fontsize < 6)
			{
				// 6 is the min number of pixel that is possible to draw a character
				fontsize = 6;
			}
			font = new System.Drawing.Font(this.Font.FontFamily.Name, (float)fontsize ,this.Font.Style);
			lastFontRatio = fontRatio;
		}
		#endregion Private Methods
   
		#region Protected Methods
		protected override void OnResize(System.EventArgs e)
		{
			// Rebuilds the font for the new width before the repaint.
			this.RecalcFont();
			this.Invalidate();
		}		
		#endregion Protected Methods
		
		#region Public Properties
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("Determines if the control is painted in antialias mode.")]
		public Boolean UseAntiAlias
		{
			get 
			{
				return useAntiAlias;
			}

			set 
			{
				this.useAntiAlias = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Determines if the control uses raster images to show the value status.")]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		public Boolean UseImages
		{
			get 
			{
				return useImages;
			}

			set 
			{
				useImages = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Determines the raster image used path to show the On status.")]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		public String OnImagePath
		{
			get 
			{
				return onImagePath;
			}
			set 
			{
				onImagePath = value;
				// The path is stored even when the file is missing, and the previously loaded
				// image then stays in use. A Bitmap built from a file keeps that file open while
				// it lives.
				if(File.Exists(onImagePath))
				{
					onImage = new Bitmap(onImagePath);
				}
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Determines the raster image used path to show the Off status.")]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		public String OffImagePath
		{
			get 
			{
				return offImagePath;
			}
			set 
			{
				offImagePath = value;
				// Same rule as OnImagePath: a missing file keeps the earlier off image.
				if(File.Exists(offImagePath))
				{
					offImage = new Bitmap(offImagePath);
				}
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Determines the raster image used path to show the Error status.")]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		public String ErrorImagePath
		{
			get 
			{
				return errorImagePath;
			}
			set 
			{
				errorImagePath = value;
				// Same rule as OnImagePath: a missing file keeps the earlier error image.
				if(File.Exists(errorImagePath))
				{
					errorImage = new Bitmap(errorImagePath);
				}
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Determines the led color use to show the on status.")]
		[System.ComponentModel.Category("Appearance")]
		public Color LedColorOn
		{
			get 
			{
				return ledColorOn;
			}
			set 
			{
				ledColorOn = value;
				this.Invalidate();
			}
		}
		[System.ComponentModel.Description("Determines the led color use to show the off status.")]
		[System.ComponentModel.Category("Appearance")]
		public Color LedColorOff
		{
			get 
			{
				return ledColorOff;
			}
			set 
			{
				ledColorOff = value;
				this.Invalidate();
			}
		}
		[Browsable(true)]
		[DefaultValue("")]
		public override String Text
		{
			set 
			{
				// Repaints at once so the top half shows the new text.
				base.Text = value;
				this.Invalidate();
			}
			get 
			{
				return base.Text;
			}
		}
		[System.ComponentModel.Description("Determines the 3D appearance of the termometer.")]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		public Boolean DrawFlat
		{
			get
			{
				return drawFlat;
			}
			set
			{
				drawFlat = value;
				this.Invalidate();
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
				Boolean val;
				// Any nonzero value, such as 0.3 or -1, counts as on, and the getter maps the
				// state back to exactly 1 or 0.
				if(value == 0)
				{
					val = false;
				}
				else
				{
					val = true;
				}

				// An unchanged state returns early without a repaint.
				if(actValue == val)
				{
					return;
				}

				actValue = val;
				this.Invalidate();
			}
			get 
			{
				if(actValue)
				{
					return(1);
				}
				else
				{
					return(0);
				}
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
		[System.ComponentModel.Description("Determines if the control should indicate an error condition")]
		[System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Category("Behavior")]
		Boolean IControlBase.Error
		{
			set 
			{
				// An unchanged error flag skips the repaint.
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
		void IControlBase.SetValue(System.Single val, DateTime dt, bool err)
		{
			// Value and Error go through the interface setters, so each repaints only when it
			// changes. Unlike the label indicator, this switches on no numeric display.
			ValueDate = dt;
			((IControlBase)this).Value = val;
			((IControlBase)this).Error = err;
		}		
		public Int32 FontRatio
		{
			get
			{
				return fontRatio;
			}
			set
			{
				// This only invalidates. OnPaint rebuilds the font when the ratio differs from
				// lastFontRatio and there is text to draw.
				fontRatio = value;
				this.Invalidate();
			}
		}
		#endregion IControlBase
		
		#region IControlWithAlarms
		AlarmMode IControlWithAlarm.AlarmCheckType
		{
			get 
			{
				return alarmCheckType;
			}
			set 
			{
				alarmCheckType = value;
			}
		}

		System.Single IControlWithAlarm.LowAlarm
		{
			get 
			{
				return lowAlarm;
			}
			set 
			{
				lowAlarm = value;
			}
		}

		System.Single IControlWithAlarm.HiAlarm
		{
			get 
			{
				return hiAlarm;
			}
			set 
			{
				hiAlarm = value;
			}
		}

		public bool IsSoundActivated
		{
			get 
			{
				return isSoundActivated;
			}
			set 
			{
				isSoundActivated = value;
			}
		}

		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("True if an alarm arises")]
		[System.ComponentModel.Category("Behavior")]
		public bool IsOnAlarm
		{
			// Shares actValue with Value, so setting IsOnAlarm turns the indicator on or off, and
			// the change shows at the next repaint.
			get 
			{
				return actValue;
			}
			set 
			{
				actValue = value;
			}
		}

		public bool IsAlarmOnError
		{
			get 
			{
				return isAlarmOnError;
			}
			set 
			{
				isAlarmOnError = value;
			}
		}
		#endregion IControlWithAlarms
	}
}
