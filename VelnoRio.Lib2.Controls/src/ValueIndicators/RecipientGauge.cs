/*
 * Draws a level gauge as a cylindrical tank in perspective. It shows a title across the top, the
 * tank filled with liquid up to the current value, a coloured alarm band beside it, a labelled
 * tick scale on its left, and a SevenSegmentNumber child control at the bottom showing the value.
 * OnResize computes the size-dependent state (tank dimensions, outline paths, fonts, numeric box),
 * and OnPaint reuses it while drawing in coordinates centred on the control. Setting the value,
 * error, scale or alarm limits re-evaluates the alarm state and the display text, then
 * invalidates. Mouse events on the numeric display are re-raised as the gauge's own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using VelnoRio.Lib2.Utilities;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    /// <summary>
    /// Summary description for RecipientGauge.
    /// </summary>
    public class RecipientGauge : System.Windows.Forms.Control,IControlBase, IControlWithAlarm,IControlWithScale,IControlWithNumericDisplay
    {
        #region Private fields

        private Pen penBlack;
        private Pen penBlack3p;
        private Brush brushAlarmOn;
        private Brush brushAlarmOff;
        private Brush brushFullForeColor;

        private Font font;
        private Font labFont;

        /// <summary>
        /// Client height is divided by this, in integer arithmetic, to size the title font; the
        /// label font is three quarters of that size.
        /// </summary>
        private int fontRatio = 18;

        private StringFormat sfCenter;
        private StringFormat sfRight;

        private bool useAntiAlias;

        private SevenSegmentNumber numericValue;
        private string numericValueFormat;

        /// <summary>
        /// The raw current value. The numeric text shows it unclamped, but it is clamped to the
        /// scale range when the liquid is drawn.
        /// </summary>
        private float actValue;
        /// <summary>
        /// When set, the liquid is not drawn, the display shows "Err" and the alarm flag is forced
        /// on.
        /// </summary>
        private bool error;

        private float scaleMinimum;
        private float scaleMaximum;
        private float scaleTickFrequency;
        private float scaleMinorTickFrequency;

        /// <summary>
        /// Alarm set points, kept inside scaleMinimum..scaleMaximum by CheckAlarmLimits.
        /// </summary>
        private float lowAlarm;
        private float hiAlarm;
        private Color liquidColor;
        private AlarmMode alarmCheckType;

        private BorderStyle borderStyle;
        private bool drawFlat;

        // Recipient drawing data 
        GraphicsPath  recipientFrontPath;
        /// <summary>
        /// This path and recipientFrontPath above are the outline of the full tank front and of its
        /// top opening. CreateFiguresPath builds both, and every paint fills and strokes them.
        /// </summary>
        GraphicsPath  recipientInsidePath;

        /// <summary>
        /// Tank size in pixels, set in OnResize to 6/10 of the client width and 21/40 of the client
        /// height. perspectiveFactor, a fifth of the tank height, is how far the elliptical top and
        /// bottom edges bow.
        /// </summary>
        int recipientWidth;
        int recipientHeight;
        int perspectiveFactor;

        private System.Windows.Forms.ToolTip toolTip;


        /// <summary>
        /// Starts at 0, so on the first paint it differs from fontRatio and the fonts get built
        /// before they are used.
        /// </summary>
        private int lastFontRatio;						// ratio the fonts were last built with

        private System.ComponentModel.Container components = null;
        private String key;
        /// <summary>
        /// Timestamp of the current value, set through SetValue and shown in the hover tooltip.
        /// </summary>
        private DateTime vDate;

        #endregion

        #region Constructors

        public RecipientGauge()
        {
            InitializeComponent();

            // Style di base

            SetStyle(ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer,true);

            // ResizeRedraw repaints the whole control on resize; the geometry itself is rebuilt in
            // OnResize.
            SetStyle(ControlStyles.ResizeRedraw,true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ContainerControl, true);
            
            penBlack=new Pen(Color.Black,1);
            penBlack3p = new Pen(Color.Black, 3);

            brushAlarmOn = new SolidBrush(Color.Red);
            brushAlarmOff = new SolidBrush(Color.Chartreuse);

            // Brush for the title and scale labels, rebuilt whenever ForeColor changes.
            CreateForeColorObjects();

            sfCenter=new StringFormat();
            sfCenter.Alignment=StringAlignment.Center;
            sfCenter.LineAlignment=StringAlignment.Center;

            sfRight=new StringFormat();
            sfRight.Alignment=StringAlignment.Far;
            sfRight.LineAlignment=StringAlignment.Center;

            borderStyle=BorderStyle.None;

            // The numeric display is a child control that RecalcNumericValuePosition places and
            // sizes; its mouse events are forwarded to this control's handlers below.
            numericValue=new SevenSegmentNumber();
            numericValue.SegmentOffset=1;
            numericValue.Digits=3;
            // The format matches the three digits set above. Changing one through the interface
            // does not change the other.
            numericValueFormat="000";
            numericValue.Name="NumericValue";
            numericValue.BorderStyle=this.borderStyle;
            numericValue.Click+=new EventHandler(numericValue_Click);
            numericValue.DoubleClick+=new EventHandler(numericValue_DoubleClick);
            numericValue.MouseDown+=new MouseEventHandler(numericValue_MouseDown);
            numericValue.MouseMove+=new MouseEventHandler(numericValue_MouseMove);
            numericValue.MouseUp+=new MouseEventHandler(numericValue_MouseUp);
            numericValue.MouseHover+=new EventHandler(numericValue_MouseHover);
            this.Controls.Add(numericValue);

            this.liquidColor=Color.Yellow;

            this.useAntiAlias=true;

            this.actValue=0;
            this.scaleMinimum=0;
            this.scaleMaximum=100;
            this.scaleTickFrequency=10;
            this.scaleMinorTickFrequency=2;
            this.lowAlarm=10;
            this.hiAlarm=90;
            this.alarmCheckType=AlarmMode.OutsideRange;

            // Delays are in milliseconds. The tooltip is shown explicitly from the hover handlers,
            // not attached through SetToolTip.
            toolTip = new ToolTip();
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 250;
            toolTip.ReshowDelay = 50;
            toolTip.ShowAlways = true;
        }
        #endregion

        #region Dispose

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Wires the font and colour change events so the cached fonts and brush follow the
        /// inherited Font and ForeColor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ForeColorChanged+=new EventHandler(RecipientGauge_ForeColorChanged);
            this.FontChanged+=new EventHandler(RecipientGauge_FontChanged);
        }

        /// <summary>
        /// Builds the closed outline of the liquid column from a level down to the tank bottom,
        /// centred on the tank. It starts with a left-to-right Bezier that bows down by
        /// perspectiveFactor at the level, forming the near lip of the surface. Then come the right
        /// wall down to recipientHeight/2, the bottom near curve bowing down by the same amount,
        /// and the left wall back up. Called with scaleMaximum, it gives the whole visible front of
        /// the tank.
        /// </summary>
        private GraphicsPath LevelPath(float LevelValue)
        {
            int			    LevelHeight;
            GraphicsPath    gp;
 
            LevelHeight=CalcScaleLevel(LevelValue);

            gp=new GraphicsPath();
            gp.AddBezier(new Point(-recipientWidth/2,LevelHeight),new Point (-recipientWidth/2,LevelHeight+perspectiveFactor),new Point (recipientWidth/2,LevelHeight+perspectiveFactor),new Point (recipientWidth/2,LevelHeight));
            gp.AddLine(new Point (recipientWidth/2,LevelHeight), new Point(recipientWidth/2,recipientHeight/2));
            gp.AddBezier(new Point(recipientWidth/2,recipientHeight/2),new Point(recipientWidth/2,recipientHeight/2+perspectiveFactor),new Point(-recipientWidth/2,recipientHeight/2+perspectiveFactor),new Point(-recipientWidth/2,recipientHeight/2));
            gp.AddLine(new Point(-recipientWidth/2,recipientHeight/2), new Point(-recipientWidth/2,LevelHeight));
		
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Builds the elliptical surface at a level from two Beziers meeting at the tank walls: one
        /// bows up by perspectiveFactor (far edge) and one bows down (near edge). For scaleMaximum
        /// this is the tank opening; for the current value it is the liquid's top.
        /// </summary>
        private GraphicsPath SurfaceLevelPath(float LevelValue)
        {
            int LevelHeight;
            GraphicsPath gp;

            LevelHeight = CalcScaleLevel(LevelValue);

            gp = new GraphicsPath();
            gp.AddBezier(-recipientWidth / 2, LevelHeight,
                                    -recipientWidth / 2, LevelHeight - perspectiveFactor,
                                    recipientWidth / 2, LevelHeight - perspectiveFactor,
                                    recipientWidth / 2, LevelHeight);
            gp.AddBezier(recipientWidth / 2, LevelHeight,
                                    recipientWidth / 2, LevelHeight + perspectiveFactor,
                                    -recipientWidth / 2, LevelHeight + perspectiveFactor,
                                    -recipientWidth / 2, LevelHeight);

            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Both paths use scaleMaximum as the level, which always maps to the top of the tank.
        /// They depend only on the size, so they are rebuilt on resize.
        /// </summary>
        private void CreateFiguresPath()
        {
            recipientFrontPath = LevelPath(scaleMaximum);
            recipientInsidePath = SurfaceLevelPath(scaleMaximum);
        }

        // Called when font or size change, computes new font dimensions 
        private void RecalcFont()
        {
            // segue il dimensionamento approssimativo del font in
            // funzione dell'altezza

            if (fontRatio == 0) fontRatio = 18;

            // Both operands are int, so the division truncates before the float conversion. Height
            // 400 with ratio 18 gives d = 22, v = 22 and u = Convert.ToInt32(16.5) = 16, because
            // Convert rounds halves to even.
            float d=ClientRectangle.Height/fontRatio;

            int v=Convert.ToInt32(d);
            int u = Convert.ToInt32(d*0.75);

            // Font sizes never drop below 6. For example, a 90-pixel-high control with ratio 18
            // gives d = 5, so v becomes 6 and u (3.75 rounded to 4) becomes 6.
            if(v<6) v=6;
            if (u<6) u=6;

			// Recording the ratio here lets OnPaint skip rebuilding the fonts until FontRatio
			// changes.
			lastFontRatio=fontRatio;

            // Keeps the family and style of the inherited Font; the size is in points, the unit
            // this Font constructor uses.
            font=new Font(this.Font.FontFamily.Name,(float)v,this.Font.Style);
            labFont=new Font(this.Font.FontFamily.Name,(float)u,this.Font.Style);
        }

        /// <summary>
        /// Places the numeric display centred horizontally along the bottom edge, a sixth of the
        /// client height tall and three times that wide, narrowed in proportion below four digits.
        /// For a 200x400 client with 3 digits, the box is 66 high and 198*3/4 = 148 wide, located
        /// at (26, 334).
        /// </summary>
        private void RecalcNumericValuePosition()
        {
            int boxheight;
            int boxwidth;

            Rectangle rr = ClientRectangle;

            boxheight = rr.Height/6;
            boxwidth = boxheight*3;

            if (numericValue.Digits<4)
            {
                // Multiplying before dividing keeps integer precision. Four or more digits keep
                // the full width.
                boxwidth=(boxwidth*numericValue.Digits)/4;
            }

            numericValue.Location = new Point((ClientRectangle.Width-boxwidth)/2,ClientRectangle.Height-boxheight);
            numericValue.Size=new Size(boxwidth,boxheight);

        }

        /// <summary>
        /// Turns a scale value into a Y coordinate relative to the tank centre. Y grows downward,
        /// so Conversion.ConvertScale pairs scaleMinimum with +recipientHeight/2 (the bottom) and
        /// scaleMaximum with -recipientHeight/2 (the top). The result is truncated to int.
        /// </summary>
        private int CalcScaleLevel(float Value)
        {
            return (int)(Conversion.ConvertScale(scaleMinimum, scaleMaximum, recipientHeight / 2, -recipientHeight / 2, Value));
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Paints back to front in a coordinate system centred in the client area. The order is
        /// title, tank front, opening, liquid and its surface, outlines, alarm band, major ticks
        /// with labels, then minor ticks. The transform is then reset, and borders are drawn in
        /// client coordinates. Below 50x50 pixels, only the border is drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            float			actLevel;
            Rectangle		r = new Rectangle();
            Rectangle		r1;
            Brush			facebrush;

            Point[] actPoint = new Point[4];
            int alarmLevel;

            int x;
            int marksize;

            float idx;
            int idy;

            Rectangle rr = ClientRectangle;

            if (rr.Width >= 50 && rr.Height >= 50)
            {
                // Rebuilds the fonts only when FontRatio changed since the last build.
                if (lastFontRatio!=fontRatio)  RecalcFont();
                // ridispone il sistema di riferimento dello schermo
                e.Graphics.TranslateTransform (ClientRectangle.Width/2,ClientRectangle.Height/2);

                if (useAntiAlias){
                    e.Graphics.SmoothingMode=System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                }

                // Clamps the drawn level to the scale: 120 on a 0..100 scale fills to the top, and
                // -5 leaves the tank empty. The numeric display still shows the raw value.
                actLevel = System.Math.Min(actValue,scaleMaximum);
                actLevel = System.Math.Max(actLevel,scaleMinimum);

                // calcola le varie dimensioni dell'oggetto

                r.X=-ClientRectangle.Width/2;
                r.Width=ClientRectangle.Width;

                r.Height = font.Height;
                // The title box starts a sixtieth of the height below the top edge, is one font
                // line tall and spans the full width.
                r.Y = -ClientRectangle.Height / 2 + ClientRectangle.Height / 60;

                e.Graphics.DrawString (Text,font,brushFullForeColor,r,sfCenter);
                // Shifts everything after the title up by a thirtieth of the height, so the tank
                // sits slightly above the centre.
                e.Graphics.TranslateTransform(0,-ClientRectangle.Height/30);
                
                if (drawFlat)
                {
                    facebrush = new SolidBrush(Color.Cyan);
                }
                else
                {
                    // The triangular blend puts Cyan at 60% of the way from the start point and
                    // white at both ends. With recipientWidth 120, the gradient runs from x = -80
                    // to 40 and peaks at -8, just left of centre.
                    facebrush = new LinearGradientBrush(new Point(-recipientWidth*2/3, 0), new Point(recipientWidth/3,0), Color.White, Color.Cyan);
                    ((LinearGradientBrush)facebrush).SetBlendTriangularShape(0.6f);
                }
                e.Graphics.FillPath(facebrush,recipientFrontPath);

                if (drawFlat)
                {
                    facebrush = new SolidBrush(Color.Blue);
                }
                else
                {
                    // This gradient runs right to left, so for the same width the blue peak of the
                    // opening falls at x = 40 - 72 = -32, shading it apart from the front.
                    facebrush = new LinearGradientBrush(new Point(recipientWidth / 3, 0), new Point(-recipientWidth*2/3,0), Color.Blue, Color.White);
                    ((LinearGradientBrush)facebrush).SetBlendTriangularShape(0.6f);
                }
                e.Graphics.FillPath(facebrush,recipientInsidePath);


                // In error, the liquid is left out and the tank is drawn empty.
                if (!error)
                {
                    if (drawFlat)
                    {
                        facebrush = new SolidBrush(liquidColor);
                    }
                    else
                    {
                        facebrush = new LinearGradientBrush(new Point(-recipientWidth*2 / 3, 0), new Point(recipientWidth / 3,0), Color.White, this.liquidColor);
                        ((LinearGradientBrush)facebrush).SetBlendTriangularShape(0.6f);
                    }

                    e.Graphics.FillPath(facebrush, LevelPath(actLevel));

                    // The surface is filled over the column with the liquid colour at alpha 100,
                    // so the top reads as a lighter ellipse.
                    e.Graphics.FillPath(new SolidBrush(Color.FromArgb(100, liquidColor)), SurfaceLevelPath(actLevel));
                }

                // Outlines are stroked after the fills so the liquid does not cover them.
                e.Graphics.DrawPath(penBlack, recipientFrontPath);
                e.Graphics.DrawPath(penBlack, recipientInsidePath);

                // disegna la zona di allarme

                if (alarmCheckType != AlarmMode.None)
                {
                    // All four points sit on the tank's right wall, and the band extends outward
                    // from there, a thirtieth of the client width wide.
                    actPoint[0].X = actPoint[1].X = actPoint[2].X = actPoint[3].X = recipientWidth / 2;

                    // Smaller values give larger Y, so each band's height is the lower point's Y
                    // minus the upper point's. This is positive while minimum <= low <= high <=
                    // maximum.
                    actPoint[0].Y = CalcScaleLevel(this.scaleMinimum);
                    actPoint[1].Y = CalcScaleLevel(this.lowAlarm);
                    actPoint[2].Y = CalcScaleLevel(this.hiAlarm);
                    actPoint[3].Y = CalcScaleLevel(this.scaleMaximum);

                    Rectangle cr = ClientRectangle;

                    alarmLevel = cr.Width / 30;

                    r.X = actPoint[1].X;
                    r.Y = actPoint[1].Y;
                    r.Width = alarmLevel;
                    r.Height = actPoint[0].Y - actPoint[1].Y;
                    // Bottom band, from minimum to low alarm: red in OutsideRange mode, green in
                    // any other mode except None.
                    e.Graphics.FillRectangle(
                        this.alarmCheckType == AlarmMode.OutsideRange ? brushAlarmOn : brushAlarmOff, r);

                    r.X = actPoint[2].X;
                    r.Y = actPoint[2].Y;
                    r.Width = alarmLevel;
                    r.Height = actPoint[1].Y - actPoint[2].Y;
                    // The middle band between the set points takes the opposite colour: green for
                    // OutsideRange, red otherwise.
                    e.Graphics.FillRectangle(
                        this.alarmCheckType == AlarmMode.OutsideRange ? brushAlarmOff : brushAlarmOn, r);

                    r.X = actPoint[3].X;
                    r.Y = actPoint[3].Y;
                    r.Width = alarmLevel;
                    r.Height = actPoint[2].Y - actPoint[3].Y;
                    // Top band, from high alarm to maximum, coloured like the bottom band.
                    e.Graphics.FillRectangle(
                        this.alarmCheckType == AlarmMode.OutsideRange ? brushAlarmOn : brushAlarmOff, r);

                    // A black frame around the whole band, from maximum down to minimum.
                    r.X = actPoint[3].X;
                    r.Y = actPoint[3].Y;
                    r.Width = alarmLevel;
                    r.Height = actPoint[0].Y - actPoint[3].Y;
                    e.Graphics.DrawRectangle(penBlack, r);

                }

                // A positive step is what lets the loop advance. The defaults give 11 major ticks
                // (0, 10, ..., 100) and 51 minor ones.
                if (scaleTickFrequency > 0)
                {

                    // normal ticks

                    x = -recipientWidth/2;

                    Rectangle cr = ClientRectangle;

                    marksize = cr.Width / 30;

                    for (idx = scaleMinimum; idx <= scaleMaximum; idx += scaleTickFrequency)
                    {
                        idy = CalcScaleLevel(idx);
                        e.Graphics.DrawLine(penBlack3p, x, idy, x - marksize, idy);
                        // The label box is nine tick lengths wide and ends one tick length left of
                        // the tick's outer end. Its text is right-aligned and vertically centred
                        // on the tick.
                        r1 = new Rectangle(x - marksize * 10, idy - labFont.Height / 2, marksize * 9, labFont.Height);
                        // Labels use the default float ToString, so they read like 10 or 2.5.
                        e.Graphics.DrawString(idx.ToString(), labFont, brushFullForeColor, r1, sfRight);
                    }
                }

                if (scaleMinorTickFrequency > 0)
                {

                    // minor ticks

                    x = -recipientWidth/2;

                    Rectangle cr = ClientRectangle;

                    // Minor ticks are thinner and shorter than major ones: a 1-pixel pen and a
                    // fiftieth of the width, against 3 pixels and a thirtieth.
                    marksize = cr.Width/50;

                    for (idx = scaleMinimum; idx <= scaleMaximum; idx += scaleMinorTickFrequency)
                    {
                        idy = CalcScaleLevel(idx);
                        e.Graphics.DrawLine(penBlack, x, idy, x - marksize, idy);
                    }
                }
                
                // Undoes both translations before the border, which is drawn in client
                // coordinates.
                e.Graphics.ResetTransform();
            }

            // draw the borders

            if (borderStyle == BorderStyle.FixedSingle)
            {
                // FixedSingle is drawn flat and Fixed3D raised; None draws nothing.
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Flat);
            }
            if (borderStyle == BorderStyle.Fixed3D)
            {
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
            }
        }

        /// <summary>
        /// Recomputes all size-dependent state in dependency order. Tank dimensions come first
        /// because the paths read them, then the paths, numeric box and fonts, then a repaint. For
        /// a 200x400 client: width 120, height 210, perspective 42.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            recipientWidth = ClientRectangle.Width * 6 / 10;
            recipientHeight = ClientRectangle.Height * 21 / 40;
            perspectiveFactor = recipientHeight / 5;

            CreateFiguresPath();
            RecalcNumericValuePosition();
            RecalcFont();
            Invalidate();
        }

        /// <summary>
        /// Clamps each set point into scaleMinimum..scaleMaximum on its own. For example, lowering
        /// the maximum to 50 moves a high alarm of 90 down to 50.
        /// </summary>
        private void CheckAlarmLimits()
        {
            if (lowAlarm<scaleMinimum)lowAlarm=scaleMinimum;
            if (hiAlarm<scaleMinimum)hiAlarm=scaleMinimum;
            if (lowAlarm>scaleMaximum)lowAlarm=scaleMaximum;
            if (hiAlarm>scaleMaximum)hiAlarm=scaleMaximum;
        }

        /// <summary>
        /// Error forces the alarm on. Otherwise, InsideRange alarms strictly between the set points
        /// and OutsideRange strictly outside them, so a value equal to a set point never alarms;
        /// None raises nothing. The result only drives the numeric display's Alarm flag, not the
        /// band colours.
        /// </summary>
        private void CheckAlarmCondition()
        {
            bool alarm=false;

            if (error)
            {
                alarm=true;
            }
            else
            {
                switch (this.alarmCheckType)
                {
                    case AlarmMode.InsideRange:
                        if (actValue>lowAlarm && actValue<hiAlarm) alarm=true;
                        break;
                    case AlarmMode.OutsideRange:
                        if (actValue<lowAlarm || actValue>hiAlarm) alarm=true;
                        break;
                }
            }
            
            numericValue.Alarm=alarm;
        }

        /// <summary>
        /// Replaces the brush used for the title and scale labels with one in the current
        /// ForeColor.
        /// </summary>
        private void CreateForeColorObjects()
        {
            brushFullForeColor = new SolidBrush(this.ForeColor);
        }
        #endregion 

        /// <summary>
        /// Shows ValueDate over the gauge for three seconds. Any exception from raising the event
        /// or showing the tip is swallowed.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            try
            {
                base.OnMouseHover(e);
                toolTip.Show(ValueDate.ToString(), this, 3000);
            }
            catch
            {
            }
        }


        private void RecipientGauge_FontChanged(object sender, System.EventArgs e)
        {
            // Rebuilds both fonts from the new family and style at the current size ratio.
            RecalcFont();
            this.Invalidate();
        }

        private void RecipientGauge_ForeColorChanged(object sender, EventArgs e)
        {
            CreateForeColorObjects();
            this.Invalidate();
        }

        #region Nested controls event trapping

        /// <summary>
        /// Shows "Err" in error, otherwise actValue formatted with numericValueFormat. With "000",
        /// 7.6 shows 008 and 1234 shows 1234.
        /// </summary>
        private void UpdateNumericValue()
        {
            if (error)
            {
                numericValue.Text="Err";
            }
            else
            {
                numericValue.Text=actValue.ToString(numericValueFormat);
            }
        }
        /// <summary>
        /// This handler and the ones below re-raise the display's events as this control's, so
        /// subscribers on the gauge also see activity on the numeric display. MouseEventArgs pass
        /// through unchanged, so their coordinates are relative to the display.
        /// </summary>
        private void numericValue_Click(object sender, EventArgs e)
        {
            this.OnClick(e);
        }

        private void numericValue_MouseHover(object sender, EventArgs e)
        {
            try
            {
                // Raises the gauge's MouseHover event without running the gauge's own OnMouseHover
                // override, then shows the tooltip over the display instead.
                base.OnMouseHover(e);
                toolTip.Show(ValueDate.ToString(), numericValue,3000);
            }
            catch
            {
            }
        }

        private void numericValue_DoubleClick(object sender, EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        private void numericValue_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        private void numericValue_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void numericValue_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }
        #endregion

        #region Public properties

        [Category("Appearance"), 
         Description("Determines if the control is painted in antialias mode."), 
         DefaultValue(true)]
        public bool UseAntiAlias
        {
            get {return(useAntiAlias);}
            set{useAntiAlias=value;Invalidate();}
        }

        [Browsable(true),DefaultValue("")]
        public override string Text
        {
            get { return base.Text; }
            // Text is the title drawn across the top, so changing it repaints.
            set { base.Text = value; Invalidate(); }
        }

        [Category("Appearance"),
        Description("Determines the liquid color.")]
        public Color LiquidColor
        {
            get{return(this.liquidColor);}
            set{this.liquidColor=value;Invalidate();}
        }

        [Category("Appearance"), 
         Description("Determines the 3D appearance of the termometer."),
         DefaultValue(false)]
        public bool DrawFlat
        {
            get{return drawFlat;}
            set{drawFlat=value;Invalidate();}
        }
       
        #region IControlBase implementation

        string IControlBase.Key
        {
            get { return key; }
            set { key = value; }
        }
        
        [Category("Behavior"), 
         Description("Determines the actual value indicated."), 
         DefaultValue(0)]
        float IControlBase.Value
        {
            get{return(this.actValue);}
            set
            {
                // Acts only on a real change, so setting the same value again skips the alarm
                // check, text update and repaint.
                if (actValue != value)
                {
                    actValue = value;
                    CheckAlarmCondition();
                    UpdateNumericValue();
                    Invalidate();
                }
            }
        }

        public DateTime ValueDate
        {
            get { return vDate; }
            set { vDate = value; }
        }

        [Category("Behavior"),
         Description("Determines if the control should indicate an error condition"), 
         DefaultValue(false)]
        bool IControlBase.Error
        {
            get{return(this.error);}
            set
            {
                // Same change check as Value. Toggling error refreshes the alarm, switches the
                // text between "Err" and the number, and shows or hides the liquid.
                if (error != value)
                {
                    this.error=value;CheckAlarmCondition();
                    UpdateNumericValue();Invalidate();
                }
            }
        }

        [Category("Appearance"), 
        Description("Determines if the control has a visible border."), 
        DefaultValue(BorderStyle.None)]
        BorderStyle IControlBase.BorderStyle
        {
            get{return(this.borderStyle);}
            // The border style is mirrored to the numeric display so both show the same frame.
            set{this.borderStyle=value;this.numericValue.BorderStyle=value;Invalidate();}
        }

        void IControlBase.SetValue(float val, DateTime dt, bool err) 
        {
            // The date is stored first so the tooltip matches the new value. Each setter then
            // recomputes only on its own change, so an unchanged value and error update nothing
            // but the date.
            this.ValueDate=dt;
            ((IControlBase)this).Value = val;
            ((IControlBase)this).Error = err;
        }

        #endregion

        #region Custom Control specific properties

        public int FontRatio
        {
            get { return fontRatio; }
            // The fonts are not rebuilt here. OnPaint notices the change through lastFontRatio. A value
            // of 0 is reset to 18 in RecalcFont.
            set { fontRatio = value; Invalidate(); }
        }

        #endregion

        #region IControlWithAlarm implementation

        [Category("Behavior"), 
         Description("The type of alarm check."), 
         DefaultValue(AlarmMode.OutsideRange)]
        AlarmMode IControlWithAlarm.AlarmCheckType
        {
            get{return(this.alarmCheckType);}
            // Changing the mode rechecks the alarm and repaints the band colours.
            set{this.alarmCheckType=value;CheckAlarmCondition();Invalidate();}
        }

        [Category("Behavior"), 
         Description("The low alarm set point."), 
        DefaultValue(10)]
        float IControlWithAlarm.LowAlarm
        {
            get{return(this.lowAlarm);}
            set
            { 
                // The set point is clamped to the scale right after assignment, so reading it back
                // can give a different number; 150 on a 0..100 scale becomes 100.
                this.lowAlarm=value;
                CheckAlarmLimits();CheckAlarmCondition();Invalidate();
            }
        }
        [Description("True if an alarm arises NOT USED")]
        [DefaultValue(false)]
        [Category("Behavior")]
        private bool isOnAlarm = false;
        [Description("If activated sound when alarm happens")]
        [DefaultValue(false)]
        [Category("Behavior")]
        private bool isSoundActivated = false;
        [Description("If activated consider alarm if when value is on error")]
        [DefaultValue(false)]
        [Category("Behavior")]
        private bool isAlarmOnError = false;

        [Category("Behavior"), 
         Description("The high alarm set point."), 
        DefaultValue(90)]
        float IControlWithAlarm.HiAlarm
        {
            get{return(this.hiAlarm);}
            set
            { 
                this.hiAlarm=value;
                CheckAlarmLimits();CheckAlarmCondition();Invalidate();
            }
        }

        public bool IsSoundActivated
        {
            get { return isSoundActivated; }
            set { isSoundActivated = value; }
        }

        public bool IsOnAlarm
        {
            get { return isOnAlarm; }
            set { isOnAlarm = value; }
        }

        public bool IsAlarmOnError
        {
            get { return isAlarmOnError; }
            set { isAlarmOnError = value; }
        }

        #endregion

        #region IControlWithScale implementation

        [Category("Behavior"),
         Description("Determines the scale minimum value."), 
        DefaultValue(0)]
        float IControlWithScale.ScaleMinimum
        {
            get{return(this.scaleMinimum);}
            set
            {
                // Changing a scale limit re-clamps both set points before rechecking the alarm.
                this.scaleMinimum=value;
                CheckAlarmLimits();
                CheckAlarmCondition();
                Invalidate();
            }
        }

        [Category("Behavior"), 
         Description("Determines the scale maximum value."), 
        DefaultValue(100)]
        float IControlWithScale.ScaleMaximum
        {
            get{return(this.scaleMaximum);}
            set
            { 
                this.scaleMaximum=value;
                CheckAlarmLimits();CheckAlarmCondition();Invalidate();
            }
        }

        [Category("Appearance"), 
         Description("The number of positions between tick marks in the scale."), 
        DefaultValue(10)]
        float IControlWithScale.ScaleTickFrequency
        {
            get{return(scaleTickFrequency);}
            set
            {
                // Zero or negative steps are rejected because the tick loops in OnPaint advance by
                // this amount.
                if (value <= 0) throw new ArgumentOutOfRangeException("ScaleTickFrequency",value,"Value must be greater than zero");
                this.scaleTickFrequency=value;
                Invalidate();
            }
        }

        [Category("Appearance"), 
         Description("The number of positions between minor tick marks in the scale."), 
        DefaultValue(2)]
        float IControlWithScale.ScaleMinorTickFrequency
        {
            get{return(scaleMinorTickFrequency);}
            set
            {
                if (value<=0) throw new ArgumentOutOfRangeException("ScaleMinorTickFrequency",value,"Value must be greater than zero");
                this.scaleMinorTickFrequency=value;
                Invalidate();
            }
        }
        #endregion

        #region IControlWithNumericDisplay implementation

        [Category("Appearance"),
         DefaultValue(3),
         Description("Determines how many digits are displayed by the numeric indicator.")]
        int IControlWithNumericDisplay.NumericValueDigits
        {
            get{return(this.numericValue.Digits);}
            set
            {
                // The digit count changes the display width, so its box is recomputed.
                numericValue.Digits=value;
                RecalcNumericValuePosition();
                Invalidate();
            }
        }

        [Category("Appearance"),
         DefaultValue("000"),
         Description("Determines the digits format inside the numeric indicator.")]
        string IControlWithNumericDisplay.NumericValueFormat
        {
            get{return(this.numericValueFormat);}
            // Rewrites the display text straight away from actValue with the new format.
            set{this.numericValueFormat=value;numericValue.Text=actValue.ToString(numericValueFormat);}
        }

        [Category("Appearance"),
         DefaultValue(true),
         Description("Determines if the numeric value is displayed.")]
        bool IControlWithNumericDisplay.ShowNumericValue
        {
            get{return(this.numericValue.Visible);}
            // The gauge's own layout does not depend on this; the bottom area stays reserved
            // either way.
            set{this.numericValue.Visible=value;Invalidate();}
        }
    
        [Category("Appearance"),
         Description("Determines the numeric value foreground color.")]
        Color IControlWithNumericDisplay.NumericValueForeColor
        {
            get{return(this.numericValue.ForeColor);}
            set{this.numericValue.ForeColor=value;}
        }
    
        [Category("Appearance"),
         Description("Determines the numeric value background color.")]
        Color IControlWithNumericDisplay.NumericValueBackColor
        {
            get{return(this.numericValue.BackColor);}
            set{this.numericValue.BackColor=value;}
        }
    
        [Category("Appearance"),
         Description("Determines the numeric value color during the alarm condition.")]
        Color IControlWithNumericDisplay.NumericValueAlarmColor
        {
            get{return(numericValue.AlarmColor);}
            set{numericValue.AlarmColor=value;}
        }
        #endregion
    
        #endregion
    }
}
