/*
 * Declares alarm settings for indicators: a check mode against low and high thresholds, plus flags
 * for alarm state, sound and error alarms.
 */
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    public enum AlarmMode
    {
        None,
        InsideRange,
        OutsideRange
    }
    
    public interface IControlWithAlarm
    {
        AlarmMode AlarmCheckType { get; set; }
        float LowAlarm { get; set; }
        float HiAlarm { get; set; }
        bool IsOnAlarm { get; set; }
        bool IsSoundActivated { get; set; }
        bool IsAlarmOnError { get; set; }
    }
}
