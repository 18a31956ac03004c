/*
 * Declares settings for a numeric readout on an indicator: digit count, format string, visibility,
 * and foreground, background and alarm colors.
 */
using System.Windows.Forms;
using System.Drawing;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public interface IControlWithNumericDisplay
    {
        int NumericValueDigits { get; set; }
        string NumericValueFormat { get;  set; }
        bool ShowNumericValue { get; set; }
        Color NumericValueForeColor { get; set; }
        Color NumericValueBackColor { get; set; }
        Color NumericValueAlarmColor { get; set; }
    }
}
