/*
 * Edits a DataFormatOptions object in place. Fill stores the object and loads its date format and
 * digit count into the controls, and SetValues writes the control values back into that same
 * object. The handlers attached in the constructor keep the custom-format box and a live date
 * preview in step with the combo box, and they raise a shared changed flag. Fill clears that flag
 * after loading, so loading alone does not count as an edit.
 */
using System;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
  /// <summary>
  /// User control to edit DataFormatOptions
  /// </summary>
  public class ShortDataFormatOptionsControl2 : UserControl
  {
    // Required designer variable.
    private System.ComponentModel.IContainer components = null;
    private TextBox tbCustomDateFormat;
    private Label label7;
    private Label lDateExample;
    private ComboBox cmbDateTimeFormat;
    private Label label6;
    private CheckBox cbAutoDigits;
    private NumericUpDown nudDigits;
    private Label label2;
    private Utilities.DataFormatOptions formatOptions;
    private bool changed;

    /// <summary>
    /// Default public constructor
    /// </summary>
    public ShortDataFormatOptionsControl2()
    {
      InitializeComponent();

      // Attaching the handlers after InitializeComponent keeps the designer's initial nudDigits
      // value of 1 from raising them.
      cbAutoDigits.CheckedChanged += new EventHandler(cbAutoDigits_CheckedChanged);
      cmbDateTimeFormat.SelectedIndexChanged += new EventHandler(cmbDateTimeFormat_SelectedIndexChanged);
      tbCustomDateFormat.TextChanged += new EventHandler(tbCustomDateFormat_TextChanged);
      nudDigits.ValueChanged += new EventHandler(nudDigits_ValueChanged);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShortDataFormatOptionsControl2));
      this.tbCustomDateFormat = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.lDateExample = new System.Windows.Forms.Label();
      this.cmbDateTimeFormat = new System.Windows.Forms.ComboBox();
      this.label6 = new System.Windows.Forms.Label();
      this.cbAutoDigits = new System.Windows.Forms.CheckBox();
      this.nudDigits = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.nudDigits)).BeginInit();
      this.SuspendLayout();
      // 
      // tbCustomDateFormat
      // 
      this.tbCustomDateFormat.AccessibleDescription = null;
      this.tbCustomDateFormat.AccessibleName = null;
      resources.ApplyResources(this.tbCustomDateFormat, "tbCustomDateFormat");
      this.tbCustomDateFormat.BackgroundImage = null;
      this.tbCustomDateFormat.Font = null;
      this.tbCustomDateFormat.Name = "tbCustomDateFormat";
      // 
      // label7
      // 
      this.label7.AccessibleDescription = null;
      this.label7.AccessibleName = null;
      resources.ApplyResources(this.label7, "label7");
      this.label7.Font = null;
      this.label7.Name = "label7";
      // 
      // lDateExample
      // 
      this.lDateExample.AccessibleDescription = null;
      this.lDateExample.AccessibleName = null;
      resources.ApplyResources(this.lDateExample, "lDateExample");
      this.lDateExample.Font = null;
      this.lDateExample.ForeColor = System.Drawing.Color.MediumBlue;
      this.lDateExample.Name = "lDateExample";
      // 
      // cmbDateTimeFormat
      // 
      this.cmbDateTimeFormat.AccessibleDescription = null;
      this.cmbDateTimeFormat.AccessibleName = null;
      resources.ApplyResources(this.cmbDateTimeFormat, "cmbDateTimeFormat");
      this.cmbDateTimeFormat.BackgroundImage = null;
      this.cmbDateTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDateTimeFormat.Font = null;
      this.cmbDateTimeFormat.FormattingEnabled = true;
      this.cmbDateTimeFormat.Items.AddRange(new object[] {
            resources.GetString("cmbDateTimeFormat.Items"),
            resources.GetString("cmbDateTimeFormat.Items1"),
            resources.GetString("cmbDateTimeFormat.Items2"),
            resources.GetString("cmbDateTimeFormat.Items3"),
            resources.GetString("cmbDateTimeFormat.Items4"),
            resources.GetString("cmbDateTimeFormat.Items5")});
      this.cmbDateTimeFormat.Name = "cmbDateTimeFormat";
      // 
      // label6
      // 
      this.label6.AccessibleDescription = null;
      this.label6.AccessibleName = null;
      resources.ApplyResources(this.label6, "label6");
      this.label6.Font = null;
      this.label6.Name = "label6";
      // 
      // cbAutoDigits
      // 
      this.cbAutoDigits.AccessibleDescription = null;
      this.cbAutoDigits.AccessibleName = null;
      resources.ApplyResources(this.cbAutoDigits, "cbAutoDigits");
      this.cbAutoDigits.BackgroundImage = null;
      this.cbAutoDigits.Font = null;
      this.cbAutoDigits.Name = "cbAutoDigits";
      this.cbAutoDigits.UseVisualStyleBackColor = true;
      // 
      // nudDigits
      // 
      this.nudDigits.AccessibleDescription = null;
      this.nudDigits.AccessibleName = null;
      resources.ApplyResources(this.nudDigits, "nudDigits");
      this.nudDigits.Font = null;
      this.nudDigits.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.nudDigits.Name = "nudDigits";
      this.nudDigits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources(this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // 
      // ShortDataFormatOptionsControl2
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.BackgroundImage = null;
      this.Controls.Add(this.tbCustomDateFormat);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.lDateExample);
      this.Controls.Add(this.cmbDateTimeFormat);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.cbAutoDigits);
      this.Controls.Add(this.nudDigits);
      this.Controls.Add(this.label2);
      this.Font = null;
      this.Name = "ShortDataFormatOptionsControl2";
      ((System.ComponentModel.ISupportInitialize)(this.nudDigits)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// Main method from which to call the form.
    /// </summary>
    public void Fill(Utilities.DataFormatOptions fo)
    {
      this.formatOptions = fo;
      FillControls();
      // Setting the control values in FillControls fires the handlers, which set changed to true,
      // so the flag must be cleared afterwards.
      changed = false;
    }

    /// <summary>
    /// Copy the form values into the equivalent properties of a component
    /// </summary>
    public bool SetValues()
    {
      // The combo item order must match the DateFormats values, because SetDateTimeFormat uses the
      // same cast in reverse.
      formatOptions.DateTimeFormat = (Utilities.DateFormats)cmbDateTimeFormat.SelectedIndex;
      formatOptions.CustomDateTimeFormat = tbCustomDateFormat.Text;
      // Automatic digits are stored as -1, and FillControls treats any negative value as
      // automatic. For example, Digits 3 shows 3 with the box unchecked, while Digits -1 shows
      // Minimum with the box checked.
      if (cbAutoDigits.Checked)
      {
        formatOptions.Digits = -1;
      }
      else
      {
        formatOptions.Digits = Convert.ToInt32(nudDigits.Value);
      }

      return true;
    }

    private void SetDateTimeFormat(Lib2.Utilities.DateFormats df, string customVal)
    {
      // Preset formats show their fixed pattern in a read-only box. Only Custom makes the box
      // editable and restores customVal. Each Text assignment also refreshes the preview.
      tbCustomDateFormat.Enabled = false;
      tbCustomDateFormat.Text = string.Empty;

      switch (df)
      {
        case Lib2.Utilities.DateFormats.Local:
          tbCustomDateFormat.Text = Utilities.DataFormatOptions.GetLocalDateTimeFormat();
          break;
        case Lib2.Utilities.DateFormats.Custom:
          tbCustomDateFormat.Enabled = true;
          tbCustomDateFormat.Text = customVal;
          break;
        case Lib2.Utilities.DateFormats.DMY:
          tbCustomDateFormat.Text = "dd/MM/yyyy HH.mm.ss";
          break;
        case Lib2.Utilities.DateFormats.ISO_8601:
          tbCustomDateFormat.Text = "s";
          break;
        case Lib2.Utilities.DateFormats.MDY:
          tbCustomDateFormat.Text = "MM/dd/yyyy HH.mm.ss";
          break;
        case Lib2.Utilities.DateFormats.YMD:
          tbCustomDateFormat.Text = "yyyy/MM/dd HH.mm.ss";
          break;
      }

      // If the index changes, the handler calls back into this method with the box's current text.
      // For Custom, that text was just set to customVal, so the value survives the round trip.
      cmbDateTimeFormat.SelectedIndex = (int)df;
    }

    private void FillControls()
    {
      try
      {
        SetDateTimeFormat(formatOptions.DateTimeFormat, formatOptions.CustomDateTimeFormat);

        if (formatOptions.Digits >= 0)
        {
          // A Digits value above Maximum (10) makes this throw, and the empty catch stops filling
          // at that point.
          nudDigits.Value = formatOptions.Digits;
          cbAutoDigits.Checked = false;
        }
        else
        {
          nudDigits.Value = nudDigits.Minimum;
          cbAutoDigits.Checked = true;
        }
      }
      catch { }
    }

    private void nudDigits_ValueChanged(object sender, EventArgs e)
    {
      changed = true;
    }

    private void cbAutoDigits_CheckedChanged(object sender, EventArgs e)
    {
      nudDigits.Enabled = !cbAutoDigits.Checked;
      changed = true;
    }

    private void cmbDateTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
    {
      Lib2.Utilities.DateFormats dtf = (Lib2.Utilities.DateFormats)cmbDateTimeFormat.SelectedIndex;
      // Passing the current text means that switching from ISO_8601 to Custom leaves "s" as the
      // editable starting value.
      SetDateTimeFormat(dtf, tbCustomDateFormat.Text);
      changed = true;
    }

    private void tbCustomDateFormat_TextChanged(object sender, EventArgs e)
    {
      try
      {
        // An invalid pattern throws FormatException and blanks the preview.
        lDateExample.Text = DateTime.Now.ToString(tbCustomDateFormat.Text);
      }
      catch (FormatException)
      {
        lDateExample.Text = string.Empty;
      }
    }

    public bool ValueChanged
    {
      get { return changed; }
      set { changed = value; }
    }
  }
}
