/*
 * Keeps regular-expression patterns as public static strings that callers can replace at run time,
 * and matches input against any pattern through Validate. Number builds its pattern from the
 * current culture's decimal separator on each call.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

namespace VelnoRio.Lib2.Utilities
{
    public class RegExHelper
    {
        #region Reg Ex
        //Ltaliano:non-const per poterli leggere da file. Inglese:non-const so that they can be read from a file
        public static string FTP = @"(?i)ftp:\/\/(?<user>\S+?):(?<passwd>\S+?)@(?<host>\S+?.\S+?.\S+?.\S+?)";
        public static string OnlyNumericIP = @"^(?:[0-9]{1,3}\.){3}[0-9]{1,3}$";
        public static string ContainsNmericIP = @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b";
        public static string PhoneNumber = @"\+?[\d]{6,15}";
        public static string NotEmpty = @"^(?!\s*$).+";
        /// <summary>
        /// Accepts offsets up to 14 hours either side with minutes 00 or 30 and an optional sign,
        /// e.g. +5:30 or -14:00.
        /// </summary>
        public static string TimeZone = @"^(?<sign>\+|-)?(?<hour>0?[0-9]|1[0-4]):(?<mins>00|30)$";
        public static string IntegerNumber = @"^[-+]?[0-9]+$";
        public static string MailAdress = @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
        public static string TimeSpan = @"^([01]?\d|2[0-3]):[0-5]?\d:[0-5]?\d$";
        /// <summary>
        /// The hour part accepts 0 to 24, with or without a leading zero.
        /// </summary>
        public static string TimeSpanNoDay = @"^([01]?\d|2[0-4]):[0-5]?\d:[0-5]?\d$";
        #endregion
        #region Regular Expression Support
        //---------------------------------------------------------------------

        public static string Number()
        {
            NumberFormatInfo numberInfo = NumberFormatInfo.CurrentInfo;
            // The separator goes inside a character class; with ',' the pattern accepts 12,5 and
            // also 1e-3.
            return "^[-+]?[0-9]+[" + numberInfo.NumberDecimalSeparator + "]?[0-9]*[eE]?[-+]?[0-9]*$";
        }
        //---------------------------------------------------------------------
        public static bool Validate(string reg, string val)
        {
            Regex rex = new Regex(reg);
            // Builds a new Regex on each call with default options; a pattern without anchors
            // passes if any part of val matches.
            return rex.IsMatch(val, 0);
        }
        //---------------------------------------------------------------------
        #endregion
    }
}
