/*
 * Declares a time-based chart control with two Y axes, whose series are created by name, axis,
 * color and source key, then fed and read back by integer index.
 */
using System;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public interface IChartBase
    {
        BorderStyle BorderStyle { get; set; }
        TimeSpan TimeLength { get; set;}
        bool ShowLegend { get; set; }
        bool XAxeGridMajorVisible { get; set; }
        ChartAxeDataInfo ChartY1Axe { get; set; }
        ChartAxeDataInfo ChartY2Axe { get; set; }

        void AddSingleSeries(string name, ChartAxeDataInfo.Axes axe, string color, string key);
        void AddSeriesValue(int series, float Value, DateTime dt, bool error);
        void ClearAllSeries();
        /// <summary>
        /// Hands back values, matching dates and the source key through out parameters.
        /// </summary>
        void GetSeriesValues(int series, out double[] vals, out DateTime[] dates, out string sourceKey);
        int GetNewSeriesIndex(string sourceKey);

        DateTime LastValueDate { get; }
        int NrSeries { get; }
    }
}
