using System;
using System.Windows.Forms;
using System.Drawing;

namespace VelnoRio.Lib2.Controls
{
  /// <summary>Manages an array of led.</summary>
  public class LedArray : System.Windows.Forms.UserControl
  {
    /// <summary>Holds information about a single led.</summary>
    private struct LedInfos
    {
      /// <summary>Led name.</summary>
      public string Name;
      /// <summary>Led Actual color.</summary>
      public System.Drawing.Color ActColor;
      /// <summary>Led final color in case of timed transitions</summary>
      public System.Drawing.Color FinalColor;
      /// <summary>The remaining ticks until the time transition completes.</summary>
      public int RemainTimerTicks;
    };
    private int rows;
    private int columns;
    private bool shadow;
    private bool autoSize;
    private bool updateLedSize;
    private int ledSize;
    private int lastPointedLed;
    private LedInfos[] ledInfos;
    private ToolTip toolTip;
    private System.Windows.Forms.Border3DStyle borderStyle;
    private System.Drawing.Pen penBlack;
    private System.Drawing.Brush LedShadowBrush;
    private System.Windows.Forms.Timer timer1;
    private System.ComponentModel.IContainer components;
    /// <summary>Defines the event arguments of the led click event.</summary>
    public class LedClickEventArgs : System.EventArgs
    {
      private int ledNr;
      private string ledName;
      private System.Drawing.Color ledColor;

