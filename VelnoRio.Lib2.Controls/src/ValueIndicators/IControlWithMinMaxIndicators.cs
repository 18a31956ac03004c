/*
 * Declares optional display of read-only Min and Max values, with a Reset operation.
 */
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public interface IControlWithMinMaxIndicators
    {
        bool MinMaxVisible { get; set; }
        float Min { get; }
        float Max { get; }

        void Reset();
        
    }
}
