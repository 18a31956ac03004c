/*
 * Draws a square wind indicator: a compass rose with sector names, an arrow whose length grows
 * with wind speed, optional speed rings, a fading trail of recent directions, and two
 * seven-segment child displays with labels for direction and speed. Values arrive through the
 * Direction and Speed properties or through the IControlBase and IControlWithValuesArray
 * interfaces. They are kept per channel in valueInfos, indexed by ValueOrder, and each setter
 * refreshes its display and calls Invalidate. OnResize derives all the geometry that OnPaint and
 * the Paint helpers read, so painting before the first resize draws only the border. Each new
 * direction ages the per-degree trail in dirDecay, which PaintDirDecay renders as translucent
 * wedges.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
	//values max displayed with colour decay
	[Serializable()]
	public class WindRose : System.Windows.Forms.Control,
		VelnoRio.Lib2.Controls.ValueIndicators.IControlBase,
		VelnoRio.Lib2.Controls.ValueIndicators.IControlWithValuesArray,
		VelnoRio.Lib2.Controls.ValueIndicators.IControlWithNumericDisplay
	{
		/// <summary>
		/// Number of channels, one per ValueOrder member; it sizes valueInfos and dataSources and
		/// bounds every index check in the interface methods.
		/// </summary>
		private const int nrValues = 2;
		/// <summary>
		/// Alpha (0-255) given to the newest trail entry in dirDecay and to the arrow brushes when
		/// TransparentRose is on; it is also the numerator of the per-update decay step in the
		/// Direction setter.
		/// </summary>
		private const int DecayStartValue = 200;

		private System.ComponentModel.Container components = null;
		Pen penBlack, penBlack3P;
		Brush brushRoseElementDx, brushRoseElementSx;
		Brush brushNoAlarm, brushAlarm, brushFullForeColor, brushLightForeColor;
		Font font;

		public enum ValueOrder{Direction = 0, Speed = 1};

		private bool useAntiAlias;
		/// <summary>
		/// speedMax scales both the arrow length and the ring labels; speedAlarm picks the alarm
		/// colour, and zero disables it.
		/// </summary>
		private float speedMax,speedAlarm;
		private float speedCalm;
		private int northAngle;
		private int roseLevels;
		private bool showDirAsSector;
		private bool showScale;
		private bool transparentRose;
		private Color noAlarmColor, alarmColor;
		private int lastDirections;

		/// <summary>
		/// One ValueInfos per channel, indexed by (int)ValueOrder; the Direction and Speed
		/// properties read and write through it.
		/// </summary>
		private ValueInfos[] valueInfos = new ValueInfos[nrValues];

		private SevenSegmentNumber directionDisplay;
		private SevenSegmentNumber speedDisplay;

		//graphic vars
		private Rectangle controlRect;
		private BorderStyle borderStyle;
		private StringFormat sfCenter, sfLeft, sfRight;
		private Point center;
		int borderOffset;
		/// <summary>
		/// Margin from the square's edge to the outer ring, and the ring's diameter, both set in
		/// OnResize; roseOffset + roseWidth + roseOffset equals the square side.
		/// </summary>
		int roseOffset, roseWidth;
		private int fontRatio = 10;

		/// <summary>
		/// Decay is the alpha of the trail wedge for one degree, and 0 means it is not drawn; Speed
		/// is the speed recorded when that direction was last set, which fixes the wedge length.
		/// </summary>
		struct DirDecay 
		{
			public int Decay;
			public float Speed;
		}
		DirDecay[] dirDecay; //evaluate graphic wind dir instantaneous values

		/// <summary>
		/// Keys stored by SetArrayDatasources in position order; GetNewArrayIndex maps a key back
		/// to that position.
		/// </summary>
		string[] dataSources = new string[nrValues]; // storage of datasource keys 
		/// <summary>
		/// Sixteen compass points 22.5 degrees apart, clockwise from north, indexed by
		/// DirAngle2Sector.
		/// </summary>
		string[] sectorNames = new string[] {"N", "NNE","NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW"};
		private System.Windows.Forms.ToolTip toolTip;
		private string key;

		public WindRose()
		{
			InitializeComponent();
			Init ();
		}

		/// <summary>
		/// Sets the paint styles, creates both child displays and wires their events back to this
		/// control, then assigns defaults (several through the public setters), and finally builds
		/// pens, brushes, string formats and the tooltip.
		/// </summary>
		private void Init ()
		{
			SetStyle (ControlStyles.UserPaint, true);
			SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			SetStyle (ControlStyles.DoubleBuffer, true);
			SetStyle (ControlStyles.ResizeRedraw, true);
			SetStyle (ControlStyles.SupportsTransparentBackColor, true);
			SetStyle (ControlStyles.ContainerControl, true);

			// Index is the direction in whole degrees, 0-359, the same range Direction accepts.
			dirDecay = new DirDecay[360];

			speedDisplay = new SevenSegmentNumber();
			speedDisplay.SegmentOffset = 1;
			speedDisplay.Digits = 3;
			speedDisplay.Name = "speedDisplay";
			speedDisplay.BorderStyle = borderStyle;
			speedDisplay.Click += new System.EventHandler(numericValue_Click);
			speedDisplay.DoubleClick += new System.EventHandler(numericValue_DoubleClick);
			speedDisplay.MouseDown += new System.Windows.Forms.MouseEventHandler(numericValue_MouseDown);
			speedDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(numericValue_MouseMove);
			speedDisplay.MouseUp += new System.Windows.Forms.MouseEventHandler(numericValue_MouseUp);
			Controls.Add (speedDisplay);

			directionDisplay = new SevenSegmentNumber();
			directionDisplay.SegmentOffset = 1;
			directionDisplay.Digits = 3;
			directionDisplay.Name = "directionDisplay";
			directionDisplay.BorderStyle = borderStyle;
			directionDisplay.Click += new System.EventHandler(numericValue_Click);
			directionDisplay.DoubleClick += new System.EventHandler(numericValue_DoubleClick);
			directionDisplay.MouseDown += new System.Windows.Forms.MouseEventHandler(numericValue_MouseDown);
			directionDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(numericValue_MouseMove);
			directionDisplay.MouseUp += new System.Windows.Forms.MouseEventHandler(numericValue_MouseUp);
			Controls.Add (directionDisplay);

			//initial values
			useAntiAlias = true;
			borderStyle = BorderStyle.None;
			speedMax = 10;
			speedAlarm = 5;
			speedCalm = 0.3F;
			lastDirections = 10;
			// Going through the setters writes the first "00.0" and "000" texts into the displays,
			// so speedMax, speedAlarm and lastDirections must already be set because these setters
			// read them; with Speed 0 no trail entry is added.
			Speed = 0;
			Direction = 0;
			// These setters also call RecalcDisplaysPosition, but controlRect is still empty here,
			// so the displays get zero size until OnResize runs.
			ShowNumericDirection = true;
			ShowNumericSpeed = true;
			showScale = true;
			transparentRose = false;
			roseLevels = 3;
			alarmColor = Color.Red;
			noAlarmColor = Color.Blue;

			//pen e brush
			penBlack = new Pen(Color.Black,1);
			penBlack3P = new Pen(Color.Black,3);
			penBlack3P.LineJoin = LineJoin.Round;
			// Must follow the alarmColor and noAlarmColor assignments, since the brushes capture
			// those colours.
			CreateForeColorObjects ();

			//stringformat
			sfCenter = new StringFormat();
			sfCenter.Alignment = StringAlignment.Center;
			sfCenter.LineAlignment = StringAlignment.Center;
			sfLeft = new StringFormat();
			sfLeft.Alignment = StringAlignment.Near;
			sfLeft.LineAlignment = StringAlignment.Center;
			sfRight = new StringFormat();
			sfRight.Alignment = StringAlignment.Far;
			sfRight.LineAlignment = StringAlignment.Center;

			this.toolTip = new System.Windows.Forms.ToolTip ();
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 250;
			this.toolTip.ReshowDelay = 50;
			this.toolTip.ShowAlways = true;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.ForeColorChanged += new System.EventHandler(this.WindRose_ForeColorChanged);
			this.FontChanged += new System.EventHandler(this.WindRose_FontChanged);
		}
		#endregion



		//0-15

		int DirAngle2Sector (int Angle)
		{
			if (Angle<0 || Angle>359)
				throw new ArgumentOutOfRangeException ("Angle",Angle,"Value must be between 0 and 359");
			// Adding half a sector (11.25) rounds to the nearest 22.5-degree sector. For example,
			// 11 gives 22.25/22.5 = 0 (N), 12 gives 1.03 = 1 (NNE), and 350 gives 16.05 = 16,
			// which the next check wraps back to 0 (N).
			int sector = (int) ((Angle+11.25) / 22.5);
			if (sector>15)
				sector = 0;
			return sector;
		}

		/// <summary>
		/// Draws one rose point at Angle plus northAngle degrees, clockwise from screen-up, as two
		/// mirrored triangles from the center out to the outer ring, then writes its sector name
		/// just outside the ring. Translating before rotating builds the element in a frame where
		/// negative Y points outward along its angle.
		/// </summary>
		private void PaintOneRoseElement (Graphics g, int Angle)
		{
			g.TranslateTransform (center.X, center.Y);
			g.RotateTransform (Angle + northAngle);
			// Half-width of the point near the center, a fifteenth of the square side.
			int offset = controlRect.Width/15;
			Point[] points = new Point[3];
			points[0] = new Point (0, 0);
			points[1] = new Point (offset, -offset);
			points[2] = new Point (0, -roseWidth/2);
			g.FillPolygon (this.brushRoseElementDx, points);
			g.DrawPolygon (this.penBlack, points);
			// Mirroring the middle vertex gives the other half of the point, filled with the
			// second brush.
			points[1].X = -points[1].X;
			g.FillPolygon (this.brushRoseElementSx, points);
			g.DrawPolygon (this.penBlack, points);
			// direzione
			Point[] textPoint = new Point[1];
			textPoint[0] = new Point (0, -roseWidth/2-roseOffset/2);
			// The label anchor is mapped to device coordinates and the transform is reset, so the
			// text is drawn upright instead of rotated with the element.
			g.TransformPoints (CoordinateSpace.Device, CoordinateSpace.World, textPoint);
			g.ResetTransform();
			Rectangle rect = new Rectangle (textPoint[0].X-font.Height*2, textPoint[0].Y-font.Height/2, font.Height*4, font.Height);
			// The name comes from Angle without northAngle, so each label stays with its element
			// when the rose is rotated.
			g.DrawString (sectorNames[DirAngle2Sector(Angle)], this.font, brushFullForeColor, rect, sfCenter);
		}

		/// <summary>
		/// Paints from the finest level to the coarsest so the cardinal points end up on top. Level
		/// 3 adds eight elements at 22, 67, ..., 337 degrees; level 2 adds the four at 45, 135, 225
		/// and 315; level 1 adds the four at 0, 90, 180 and 270; level 0 draws nothing.
		/// </summary>
		private void PaintRose (Graphics g)
		{
			if (roseLevels>2)
				for (int i = 0 ; i < 8 ; i++)
					this.PaintOneRoseElement (g, i * 360/8 + 22);
			if (roseLevels>1)
				for (int i = 0 ; i < 4 ; i++)
					this.PaintOneRoseElement (g, i * 360/4 +45);
			if (roseLevels>0)
				for (int i = 0 ; i < 4 ; i++)
					PaintOneRoseElement (g, i * 360/4);
		}

		/// <summary>
		/// Draws a thin wedge for every degree whose Decay is above zero, with Decay as its alpha
		/// so older directions fade. Its tip uses the same speed scaling as the main arrow, and its
		/// colour is alarmColor when the stored speed is at or above a nonzero speedAlarm.
		/// </summary>
		private void PaintDirDecay (Graphics g)
		{
			int offset = controlRect.Width/30;
			Point[] points = new Point[3];
			points[0] = new Point (0, 0);
			points[1] = new Point (-offset/2, -roseWidth/2-offset);
			points[2] = new Point (offset/2, -roseWidth/2-offset);
			SolidBrush pBrush;
			for (int i = 0; i < 360; i++)
			{
				if (dirDecay[i].Decay > 0)
				{
					g.TranslateTransform (center.X, center.Y);
					g.RotateTransform (i + northAngle);
					// Tip Y runs from -roseWidth/2 at speed 0 (outer ring) to 0 at speedMax
					// (center). With roseWidth 240, speedMax 10 and speed 5, Y = -120 + 60 = -60.
					points[0].Y = ((int) (-roseWidth/2 + dirDecay[i].Speed*roseWidth/2/speedMax));
					Color col = Color.FromArgb (dirDecay[i].Decay, ((speedAlarm>0 && dirDecay[i].Speed >=speedAlarm)?alarmColor:noAlarmColor));
					pBrush = new SolidBrush (col);
					g.FillPolygon (pBrush, points);
					// Reset for each wedge, because the next iteration translates and rotates
					// again from identity.
					g.ResetTransform();
				}
			}
		}

		/// <summary>
		/// Draws the main arrow for the current Direction: a triangle whose base lies just outside
		/// the outer ring and whose tip moves toward the center as Speed approaches speedMax,
		/// scaled as in PaintDirDecay.
		/// </summary>
		private void PaintDirection (Graphics g)
		{
			// instantaneous direction
			g.TranslateTransform (center.X, center.Y);
			g.RotateTransform (Direction + northAngle);
			int offset = controlRect.Width/15;
			Point[] points = new Point[3];
			points[0] = new Point (-offset/2, -roseWidth/2-offset);
			points[1] = new Point (offset/2, -roseWidth/2-offset);
			points[2] = new Point (0, (int) (-roseWidth/2 + Speed*roseWidth/2/speedMax));
			// The fill appears only at or above the calm speed and with no error on either
			// channel; otherwise only the thick outline is drawn.
			if (Speed>=speedCalm && valueInfos[(int) ValueOrder.Direction].Error==false && valueInfos[(int) ValueOrder.Speed].Error==false)
				g.FillPolygon (IsSpeedInAlarm()?this.brushAlarm:brushNoAlarm, points);
			g.DrawPolygon (this.penBlack3P, points);
			g.ResetTransform();
		}

		/// <summary>
		/// Draws four concentric rings, each shrunk by roseWidth/8 per side, so their radii are 1,
		/// 3/4, 1/2 and 1/4 of the outer ring. The labels step by speedMax/4 (2.5, 5, 7.5, 10 for
		/// speedMax 10) and move down the vertical center line by the same offset.
		/// </summary>
		private void PaintScale (Graphics g)
		{
			float value = 0;
			int offset = roseWidth/2/4;
			Rectangle rect = new Rectangle (roseOffset, roseOffset, roseWidth, roseWidth);
			Rectangle rectNumeric = new Rectangle (center.X-font.Height*2, -font.Height+offset, font.Height*4, font.Height);
			for (int i = 0; i < 4; i++)
			{
				g.DrawEllipse (penBlack, rect);
				rect.Inflate (-offset, -offset);
				value = value + speedMax/4;
				rectNumeric.Offset (0, offset);
				g.DrawString (value.ToString(), this.font, this.brushFullForeColor, rectNumeric, sfCenter);
			}
		}

		/// <summary>
		/// Writes the direction label under the direction display. When ShowDirAsSector is on, it
		/// also paints a sector-name box below that label in the display's own back and fore
		/// colours.
		/// </summary>
		private void PaintNumericDirection (Graphics g)
		{
			Rectangle rectNumeric;
			Point ptNumeric = directionDisplay.Location;
			// label
			rectNumeric = new Rectangle (ptNumeric.X+4, directionDisplay.Location.Y+directionDisplay.Height, directionDisplay.Width*2, font.Height);
			g.DrawString (DirectionLabel, font, brushFullForeColor, rectNumeric, sfLeft);
			// settore
			if (showDirAsSector)
			{
				rectNumeric = new Rectangle (directionDisplay.Location.X, rectNumeric.Y+rectNumeric.Height, directionDisplay.Width-4, directionDisplay.Height/2);
				g.FillRectangle (new SolidBrush (directionDisplay.BackColor), rectNumeric);
				g.DrawString (sectorNames[DirAngle2Sector(Direction)], this.font, new SolidBrush (directionDisplay.ForeColor), rectNumeric, sfCenter);
			}
		}

		private void PaintNumericSpeed (Graphics g)
		{
			Rectangle rectNumeric;
			Point ptNumeric = speedDisplay.Location;
			// The label box is twice the display's width and right-aligned, so the text ends 4
			// pixels inside the display's right edge.
			rectNumeric = new Rectangle (ptNumeric.X-speedDisplay.Width-4, speedDisplay.Location.Y+speedDisplay.Height, speedDisplay.Width*2, font.Height);
			g.DrawString (SpeedLabel, font, brushFullForeColor, rectNumeric, sfRight);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			//solo se il control e' montato
			if (controlRect.Width>=50)
			{
				// Layers are painted back to front: labels, rose, trail, arrow, then the rings on
				// top.
				if (useAntiAlias)
					e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				// visualizzazione speed
				if (ShowNumericSpeed)
					PaintNumericSpeed (e.Graphics);
				// visualizzazione direction
				if (ShowNumericDirection)
					PaintNumericDirection (e.Graphics);
				// rosa
				PaintRose (e.Graphics);
				// ultime n direzioni
				if (lastDirections!=0)
					PaintDirDecay (e.Graphics);
				// direzione istantanea
				PaintDirection (e.Graphics);
				// scala
				if (showScale)
					PaintScale (e.Graphics);
			}
			// border (indipendente dalla dimensione del control)
			switch (borderStyle)
			{
				case BorderStyle.FixedSingle :
					ControlPaint.DrawBorder3D (e.Graphics, controlRect, Border3DStyle.Flat);
					break;
				case BorderStyle.Fixed3D :
					ControlPaint.DrawBorder3D (e.Graphics, controlRect, Border3DStyle.Raised);
					break;
			}
		}
	
		/// <summary>
		/// Sizes both displays at a tenth of the side high and twice that wide, with direction
		/// top-left and speed top-right; with side 300 each is 60 x 30 and the speed display sits
		/// at x 240.
		/// </summary>
		void RecalcDisplaysPosition ()
		{
			int height = controlRect.Width/10;
			int width = height * 2;
			directionDisplay.Location = new Point (0, 0);
			directionDisplay.Size = new Size (width, height);
			speedDisplay.Location = new Point (controlRect.Width-width, 0);
			speedDisplay.Size = new Size (width, height);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Rectangle rect = this.ClientRectangle;
			// All geometry comes from a square of the smaller client dimension, anchored top-left.
			// A 400 x 300 client gives side 300, center (150,150), roseOffset 30 and roseWidth
			// 240; the font and displays are then derived from it.
			int side = System.Math.Min (rect.Width, this.ClientRectangle.Height);
			controlRect = new Rectangle (0, 0, side, side);
			center = new Point (side/2, side/2);
			borderOffset = side / 30;
			roseOffset = side/10;
			roseWidth = side - roseOffset*2;
			RecalcFont ();
			RecalcDisplaysPosition ();
			Invalidate ();
		}

		/// <summary>
		/// Rebuilds every colour-dependent brush; callers invoke it after changing ForeColor, an
		/// alarm colour or TransparentRose so the next paint uses the new values.
		/// </summary>
		private void CreateForeColorObjects ()
		{
			brushFullForeColor = new SolidBrush (ForeColor);
			brushLightForeColor = new SolidBrush (Color.FromArgb(30, ForeColor));
			// Semitransparent mode paints the arrow at alpha 200 and the rose halves at alpha 150.
			if (this.transparentRose)
			{
				brushNoAlarm = new SolidBrush (Color.FromArgb (DecayStartValue, noAlarmColor));
				brushAlarm = new SolidBrush (Color.FromArgb (DecayStartValue, alarmColor));
				brushRoseElementDx = new SolidBrush (Color.FromArgb (150, Color.Gold));
				brushRoseElementSx = new SolidBrush (Color.FromArgb (150, Color.Khaki));
			}
			else
			{
				brushNoAlarm = new SolidBrush (noAlarmColor);
				brushAlarm = new SolidBrush (alarmColor);
				brushRoseElementDx = new SolidBrush (Color.Gold);
				brushRoseElementSx = new SolidBrush (Color.White);
			}
		}

		/// <summary>
		/// Font size is a fortieth of the side, with a floor of 6, in the family and style of the
		/// control's Font; side 300 gives 7.
		/// </summary>
		void RecalcFont ()
		{
			int size = controlRect.Width/40;
			if (size<6)
				size=6;
			this.font = new System.Drawing.Font (this.Font.FontFamily.Name, size, Font.Style);
		}

		private void WindRose_FontChanged(object sender, System.EventArgs e)
		{
			RecalcFont();
			Invalidate ();
		}		

		private void WindRose_ForeColorChanged(object sender, System.EventArgs e)
		{
			CreateForeColorObjects ();
			Invalidate ();
		}

		private void UpdateNumericDirectionValue()
		{
			// Shows "Err" on a channel error, otherwise three zero-padded digits, so 45 becomes
			// "045".
			directionDisplay.Text = valueInfos[(int) ValueOrder.Direction].Error ? "Err" : valueInfos[(int) ValueOrder.Direction].Value.ToString ("000");
			directionDisplay.Alarm = valueInfos[(int) ValueOrder.Direction].Error;
		}

		private void UpdateNumericSpeedValue()
		{
			speedDisplay.Text = valueInfos[(int) ValueOrder.Speed].Error ? "Err" : valueInfos[(int) ValueOrder.Speed].Value.ToString ("00.0");
			// Shows one decimal with two integer digits (7.4 becomes "07.4"); the display's alarm
			// lights for a speed over the threshold or for a speed error.
			speedDisplay.Alarm = IsSpeedInAlarm () || valueInfos[(int) ValueOrder.Speed].Error;
		}

		private bool IsSpeedInAlarm ()
		{
			// A zero speedAlarm disables the alarm, and the comparison is strict, so a speed equal
			// to the threshold is not in alarm.
			return speedAlarm>0 && valueInfos[(int) ValueOrder.Speed].Value>speedAlarm;
		}

		protected override void OnMouseHover(EventArgs e)
		{
			try
			{
				base.OnMouseHover (e);
				// Shows the older channel timestamp for 3 seconds; any exception raised while
				// showing it is discarded.
				toolTip.Show (ValueDate.ToString (), this, 3000);
			}
			catch
			{
			}
		}

		/// <summary>
		/// These handlers re-raise the child displays' click and mouse events as this control's
		/// own, so WindRose subscribers also get events that land on a display; mouse coordinates
		/// stay relative to the display.
		/// </summary>
		private void numericValue_Click(object sender, System.EventArgs e)
		{
			OnClick (e);
		}

		private void numericValue_DoubleClick(object sender, System.EventArgs e)
		{
			OnDoubleClick (e);
		}

		private void numericValue_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseDown (e);
		}

		private void numericValue_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseMove (e);
		}

		private void numericValue_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseUp (e);
		}

		#region Control Appearance

		[
		Category("Appearance"),
		Description("Determines if the control is painted in antialias mode."),
		DefaultValue(true)
		]
		public bool UseAntiAlias
		{
			set 
			{
				useAntiAlias = value;
				Invalidate ();
			}
			get
			{
				return this.useAntiAlias;
			}
		}

		[
		Category("Appearance"),
		Description("Determines if is printed the instantaneous direction value as sector name (N, S, NW, etc.).")		
		,DefaultValue(false)
		]
		public bool ShowDirAsSector
		{
			set
			{
				showDirAsSector = value;
				Invalidate ();
			}
			get
			{
				return showDirAsSector;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the number of last directions displayed.")		
		,DefaultValue(0)
		]
		public int LastDirections
		{
			set
			{
				// Zero stops both the trail ageing in Direction and the trail painting in OnPaint.
				if (value<0 || value>30)
					throw new ArgumentOutOfRangeException ("LastDirections", value, "Accepted values between 0 and 30.");
				lastDirections = value;
				Invalidate ();
			}
			get
			{
				return lastDirections;
			}
		}

		[
		Category("Appearance"),
		Description("Determines if the numeric direction value is printed.")		
		,DefaultValue(true)
		]
		public bool ShowNumericDirection
		{
			set
			{
				// Visibility is held by the child display itself, and showing it re-lays out both
				// displays for the current size.
				directionDisplay.Visible = value;
				if (directionDisplay.Visible)
					RecalcDisplaysPosition ();
				Invalidate ();
			}
			get
			{
				return directionDisplay.Visible;
			}
		}

		[
		Category("Appearance"),
		Description("Determines if the numeric speed value is printed.")		
		,DefaultValue(true)
		]
		public bool ShowNumericSpeed
		{
			set
			{
				speedDisplay.Visible = value;
				if (speedDisplay.Visible)
					RecalcDisplaysPosition ();
				Invalidate ();
			}
			get
			{
				return speedDisplay.Visible;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the label used to identify the direction display.")		
		]
		public string DirectionLabel
		{
			set
			{
				// Labels live in the channel's ValueInfos and are painted by PaintNumericDirection
				// and PaintNumericSpeed.
				valueInfos[(int) ValueOrder.Direction].Label = value;
				Invalidate ();
			}
			get
			{
				return valueInfos [(int) ValueOrder.Direction].Label;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the label used to identify the speed display.")		
		]
		public string SpeedLabel
		{
			set
			{
				valueInfos[(int) ValueOrder.Speed].Label = value;
				Invalidate ();
			}
			get
			{
				return valueInfos [(int) ValueOrder.Speed].Label;
			}
		}

		[
		Category("Appearance"),
		Description("Determines if the wind rose scale is printed."),
		DefaultValue(true)
		]
		public bool ShowScale
		{
			set
			{
				showScale = value;
				Invalidate ();
			}
			get
			{
				return showScale;
			}
		}

		[
		Category("Appearance"),
		Description("Determines if the wind rose is painted semitranparent."),
		DefaultValue(false)
		]
		public bool TransparentRose
		{
			set
			{
				transparentRose = value;
				// Semitransparent mode allows at most one rose level, so a higher RoseLevels is
				// lowered to 1.
				if (transparentRose && roseLevels>1)
					roseLevels = 1;
				CreateForeColorObjects ();
				Invalidate ();
			}
			get
			{
				return transparentRose;
			}
		}

		[
		Category("Appearance"),
		Description("Determines how many rose levels are painted."),
		DefaultValue(3)
		]
		public int RoseLevels
		{
			set
			{
				if (value<0 || value>3)
					throw new ArgumentOutOfRangeException ("RoseLevels", value, "Accepted values between 0 and 3.");

				roseLevels = value;
				// The reverse rule: more than one level turns transparency off, and the brushes
				// are rebuilt opaque.
				if (roseLevels>1 && transparentRose)
				{
					transparentRose = false;
					CreateForeColorObjects ();
				}
				Invalidate ();
			}
			get
			{
				return roseLevels;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the color used during alarm condition by the direction arrow and numeric displays.")		
		]
		public Color AlarmColor
		{
			set
			{
				// Brushes hold the colour, so they are rebuilt for the new value to show.
				alarmColor = value;
				CreateForeColorObjects ();
				Invalidate ();
			}
			get
			{
				return alarmColor;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the color used during normal condition by the direction arrow and numeric displays.")
		]
		public Color NoAlarmColor
		{
			set
			{
				noAlarmColor = value;
				CreateForeColorObjects ();
				Invalidate ();
			}
			get
			{
				return noAlarmColor;
			}
		}

		#endregion
	
		#region Control Behavior

		[
		Category("Behavior"),
		Description("Determines the actual wind direction."),
		DefaultValue(0)
		]
		public int Direction
		{
			set
			{
				if (value<0 || value>359)
					throw new System.ArgumentOutOfRangeException ("Direction", value, "Allowed direction values are between 0 and 359 degree.");

				// Stored as float in the shared per-channel record; the getter casts it back to
				// int.
				valueInfos[(int) ValueOrder.Direction].Value = value;
				UpdateNumericDirectionValue ();
				// gestione valori ultime n direzioni
				if (lastDirections!=0)
				{
					// Each new direction first ages every trail entry by
					// DecayStartValue/(lastDirections+1) in integer division. With 10 that step is
					// 200/11 = 18, so an entry goes 200, 182, ..., 2 and is cleared to 0 on the
					// 12th later update.
					for (int i = 0; i < 360; i++)
						if (dirDecay[i].Decay>0)
						{
							dirDecay[i].Decay = dirDecay[i].Decay - DecayStartValue/(lastDirections+1);
							if (dirDecay[i].Decay<0)
								dirDecay[i].Decay = 0;
						}
					// The current direction is stamped afterwards at full alpha, so it is not aged
					// on its own update; no entry is added at or below the calm speed.
					if (Speed>speedCalm)
					{
						dirDecay[Direction].Decay = DecayStartValue;
						dirDecay[Direction].Speed = Speed;
					}
				}
				Invalidate ();
			}
			get
			{
				return (int) valueInfos[(int) ValueOrder.Direction].Value;
			}
		}

		[
		Category("Behavior"),
		Description("Determines the angle rotation of the wind rose using the north direction as reference."),	
		DefaultValue(0)
		]
		public int NorthAngle
		{
			set
			{
				if (value<0 || value>359)
					throw new System.ArgumentOutOfRangeException ("Direction", value, "Allowed offset values are between 0 and 359 degree.");
				// Added to every rotation in painting, so it turns the whole drawing clockwise
				// without changing the numeric values or sector names.
				northAngle = value;
				Invalidate ();
			}
			get
			{
				return northAngle;
			}
		}

		[
		Category("Behavior"),
		Description("Determines the actual wind speed."),
		DefaultValue(0)
		]
		public float Speed
		{
			set
			{
				if (value<0)
					throw new System.ArgumentOutOfRangeException ("Speed", value, "Wind speed cannot be negative.");
				valueInfos[(int) ValueOrder.Speed].Value = value;
				// Display text and alarm are updated from the raw value before clamping. With
				// speedMax 10 a speed of 14 shows "14.0" while the stored value and arrow use 10.
				UpdateNumericSpeedValue ();
				if (valueInfos[(int) ValueOrder.Speed].Value>speedMax)
					valueInfos[(int) ValueOrder.Speed].Value = speedMax;
				Invalidate ();
			}
			get
			{
				return valueInfos[(int) ValueOrder.Speed].Value;
			}
		}

		[
		Category("Behavior"),
		Description("Determines the maximum wind speed used in the control scale."),
		DefaultValue(10)
		]
		public float SpeedMax
		{
			set
			{
				if (value<0)
					throw new System.ArgumentOutOfRangeException ("SpeedMax", value, "Wind maximum speed cannot be negative.");
				speedMax = value;
				// Lowering the maximum clamps the current speed through the Speed setter, which
				// also refreshes the speed display.
				if (Speed>speedMax)
					Speed = speedMax;
				Invalidate ();
			}
			get
			{
				return speedMax;
			}
		}

		[
		Category("Behavior"),
		Description("Determines the alarm speed value; if zero alarm is not evaluated."),
		DefaultValue(0)
		]
		public float SpeedAlarm
		{
			set
			{
				if (value<0)
					throw new System.ArgumentOutOfRangeException ("SpeedAlarm", value, "Wind alarm speed value cannot be negative.");
				speedAlarm = value;
				Invalidate ();
			}
			get
			{
				return speedAlarm;
			}
		}

		[
		Category("Behavior"),
		Description("Determines the calm speed value."),
		DefaultValue(0.3)
		]
		public float SpeedCalm
		{
			set
			{
				if (value<0)
					throw new System.ArgumentOutOfRangeException ("SpeedCalm", value, "Wind calm speed value cannot be negative.");
				// The arrow is filled at or above this speed, and a trail entry is recorded only
				// above it.
				speedCalm = value;
				Invalidate ();
			}
			get
			{
				return speedCalm;
			}
		}

		#endregion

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

		void IControlBase.SetValue (float val, DateTime dt, bool err) 
		{
			// The error flag reaches both channels through IControlBase.Error.
			ValueDate = dt;
			((IControlBase)this).Value = val;
			((IControlBase)this).Error = err;
		}

		[
		Category("Behavior"),
		Description("Determines the actual value indicated."),
		DefaultValue(0)
		]
		float IControlBase.Value 
		{ 
			set
			{
			}
			get
			{
				return 0;
			}
		}

		public DateTime ValueDate 
		{ 
			set 
			{
			} 
			get 
			{ 
				// Returns the older of the two channel timestamps: when the direction stamp is not
				// earlier than the speed stamp, the speed stamp is returned.
				return (DateTime.Compare(valueInfos[(int) ValueOrder.Direction].ValueDate, valueInfos[(int) ValueOrder.Speed].ValueDate)>=0)?
					valueInfos[(int) ValueOrder.Speed].ValueDate:
					valueInfos[(int) ValueOrder.Direction].ValueDate;
			} 
		}
	
		[
		Category("Behavior"),
		Description("Determines if the control should indicate an error condition"),
		DefaultValue(0)
		]
		bool IControlBase.Error 
		{ 
			set
			{
				// Setting a flag that both channels already hold does nothing. Otherwise both
				// flags change and the two setters are re-run with their own values, so the
				// displays switch between "Err" and the number; re-running Direction also advances
				// the trail by one step.
				if (valueInfos[(int) ValueOrder.Direction].Error==value && valueInfos[(int) ValueOrder.Speed].Error==value)
					return;
				valueInfos[(int) ValueOrder.Direction].Error = value;
				valueInfos[(int) ValueOrder.Speed].Error = value;
				Speed = Speed;			//force repaint
				Direction = Direction;	//force repaint
			}
			get
			{
				return valueInfos[(int) ValueOrder.Direction].Error || valueInfos[(int) ValueOrder.Speed].Error;
			}
		}

		[
		Category("Appearance"),
		Description("Determines if the control has a visible border."),		
		DefaultValue(BorderStyle.None)
		]
		BorderStyle IControlBase.BorderStyle 
		{
			set
			{
				// Applied to both child displays as well, so they match the control's border.
				borderStyle = value;
				directionDisplay.BorderStyle = borderStyle;
				speedDisplay.BorderStyle = borderStyle;
				Invalidate ();
			}
			get { return borderStyle; }
		}

		public int FontRatio 
		{ 
			get { return fontRatio; }
			set { fontRatio = value; }
		}

		#region Array Datasource Management
		public void SetArrayDatasources (int[] index, string[] key)
		{
			// Requires exactly nrValues keys with an index array of the same length; keys are
			// stored by position, so GetNewArrayIndex returns 0 for key[0] and 1 for key[1].
			if (index == null || key == null || index.Length == 0 || index.Length != key.Length || index.Length != nrValues)
				throw new ArgumentOutOfRangeException ("SetArrayDataSources", nrValues, "Value must be between 0 and 1");
			else
				for (int i=0;i<index.Length;i++) dataSources[i] = key[i];
		}
		/// <summary>
		/// Gets the new array index related to the source key
		/// </summary>
		/// <param name="sourceKey"></param>
		/// <returns></returns>
		public int GetNewArrayIndex (string sourceKey)
		{
			// Uses string.CompareTo, a culture-sensitive comparison; -1 means the key matches
			// neither stored key.
			if (sourceKey.CompareTo(dataSources[0]) == 0)
				return 0;
			else if (sourceKey.CompareTo(dataSources[1]) == 0)
				return 1;
			return -1;
		}
		#endregion

		void IControlWithValuesArray.SetValue(int Index, float Value, DateTime dt)
		{
			if (Index<0 || Index>=nrValues)
				throw new ArgumentOutOfRangeException ("Index", Index, "Value must be between 0 and 1");
			// Clears the channel's error before calling the property setter, so the display shows
			// the number rather than "Err". A direction is truncated to whole degrees, so 45.9
			// becomes 45.
			valueInfos[Index].Error = false;
			switch ((ValueOrder)Index)
			{
				case ValueOrder.Direction:
					Direction = (int) Value;
					break;
				case ValueOrder.Speed:
					Speed = Value;
					break;
			}
			// The timestamp is stored after the setter returns, so ValueDate and the tooltip
			// reflect it only then.
			valueInfos[Index].ValueDate = dt;
		}

		float IControlWithValuesArray.GetValue(int Index)
		{
			if (Index<0 || Index>=nrValues)
				throw new ArgumentOutOfRangeException ("Index", Index, "Value must be between 0 and 1");
			// Speed comes back already clamped to speedMax; direction comes back in whole degrees.
			return valueInfos[Index].Value;
		}

		DateTime IControlWithValuesArray.GetValueDate(int Index)
		{
			if (Index<0 || Index>=nrValues)
				throw new ArgumentOutOfRangeException ("Index", Index, "Value must be between 0 and 1");
			return this.valueInfos[Index].ValueDate;
		}

		void IControlWithValuesArray.SetError(int Index, bool Error)
		{
			if (Index<0 || Index>=nrValues)
				throw new ArgumentOutOfRangeException ("Index", Index, "Value must be between 0 and 1");
			// Changes one channel's error only, then refreshes that channel's display; the arrow
			// fill follows on the next paint.
			this.valueInfos[Index].Error = Error;
			Invalidate ();
			switch ((ValueOrder)Index)
			{
				case ValueOrder.Direction:
					UpdateNumericDirectionValue ();
					break;
				case ValueOrder.Speed:
					UpdateNumericSpeedValue ();
					break;
			}
		}

		bool IControlWithValuesArray.GetError(int Index)
		{
			if (Index<0 || Index>=nrValues)
				throw new ArgumentOutOfRangeException ("Index", Index, "Value must be between 0 and 1");
			return this.valueInfos[Index].Error;
		}

		int IControlWithValuesArray.NrValues
		{
			get 
			{
				return nrValues;
			}
		}

		[
		Category("Appearance"),
		Description("Not used."),		
		DefaultValue(4)
		]
		int IControlWithNumericDisplay.NumericValueDigits
		{
			set
			{
			}
			get
			{
				return 0;
			}
		}

		[
		Category("Appearance"),
		Description("Not used.")
		]
		string IControlWithNumericDisplay.NumericValueFormat 
		{ 
			set
			{
			}
			get
			{
				return string.Empty;
			}
		}

		[
		Category("Appearance"),
		Description ("Not used"),
		DefaultValue(true)
		]
		bool IControlWithNumericDisplay.ShowNumericValue 
		{ 
			set
			{
			}
			get
			{
				return true;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the numeric value foreground color for both speed and direction.")
		]
		Color IControlWithNumericDisplay.NumericValueForeColor 
		{ 
			set
			{
				// Applied to both displays; the getter reads the speed display, and the two back
				// and alarm colour properties below work the same way.
				speedDisplay.ForeColor = value;
				directionDisplay.ForeColor = value;
			}
			get
			{
				return this.speedDisplay.ForeColor;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the numeric value background color for both speed and direction.")
		]
		Color IControlWithNumericDisplay.NumericValueBackColor 
		{ 
			set
			{
				speedDisplay.BackColor = value;
				directionDisplay.BackColor = value;
			}
			get
			{
				return this.speedDisplay.BackColor;
			}
		}

		[
		Category("Appearance"),
		Description("Determines the numeric value color during the alarm condition for both speed and direction.")
		]
		Color IControlWithNumericDisplay.NumericValueAlarmColor 
		{ 
			set
			{
				speedDisplay.AlarmColor = value;
				directionDisplay.AlarmColor = value;
			}
			get
			{
				return this.speedDisplay.AlarmColor;
			}
		}

		/// <summary>
		/// Per-channel state: the last value (speed already clamped), its timestamp, the error flag
		/// and the label text.
		/// </summary>
		struct ValueInfos
		{
			public DateTime ValueDate;
			public float Value;
			public bool Error;
			public string Label;
		}
	}
}
