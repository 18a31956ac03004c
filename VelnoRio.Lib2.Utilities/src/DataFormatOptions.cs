/*
 * Holds the separators, missing-value sentinel, decimal-digit counts and date style that callers
 * use to write numbers and dates, and turns them into .NET format strings. The constructor either
 * keeps the built-in defaults or overwrites the decimal separator, digit count and date style from
 * the current thread culture through SetLocalPcSettings. GetDateTimeFormat maps the DateFormats
 * choice to a date pattern, reading CustomDateTimeFormat only for the Custom case. GetNumberFormat
 * builds a numeric pattern from IsScientific, Digits and FixedDigits. The Local patterns read the
 * culture at call time, while values copied into fields at construction stay as they were.
 */
using System;
using System.Text;
using System.Threading;

namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Rappresenta le opzioni di formatazione dei dati
    ///     - Data Separator
    ///     - Decimal Separator
    ///     - Missing Numeric Value
    ///     - Digits
    ///     - DateTime Format
    /// </summary>
    public class DataFormatOptions
    {
        //---------------------------------------------------------------------
        #region "MEMBERS"
        //---------------------------------------------------------------------
        private DateFormats dateTimeFormat;
        /// <summary>
        /// When true, GetNumberFormat returns an exponential pattern and ignores FixedDigits.
        /// </summary>
        private bool isScientific = false;
        private string dataSep = ",";
        private string decimalSep = ".";
        private double missingNumericValue = -999999;
        /// <summary>
        /// Count of decimal places; any negative value makes GetNumberFormat emit optional '#'
        /// decimals instead of fixed zeros.
        /// </summary>
        private int digits = -1;
        /// <summary>
        /// Minimum count of integer digits, padded with leading zeros; a negative value selects the
        /// plain "0." pattern with no padding.
        /// </summary>
        private int fixedDigits = -1;
        /// <summary>
        /// Read only when DateTimeFormat is Custom, and then returned from GetDateTimeFormat
        /// without any check.
        /// </summary>
        private string customDateTimeFormat = string.Empty;
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        #region "CTOR"
        //---------------------------------------------------------------------
        public DataFormatOptions(bool useLocalPcSettings)
        {
            // With false every field keeps its initializer, and dateTimeFormat holds the zero
            // value of DateFormats because it has none.
            if (useLocalPcSettings)
            {
                SetLocalPcSettings();
            }
        }
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        #region "PROPERTIES"
        //---------------------------------------------------------------------
        public string DataSeparator
        {
            // Stored as given with no check, so null, empty or multi-character separators are
            // accepted.
            get 
            { 
                return dataSep; 
            }
            set 
            { 
                dataSep = value; 
            }
        }
        public string DecimalSeparator
        {
            get 
            { 
                return decimalSep; 
            }
            set 
            {
                decimalSep = value; 
            }
        }
        //---------------------------------------------------------------------
        public double MissingNumericalValue
        {
            get 
            { 
                return missingNumericValue; 
            }
            set 
            { 
                missingNumericValue = value; 
            }
        }
        public int Digits
        {
            get 
            {
                return digits; 
            }
            set 
            { 
                digits = value; 
            }
        }
        public int FixedDigits
        {
            get
            {
                return fixedDigits;
            }
            set
            {
                fixedDigits = value;
            }
        }
        //---------------------------------------------------------------------
        public DateFormats DateTimeFormat
        {
            get 
            { 
                return dateTimeFormat;
            }
            set 
            { 
                dateTimeFormat = value; 
            }
        }
        public string CustomDateTimeFormat
        {
            get 
            { 
                return customDateTimeFormat; 
            }
            set 
            {
                customDateTimeFormat = value; 
            }
        }
        //---------------------------------------------------------------------
        public bool IsScientific
        {
            get 
            { 
                return isScientific;
            }
            set 
            { 
                isScientific = value; 
            }
        }
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        #region "METHODS"
        //---------------------------------------------------------------------
        #region "GET METHODS"
        //---------------------------------------------------------------------
        private void SetLocalPcSettings()
        {
            // Only the decimal separator is taken from the culture; dataSep stays "," unless it
            // equals the decimal separator, in which case the culture's list separator is used.
            decimalSep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            if (dataSep == decimalSep)
            {
                dataSep = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
            }
            // Replaces the -1 default, so after local settings GetNumberFormat pads to a fixed
            // count of decimals unless Digits is set again.
            digits = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalDigits;
            // Makes GetDateTimeFormat follow the current culture instead of the zero value of
            // DateFormats.
            dateTimeFormat = DateFormats.Local;

        }
        //---------------------------------------------------------------------
        public string GetDateTimeFormat()
        {
            switch (dateTimeFormat)
            {
                case DateFormats.Local:
                    // Built anew on each call from the thread's current culture: short date
                    // pattern and long time pattern joined by one space.
                    return System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " "
                        + System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
                case DateFormats.Custom:
                    return customDateTimeFormat;
                case DateFormats.ISO_8601:
                    // "s" is the .NET standard sortable pattern, yyyy-MM-ddTHH:mm:ss, which does
                    // not depend on the culture.
                    return "s";
                case DateFormats.DMY:
                    // In custom patterns '/' is replaced by the culture's date separator, while
                    // the '.' between time parts stays literal, so the time comes out as 14.07.09.
                    return "dd/MM/yyyy HH.mm.ss";
                case DateFormats.MDY:
                    return "MM/dd/yyyy HH.mm.ss";
                case DateFormats.YMD:
                    return "yyyy/MM/dd HH.mm.ss";
                default:
                    // Reached for any DateFormats value not listed above.
                    return string.Empty;
            }
        }
        //---------------------------------------------------------------------
        public string GetNumberFormat()
        {
            StringBuilder sb = new StringBuilder();
            if (isScientific)
            { 
                // Example: Digits 3 gives "E3", the standard exponential pattern with three
                // decimals, so 1234 prints as 1.234E+003.
                return "E" + digits.ToString();
            }
            else
            {
                // The '.' written below is the placeholder .NET fills with the current culture's
                // decimal separator. The negative section carries its own literal '-' and one
                // integer zero fewer, so both signs come out the same width. Example: FixedDigits
                // 3, Digits 2 gives "000.00;-00.00", so 5.5 prints as 005.50 and -5.5 as -05.50.
                if (fixedDigits >= 0)
                {
                    // Razionale: due formati diversi per positivi e negativi
                    // INTERI
                    for (int i = 0; i < fixedDigits; i++)
                    {
                        sb.Append("0");
                    }
                    // SEPARATORE DECIMALE + DECIMALI
                    sb.Append(".");
                    if (digits >= 0)
                    {
                        for (int i = 0; i < digits; i++)
                        {
                            sb.Append("0");
                        }
                    }
                    else
                    {
                        // With Digits negative this section shows at most one decimal: "000.#"
                        // prints 2.5 as 002.5 and 2 as 002.
                        sb.Append("#");
                    }
                    sb.Append(";-");
                    // INTERI
                    for (int i = 0; i < fixedDigits - 1; i++)
                    {
                        // With FixedDigits 0 or 1 this loop adds nothing, so the negative section
                        // has no forced integer zeros.
                        sb.Append("0");
                    }
                    // SEPARATORE DECIMALE + DECIMALI
                    sb.Append(".");
                    if (digits >= 0)
                    {
                        for (int i = 0; i < digits; i++)
                        {
                            sb.Append("0");
                        }
                    }
                    else
                    {
                        sb.Append("#");
                    }
                }
                else
                {
                    // Razionale: due formati diversi per positivi e negativi
                    // INTERI + SEPARATORE DECIMALE
                    sb.Append("0.");
                    // DECIMALI
                    if (digits >= 0)
                    {
                        for (int i = 0; i < digits; i++)
                        {
                            sb.Append("0");
                        }
                    }
                    else
                    {
                        // Up to ten optional decimals with trailing zeros dropped:
                        // "0.##########;-0.##########" prints 1.5 as 1.5 and -3 as -3.
                        sb.Append('#', 10);
                    }
                    sb.Append(";-0.");
                    // DECIMALI
                    if (digits >= 0)
                    {
                        for (int i = 0; i < digits; i++)
                        {
                            sb.Append("0");
                        }
                    }
                    else
                    {
                        sb.Append('#', 10);
                    }
                }
                return sb.ToString();
            }
        }
        //---------------------------------------------------------------------
        public string GetMonthYearFormat(bool abbrMonth)
        {
            if (abbrMonth)
            {
                // MMM is the culture's abbreviated month name.
                return "MMM yyyy";
            }
            else
            {
                // "y" is the culture's standard year-month pattern.
                return "y";
            }
        }
        //---------------------------------------------------------------------
        #endregion
        //---------------------------------------------------------------------
        public static string GetLocalDateTimeFormat()
        {
            // Static counterpart of the Local case in GetDateTimeFormat, usable without an
            // instance or its settings.
            return System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern + " "
                + System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
        //---------------------------------------------------------------------
        #endregion
    }
}
