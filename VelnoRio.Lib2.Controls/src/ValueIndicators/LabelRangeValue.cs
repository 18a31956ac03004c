/*
 * Displays a caption that reflects a reading through configurable levels. SetValue or SetLevel
 * picks the first level whose range contains the value. OnPaint then draws the control text
 * followed by that level's text, or the text beside that level's image, or the text followed by "
 * Err" when the error flag is set. The drawing font is sized from the client width and FontRatio,
 * and it is rebuilt on resize, on font change and on ratio change. Hovering shows a tooltip with
 * ValueDate and the current level text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    // ----------------------------------------------------
    /// <summary>
    /// Summary description for LabelRangeValue.
    /// </summary>
    public class LabelRangeValue : Control, IControlBase, IControlWithLevel
    {
        #region Private declarations

        private System.ComponentModel.Container components;
        /// <summary>
        /// Brush used for all text; it is rebuilt from ForeColor in the constructor and whenever
        /// ForeColor changes.
        /// </summary>
        private Brush brushFullForeColor;
        /// <summary>
        /// Divisor applied to the client width to get the point size: width 200 with ratio 10 gives
        /// a 20 point font.
        /// </summary>
        private int fontRatio = 10;
        /// <summary>
        /// Cached scaled font built by RecalcFont; only the family and style of the control's own
        /// Font are reused.
        /// </summary>
        private Font font;
        private float actValue;
        private bool error;
        private BorderStyle borderStyle;
        private bool showNumericValue;
        private string numericValueFormat;
        private string key;
        private ToolTip toolTip;
        /// <summary>
        /// Level chosen by the latest matching SetLevel call; it is kept when a later value matches
        /// no level, but showNumericValue is then false, so painting ignores it.
        /// </summary>
        private ControlLevelItem curLevel;
        private int lastFontRatio;
        /// <summary>
        /// Percentage of the height (image under) or width (image beside) given to the level image;
        /// the text gets the rest.
        /// </summary>
        private int dimPercSep = 70;
        /// <summary>
        /// Image of the current level, cleared and chosen again on each paint.
        /// </summary>
        private Image curImage;
        /// <summary>
        /// True places the image below the text, false places it to the right of the text.
        /// </summary>
        private bool isUnder = true;
        private DateTime vDate;
        /// <summary>
        /// Searched in order by SetLevel; the first level whose range contains the value wins.
        /// </summary>
        private ControlLevelItem[] levels;
        #endregion
        #region Costruttori
        public LabelRangeValue()
        {
            InitializeComponent();
            // Double buffering with all painting done in OnPaint avoids flicker; ResizeRedraw
            // repaints the whole client area on each resize.
            SetStyle((ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer), true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ContainerControl, true);
            // The brush must exist before the first paint, since OnPaint draws with it without a
            // null check.
            CreateForeColorObjects();
            borderStyle = BorderStyle.None;
            numericValueFormat = "0.00";
            actValue = 0;
            toolTip = new ToolTip();
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 250;
            toolTip.ReshowDelay = 50;
            toolTip.ShowAlways = true;
            // An empty array keeps the SetLevel loop valid before any levels are assigned.
            levels = new ControlLevelItem[0];
        }
        #endregion
        #region Disposing

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        #endregion
        void InitializeComponent()
        {
            this.ForeColorChanged += new EventHandler(LabelValue_ForeColorChanged);
            this.FontChanged += new EventHandler(LabelValue_FontChanged);
        }
        #region Implementation
        private void RecalcFont()
        {
            // A ratio of zero would divide by zero, so it is replaced by 20 and the field keeps
            // that value.
            if (fontRatio == 0) fontRatio = 20;
            int fontsize = ClientRectangle.Width / fontRatio;
            // Narrow controls get at least 6 points: width 40 with ratio 10 gives 4, which is
            // raised to 6.
            if (fontsize < 6) fontsize = 6;
            font = new Font(this.Font.FontFamily.Name, fontsize, this.Font.Style);
            lastFontRatio = fontRatio;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Controls narrower than 50 pixels draw nothing, not even the border.
            if (ClientRectangle.Width < 50) return;

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            this.curImage = null;
            string actTest = null;
            // actTest stays null when Text is empty, so the suffixes below start from an empty
            // string; an error then draws just " Err".
            if (Text != null && Text != string.Empty)
                actTest = Text;
            // The error state takes priority and hides the level text and image.
            if (error)
            {
                actTest += " Err";
            }
            else if (showNumericValue && curLevel != null)
            {
                // A level with an image shows the image instead of its text; the control text is
                // still drawn beside it.
                if (curLevel.ImageFile != null)
                    this.curImage = curLevel.ImageFile;
                else
                    actTest = actTest + " " + curLevel.Text;
            }
            if ((actTest != null && actTest != string.Empty) || this.curImage != null)
            {
                // lastFontRatio holds the ratio the cached font was last built with. A changed FontRatio
                // forces a rebuild here. On the first paint lastFontRatio is 0, so the font is always
                // built before it is used.
                if (fontRatio != lastFontRatio) RecalcFont();
                Rectangle rect = new Rectangle(0, 0, this.ClientRectangle.Width, ClientRectangle.Height);
                if (this.curImage != null)
                {
                    if (isUnder)
                    {
                        // The height is split into a text band on top and an image band below:
                        // with height 100 and dimPercSep 70, the text gets 30 pixels and the image
                        // 70.
                        int w = this.ClientRectangle.Width;
                        int hi = this.ClientRectangle.Height * this.dimPercSep / 100;
                        int ht = this.ClientRectangle.Height * (100 - this.dimPercSep) / 100;
                        rect = new Rectangle(0, 0, w, ht);
                        e.Graphics.DrawString(actTest, font, brushFullForeColor, rect, sf);
                        // ridimensionamento dell'immagine
                        double rap = System.Math.Min((hi * 1.0) / this.curImage.Height, (w * 1.0) / this.curImage.Width);
                        // Scaling by the smaller ratio keeps the aspect ratio and fits both
                        // bounds: a 50x40 image in a 200x70 band gives min(1.75, 4) = 1.75, so it
                        // is drawn 88x70.
                        int newHt = Convert.ToInt32(this.curImage.Height * rap);
                        int newWi = Convert.ToInt32(this.curImage.Width * rap);
                        // The image is centred inside its band below the text; in the example x =
                        // (200-88)/2 = 56 and y = 30 + 0 = 30.
                        rect = new Rectangle((w - newWi) / 2, ht + ((hi - newHt) / 2), newWi, newHt);
                        e.Graphics.DrawImage(this.curImage, rect);
                    }
                    else
                    {
                        // Side by side, the width is split instead: the text takes the left part
                        // and the image takes dimPercSep percent on the right.
                        int wi = this.ClientRectangle.Width * this.dimPercSep / 100;
                        int h = this.ClientRectangle.Height;
                        int wt = this.ClientRectangle.Width * (100 - this.dimPercSep) / 100;
                        rect = new Rectangle(0, 0, wt, h);
                        e.Graphics.DrawString(actTest, font, brushFullForeColor, rect, sf);
                        // ridimensionamento dell'immagine
                        double rap = System.Math.Min((h * 1.0) / this.curImage.Height, (wi * 1.0) / this.curImage.Width);
                        int newHt = Convert.ToInt32(this.curImage.Height * rap);
                        int newWi = Convert.ToInt32(this.curImage.Width * rap);
                        // The image starts at the right edge of the text band and is centred only
                        // vertically.
                        rect = new Rectangle(wt, (h - newHt) / 2, newWi, newHt);
                        e.Graphics.DrawImage(this.curImage, rect);
                    }
                }    
                else
                    e.Graphics.DrawString(actTest, font, brushFullForeColor, rect, sf);
            }
            // The border is drawn last, so it lies over any text or image at the edges.
            switch (borderStyle)
            {
                case BorderStyle.None:
                    break;
                case BorderStyle.FixedSingle:
                    ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Flat);
                    break;
                case BorderStyle.Fixed3D:
                    ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Raised);
                    break;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The font size depends on the width, so the font is rebuilt on every resize before
            // the repaint.
            RecalcFont();
            Invalidate();
        }
        private void CreateForeColorObjects()
        {
            brushFullForeColor = new SolidBrush(ForeColor);
        }
        #endregion
        #region Eventi
        protected override void OnMouseHover(EventArgs e)
        {
            // Any exception from the base handler or from showing the tooltip is discarded.
            try
            {
                base.OnMouseHover(e);
                // The tooltip shows ValueDate and, once any level has matched, that level's text;
                // it stays visible for 3000 ms.
                if (curLevel != null)
                    toolTip.Show(ValueDate.ToString() + " - " + curLevel.Text, this,
                        3000);
                else
                    toolTip.Show(ValueDate.ToString(), this,
                        3000);
            }
            catch
            {
            }
        }
        private void LabelValue_FontChanged(object sender, EventArgs e)
        {
            // Only the family and style of the new Font are used; the size still comes from the
            // width and FontRatio.
            RecalcFont();
            Invalidate();
        }
        private void LabelValue_ForeColorChanged(object sender, EventArgs e)
        {
            CreateForeColorObjects();
            Invalidate();
        }

        #endregion
        #region Proprietà

        [DefaultValue("")]
        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            // Invalidate so the new caption is drawn on the next paint.
            set { base.Text = value; Invalidate(); }
        }

        #region IControlBase Members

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

        [Description("Determines the actual value indicated.")]
        [DefaultValue(0)]
        [Category("Behavior")]
        float IControlBase.Value
        {
            get
            {
                return actValue;
            }
            set
            {
                // Repainting is skipped when the value is unchanged.
                if (actValue != value)
                {
                    actValue = value;
                    Invalidate();
                }
            }
        }

        [Description("Determines if the current value is displayed after the label")]
        [DefaultValue(false)]
        [Category("Behavior")]
        public bool ShowNumericValue
        {
            get
            {
                return showNumericValue;
            }
            set
            {
                // No repaint is requested here, and SetLevel overwrites this flag on every call.
                showNumericValue = value;
            }
        }
        public DateTime ValueDate
        {
            get
            {
                return this.vDate;
            }
            set
            {
                this.vDate = value;
            }
        }
        
        [Description("Determines the format of the numeric indicator.")]
        [DefaultValue("0.00")]
        [Category("Appearance")]
        public string NumericValueFormat
        {
            get
            {
                return numericValueFormat;
            }
            set
            {
                // Null and empty formats are both rejected with ArgumentNullException, so the
                // field is never empty.
                if (value == null || value == string.Empty)
                    throw new ArgumentNullException();
                numericValueFormat = value;
            }
        }


        [Description("Determines if the control should indicate an error condition")]
        [DefaultValue(0)]
        [Category("Behavior")]
        bool IControlBase.Error
        {
            get
            {
                return error;
            }
            set
            {
                // Only a real change of state triggers a repaint.
                if (error != value)
                {
                    error = value;
                    Invalidate();
                }
            }
        }

        [Description("Determines if the control has a visible border.")]
        [DefaultValue(BorderStyle.None)]
        [Category("Appearance")]
        BorderStyle IControlBase.BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                borderStyle = value;
                Invalidate();
            }
        }

        #endregion
        public int FontRatio
        {
            get
            {
                return this.fontRatio;
            }
            set
            {
                // Invalidating is enough here: the paint sees that the ratio differs from lastFontRatio
                // and rebuilds the font.
                this.fontRatio = value;
                Invalidate();
            }
        }
        void IControlBase.SetValue(float val, DateTime dt, bool err)
        {
            // The date is stored before the level is updated, so a tooltip shown after the repaint
            // pairs the new date with the new level.
            this.ValueDate = dt;
            ((IControlBase)this).Value = val;
            SetLevel(val, err);
        }
        /// <summary>
        /// Imposta il livello corrente in ragione del valore passato e lo stato di errore
        /// </summary>
        public void SetLevel(float val, bool err)
        {
            ((IControlBase)this).Error = err;
            // The flag is cleared first, so a value outside every range shows no level text or
            // image.
            this.showNumericValue = false;
            for (int i = 0; i < this.levels.Length; i++)
            {
                // Levels are checked in array order, so with overlapping ranges the earlier one
                // wins.
                if (this.levels[i].RangeVal.IsInRange(val))
                {
                    this.showNumericValue = true;
                    this.curLevel = this.levels[i];
                    break;
                }
            }
            // Always repaints, since the level may change even when the error flag does not.
            Invalidate();
        }
        [Description("Determines the percent of the control dedicated to the image")]
        [DefaultValue(70)]
        [Category("Behavior")]
        public int DimPercSeparator
        {
            get
            {
                return this.dimPercSep;
            }
            set
            {
                // No Invalidate here: a new split appears only at the next repaint.
                this.dimPercSep=value;
            }
        }
        public bool IsUnder
        {
            get
            {
                return this.isUnder;
            }
            set
            {
                // Like DimPercSeparator, a new layout appears only at the next repaint.
                this.isUnder = value;
            }
        }
        [Description("Determines the levels of the control")]
        [Category("Behavior")]
        public ControlLevelItem[] Levels
        {
            get
            {
                return this.levels;
            }
            set
            {
                // The new array is not searched until the next SetLevel call, so the current level
                // stays until then.
                this.levels = value;
            }
        }
        #endregion
    }
}
