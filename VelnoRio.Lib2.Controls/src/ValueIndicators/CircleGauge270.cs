/*
 * Draws a dial gauge as a Windows Forms control, with its scale swept over 270 degrees. The dial
 * has major and minor ticks, a coloured alarm band, a two-tone needle, an optional text label,
 * blue min/max markers and an embedded seven-segment readout. OnResize fits a square into the
 * client area and precomputes all size-dependent geometry (needle polygons, marker triangle, alarm
 * pens, font, readout placement). OnPaint rotates that geometry into place through AngleFromValue.
 * Values arrive through the interface setters Value, Error and SetValue; each one updates min/max
 * tracking, re-evaluates the readout's alarm flag, refreshes its text and invalidates the control.
 */
namespace VelnoRio.Lib2.Controls.ValueIndicators {
	using System;
	using System.Drawing;
	using System.Text;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Simula un indicatore meccanico di tipo circolare sviluppato su un arco di 270°.
	/// </summary>
	/// <remarks>
	/// Può essere dotato di scala e simbolizzazioni personalizzabili e di un allarme visuale.
	/// </remarks>
	public class CircleGauge270 : System.Windows.Forms.Control, IControlBase, IControlWithAlarm, IControlWithScale, IControlWithNumericDisplay, IControlWithMinMaxIndicators {
		
		/// <summary>
		/// Number of triangles that make up the needle; ago holds one polygon per section.
		/// </summary>
		private const int AgoSections = 4;
		private System.ComponentModel.Container components;
		private System.Drawing.Pen penWhite,penBlack,penBlack3p,penAlarmOn,penAlarmOff;
		private System.Drawing.Brush brushRed,brushBlue,brushFullForeColor,brushLightForeColor;
		private System.Drawing.Font font;
		private bool useAntiAlias;
		private SevenSegmentNumber numericValue;
		private string numericValueFormat;
		private float actValue;
		private bool error;
		private float scaleMinimum,scaleMaximum,scaleTickFrequency,scaleMinorTickFrequency;
		private float lowAlarm,hiAlarm;
        private AlarmMode alarmCheckType;
		private Point [][] ago;
		private Point [] minMaxIndicator;
		/// <summary>
		/// Square drawing area anchored at the top-left corner, sized in OnResize to the smaller
		/// client dimension; all geometry is derived from its width.
		/// </summary>
		private Rectangle controlRect;
		private BorderStyle borderStyle;
		/// <summary>
		/// Width of the scale ring, set to one twenty-sixth of the square side; it insets the outer
		/// arc and ticks and sizes the alarm pens.
		/// </summary>
		private int borderOffset;
		private Color ColorAlarmOff=Color.Chartreuse, ColorAlarmOn=Color.Red;
		/// <summary>
		/// Times at which min and max last changed; they are shown in the tooltip text built by the
		/// Value setter.
		/// </summary>
		private DateTime dtMin, dtMax;
		private System.Windows.Forms.ToolTip toolTip;
		private int lastFontRatio;
		/// <summary>
		/// Divisor applied to the square side to get the font size; 0 is replaced by 18 in
		/// RecalcFont.
		/// </summary>
		private int fontRatio=18;
        /// <summary>
        /// Backs IsSoundActivated; this class only stores and returns it.
        /// </summary>
        [Category("Behavior"),
         Description("If activated sound when alarm happens"),
         DefaultValue(false)]
        private bool isSoundActivated;
        [Category("Behavior")]
        [Description("True if an alarm arises")]
        [DefaultValue(false)]
        private bool isOnAlarm;
        /// <summary>
        /// Backs IsAlarmOnError; CheckAlarmCondition raises the alarm on error whatever this holds.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("If activated consider alarm if when value is on error")]
        private bool isAlarmOnError;
		private string key;
		/// <summary>
		/// Timestamp of the last reading, shown by the hover tooltips.
		/// </summary>
		private System.DateTime vDate;

