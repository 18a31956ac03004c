using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VelnoRio.Lib2.Controls;
using VelnoRio.Lib2.Controls.ValueIndicators;
using VelnoRio.Lib2.Utilities;
using Xunit;

namespace VelnoRio.Tests
{
    // Controls of VelnoRio.Lib2.Controls, created and used on a shown window (needs a DISPLAY: xvfb-run -a).
    public class ControlsTests
    {
        static Form Host(params Control[] controls)
        {
            var f = new Form { ClientSize = new Size(600, 400) };
            f.Controls.AddRange(controls);
            f.Show();
            return f;
        }

        // Raises a protected On<Event> of a child control, as the user's key or mouse would.
        static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        [Fact]
        public void RexTextBoxValidatesAndReportsByShowMode()
        {
            var tb = new RexTextBox { RegExpression = "^[0-9]+$", DefaultValue = "0", Message = "digits only", ShowMode = ShowErrorMode.RaiseEvent };
            string error = null, ok = null;
            tb.OnErrorValidate += (s, e) => error = ((ControlErrorEventArgs)e).Message;
            tb.OnNoErrorValidate += (s, e) => ok = ((ControlErrorEventArgs)e).Text;
            using (var f = Host(tb))
            {
                tb.Text = "123";
                Assert.True(f.ValidateChildren());
                Assert.Equal("123", ok);
                tb.Text = "12a";
                Assert.False(f.ValidateChildren());
                Assert.Equal("digits only", error);

                var lbl = new Label();
                tb.ShowMode = ShowErrorMode.Control;
                tb.DisplayControl = lbl;
                Assert.False(f.ValidateChildren());
                Assert.Equal("digits only", lbl.Text);
                tb.ShowMode = ShowErrorMode.None;
                Assert.True(f.ValidateChildren());
            }
        }

        [Fact]
        public void EnumComboBoxFillsLocalizedNames()
        {
            var cb = new EnumComboBox();
            using (Host(cb))
            {
                cb.Fill(typeof(ResetMinMaxRecord), new[] { (int)ResetMinMaxRecord.Hour1, (int)ResetMinMaxRecord.Min1 });
                Assert.Equal(2, cb.Items.Count);
                Assert.Equal("@1minute", cb.GetItemText(cb.Items[0]));
                cb.SelectedIndex = 1;
                Assert.Equal((int)ResetMinMaxRecord.Hour1, cb.SelectedValue);
                cb.Fill(typeof(ResetMinMaxRecord));
                Assert.Equal(9, cb.Items.Count);
            }
        }

        [Fact]
        public void OrderListMovesItemsAndWritesTheOrderBack()
        {
            var ol = new OrderList();
            var items = new object[] { "a", "b", "c" };
            using (Host(ol))
            {
                ((Button)ol.Controls["bSort"]).PerformClick(); // nothing to sort yet
                ol.Fill(items);
                var lb = ol.Controls.OfType<ListBox>().Single();
                lb.SelectedIndex = 2;
                ((Button)ol.Controls["bUp"]).PerformClick();
                ((Button)ol.Controls["bUp"]).PerformClick();
                ol.OrderItems();
                Assert.Equal(new object[] { "c", "a", "b" }, items);
                ((Button)ol.Controls["bSort"]).PerformClick();
                Assert.Equal(new object[] { "a", "b", "c" }, items);
                ol.Fill(new object[] { "z" }); // replaces the list
                Assert.Equal(new object[] { "z" }, lb.Items.Cast<object>());
            }
        }

