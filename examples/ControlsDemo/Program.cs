/*
 * Builds one window with one of each VelnoRio.Lib2 control in a scrolling flow panel and fills the
 * list-style controls with sample items. A one-second timer then pushes a random value into the
 * progress bar and the three value indicators.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VelnoRio.Lib2.Controls;
using VelnoRio.Lib2.Controls.ValueIndicators;
using VelnoRio.Lib2.Utilities;

// A window with the controls of VelnoRio.Lib2.Controls; a timer feeds the indicators.
static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "VelnoRio.Lib2.Controls", ClientSize = new Size(980, 560) };
        var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
        var number = new RexNumericalTextBox { RegExpression = "", DefaultValue = 0, MaxValue = 100, ShowMode = ShowErrorMode.None, Text = "50" };
        var combo = new EnumComboBox { Width = 150 };
        var order = new OrderList();
        var lists = new DoubleListSelection { MaxSelectedItems = -1 };
        var props = new PropertyEditor { Size = new Size(300, 120) };
        var format = new DataFormatOptionsControl();
        var bar = new LinearProgressBar();
        var gauge = new CircleGauge270 { Size = new Size(160, 160) };
        var thermo = new ThermometerGauge { Size = new Size(80, 160) };
        var display = new NumericDisplay { Size = new Size(160, 60) };
        // The flow panel lays the controls out in this order, wrapping to a new row when the width
        // runs out.
        flow.Controls.AddRange(new Control[] { number, combo, order, lists, props, format, bar, gauge, thermo, display });
        form.Controls.Add(flow);

        combo.Fill(typeof(ResetMinMaxRecord));
        order.Fill(new object[] { "first", "second", "third" });
        lists.Fill(new object[] { new EnumItem("red", 1), new EnumItem("green", 2), new EnumItem("blue", 3) });
        props.Fill(new[] {
            new PropertyEditorItem(new PropertyEditorTextItem("station 1"), "Name", PropertyEditorItem.BaseType.Text, -1, "", ""),
            new PropertyEditorItem(new PropertyEditorNumericItem(10), "Interval", PropertyEditorItem.BaseType.Numeric, -1, "", "") });
        format.Fill(new DataFormatOptions(true));
        // These limits cover every value the timer can produce.
        bar.SetLimits(0, 100);

        var random = new Random();
        var timer = new Timer { Interval = 1000 };
        timer.Tick += (s, e) =>
        {
            // Random.Next(0, 100) excludes its upper bound, so values run from 0 to 99.
            float v = random.Next(0, 100);
            bar.SetValue(v);
            // All three indicators share IControlBase, so a single call, stamped with the current
            // time, updates each one.
            foreach (IControlBase c in new IControlBase[] { gauge, thermo, display })
                c.SetValue(v, DateTime.Now, false);
        };
        timer.Start();
        Application.Run(form);
    }
}
