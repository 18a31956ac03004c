/*
 * Static helpers that parse an h:m:s string into a TimeSpan, format byte counts as KB or MB text,
 * and return a Base64 SHA-1 digest of a string or a byte array.
 */
using System;
using System.Text;

using System.Security.Cryptography;

namespace VelnoRio.Lib2.Utilities
{
    public class Helper
    {
        /// <summary>
        /// Get a TimeSpan from 0:0:0 values.
        /// </summary>
        /// <param name="value">Can't be null</param>
        /// <returns></returns>
        public static TimeSpan ParseTotalHoursMinutesSeconds(string value) {
            string[] vals;
            vals = value.Split(':');
            // "5" gives 5 hours and "1:30" gives 1 h 30 min. Parts after the third are ignored,
            // and a non-numeric part makes int.Parse throw.
            if (vals.Length < 2) {
                return new TimeSpan(int.Parse(vals[0]), 0, 0);
            }
            if (vals.Length < 3) {
                return new TimeSpan(int.Parse(vals[0]),int.Parse(vals[1]), 0);
            }
            return new TimeSpan(int.Parse(vals[0]), int.Parse(vals[1]), int.Parse(vals[2]));

        }
        public static string FormatBytesToMB(long bytes, string format) {
            // 1048576 is 1024 * 1024, so 1572864 bytes with format "0.0" gives "1.5 MB", using the
            // current culture's decimal separator.
            return ((((double)bytes) / 1048576d).ToString(format) + " MB");
        }
        public static string FormatBytesToKB(long bytes, string format) {
            return ((((double)bytes) / 1024.0).ToString(format) + " KB");
        }
        public static string H(string source)
		{
			try
			{
				// The text is hashed as its UTF-16 bytes; any failure, such as a null source,
				// yields an empty string.
				UnicodeEncoding ue = new UnicodeEncoding();
				byte[] messageBytes = ue.GetBytes(source);
				SHA1Managed sha1 = new SHA1Managed();
				byte[] hashValue = sha1.ComputeHash(messageBytes);
				return Convert.ToBase64String(hashValue);
			}
			catch
			{ 
				return string.Empty; }
        }

        public static string H(byte[] sBytes) {
            try {
                SHA1Managed sha1 = new SHA1Managed();
                byte[] hashValue = sha1.ComputeHash(sBytes);
                return Convert.ToBase64String(hashValue);
            }
            catch {
                return string.Empty;
            }
        }

    }
}