        [Fact]
        public void DoubleListSelectionMovesItemsBetweenLists()
        {
            var dl = new DoubleListSelection { MaxSelectedItems = -1 };
            var items = new object[] { new EnumItem("one", 1), new EnumItem("two", 2), new EnumItem("three", 3) { Selected = true } };
            using (Host(dl))
            {
                dl.Fill(items);
                Assert.Single(dl.SelectedItems);
                var from = (ListBox)dl.Controls.Find("lbFrom", true)[0];
                from.SetSelected(1, true);
                ((Button)dl.Controls.Find("bSingleTo", true)[0]).PerformClick();
                Assert.Equal(new[] { "three", "two" }, dl.SelectedItems.Select(o => o.ToString()));
                ((Button)dl.Controls.Find("bAllFrom", true)[0]).PerformClick();
                Assert.False(dl.Items.Cast<ITextValue>().Any(i => i.Selected));
            }
        }

        [Fact]
        public void PropertyEditorEditsAValueInPlace()
        {
            var pe = new PropertyEditor { Size = new Size(400, 200) };
            var text = new PropertyEditorTextItem("old");
            using (Host(pe))
            {
                pe.Fill(new[] { new PropertyEditorItem(text, "Name", PropertyEditorItem.BaseType.Text, -1, "", "") });
                Rectangle r = pe.Items[0].Bounds;
                pe.HandlesMouseDown(pe, new MouseEventArgs(MouseButtons.Left, 1, pe.Columns[0].Width + 5, r.Y + 2, 0));
                pe.HandlesMouseClick(pe, EventArgs.Empty);
                var box = pe.Controls.OfType<TextBox>().Single();
                Assert.True(box.Visible);
                box.Text = "new";
                Raise(box, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal("new", ((PropertyEditorTextItem)pe.EditedItems[0].Value).Val);
                Assert.Equal("new", pe.Items[0].SubItems[1].Text);
            }
        }

        [Fact]
        public void DataFormatOptionsControlsRoundTripTheOptions()
        {
            var fo = new DataFormatOptions(false)
            {
                DecimalSeparator = ",", DataSeparator = ";", Digits = 3, FixedDigits = -1, MissingNumericalValue = -9999,
                DateTimeFormat = DateFormats.Custom, CustomDateTimeFormat = "yyyy MM"
            };
            var full = new DataFormatOptionsControl();
            var brief = new ShortDataFormatOptionsControl2 { Top = 240 };
            using (Host(full, brief))
            {
                full.Fill(fo);
                Assert.True(full.SetValues());
                Assert.Equal(new object[] { ",", ";", 3, -1, -9999.0, DateFormats.Custom, "yyyy MM" },
                    new object[] { fo.DecimalSeparator, fo.DataSeparator, fo.Digits, fo.FixedDigits, fo.MissingNumericalValue, fo.DateTimeFormat, fo.CustomDateTimeFormat });
                fo.DateTimeFormat = DateFormats.MDY;
                fo.Digits = -1;
                brief.Fill(fo);
                Assert.True(brief.SetValues());
                Assert.Equal(DateFormats.MDY, fo.DateTimeFormat);
                Assert.Equal("MM/dd/yyyy HH.mm.ss", fo.CustomDateTimeFormat);
                Assert.Equal(-1, fo.Digits);
            }
            // the PC's own settings, where decimals are written with a comma
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            try { Assert.NotEqual(",", new DataFormatOptions(true).DataSeparator); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void CustomDateFormatPreviewFollowsTyping()
        {
            var full = new DataFormatOptionsControl();
            using (Host(full))
            {
                var tb = (TextBox)full.Controls.Find("tbCustomDateFormat", true)[0];
                foreach (char key in "HH:mm") tb.Text += key; // "H" alone is no valid format
                Assert.Matches(@"^\d\d:\d\d$", full.Controls.Find("lDateExample", true)[0].Text);
            }
        }

        [Fact]
        public void GaugeShowsValuesAndAlarms()
        {
            var gauge = new CircleGauge270 { Size = new Size(200, 200) };
            using (Host(gauge))
            {
                var display = gauge.Controls.OfType<SevenSegmentNumber>().Single();
                ((IControlBase)gauge).SetValue(50, DateTime.Now, false);
                Assert.Equal("050", display.Text);
                Assert.False(display.Alarm);
                ((IControlBase)gauge).Value = 95;
                Assert.True(display.Alarm);
                ((IControlWithAlarm)gauge).AlarmCheckType = AlarmMode.None;
                Assert.False(display.Alarm);
                ((IControlBase)gauge).Error = true;
                Assert.Equal("Err", display.Text);
                Assert.True(display.Alarm);
                gauge.DrawToBitmap(new Bitmap(200, 200), gauge.ClientRectangle);
            }
        }

        [Fact]
        public void LinearProgressBarMapsValuesAndWarnsOutOfRange()
        {
            var bar = new LinearProgressBar();
            using (Host(bar))
            {
                bar.SetValue(35); // before any limits
                bar.SetLimits(60, 10);
                bar.SetValue(35);
                Assert.Equal(50, bar.pb.Value);
                Assert.False(bar.OutOfRange);
                bar.SetValue(80);
                Assert.Equal(100, bar.pb.Value);
                Assert.True(bar.OutOfRange);
                Assert.NotNull(bar.Controls.OfType<PictureBox>().Single().Image);
            }
        }

        [Fact]
        public void LabelRangeValueShowsTheLevelOfTheValue()
        {
            var label = new LabelRangeValue { Text = "Wind", Size = new Size(200, 60) };
            label.Levels = new[] { new ControlLevelItem { Text = "calm", RangeVal = new VelnoRio.Lib2.Math.Range(0, 5) } };
            using (Host(label))
            {
                ((IControlBase)label).SetValue(3, DateTime.Now, false);
                Assert.True(label.ShowNumericValue);
                label.SetLevel(9, false);
                Assert.False(label.ShowNumericValue);
                // a level with an image and no caption shows its image
                var red = new Bitmap(10, 10);
                using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
                label.Text = string.Empty;
                label.Levels[0].ImageFile = red;
                label.SetLevel(3, false);
                var shot = new Bitmap(200, 60);
                label.DrawToBitmap(shot, label.ClientRectangle);
                Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(100, 40).ToArgb());
            }
        }

        [Fact]
        public void TabContainerSortsItsPages()
        {
            var tabs = new ExtendedTabContainer();
            tabs.TabPages.AddRange(new TabPage[] { new ExtendedTabPage("b", 2), new ExtendedTabPage("a", 1), new ExtendedTabPage("c", 3) });
            using (Host(tabs))
            {
                tabs.Sort(false);
                Assert.Equal(new[] { "c", "b", "a" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            }
        }

        [Fact]
        public void SplashDragsThroughTheWindowsApiAndClosesOnClick()
        {
            var splash = new FrmNormalSplash();
            splash.Show();
            Raise(splash.Controls["label2"], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0));
            Raise(splash.Controls["label1"], "OnClick", EventArgs.Empty);
            Assert.True(splash.IsDisposed);
        }

        [Fact]
        public void EveryIndicatorOpensAndPaintsItsValue()
        {
            var leds = new LedArray { Rows = 2, Columns = 3 };
            leds.SetLedColor(4, Color.Red);
            var controls = new Control[] {
                new NumericDisplay(), new OnOffStatus(), new LabelValue(), new ThermometerGauge(), new RecipientGauge(), new WindRose(),
                leds, new RexNumericalTextBox() };
            using (Host(controls))
            {
                foreach (Control c in controls)
                {
                    c.Size = new Size(150, 150);
                    if (c is IControlBase) ((IControlBase)c).SetValue(42, DateTime.Now, false);
                    c.DrawToBitmap(new Bitmap(150, 150), c.ClientRectangle);
                }
                // the led under the pointer, then the grid shrinks under it and is clicked
                leds.LedClickEvent += (s, e) => { };
                Raise(leds, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 140, 140, 0));
                leds.Rows = 1;
                Raise(leds, "OnClick", EventArgs.Empty);
            }
        }
    }
}