      /// <summary>Contructs a new LedClickEventArgs object.</summary>
      /// <param name="LedNr">Led number.</param>
      /// <param name="LedName">Led name.</param>
      /// <param name="LedColor">Led color.</param>
      public LedClickEventArgs(int LedNr, string LedName, System.Drawing.Color LedColor)
      {
        ledNr = LedNr;
        ledName = LedName;
        ledColor = LedColor;
      }
      /// <summary>Gets the led number of the clicked led.</summary>
      public int LedNr { get { return ledNr; } }
      /// <summary>Gets the led name of the clicked led.</summary>
      public string LedName { get { return ledName; } }
      /// <summary>Gets the led color of the clicked led.</summary>
      public System.Drawing.Color LedColor { get { return ledColor; } }
    }
    /// <summary> Occurs when the user has clicked a led</summary>
    public event EventHandler LedClickEvent;
    /// <summary>Occurs when the user has double clicked a led.</summary>
    public event EventHandler LedDoubleClickEvent;
    /// <summary>Builds a <see cref="LedArray"/>.</summary>
    public LedArray()
    {
      InitializeComponent();

      // Double buffering keeps the grid from flickering when timed changes repaint it.
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
               ControlStyles.DoubleBuffer, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      toolTip = new ToolTip();
      this.lastPointedLed = -1;
      this.rows = 1;
      this.columns = 1;
      this.shadow = true;
      // Called after rows and columns are set, because LedCount sizes the array.
      AllocObjects();
      this.autoSize = false;
      this.updateLedSize = true;
      this.borderStyle = Border3DStyle.Adjust;
      penBlack = new Pen(Color.Black, 1);
      LedShadowBrush = new SolidBrush(Color.Gray);
    }
    /// <summary>Releases the resources used for the <see cref="LedArray"/>.</summary>
    /// <param name="disposing">Set to true to release also the managed objects.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>Initialize the <see cref="LedArray"/> instance.</summary>
    void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      // 
      // timer1
      // 
      this.timer1.Interval = 10;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // LedArray
      // 
      this.Name = "LedArray";
      this.Click += new System.EventHandler(this.LedArray_Click);
      this.Resize += new System.EventHandler(this.LedArray_Resize);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.LedArray_Paint);
      this.DoubleClick += new System.EventHandler(this.LedArray_DoubleClick);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LedArray_MouseMove);

    }

    private void LedArray_MouseMove(object sender, MouseEventArgs e)
    {
      int ledNr = GetLedNrByPos(new Point(e.X, e.Y));
      // The tooltip text is only set when the pointer moves onto a different led. lastPointedLed
      // is not cleared when the pointer leaves.
      if (ledNr != -1 && ledNr != lastPointedLed)
      {
        lastPointedLed = ledNr;
        // A led without a name shows an empty tooltip.
        toolTip.SetToolTip(this, ledInfos[ledNr].Name != null ? ledInfos[ledNr].Name : string.Empty);
      }
    }
    int GetLedNrByName(string LedName)
    {
      for (int i = 0; i < ledInfos.Length; ++i)
      {
        // With duplicate names the first match wins.
        if (ledInfos[i].Name == LedName)
          return i;
      }
      return -1;
    }
    private int GetLedNrByPos(Point pos)
    {
      // A zero ledSize would divide by zero below, and an empty grid has no led, so none is reported.
      if (ledSize == 0 || LedCount == 0)
        return -1;
      // The 2-pixel margin matches the paint origin, and each index is capped at its last cell, so
      // the slack at the right or bottom edge maps to the last led. With ledSize 20 and X 45, the
      // column is (45 - 2) / 20 = 2.
      int column = System.Math.Min((pos.X - 2) / ledSize, columns - 1);
      int row = System.Math.Min((pos.Y - 2) / ledSize, rows - 1);
      // Leds are numbered row by row, the same order the paint loop uses for ledInfos.
      return column + columns * row;
    }
    private void LedArray_Paint(object sender, PaintEventArgs e)
    {
      int yPos = 2;
      for (int row = 0; row < rows; ++row)
      {
        int xPos = 2;
        for (int column = 0; column < columns; ++column)
        {
          Rectangle rec = new Rectangle(xPos, yPos, ledSize, ledSize);
          rec.Inflate(-ledSize * 13 / 14, -ledSize * 13 / 14);
          // Draws shadow
          if (shadow)
          {
            Rectangle shadowRect = new Rectangle(rec.Location, rec.Size);
            shadowRect.Offset(-rec.Width / 12, -rec.Width / 12);
            e.Graphics.FillEllipse(LedShadowBrush, shadowRect);
          }
          // Led paint
          e.Graphics.FillEllipse(new SolidBrush(ledInfos[row * columns + column].ActColor), rec);
          // Black led border
          e.Graphics.DrawEllipse(penBlack, rec);
          xPos += ledSize;
        }
        yPos += ledSize;
      }
      // 3D border
      System.Windows.Forms.ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, borderStyle);
    }
    private void AllocObjects()
    {
      //Reallocate all led info
      LedInfos[] tmpLedInfos = new LedInfos[LedCount];
      // Only names and current colours are carried over, by flat index. A pending timed change is
      // dropped. When Columns changes, a led keeps its number but moves to another grid cell. Leds
      // beyond the new count are lost, and new ones start with default values.
      if (ledInfos != null)
      {
        for (int i = 0; i < System.Math.Min(ledInfos.Length, tmpLedInfos.Length); ++i)
        {
          tmpLedInfos[i].ActColor = ledInfos[i].ActColor;
          tmpLedInfos[i].Name = ledInfos[i].Name;
        }
      }
      ledInfos = tmpLedInfos;
      if (lastPointedLed >= ledInfos.Length)
        lastPointedLed = -1;
    }
    private void CalcSize()
    {
      if (autoSize)
      {
        // Setting ClientSize raises Resize, and the Resize handler would clear autoSize and
        // recompute ledSize. Clearing updateLedSize first keeps the current ledSize. With 3
        // columns of 20 pixels the width becomes 65.
        updateLedSize = false;
        ClientSize = new System.Drawing.Size(columns * ledSize + 5, rows * ledSize + 5);
        updateLedSize = true;
      }
      else
      {
        // Zero rows or columns would divide by zero, so ledSize is left unchanged.
        if (rows != 0 && columns != 0)
        {
          int newLedSizeX, newLedSizeY;
          // Five pixels are kept for the 2-pixel margin and the border. A width of 65 with 3
          // columns gives (65 - 5) / 3 = 20.
          newLedSizeX = (ClientRectangle.Width - 5) / columns;
          newLedSizeY = (ClientRectangle.Height - 5) / rows;
          ledSize = System.Math.Min(newLedSizeX, newLedSizeY);
        }
      }
    }
    private void LedArray_Resize(object sender, EventArgs e)
    {
      if (updateLedSize)
      {
        // A resize not raised by CalcSize turns autosize off, so the leds shrink or grow to fit
        // the new size.
        autoSize = false;
        CalcSize();
      }
      Invalidate();
    }
    /// <summary>Changes all leds to same color.</summary>
    /// <param name="LedColor">New led color.</param>
    public void SetAllLedColor(Color LedColor)
    {
      for (int i = 0; i < ledInfos.Length; ++i)
        ledInfos[i].ActColor = LedColor;
      Invalidate();
    }
    /// <summary>Changes single led color.</summary>
    /// <param name="LedNr">Number of led.</param>
    /// <param name="LedColor">New led color.</param>
    public void SetLedColor(int LedNr, Color LedColor)
    {
      // With zero rows or columns LedCount is 0, so every number is rejected.
      if (LedNr < 0 || LedNr > LedCount - 1)
        throw new ArgumentOutOfRangeException("LedNr", LedNr, "Value must be less than " + LedCount.ToString());
      ledInfos[LedNr].ActColor = LedColor;
      Invalidate();
    }
    /// <summary>Changes single led color.</summary>
    /// <param name="LedName">Name of led.</param>
    /// <param name="LedColor">New led color.</param>
    public void SetLedColor(string LedName, System.Drawing.Color LedColor)
    {
      // An empty name is rejected the same way as null.
      if (LedName == null || LedName == string.Empty) throw new ArgumentNullException("LedName");
      int led = GetLedNrByName(LedName);
      if (led == -1) throw new ArgumentException("Led with name " + LedName + " does'nt exists");
      SetLedColor(led, LedColor);
    }
    /// <summary>Changes single led color using tranitions.</summary>
    /// <param name="LedNr">Number of led.</param>
    /// <param name="FirstColor">First  led color when transition starts.</param>
    /// <param name="FinalColor">Last led color when the transition end.</param>
    /// <param name="Transition_mSec">Transition (mSec) from <see paramref="FirstColor"/> to <see paramref="FinalColor"/>.</param>
    public void SetTimedLedColor(int LedNr, Color FirstColor, Color FinalColor, int Transition_mSec)
    {
      if (LedNr < 0 || LedNr > LedCount - 1)
        throw new ArgumentOutOfRangeException("LedNr", LedNr, "Value must be less than " + LedCount.ToString());
      if (Transition_mSec < 10)
        throw new ArgumentOutOfRangeException("Transition_mSec", Transition_mSec, "Value must be >= 10 ms");
      // FirstColor shows at once. FinalColor replaces it in one step when the count runs out, with
      // no blending in between.
      SetLedColor(LedNr, FirstColor);
      ledInfos[LedNr].FinalColor = FinalColor;
      // One tick per 10 ms of the timer interval, with the remainder dropped: 25 ms gives 2 ticks.
      // The 10 ms minimum above gives at least one tick. Forms timer ticks can come later than
      // their interval, so the delay is a minimum.
      ledInfos[LedNr].RemainTimerTicks = Transition_mSec / 10;
      timer1.Enabled = true;
    }
    /// <summary>Changes single led color using tranitions.</summary>
    /// <param name="LedName">Led name.</param>
    /// <param name="FirstColor">First  led color when transition starts.</param>
    /// <param name="FinalColor">Last led color when the transition end.</param>
    /// <param name="Transition_mSec">Transition (mSec) from <see paramref="FirstColor"/> to <see paramref="FinalColor"/>.</param>
    public void SetTimedLedColor(string LedName, System.Drawing.Color FirstColor, System.Drawing.Color FinalColor, int Transition_mSec)
    {
      if (LedName == null || LedName == string.Empty) throw new ArgumentNullException("LedName");
      int ln = GetLedNrByName(LedName);
      if (ln == -1) throw new ArgumentException("Led with name " + LedName + " does'nt exists");
      SetTimedLedColor(ln, FirstColor, FinalColor, Transition_mSec);
    }
    /// <summary>Assign a name to a led.</summary>
    /// <param name="LedNr">Led number.</param>
    /// <param name="LedName">Led name.</param>
    public void SetLedName(int LedNr, string LedName)
    {
      if (LedNr < 0 || LedNr > LedCount - 1)
        throw new ArgumentOutOfRangeException("LedNr", LedNr, "Value must be less than " + LedCount.ToString());
      ledInfos[LedNr].Name = LedName;
    }
    private void LedArray_Click(object sender, EventArgs e)
    {
      // The led reported is the last one MouseMove recorded, not one hit-tested at the click. It
      // stays -1 until the pointer has been over a led.
      if (LedClickEvent != null && lastPointedLed != -1)
      {
        LedClickEvent(this, new LedClickEventArgs(lastPointedLed, ledInfos[lastPointedLed].Name, ledInfos[lastPointedLed].ActColor));
      }
    }
    private void LedArray_DoubleClick(object sender, EventArgs e)
    {
      if (LedDoubleClickEvent != null && lastPointedLed != -1)
      {
        LedDoubleClickEvent(this, new LedClickEventArgs(lastPointedLed, ledInfos[lastPointedLed].Name, ledInfos[lastPointedLed].ActColor));
      }
    }
    private void timer1_Tick(object sender, EventArgs e)
    {
      bool active = false;
      for (int i = 0; i < ledInfos.Length; ++i)
      {
        if (ledInfos[i].RemainTimerTicks <= 0)
          continue;
        // When a led reaches zero it takes its final colour. Any led still counting keeps the
        // timer running, and the timer stops once none are left.
        if (--ledInfos[i].RemainTimerTicks == 0) //is is the elaped timer
        {
          SetLedColor(i, ledInfos[i].FinalColor);//restore final color
        }
        else
          active = true;
      }
      if (!active)
        timer1.Enabled = false;
    }
    /// <summary>Gets or sets the number of row of leds.</summary>
    /// <value>Number of leds on y dimension.</value>
    [System.ComponentModel.DefaultValue(1)]
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("Determines the number of rows in the led grid.")]
    public int Rows
    {
      get
      {
        return rows;
      }
      set
      {
        // 0 is accepted and gives an empty grid. The limit of 100 caps the grid at 10000 leds.
        if (value < 0 || value > 100)
          throw new ArgumentOutOfRangeException("Rows", value, "Accepted value between 0 and 100");
        rows = value;
        // rows must be stored before AllocObjects and CalcSize, because both read the new count.
        AllocObjects();
        CalcSize();
        Invalidate();
      }
    }
    /// <summary>Gets or sets the number of columns of leds.</summary>
    /// <value>Number of leds on x dimension.</value>
    [System.ComponentModel.DefaultValue(1)]
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("Determines the number of columns in the led grid.")]
    public int Columns
    {
      get
      {
        return columns;
      }
      set
      {
        if (value < 0 || value > 100)
          throw new ArgumentOutOfRangeException("Columns", value, "Accepted value between 0 and 100");
        columns = value;
        AllocObjects();
        CalcSize();
        Invalidate();
      }
    }
    /// <summary>Gets or sets the shadow for the leds.</summary>
    /// <value>True for shadows.</value>
    [System.ComponentModel.DefaultValue(true)]
    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.Description("Determines if each led has a shadow.")]
    public bool Shadow
    {
      get
      {
        return shadow;
      }
      set
      {
        shadow = value;
        Invalidate();
      }
    }
    /// <summary>Gets the total number of leds.</summary>
    [System.ComponentModel.Description("Returns the total led count.")]
    public int LedCount
    {
      get
      {
        return rows * columns;
      }
    }
    /// <summary>Gets or sets the 'autosize' state (if control grows its size automatically in order to accomodate the leds inside it).</summary>
    /// <value>'AutoSize' state</value>
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("Behavior")]
    [System.ComponentModel.Description("Determines if the control grows its size automatically in order to accomodate the leds inside itself")]
    public new bool AutoSize
    {
      get
      {
        return autoSize;
      }
      set
      {
        // No resize happens here. CalcSize only runs on the next Rows or Columns change.
        autoSize = value;
      }
    }
    /// <summary>Gets or sets the <see cref="LedArray"/> border style.</summary>
    /// <value>One of <see cref="System.Windows.Forms.Border3DStyle"/> values.</value>
    [System.ComponentModel.Description("Determines the control border type.")]
    [System.ComponentModel.DefaultValue(Border3DStyle.Adjust)]
    [System.ComponentModel.Category("Appearance")]
    public Border3DStyle BorderStyle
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
  }
}
