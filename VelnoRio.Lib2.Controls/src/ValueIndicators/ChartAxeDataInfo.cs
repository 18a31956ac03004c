namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    /// <summary>
    /// Axis of a chart (IChartBase): a series is drawn against the Y1 or the Y2 axis.
    /// </summary>
    public class ChartAxeDataInfo
    {
        public enum Axes
        {
            Y1,
            Y2
        }
    }
}
