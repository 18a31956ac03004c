/*
 * Declares a value indicator's common contract: a float reading with its date, error flag and key,
 * settable together through SetValue.
 */
using System;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public interface IControlBase
    {
        BorderStyle BorderStyle { get; set; }
        float Value { get; set; }
        bool Error { get; set; }
        string Key { get; set; }
        DateTime ValueDate { get; set; }

        void SetValue(float Value, DateTime ValueDate, bool Error);

        int FontRatio { get; set; }
    }
}
