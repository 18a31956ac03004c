/*
 * Keeps a time of day as seconds since midnight, built from hours, minutes and seconds or from a
 * DateTime, printed as HH:mm:ss and compared by that seconds count alone.
 */
using System;
using System.Text;

namespace VelnoRio.Lib2.Utilities
{
    // Ora del giorno rappresentata in secondi
    public struct DayTime : IEquatable<DayTime>
    {
        // Contiene l'intervallo di tempo dalle 0:00 del giorno in considerazione in secondi
        public int TotalSeconds;

        // Da una datetime isolo l'ora
        public DayTime(DateTime dt) : this(dt.Hour, dt.Minute, dt.Second)
        { }

        /// <summary>
        /// Parts are not range-checked, so (1, 90, 0) gives 3600 + 5400 = 9000, the same value as
        /// 2:30:00.
        /// </summary>
        public DayTime(int hours, int minutes, int seconds)
        { TotalSeconds = (hours * 3600) + (minutes * 60) + seconds; }

        public override string ToString()
        {
            StringBuilder n = new StringBuilder(8);
            // Hours do not wrap at 24, so 90000 seconds prints as "25:00:00".
            int tmp = TotalSeconds / 3600;
            n.Append(tmp.ToString("00"));
            n.Append(':');
            // For 3725 seconds: 3725 % 3600 = 125, 125 / 60 = 2 minutes, 125 % 60 = 5 seconds,
            // giving "01:02:05".
            tmp = TotalSeconds % 3600 / 60;
            n.Append(tmp.ToString("00"));
            n.Append(':');
            tmp = (TotalSeconds % 3600) % 60;
            n.Append(tmp.ToString("00"));
            return n.ToString();
        }

        #region Comparazioni con == e !=

        public bool Equals(DayTime other)
        { return this.TotalSeconds == other.TotalSeconds; }

        public override bool Equals(object other)
        {
            // Null or any other type gives false.
            if (!(other is DayTime))
                return false;
            return Equals((DayTime)other);
        }

        public static bool operator ==(
            DayTime dt1,
            DayTime dt2)
        { return dt1.Equals(dt2); }

        public static bool operator !=(
            DayTime dt1,
            DayTime dt2)
        { return !dt1.Equals(dt2); }

        public override int GetHashCode()
        { return TotalSeconds; }

        #endregion

    }
}
