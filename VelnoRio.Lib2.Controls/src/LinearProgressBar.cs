/*
 * Shows a numeric reading as a position on a progress bar between two limits, with the limits
 * printed in two labels and a warning icon beside them. SetLimits stores the limits and derives
 * the offset and scale that SetValue and SetMeanValue use to map a reading onto the bar, so limits
 * should be set before any value. SetValue clamps readings outside the limits and raises the
 * warning flag, which drives the icon.
 */
using System;
using System.Windows.Forms;
using VelnoRio.Lib2.Math;

namespace VelnoRio.Lib2.Controls {
  public class LinearProgressBar : UserControl {
    private System.ComponentModel.IContainer components = null;
    private Label lMin;
    private PictureBox pbWarn;
    private Label lMax;
    public ProgressBar pb;

    /// <summary>
    /// True after SetValue clamped the last reading, or after a caller set it through
    /// SetWarningState(bool).
    /// </summary>
    bool outFoRange = false;
    double coA;
    double coB;
    double minVal;
    double maxVal;
    double val;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearProgressBar));
      this.lMin = new Label();
      this.lMax = new Label();
      this.pb = new ProgressBar();
      this.pbWarn = new PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pbWarn)).BeginInit();
      this.SuspendLayout();
      // 
      // lMin
      // 
      resources.ApplyResources(this.lMin, "lMin");
      this.lMin.Name = "lMin";
      // 
      // lMax
      // 
      resources.ApplyResources(this.lMax, "lMax");
      this.lMax.Name = "lMax";
      // 
      // pb
      // 
      resources.ApplyResources(this.pb, "pb");
      this.pb.Name = "pb";
      this.pb.Step = 1;
      // 
      // pbWarn
      // 
      resources.ApplyResources(this.pbWarn, "pbWarn");
      this.pbWarn.Name = "pbWarn";
      this.pbWarn.TabStop = false;
      // 
      // LinearProgressBar
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.pb);
      this.Controls.Add(this.lMax);
      this.Controls.Add(this.pbWarn);
      this.Controls.Add(this.lMin);
      this.Name = "LinearProgressBar";
      ((System.ComponentModel.ISupportInitialize)(this.pbWarn)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    public LinearProgressBar() {
      InitializeComponent();
    }

    public void SetLabelSize(int width) {
      // A zero or negative width lets both labels size to their text.
      if (width <= 0) {
        this.lMin.AutoSize = true;
        this.lMax.AutoSize = true;
      } else {
        this.lMin.AutoSize = false;
        this.lMax.AutoSize = false;

        this.lMin.Width = width;
        this.lMax.Width = width;
      }
    }

    public void SetLimits(double min, double max) {
      // Limits may come in either order; they are swapped so minVal never exceeds maxVal.
      if (min < max) {
        this.minVal = min;
        this.maxVal = max;
      } else {
        this.minVal = max;
        this.maxVal = min;
      }

      // The bar is not moved here; it keeps its old position until the next SetValue or
      // SetMeanValue.
      this.lMin.Text = this.minVal.ToString();
      this.lMax.Text = this.maxVal.ToString();

      this.coB = this.minVal;
      // Maps a reading onto 0..100. With limits 10 and 60, coA is 0.5, so reading 35 gives (35 -
      // 10) / 0.5 = 50.
      this.coA = (this.maxVal - this.coB) / 100;
    }

    public void SetLimits(NumericalVariableDefinition num) {
      SetLimits(num.Range);
    }

    /// <summary>
    /// Goes through the two-number overload, so the same swapping applies.
    /// </summary>
    public void SetLimits(Range range) {
      SetLimits(range.Start, range.End);
    }

    public void SetValue(double sval) {
      this.val = sval;

      this.outFoRange = false;
      // Clamping first keeps the mapped value in 0..100, because ProgressBar.Value throws outside
      // Minimum..Maximum.
      if (this.val < this.minVal) {
        this.outFoRange = true;
        this.val = this.minVal;
      } else if (this.val > this.maxVal) {
        this.outFoRange = true;
        this.val = this.maxVal;
      }

      // Convert.ToInt32 rounds half to even, so 12.5 becomes 12.
      var bval = this.coA == 0 ? 0 : Convert.ToInt32((this.val - this.coB) / this.coA);
      this.pb.Value = bval;

      SetWarningState();
    }

    public void SetMeanValue(bool fireEvent) {
      // With limits 10 and 60 the midpoint is 35, which maps to 50.
      this.val = (this.minVal + this.maxVal) / 2;
      // Equal limits, or limits never set, leave coA at zero, and the bar then shows 0.
      int bval = this.coA == 0 ? 0 : Convert.ToInt32((this.val - this.coB) / this.coA);
      this.pb.Value = bval;

      this.outFoRange = false;
      SetWarningState();
    }

    /// <summary>
    /// This flag holds only until the next SetValue or SetMeanValue resets it.
    /// </summary>
    public void SetWarningState(bool iswarn) {
      this.outFoRange = iswarn;
      SetWarningState();
    }

    void SetWarningState() {
      if (this.outFoRange) {
        // The icon comes from the library's resources and is converted to a new bitmap on each
        // call.
        this.pbWarn.Image = global::VelnoRio.Lib2.Controls.Properties.Resources.warning.ToBitmap();
      } else {
        this.pbWarn.Image = null;
      }
    }

    /// <summary>
    /// Returns the reading after clamping, so with limits 10 and 60, SetValue(80) reads back 60.
    /// </summary>
    public double Value {
      get { return this.val; }
    }

    public bool OutOfRange {
      get { return this.outFoRange; }
    }
  }
}