		/// <summary>
		/// Sets up double-buffered user painting, the shared pens and brushes and the child
		/// readout, then the default 0..100 scale with alarms at 10 and 90. The size-dependent
		/// objects are left to OnResize.
		/// </summary>
		public CircleGauge270() {
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint,true);
			SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			SetStyle(ControlStyles.DoubleBuffer,true);
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.SupportsTransparentBackColor,true);
            SetStyle(ControlStyles.ContainerControl, true);
			penWhite=new Pen(Color.White,1.0F);
			penBlack=new Pen(Color.Black,1.0F);
			penBlack3p=new Pen(Color.Black,3.0F);
			brushRed=new SolidBrush(Color.Red);
			brushBlue=new SolidBrush(Color.Blue);
			CreateForeColorObjects();
			borderStyle=BorderStyle.None;
			numericValue=new SevenSegmentNumber();
			numericValue.SegmentOffset=1;
			numericValue.Digits=3;
			numericValueFormat="000";
			numericValue.Name="NumericValue";
			numericValue.BorderStyle=borderStyle;
			// The readout covers part of the dial, so its mouse events are forwarded to this
			// control's handlers.
			numericValue.Click+=new System.EventHandler(this.numericValue_Click);
			numericValue.DoubleClick+=new System.EventHandler(this.numericValue_DoubleClick);
			numericValue.MouseDown+=new System.Windows.Forms.MouseEventHandler(this.numericValue_MouseDown);
			numericValue.MouseMove+=new System.Windows.Forms.MouseEventHandler(this.numericValue_MouseMove);
			numericValue.MouseUp+=new System.Windows.Forms.MouseEventHandler(this.numericValue_MouseUp);
			numericValue.MouseHover+=new EventHandler(numericValue_MouseHover);
			Controls.Add(numericValue);
			useAntiAlias=true;
			actValue=0.0F;
			scaleMinimum=0.0F;
			scaleMaximum=100.0F;
			scaleTickFrequency=10.0F;
			scaleMinorTickFrequency=2.0F;
			lowAlarm=10;
			hiAlarm=90.0F;
            alarmCheckType=AlarmMode.OutsideRange;
			// Only the outer array is allocated here; RecalcAgoPosition fills the four polygons.
			ago=new Point[AgoSections][];
			minMaxIndicator=new Point[3];
			toolTip=new ToolTip();
			toolTip.AutoPopDelay=5000;
			toolTip.InitialDelay=250;
			toolTip.ReshowDelay=50;
			toolTip.ShowAlways=true;
		}
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.ForeColorChanged += new EventHandler(CircleGauge270_ForeColorChanged);
			this.FontChanged += new EventHandler(CircleGauge270_FontChanged);
			this.DoubleClick += new System.EventHandler(this.CircleGauge270_DoubleClick);
		}
		#endregion

		/// <summary>
		/// Maps a scale value to a rotation in degrees, with 0 pointing straight up and positive
		/// angles clockwise. With a 0..100 scale, 0 gives -135, 50 gives 0 and 100 gives 135.
		/// </summary>
		private float AngleFromValue(float Value) {
			return ((Value-scaleMinimum)*270.0F/(scaleMaximum-scaleMinimum)-135.0F);
		}

		/// <summary>
		/// Clamps a value into [scaleMinimum, scaleMaximum] so the needle and markers never leave
		/// the arc.
		/// </summary>
		private float Normalize(float Value) {
			float temp=System.Math.Min(Value,scaleMaximum);
			return System.Math.Max(temp,scaleMinimum);
		}

		/// <summary>
		/// Paints in layers: the outer arc, major ticks with labels, minor ticks, the alarm band,
		/// the text label, the needle, the hub and then the min/max markers. Below 50 pixels of
		/// width only the border is drawn.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
			int tickStart,tickLength;
			Rectangle innerRect; 
			float lowAngle;
			if(controlRect.Width>=50) {
				if(useAntiAlias) e.Graphics.SmoothingMode=SmoothingMode.AntiAlias;
				// lastFontRatio holds the ratio used for the last font. A FontRatio change only calls
				// Invalidate, so the font is rebuilt here.
				if(this.fontRatio!=this.lastFontRatio) this.RecalcFont();
				StringFormat format=new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;

                innerRect = controlRect;
				// innerRect is the outer arc's bounding box; the alarm section later grows it
				// outward from here.
				innerRect.Inflate(-borderOffset,-borderOffset);
				// disegniamo arco nero esterno
				e.Graphics.DrawArc(penBlack3p,innerRect,-45F+180F,270F);
				//Draw ticks
				if(scaleTickFrequency>0) {
					// tickStart is negative, so each tick lies above the centre before rotation.
					// For a 200-pixel square: offset 7, tickStart -93, tickLength 10, and the
					// label box is (-30,-83,60,20), just inside the tick.
					tickStart=(-controlRect.Width/2)+borderOffset;
					tickLength=controlRect.Width/20;
					Rectangle tickTextRect = new Rectangle(-tickLength*3,tickStart+tickLength,tickLength*6,tickLength*2);
					float t;
					// Steps by repeated float addition up to and including scaleMaximum. The
					// frequency setters reject values of zero or less, which keeps this loop
					// finite.
					for(t=scaleMinimum;t<=scaleMaximum;t+=scaleTickFrequency) {
						//Disegno tratto scala
						e.Graphics.TranslateTransform(controlRect.Width/2,controlRect.Height/2); 
						// Each tick is drawn at the top of an unrotated frame and then rotated
						// about the centre; the transform is reset per tick so the rotations do
						// not accumulate.
						e.Graphics.RotateTransform(AngleFromValue(t));
						e.Graphics.DrawLine(penBlack3p,0,tickStart,0,tickStart+tickLength);
						//Disegno testo corrispendente sopra al trattino
						e.Graphics.DrawString(t.ToString(),font,brushFullForeColor,tickTextRect,format);
						e.Graphics.ResetTransform();
					}
				}
				//Draw minor ticks
				if(scaleMinorTickFrequency>0) {
					tickStart=(-controlRect.Width/2)+borderOffset;
					// Minor ticks are half the length of major ticks and are also drawn where a
					// major tick falls.
					tickLength=controlRect.Width/40;
					for(float s=scaleMinimum;s<=scaleMaximum;s+=scaleMinorTickFrequency) {
						e.Graphics.TranslateTransform(controlRect.Width/2,controlRect.Height/2);
						e.Graphics.RotateTransform(AngleFromValue(s));
                        e.Graphics.DrawLine(penBlack, 0, tickStart, 0, tickStart + tickLength);
						e.Graphics.ResetTransform();
					}
				}
				if(alarmCheckType!=AlarmMode.None) {
					// Grows the box by a third of the ring width so the band sits outside the
					// black arc.
					innerRect.Inflate(borderOffset/3,borderOffset/3);
					lowAngle=AngleFromValue(lowAlarm);
					// Arc angles are measured clockwise from the x axis, so needle angle a
					// corresponds to arc angle a-90, and 135 is where the scale starts. With
					// alarms at 10 and 90 on 0..100, lowAngle is -108 and hiAngle is 108. The
					// three arcs then sweep 27, 216 and 27 degrees, covering all 270.
					e.Graphics.DrawArc(alarmCheckType==AlarmMode.OutsideRange?this.penAlarmOn:penAlarmOff,innerRect,-45F+180F,135F+lowAngle);
			
					float hiAngle = AngleFromValue(hiAlarm);
                    // OutsideRange paints both ends in the alarm-on colour and the middle in the
                    // alarm-off colour; any other active mode swaps them.
                    e.Graphics.DrawArc(alarmCheckType == AlarmMode.OutsideRange ? this.penAlarmOff : penAlarmOn, innerRect, lowAngle - 90F, hiAngle - lowAngle);
                    e.Graphics.DrawArc(alarmCheckType == AlarmMode.OutsideRange ? this.penAlarmOn : penAlarmOff, innerRect, hiAngle - 90F, 135F - hiAngle);
					// Grows the box again to trace a thin black arc around the outside of the
					// band.
					innerRect.Inflate(borderOffset/2-1,borderOffset/2-1);
					e.Graphics.DrawArc(penBlack, innerRect, -45F + 180F, 270F);
					e.Graphics.TranslateTransform(controlRect.Width/2,controlRect.Height/2);
					e.Graphics.RotateTransform(-135F);
					int r=(-controlRect.Width/2)+borderOffset;
                    // Closes the two ends of the band with short radial lines, one at -135 and one
                    // after a further 270 degrees of rotation (at +135).
                    e.Graphics.DrawLine(penBlack, 0, r - borderOffset + 4, 0, r);
					e.Graphics.RotateTransform(270.0F);
					e.Graphics.DrawLine(penBlack,0,r-borderOffset+4,0,r);
					e.Graphics.ResetTransform();
				}
				if(Text!=null && Text!=string.Empty) {
					// The label box sits below the centre. For a 200-pixel square it is
					// (25,120,150,30).
					int textWidth=(controlRect.Width*3)/4;
					Rectangle textRect=new Rectangle((controlRect.Width-textWidth)/2,(controlRect.Width*3)/5,
					textWidth,textWidth/5);
					e.Graphics.DrawString(this.Text,this.font,brushFullForeColor,textRect,format);
				}
				// In the error state the needle is hidden; the readout shows "Err" instead.
				if(!error) {
					float state=Normalize(actValue);
					e.Graphics.TranslateTransform(controlRect.Width/2,controlRect.Height/2);
					e.Graphics.RotateTransform(AngleFromValue(state));
					for(int sector=0;sector<AgoSections;sector++) {
						// Alternating full and translucent brushes give the two halves of the
						// needle a shaded look.
						e.Graphics.FillPolygon(sector%2==0?brushFullForeColor:brushLightForeColor,ago[sector]);
						e.Graphics.DrawPolygon(this.penBlack,ago[sector]);
					}
				}
				e.Graphics.ResetTransform();
				// A red hub with a white half-rim is drawn whether or not the needle is shown.
				int agoCenterSize=controlRect.Width/40;
				Point agoCenterP=new Point(controlRect.Width/2,controlRect.Height/2);
				e.Graphics.FillEllipse(this.brushRed,agoCenterP.X-agoCenterSize/2,agoCenterP.Y-agoCenterSize/2,agoCenterSize,agoCenterSize);
				e.Graphics.DrawArc(penWhite, agoCenterP.X - agoCenterSize / 2, agoCenterP.Y - agoCenterSize / 2, agoCenterSize, agoCenterSize, -45, +180);
				// Index 0 draws the min marker and index 1 the max marker; after a Reset their
				// extreme values clamp to the scale ends.
				if(minMaxVisible) {
					for(int minMax=0;minMax<2;minMax++) {
						float state=Normalize(minMax==0?min:max);
						e.Graphics.TranslateTransform(controlRect.Width/2,controlRect.Height/2);
						e.Graphics.RotateTransform(AngleFromValue(state));
						// Moves the marker to the outer edge of the rotated frame, so its tip
						// points inward at the tracked value.
						e.Graphics.TranslateTransform(0,-controlRect.Height/2+borderOffset);
						e.Graphics.FillPolygon(brushBlue,minMaxIndicator);
						e.Graphics.DrawPolygon(penBlack,minMaxIndicator);
						e.Graphics.ResetTransform();
					}
				}
			}
			switch(borderStyle) {
				case BorderStyle.FixedSingle:
					ControlPaint.DrawBorder3D(e.Graphics,controlRect,Border3DStyle.Flat);
					break;
				case BorderStyle.Fixed3D:
					ControlPaint.DrawBorder3D(e.Graphics,controlRect,Border3DStyle.Raised);
					break;
			}
		}

		/// <summary>
		/// Places the readout centred at the bottom of the square. Its width is three times its
		/// height, scaled by digits/4 when there are fewer than 4 digits. For a 120-pixel square
		/// with 3 digits: height 20, width 45, location (37,100).
		/// </summary>
		private void RecalcNumericValuePosition() {
			int y=controlRect.Width/6;
			int x=y*3;
			if(numericValue.Digits<4) x=(x*numericValue.Digits)/4;
			numericValue.Location=new Point((controlRect.Width-x)/2,(controlRect.Height-y));
			numericValue.Size=new Size(x,y);
		}

		/// <summary>
		/// Builds the needle in an upright frame centred on the pivot. Sections 0 and 1 form the
		/// long pointer out to radius r; sections 2 and 3 form a tail of length 2s. For a 200-pixel
		/// square: r=93, s=6.
		/// </summary>
		private void RecalcAgoPosition() {
			int r=controlRect.Width/2-borderOffset;
            int s = r / 15;
			ago[0]=new Point[3];
			ago[0][0]=new Point(0,0);
			ago[0][1]=new Point(0,-r);
			ago[0][2]=new Point(s,0);
			ago[1]=new Point[3];
			ago[1][0]=new Point(0,0);
			ago[1][1]=new Point(0,-r);
			ago[1][2]=new Point(-s,0);
			ago[2]=new Point[3];
			ago[2][0]=new Point(0,0);
			ago[2][1]=new Point(0,s*2);
			ago[2][2]=new Point(-s,0);
			ago[3]=new Point[3];
			ago[3][0]=new Point(0,0);
			ago[3][1]=new Point(0,s*2);
			ago[3][2]=new Point(s,0);
		}

		/// <summary>
		/// Marker triangle with its tip at the origin and its base of width s one step further out;
		/// its size scales with the control.
		/// </summary>
		private void RecalcMinMaxIndicatorPosition() {
			int s=controlRect.Width/30;
			minMaxIndicator[0]=new Point(0,0);
			minMaxIndicator[1]=new Point(s/2,-s);
			minMaxIndicator[2]=new Point(-s/2,-s);
		}

		/// <summary>
		/// Rebuilt on every ForeColor change; the light brush is ForeColor with alpha 50.
		/// </summary>
		private void CreateForeColorObjects() {
			brushFullForeColor=new SolidBrush(ForeColor);
			brushLightForeColor=new SolidBrush(Color.FromArgb(50,ForeColor));
		}

		/// <summary>
		/// Font size is the square side divided by fontRatio, never below 6 points. A 180-pixel
		/// square with ratio 18 gives 10.
		/// </summary>
		private void RecalcFont() {
			if(this.fontRatio==0) this.fontRatio=18;
			int fsize=controlRect.Width/this.fontRatio;
			if(fsize<6) fsize=6;
			font=new Font(this.Font.FontFamily.Name,fsize,this.Font.Style);
			this.lastFontRatio=this.fontRatio;
		}

		/// <summary>
		/// Geometry depends on controlRect and borderOffset, so these two are set first and the
		/// alarm pens and Recalc helpers follow.
		/// </summary>
		protected override void OnResize(System.EventArgs e) {
			base.OnResize(e);
			int s;
			Rectangle r=this.ClientRectangle;
			s=System.Math.Min(r.Width,this.ClientRectangle.Height);
			controlRect=new Rectangle(0,0,s,s);
			borderOffset=s/26;
			// The alarm pens are 4 pixels narrower than the ring, leaving a margin on both sides
			// of the band.
			penAlarmOn=new Pen(this.ColorAlarmOn,borderOffset-4);
			penAlarmOff=new Pen(this.ColorAlarmOff,borderOffset-4);
			RecalcNumericValuePosition();
			RecalcAgoPosition();
			RecalcMinMaxIndicatorPosition();
			RecalcFont();
			Invalidate();
		}

		/// <summary>
		/// Shows the last reading's timestamp for three seconds; any exception from the tooltip is
		/// swallowed.
		/// </summary>
		protected override void OnMouseHover(EventArgs e) {
			try {
				base.OnMouseHover (e);
				this.toolTip.Show(this.ValueDate.ToString(),this,3000);
			} catch {}
		}

		// Events handlers
		private void CircleGauge270_ForeColorChanged(object sender, EventArgs e) {
			CreateForeColorObjects();
			Invalidate();
		}

		private void CircleGauge270_FontChanged(object sender, EventArgs e) {
			RecalcFont();
			Invalidate();
		}

		/// <summary>
		/// Clamps each alarm set point into the scale range separately; it does not enforce low
		/// &lt;= high. On 0..100, setting LowAlarm to -5 stores 0.
		/// </summary>
		private void CheckAlarmLimits() {
			if(lowAlarm<scaleMinimum) lowAlarm=scaleMinimum;
			if(hiAlarm<scaleMinimum) hiAlarm=scaleMinimum;
			if(lowAlarm>scaleMaximum) lowAlarm=scaleMaximum;
			if(hiAlarm>scaleMaximum) hiAlarm=scaleMaximum;
		}

		/// <summary>
		/// Only sets the readout's Alarm flag. An error always counts as an alarm. Otherwise the
		/// comparisons are strict: in OutsideRange a value equal to lowAlarm or hiAlarm is not an
		/// alarm.
		/// </summary>
		private void CheckAlarmCondition() {
			bool alarm;
			alarm=false;
			if(error) alarm=true;
			else
				switch(this.alarmCheckType) {
					case AlarmMode.InsideRange:
						if(this.actValue>lowAlarm && this.actValue<hiAlarm) alarm=true;
						break;
					case AlarmMode.OutsideRange:
					if(this.actValue<lowAlarm || this.actValue>hiAlarm) alarm=true;
						break;
				}
			numericValue.Alarm=alarm;
		}

		/// <summary>
		/// Formats the current value with numericValueFormat, or shows "Err" in the error state.
		/// </summary>
		private void UpdateNumericValue() {
			this.numericValue.Text=this.error?"Err":this.actValue.ToString(this.numericValueFormat);
		}

		/// <summary>
		/// Same as OnMouseHover, but anchors the tooltip to the readout under the pointer.
		/// </summary>
		private void numericValue_MouseHover(object sender,EventArgs e) {
			try {
				base.OnMouseHover (e);
				this.toolTip.Show(this.ValueDate.ToString(),numericValue,3000);
			} catch {}
		}

		private void numericValue_Click(object sender, EventArgs e) {
			OnClick(e);
		}

		private void numericValue_DoubleClick(object sender, EventArgs e) {
			OnDoubleClick(e);
		}

		private void numericValue_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			OnMouseDown(e);
		}

		private void numericValue_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			OnMouseMove(e);
		}

		private void numericValue_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			OnMouseUp(e);
		}

		/// <summary>
		/// Also runs when the readout is double-clicked, because that event is forwarded to
		/// OnDoubleClick.
		/// </summary>
		private void CircleGauge270_DoubleClick(object sender, System.EventArgs e) {
			((IControlWithMinMaxIndicators)this).Reset();
			Invalidate();
		}

		#region IControlBase Members
		[Category("Appearance"),
		Description("Determines if the control is painted in antialias mode."),
		DefaultValue(true)]
		public bool UseAntiAlias {
			get { return this.useAntiAlias; }
			set {
				this.useAntiAlias=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Overridden so a text change repaints the label drawn below the centre.
		/// </summary>
		[Browsable(true),
		DefaultValue("")]
		public override string Text {
			get {
				return base.Text;
			}
			set {
				base.Text=value;
				Invalidate();
			}
		}

		string IControlBase.Key
		{
			get
			{
				return key;
			}
			set
			{
				key = value;
			}
		}

		/// <summary>
		/// The setter tracks min/max only while the markers are visible, stamping the time of each
		/// new extreme and rebuilding the tooltip text. It returns early when the value is
		/// unchanged and no extreme moved, so repeated identical readings cause no repaint.
		/// </summary>
		[Category("Behavior"),
		Description("Determines the actual value indicated."),
		DefaultValue(0)]
        float IControlBase.Value {
			get {
				return actValue;
			}
			set {
				bool minMaxChanged=false;
				if(minMaxVisible) {
					if(max<value) {
						max=value;
                        this.dtMax = System.DateTime.Now;
						minMaxChanged=true;
					}
					if(min>value) {
						min=value;
                        this.dtMin = System.DateTime.Now;
						minMaxChanged=true;
					}
					if(minMaxChanged) {
						StringBuilder sb=new StringBuilder(128);
						sb.Append("Min=");
						sb.Append(min.ToString(numericValueFormat));
						sb.Append(" (");
						sb.Append(this.dtMin.ToString());
						sb.Append(")  ");
						sb.Append("Max=");
						sb.Append(max.ToString(numericValueFormat));
						sb.Append(" (");
						sb.Append(this.dtMax.ToString());
						sb.Append(")");
						toolTip.SetToolTip(this,sb.ToString());
					}
				}
				// A min/max change still goes through, so the markers are repainted even when the
				// value repeats.
				if(this.actValue==value && !minMaxChanged) return;
				actValue=value;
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

		/// <summary>
		/// Changing the flag re-evaluates the alarm and swaps the readout between the number and
		/// "Err"; setting the same value does nothing.
		/// </summary>
		[Category("Behavior"),
		Description("Determines if the control should indicate an error condition"),
		DefaultValue(0)]
        bool IControlBase.Error {
			get {
				return error;
			}
			set {
				if(this.error==value) return;
				error=value;
				CheckAlarmCondition();
				UpdateNumericValue();
				Invalidate();
			}
		}

        /// <summary>
        /// The timestamp is stored first, then Value and Error are applied through their setters,
        /// so each performs its own alarm check and repaint.
        /// </summary>
        void IControlBase.SetValue(float val, System.DateTime dt, bool err)
		{
			ValueDate = dt;
            ((IControlBase)this).Value = val;
            ((IControlBase)this).Error = err;
		}

		/// <summary>
		/// The border style is shared with the readout so both show the same frame.
		/// </summary>
		[Category("Appearance"),
		Description("Determines if the control has a visible border."),
		DefaultValue(BorderStyle.None)]
        System.Windows.Forms.BorderStyle IControlBase.BorderStyle {
			get {
				return borderStyle;
			}
			set {
				borderStyle=value;
				numericValue.BorderStyle=borderStyle;
				Invalidate();
			}
		}

		/// <summary>
		/// Only invalidates; OnPaint sees fontRatio differ from lastFontRatio and rebuilds the
		/// font.
		/// </summary>
		public int	FontRatio{
			get{ return this.fontRatio;}
			set{
				this.fontRatio=value;
				Invalidate();
			}
		}
		#endregion

		#region IControlWithAlarm Members
		[Category("Behavior"),
		Description("The type of alarm check."),
		DefaultValue(AlarmMode.OutsideRange)]
		AlarmMode IControlWithAlarm.AlarmCheckType {
			get { return this.alarmCheckType; }
			set {
				this.alarmCheckType=value;
				CheckAlarmCondition();
				Invalidate();
			}
		}

		/// <summary>
		/// The new set point is clamped into the scale range before the alarm is re-evaluated.
		/// </summary>
		[Category("Behavior"),
		Description("The low alarm set point."),
		DefaultValue(10)]
		float IControlWithAlarm.LowAlarm {
			get { return this.lowAlarm; }
			set {
				this.lowAlarm=value;
				CheckAlarmLimits();
				CheckAlarmCondition();
				Invalidate();
			}
		}

		[Category("Behavior"),
		Description("The high alarm set point."),
		DefaultValue(90)]
		float IControlWithAlarm.HiAlarm {
			get { return this.hiAlarm; }
			set {
				this.hiAlarm=value;
				CheckAlarmLimits();
				CheckAlarmCondition();
				Invalidate();
			}
		}

        public bool IsSoundActivated
        {
            get
            {
                return this.isSoundActivated;
            }
            set
            {
                isSoundActivated = value;
            }
        }

        public bool IsOnAlarm
        {
            get
            {
                return isOnAlarm;
            }
            set
            {
                isOnAlarm = value;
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

		#endregion

		#region IControlWithScale Members

		/// <summary>
		/// Also moves max to the new minimum, so the next reading above it becomes the tracked
		/// maximum.
		/// </summary>
		[Category("Behavior"),
		Description("Determines the scale minimum value."),
		DefaultValue(0)]
		float IControlWithScale.ScaleMinimum {
			get { return this.scaleMinimum; }
			set {
				this.scaleMinimum=value;
				max=scaleMinimum;
				CheckAlarmLimits();
				CheckAlarmCondition();
				Invalidate();
			}
		}

		/// <summary>
		/// Also moves min to the new maximum, so the next reading below it becomes the tracked
		/// minimum.
		/// </summary>
		[Category("Behavior"),
		Description("Determines the scale maximum value."),
		DefaultValue(100)]
		float IControlWithScale.ScaleMaximum {
			get { return this.scaleMaximum; }
			set {
				this.scaleMaximum=value;
				min=scaleMaximum;
				CheckAlarmLimits();
				CheckAlarmCondition();
				Invalidate();
			}
		}

		[Category("Appearance"),
		Description("The number of positions between tick marks in the scale."),
		DefaultValue(10)]
		float IControlWithScale.ScaleTickFrequency {
			get { return this.scaleTickFrequency; }
			set {
				// Zero or negative steps are rejected, since the tick loop in OnPaint advances by
				// this amount.
				if(value<=0) throw new ArgumentOutOfRangeException("ScaleTickFrequency",value,"Value must be greater than zero");
				this.scaleTickFrequency=value;
				Invalidate();
			}
		}

		[Category("Appearance"),
		Description("The number of positions between minor tick marks in the scale."),
		DefaultValue(2)]
		float IControlWithScale.ScaleMinorTickFrequency {
			get { return this.scaleMinorTickFrequency; }
			set {
				if(value<=0) throw new ArgumentOutOfRangeException("ScaleMinorTickFrequency",value,"Value must be greater than zero");
				this.scaleMinorTickFrequency=value;
				Invalidate();
			}
		}
		#endregion

		#region IControlWithNumericDisplay Members

		/// <summary>
		/// The readout's width depends on its digit count, so it is resized here.
		/// </summary>
		[Category("Appearance"),
		Description("Determines how many digits are displayed by the numeric indicator."),
		DefaultValue(3)]
		int IControlWithNumericDisplay.NumericValueDigits {
			get { return numericValue.Digits; }
			set {
				numericValue.Digits=value;
				RecalcNumericValuePosition();
				Invalidate();
			}
		}

		/// <summary>
		/// Reformats the current value immediately with the new format string.
		/// </summary>
		[Category("Appearance"),
		Description("Determines the digits format inside the numeric indicator."),
		DefaultValue("000")]
		string IControlWithNumericDisplay.NumericValueFormat {
			get { return numericValueFormat; }
			set {
				numericValueFormat=value;
				numericValue.Text=actValue.ToString(numericValueFormat);
			}
		}

		[Category("Appearance"),
		Description("Determines if the numeric value is displayed."),
		DefaultValue(true)]
		bool IControlWithNumericDisplay.ShowNumericValue {
			get { return numericValue.Visible; }
			set {
				numericValue.Visible=value;
				Invalidate();
			}
		}

		[Category("Appearance"),
		Description("Determines the numeric value foreground color.")]
		Color IControlWithNumericDisplay.NumericValueForeColor {
			get { return numericValue.ForeColor; }
			set { numericValue.ForeColor=value; }
		}

		[Category("Appearance"),
		Description("Determines the numeric value background color.")]
		Color IControlWithNumericDisplay.NumericValueBackColor {
			get { return numericValue.BackColor; }
			set {numericValue.BackColor=value; }
		}

		[Category("Appearance"),
		Description("Determines the numeric value color during the alarm condition.")]
		Color IControlWithNumericDisplay.NumericValueAlarmColor {
			get { return numericValue.AlarmColor;}
			set { numericValue.AlarmColor=value;}
		}
		#endregion

		#region IControlWithMinMaxIndicators Members

		/// <summary>
		/// min and max hold the extremes seen by the Value setter since the last Reset.
		/// </summary>
		private bool minMaxVisible;
		private float min,max;
		[Category("Appearance"),
		Description("Determines if min/max indicators are visible."),
		DefaultValue(true)]
		bool IControlWithMinMaxIndicators.MinMaxVisible {
			get { return minMaxVisible; }
			set {
				minMaxVisible=value;
				if(minMaxVisible) toolTip=new ToolTip();
			}
		}

		[Category("Behavior"),
		Description("Minimum value reached by the indicator from last reset.")]
		float IControlWithMinMaxIndicators.Min {
			get { return min; }
		}

		[Category("Behavior"),
		Description("Maximum value reached by the indicator from last reset.")]
		float IControlWithMinMaxIndicators.Max {
			get { return max; }
		}

		/// <summary>
		/// Sets min to float.MaxValue and max to float.MinValue, so the next Value received while
		/// the markers are visible becomes both the new min and the new max.
		/// </summary>
		[Category("Behavior"),
		Description("Reset minimum and maximum values to the current value of the indicator.")]
		void IControlWithMinMaxIndicators.Reset() {
			min=float.MaxValue;
			max=float.MinValue;
		}
		#endregion
	}
}
