/*
 * Converts geographic points between signed decimal degrees and degrees-minutes-seconds with
 * hemisphere flags. The decimal struct rejects out-of-range values in its setters, while the DMS
 * struct clamps each part into range. Both constructors write the fields directly and skip these
 * checks. The two static methods are inverses: one sums the DMS parts and applies the hemisphere
 * sign, the other splits the absolute value back into whole degrees, whole minutes and fractional
 * seconds.
 */
using System;
using System.Text;

namespace VelnoRio.Lib2.Utilities
{
    public class CoordinatesConverter
    {
        #region Enums & Structures
        public struct LongLatDecimalPoint
        {
            double longitude;
            double latitude;

            /// <summary>
            /// Assigns the fields directly, so values outside the ranges below are accepted here
            /// and only rejected when set through the properties.
            /// </summary>
            public LongLatDecimalPoint(Double longitude, Double latitude)
            {
                this.longitude = longitude;
                this.latitude = latitude;
            }
            /// <summary>
            /// Degree range: [-180;180]
            /// </summary>
            public Double Longitude
            {
                get { return longitude; }
                set 
                {
                    // Out-of-range input throws rather than clamping, unlike the DMS struct, so a
                    // conversion that yields 180.5 fails here.
                    if (value < -180 || value > 180)
                    {
                        throw new ArgumentException("Longitude must be between -180 and 180", "Longitude");
                    }
                    longitude = value; 
                }
            }
            /// <summary>
            /// Degree range: [-90;90]
            /// </summary>
            public Double Latitude
            {
                get { return latitude; }
                set 
                {
                    if (value < -90 || value > 90)
                    {
                        throw new ArgumentException("Latitude must be between -90 and 90", "Latitude");
                    }
                    latitude = value; 
                }
            }
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // Latitude is written first, then longitude, each with four decimal places.
                sb.AppendFormat("{0:0#.0000} Lat.", Latitude);
                sb.AppendFormat("{0:0#.0000} Long.", Longitude);
                return sb.ToString();
            }
        }
        /// <summary>
        /// The parts are stored as non-negative magnitudes; the sign lives only in IsNorth and
        /// IsEast.
        /// </summary>
        public struct LongLatDMSPoint
        {
            int longD;
            int longM;
            double longSecond;
            public Boolean IsEast;
            int latD;
            int latM;
            double latSecond;
            public Boolean IsNorth;
            /// <summary>
            /// Parameters come latitude first, then longitude, and bypass the clamping setters.
            /// </summary>
            public LongLatDMSPoint(
                int latD, int latM, double latS, Boolean north,
                int lonD, int lonM, double lonS, Boolean east)
            {
                this.latD = latD;
                this.latM = latM;
                this.latSecond = latS;
                this.IsNorth = north;
                this.longD = lonD;
                this.longM = lonM;
                this.longSecond = lonS;
                this.IsEast = east;
            }
            #region Properties
            public int LongDegree
            {
                get { return longD; }
                // Degrees are clamped to [0, 180] for longitude and [0, 90] for latitude, so 200
                // silently becomes 180 and -5 becomes 0.
                set { longD = CheckDegreeValue(value, 180); }
            }
            public int LongMinute
            {
                get { return longM; }
                set { longM = CheckValue(value); }
            }
            public double LongSecond
            {
                get { return longSecond; }
                set { longSecond = CheckDoubleValue(value); }
            }

            public int LatDegree
            {
                get { return latD; }
                set { latD = CheckDegreeValue(value, 90); }
            }
            public int LatMinute
            {
                get { return latM; }
                set { latM = CheckValue(value); }
            }
            public double LatSecond
            {
                get { return latSecond; }
                set { latSecond = CheckDoubleValue(value); }
            }
            #endregion
            /// <summary>
            /// Check if value is between 0 and 59
            /// </summary>
            private int CheckValue(int value)
            {
                if (value < 0)
                    return 0;
                if (value > 59)
                    return 59;
                return value;
            }
            /// <summary>
            /// Check if value is between 0 and max
            /// </summary>
            private int CheckDegreeValue(int value, int max)
            {
                if (value < 0)
                    return 0;
                if (value > max)
                    return max;
                return value;
            }
            /// <summary>
            /// Seconds are clamped to [0, 60); anything at or above 60 is stored as 59.99, not
            /// carried into the minutes.
            /// </summary>
            private double CheckDoubleValue(double value)
            {
                if (value < 0)
                    return 0;
                if (value >= 60)
                    return 59.99;
                return value;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0:0#}°{1:0#}'{2:0#.000}\" {3} ", latD, latM, latSecond, IsNorth ? "N " : "S ");
                sb.AppendFormat("{0:0#}°{1:0#}'{2:0#.000}\" {3}", longD, longM, longSecond, IsEast ? "E " : "W ");
                return sb.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Sums degrees + minutes/60 + seconds/3600 and negates for south or west, e.g. 45°30'36" S
        /// gives -(45 + 0.5 + 0.01) = -45.51. The object initializer goes through the
        /// range-checking setters, so a result past ±180 or ±90 throws ArgumentException.
        /// </summary>
        public static LongLatDecimalPoint ConvertToLongLatDecimalPoint(LongLatDMSPoint ldmsP)
        {
            return new LongLatDecimalPoint()
            {
                Longitude =
                    (ldmsP.LongDegree +
                        (ldmsP.LongMinute / 60f) +
                        ((Double)ldmsP.LongSecond / (60 * 60)))
                        * (ldmsP.IsEast ? 1 : -1),
                Latitude =
                    (ldmsP.LatDegree +
                        (ldmsP.LatMinute / 60f) +
                        ((Double)ldmsP.LatSecond / (60 * 60)))
                        * (ldmsP.IsNorth ? 1 : -1)
            };
        }

        /// <summary>
        /// Works on the absolute value and restores the sign through the flags, e.g. latitude
        /// -45.51: degrees 45, minutes floor(0.51 × 60 = 30.6) = 30, seconds 0.6 × 60 = 36, IsNorth
        /// false. The fractional arithmetic is done in decimal to limit binary rounding in the
        /// minutes and seconds.
        /// </summary>
        public static LongLatDMSPoint ConvertToLongLatDMSPoint(LongLatDecimalPoint ldecP)
        {
            LongLatDMSPoint llDMSP = new LongLatDMSPoint();
            llDMSP.LongDegree = (int)Math.Floor(Math.Abs(ldecP.Longitude));
            llDMSP.LatDegree = (int)Math.Floor(Math.Abs(ldecP.Latitude));
            decimal longTmp = (Math.Abs((decimal)ldecP.Longitude) - llDMSP.LongDegree) * 60;
            decimal latTmp = (Math.Abs((decimal)ldecP.Latitude) - llDMSP.LatDegree) * 60;
            llDMSP.LongMinute = (int)Math.Floor(longTmp);
            llDMSP.LatMinute = (int)Math.Floor(latTmp);
            decimal longTmpS = (longTmp - (decimal)llDMSP.LongMinute) * 60;
            decimal latTmpS = (latTmp - (decimal)llDMSP.LatMinute) * 60;
            llDMSP.LongSecond = Convert.ToDouble(longTmpS);
            llDMSP.LatSecond = Convert.ToDouble(latTmpS);
            // Zero counts as east and north.
            llDMSP.IsEast = ldecP.Longitude >= 0 ? true : false;
            llDMSP.IsNorth = ldecP.Latitude >= 0 ? true : false;
            return llDMSP;
        }
    }
}
