/*
 * Declares a float scale range with major and minor tick spacing for indicator controls.
 */
namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public interface IControlWithScale
    {
        float ScaleMinimum { get; set; }
        float ScaleMaximum { get; set; }
        float ScaleTickFrequency { get; set; }
        float ScaleMinorTickFrequency { get; set; }
    }
}
