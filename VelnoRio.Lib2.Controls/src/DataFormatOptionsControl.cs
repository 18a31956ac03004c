/*
 * A WinForms user control that edits a DataFormatOptions object: decimal and data separators,
 * date/time format, the numerical value used for missing data, and two digit counts that each have
 * an automatic option. Fill keeps a reference to the options object and copies its values into the
 * controls, and SetValues writes the control values back into that same object. Event handlers
 * enable each digit spinner only while its auto box is unchecked and keep the date format text in
 * step with the chosen preset. They also show the current time formatted with that text as a live
 * preview. A digit count of -1 stands for the auto setting, both when reading and when writing.
 */
namespace VelnoRio.Lib2.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using VelnoRio.Lib2.Utilities;
    using VelnoRio.Lib2.Controls.Properties;

    public class DataFormatOptionsControl : UserControl
    {
        /// <summary>
        /// The options object last passed to Fill. SetValues changes it in place and does not
        /// create a new one.
        /// </summary>
        private DataFormatOptions formatOptions;
        private IContainer components;
        private GroupBox groupBox1;
        private TextBox tbCustomDateFormat;
        private Label label7;
        private Label lDateExample;
        private ComboBox cmbDateTimeFormat;
        private Label label6;
        private RexNumericalTextBox tbMissingValues;
        private Label label5;
        private ComboBox cmbDataSep;
        private Label label4;
        private CheckBox cbAutoFixedDigits;
        private NumericUpDown nudFixedDigits;
        private Label label3;
        private CheckBox cbAutoDigits;
        private NumericUpDown nudDigits;
        private Label label2;
        private ComboBox cmbDecSep;
        private Label label1;

        /// <summary>
        /// Controllo per la scelta delle opzioni di formattazione dei dati
        /// </summary>
        public DataFormatOptionsControl()
        {
            this.InitializeComponent();

            // These run after InitializeComponent, so they replace the designer's 0..1 range with
            // the full decimal range, negative values included.
            this.tbMissingValues.MinValue = -decimal.MaxValue;
            this.tbMissingValues.MaxValue = decimal.MaxValue;
            // The list is rebuilt from resources so its items match the Resources.DataDecSepComma
            // comparisons in SetValues and FillControls.
            this.cmbDecSep.Items.Clear();
            this.cmbDecSep.Items.Add(Resources.DataDecSepPoint);
            this.cmbDecSep.Items.Add(Resources.DataDecSepComma);

            // The handlers are attached before any Fill call, so they also fire when FillControls
            // sets Checked, SelectedIndex and Text.
            this.cbAutoDigits.CheckedChanged += new EventHandler(cbAutoDigits_CheckedChanged);
            this.cbAutoFixedDigits.CheckedChanged += new EventHandler(cbAutoFixedDigits_CheckedChanged);
            this.cmbDateTimeFormat.SelectedIndexChanged += new EventHandler(cmbDateTimeFormat_SelectedIndexChanged);
            tbCustomDateFormat.TextChanged += new EventHandler(tbCustomDateFormat_TextChanged);
        }

        /// <summary>
        /// Riempe il controllo con i valori di formato opzioni passati in input
        /// </summary>
        /// <param name="fo"></param>
        public void Fill(DataFormatOptions fo)
        {
            this.formatOptions = fo;
            this.FillControls();
        }

        /// <summary>
        /// Setta le opzioni di formattazione con quelle presenti nel controllo
        /// </summary>
        /// <returns>true se i valori impostati sono validi</returns>
        public bool SetValues()
        {
            // imposta il valore NoData
            try
            {
                // Any exception from reading or converting the value makes SetValues return false
                // before any other option is written.
                double val = Convert.ToDouble(tbMissingValues.GetNumericalValue());
                formatOptions.MissingNumericalValue = val;
            }
            catch
            {
                return false;
            }

            // The combo index is cast straight to DateFormats, so the order of the resource items
            // must match the enum's numeric values. SetDateTimeFormat and the selection handler
            // rely on the same order.
            formatOptions.DateTimeFormat = (DateFormats)(cmbDateTimeFormat.SelectedIndex);
            // The text box is saved even for presets, so this holds the preset pattern shown, e.g.
            // "yyyy/MM/dd HH.mm.ss" for YMD.
            formatOptions.CustomDateTimeFormat = tbCustomDateFormat.Text;
            formatOptions.DataSeparator = cmbDataSep.Text;
            // Only the comma resource text maps to ","; any other text, including typed text,
            // becomes ".".
            if (cmbDecSep.Text == Resources.DataDecSepComma)
            {
                formatOptions.DecimalSeparator = ",";
            }
            else
            {
                formatOptions.DecimalSeparator = ".";
            }

            // An example: with the box checked this stores -1; with it unchecked and the spinner
            // at 3 it stores 3.
            if (cbAutoDigits.Checked)
                formatOptions.Digits = -1;
            else
                formatOptions.Digits = Convert.ToInt32(nudDigits.Value);

            if (cbAutoFixedDigits.Checked)
                formatOptions.FixedDigits = -1;
            else
                formatOptions.FixedDigits = Convert.ToInt32(nudFixedDigits.Value);

            return true;
        }

        /// <summary>
        /// Clears and disables the text box, then fills in the preset pattern; only Custom enables
        /// editing and restores customVal. Each Text assignment raises TextChanged, which refreshes
        /// the preview. When called from the selection handler, customVal is the text read before
        /// clearing, so switching from a preset to Custom starts with that preset's pattern.
        /// </summary>
        private void SetDateTimeFormat(DateFormats df, string customVal)
        {
            tbCustomDateFormat.Enabled = false;
            tbCustomDateFormat.Text = string.Empty;
            switch (df)
            {
                case DateFormats.Local:
                    {
                        tbCustomDateFormat.Text = DataFormatOptions.GetLocalDateTimeFormat();
                        break;
                    }
                case DateFormats.Custom:
                    {
                        tbCustomDateFormat.Enabled = true;
                        tbCustomDateFormat.Text = customVal;
                        break;
                    }
                case DateFormats.DMY:
                    {
                        tbCustomDateFormat.Text = "dd/MM/yyyy HH.mm.ss";
                        break;
                    }
                case DateFormats.ISO_8601:
                    {
                        tbCustomDateFormat.Text = "yyyy-MM-ddTHH.mm.ss";
                        break;
                    }
                case DateFormats.MDY:
                    {
                        tbCustomDateFormat.Text = "MM/dd/yyyy HH.mm.ss";
                        break;
                    }
                case DateFormats.YMD:
                    {
                        tbCustomDateFormat.Text = "yyyy/MM/dd HH.mm.ss";
                        break;
                    }
            }

            // If this index differs from the current one, SelectedIndexChanged fires and calls
            // this method again with the same df. That second call sets an equal index, so the
            // chain stops there.
            this.cmbDateTimeFormat.SelectedIndex = (Int32)df;
        }

        private void FillControls()
        {
            // Any exception ends filling silently: controls set before it show the new values,
            // later ones keep their old values.
            try
            {
                if (formatOptions.DecimalSeparator == ",")
                {
                    cmbDecSep.Text = Resources.DataDecSepComma;
                }
                else
                {
                    cmbDecSep.Text = Resources.DataDecSepPoint;
                }

                cmbDataSep.Text = formatOptions.DataSeparator;

                SetDateTimeFormat(formatOptions.DateTimeFormat, formatOptions.CustomDateTimeFormat);

                // Convert.ToDecimal throws OverflowException for NaN, infinity or values outside
                // the decimal range, which skips the digit fields below.
                this.tbMissingValues.SetNumericalValue(Convert.ToDecimal(formatOptions.MissingNumericalValue));

                // A negative count means auto. The spinner is reset to its Minimum, and checking
                // the box disables it through cbAutoDigits_CheckedChanged. A count above the
                // spinner Maximum of 10 throws and lands in the catch.
                if (formatOptions.Digits >= 0)
                {
                    nudDigits.Value = formatOptions.Digits;
                    cbAutoDigits.Checked = false;
                }
                else
                {
                    nudDigits.Value = nudDigits.Minimum;
                    cbAutoDigits.Checked = true;
                }

                if (formatOptions.FixedDigits >= 0)
                {
                    nudFixedDigits.Value = formatOptions.FixedDigits;
                    cbAutoFixedDigits.Checked = false;
                }
                else
                {
                    nudFixedDigits.Value = nudFixedDigits.Minimum;
                    cbAutoFixedDigits.Checked = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the spinner usable only while the auto option is off.
        /// </summary>
        private void cbAutoFixedDigits_CheckedChanged(object sender, EventArgs e)
        {
            nudFixedDigits.Enabled = !cbAutoFixedDigits.Checked;
        }

        private void cbAutoDigits_CheckedChanged(object sender, EventArgs e)
        {
            nudDigits.Enabled = !cbAutoDigits.Checked;
        }

        private void cmbDateTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same index-to-enum cast as in SetValues.
            DateFormats df = (DateFormats)cmbDateTimeFormat.SelectedIndex;
            SetDateTimeFormat(df, tbCustomDateFormat.Text);
        }

        /// <summary>
        /// Updates the preview label whenever the pattern changes, including changes made by
        /// SetDateTimeFormat.
        /// </summary>
        private void tbCustomDateFormat_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // An invalid pattern throws FormatException, which clears the label instead of
                // showing a partial result.
                lDateExample.Text = DateTime.Now.ToString(tbCustomDateFormat.Text);
            }
            catch (FormatException)
            {
                lDateExample.Text = string.Empty;
            }
        }

        #region Componenti generati da Windows Form Designer

        #region ... Codice generato da Progettazione componenti  ...

        /// <summary> 
        /// Esegue la pulizia delle risorse in uso.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true and it exists, then
            // the base class releases the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataFormatOptionsControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbCustomDateFormat = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.lDateExample = new System.Windows.Forms.Label();
            this.cmbDateTimeFormat = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbMissingValues = new RexNumericalTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbDataSep = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbAutoFixedDigits = new System.Windows.Forms.CheckBox();
            this.nudFixedDigits = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.cbAutoDigits = new System.Windows.Forms.CheckBox();
            this.nudDigits = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbDecSep = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFixedDigits)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDigits)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbCustomDateFormat);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.lDateExample);
            this.groupBox1.Controls.Add(this.cmbDateTimeFormat);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbMissingValues);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cmbDataSep);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbAutoFixedDigits);
            this.groupBox1.Controls.Add(this.nudFixedDigits);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbAutoDigits);
            this.groupBox1.Controls.Add(this.nudDigits);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cmbDecSep);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbCustomDateFormat
            // 
            resources.ApplyResources(this.tbCustomDateFormat, "tbCustomDateFormat");
            this.tbCustomDateFormat.Name = "tbCustomDateFormat";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lDateExample
            // 
            resources.ApplyResources(this.lDateExample, "lDateExample");
            this.lDateExample.ForeColor = System.Drawing.Color.MediumBlue;
            this.lDateExample.Name = "lDateExample";
            // 
            // cmbDateTimeFormat
            // 
            resources.ApplyResources(this.cmbDateTimeFormat, "cmbDateTimeFormat");
            this.cmbDateTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbMissingValues
            // 
            resources.ApplyResources(this.tbMissingValues, "tbMissingValues");
            this.tbMissingValues.CheckLimits = false;
            this.tbMissingValues.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.tbMissingValues.DisplayControl = null;
            this.tbMissingValues.IconType = System.Windows.Forms.MessageBoxIcon.None;
            this.tbMissingValues.MaxValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbMissingValues.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.tbMissingValues.Name = "tbMissingValues";
            this.tbMissingValues.RegExpression = "^[-+]?[0-9]+[.]?[0-9]*[eE]?[-+]?[0-9]*$";
            this.tbMissingValues.ShowMode = ShowErrorMode.MessageBox;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbDataSep
            // 
            resources.ApplyResources(this.cmbDataSep, "cmbDataSep");
            this.cmbDataSep.FormattingEnabled = true;
            this.cmbDataSep.Items.AddRange(new object[] {
            resources.GetString("cmbDataSep.Items"),
            resources.GetString("cmbDataSep.Items1"),
            resources.GetString("cmbDataSep.Items2"),
            resources.GetString("cmbDataSep.Items3")});
            this.cmbDataSep.Name = "cmbDataSep";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbAutoFixedDigits
            // 
            resources.ApplyResources(this.cbAutoFixedDigits, "cbAutoFixedDigits");
            this.cbAutoFixedDigits.Name = "cbAutoFixedDigits";
            this.cbAutoFixedDigits.UseVisualStyleBackColor = true;
            // 
            // nudFixedDigits
            // 
            resources.ApplyResources(this.nudFixedDigits, "nudFixedDigits");
            this.nudFixedDigits.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudFixedDigits.Name = "nudFixedDigits";
            this.nudFixedDigits.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbAutoDigits
            // 
            resources.ApplyResources(this.cbAutoDigits, "cbAutoDigits");
            this.cbAutoDigits.Name = "cbAutoDigits";
            this.cbAutoDigits.UseVisualStyleBackColor = true;
            // 
            // nudDigits
            // 
            resources.ApplyResources(this.nudDigits, "nudDigits");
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
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbDecSep
            // 
            resources.ApplyResources(this.cmbDecSep, "cmbDecSep");
            this.cmbDecSep.FormattingEnabled = true;
            this.cmbDecSep.Name = "cmbDecSep";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DataFormatOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox1);
            this.Name = "DataFormatOptionsControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFixedDigits)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDigits)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
