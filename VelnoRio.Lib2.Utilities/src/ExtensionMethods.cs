/*
 * Collects independent extension helpers for time spans, dates, strings, arrays, file names,
 * exceptions, enum flags, expression trees and streams. Arrays and strings are never changed in
 * place; the helpers build and return new ones. The few internal links are the day-difference
 * helper shared by Next and Previous, the expression walker shared by the three nameof overloads,
 * and PrevModulusDateTime calling SecondsFromMidnight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace VelnoRio.Lib2.Utilities
{
    public static class ExtensionMethods
    {
        #region TimeSpan estensions

        /// <summary>
        /// Hours come from the truncated TotalHours, so they can exceed 23: one day, 2 h, 3 min, 4
        /// s gives "26:03:04".
        /// </summary>
        public static string ToStringTotalHours(this TimeSpan span)
        {
            return
                string.Format(
                    "{0:D2}:{1:D2}:{2:D2}",
                    (int)span.TotalHours,
                    span.Minutes,
                    span.Seconds);
        }
        #endregion

        #region DateTime extensions

        /// <summary>
        /// Effettua la conversione da DateTime a DayTime da cui è possibile recuperare il valore in secondi
        /// </summary>
        /// <returns>DayTime</returns>
        public static DayTime SecondsFromMidnight(this DateTime dt)
        {
            return new DayTime(dt);
        }

        public static DateTime NextDayHourZero(this DateTime aDT)
        {
            // The three-argument DateTime constructor drops the time and yields Kind Unspecified,
            // as do the BeginningOf methods below.
            DateTime tmpNow = new DateTime(aDT.Year, aDT.Month, aDT.Day);
            return tmpNow.AddDays(1);
        }

        public static String ToSortableString(this DateTime aDT)
        {
            // Fixed-width 24-hour digits, year first, so string order matches chronological order.
            return aDT.ToString("yyyyMMddHHmmss");
        }
        /// <summary>
        /// Steps back by the remainder of the DayTime's TotalSeconds modulo the interval. With
        /// 10:07:30 and 15 minutes: 36450 % 900 = 450, giving 10:00:00; an exact multiple is
        /// returned unchanged.
        /// </summary>
        public static DateTime PrevModulusDateTime(this DateTime aDT, TimeSpan time)
        {
            return
                aDT.AddSeconds(
                    -(aDT.SecondsFromMidnight().TotalSeconds % time.TotalSeconds));
        }
        /// <summary>
        /// Preleva l'inizio del giorno della data corrente.
        /// Es. BeginningOfDay di 01/01/2012 16:21:15 --> 01/01/2012 00:00:00
        /// </summary>
        /// <param name="obj">La data corrente</param>
        public static DateTime BeginningOfDay(this DateTime obj)
        {
            return new DateTime(obj.Year, obj.Month, obj.Day, 0, 0, 0);
        }
        /// <summary>
        /// Preleva l'inizio del mese della data corrente.
        /// Es. BeginningOfMonth di 15/01/2012 16:21:15 --> 01/01/2012 00:00:00
        /// </summary>
        /// <param name="obj">La data corrente</param>
        public static DateTime BeginningOfMonth(this DateTime obj)
        {
            return new DateTime(obj.Year, obj.Month, 1, 0, 0, 0);
        }
        /// <summary>
        /// Preleva l'inizio del mese successivo
        /// </summary>
        public static DateTime BeginningOfNextMonth(this DateTime obj)
        {
            // Only December reaches this branch and rolls over to January of the next year.
            if (obj.Month >= 12)
            {
                return new DateTime(obj.Year + 1, 1, 1, 0, 0, 0);
            }
            else
            {
                return new DateTime(obj.Year, obj.Month + 1, 1, 0, 0, 0);
            }

        }

        public static DateTime BeginningOfYear(this DateTime obj)
        {
            return new DateTime(obj.Year, 1, 1, 0, 0, 0);
        }

        public static DateTime BeginningOfNextYear(this DateTime obj)
        {
            // Throws ArgumentOutOfRangeException for year 9999.
            return new DateTime(obj.Year + 1, 1, 1, 0, 0, 0);
        }


        /// <summary>
        /// Always moves forward 1 to 7 days and keeps the time of day; the same weekday yields one
        /// week later. Friday to Monday: Sub(5, 1) = 4 - 7 = -3, negated to +3 days.
        /// </summary>
        public static DateTime Next(this DateTime obj, DayOfWeek day)
        {
            return obj.AddDays(Sub(obj.DayOfWeek, day) * -1);
        }

        public static DateTime Previous(this DateTime obj, DayOfWeek day)
        {
            // Always moves back 1 to 7 days; Wednesday to Monday: Sub(1, 3) = -2.
            return obj.AddDays(Sub(day, obj.DayOfWeek));
        }

        /// <summary>
        /// Returns a value in [-7, -1]: a positive difference is shifted down by 7 and zero becomes
        /// -7, so neither caller ever returns the input date.
        /// </summary>
        static int Sub(DayOfWeek s, DayOfWeek e)
        {
            return
                (s - e) > 0 ?
                (s - e) - 7 : 
                (s - e) == 0 ? 
                -7 : 
                    s - e;
        }
        #endregion

        #region String Extensions
        /// <summary>
        /// The separator is the receiver, e.g. ", ".JoinList(items). A separator is added only once
        /// the builder holds text, so empty leading items contribute nothing.
        /// </summary>
        public static string JoinList(this string sep, IEnumerable<string> toadd)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string item in toadd)
            {
                if (builder.Length > 0)
                {
                    builder.Append(sep);
                }
                builder.Append(item);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Each backspace (char 8) removes the previously kept character, so "ab\bc" becomes "ac".
        /// A backspace with nothing before it is kept as a literal character.
        /// </summary>
        public static string ParseBackspaces(this string aString)
        {
            int i, len;
            char bs = (char)8;
            len = aString.Length;
            StringBuilder sb = new StringBuilder(len);
            for (i = 0; i < len; i++)
            {
                if (aString[i] == bs && sb.Length > 0)
                {
                    sb.Length -= 1; //torno indietro di 1 carattere eliminando l'ultimo aggiunto
                }
                else
                    sb.Append(aString[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Treats both null and empty as missing; whitespace-only strings are returned as is.
        /// </summary>
        public static string TestNull(this string aString, string defValue)
        {
            return
                String.IsNullOrEmpty(aString) ?
                    defValue :
                    aString;
        }
        #endregion

        #region Array Extensions
        /// <summary>
        /// The index must lie in [0, Length - 1]. Copies the part before the index, then shifts the
        /// tail left by one: [a, b, c, d] at 1 gives [a, c, d].
        /// </summary>
        public static T[] RemoveAt<T>(this T[] source, int index)
        {
            T[] dest = new T[source.Length - 1];
            if (index > 0)
                Array.Copy(source, 0, dest, 0, index);

            if (index < source.Length - 1)
                Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

            return dest;
        }

        /// <summary>
        /// The index may range from 0 to Length; Length appends at the end. The tail is shifted
        /// right by one after val is placed.
        /// </summary>
        public static T[] InsertAt<T>(this T[] source, T val, int index)
        {
            T[] dest = new T[source.Length + 1];
            if (index > 0)
                Array.Copy(source, 0, dest, 0, index);

            dest[index] = val;

            if (index < source.Length)
                Array.Copy(source, index, dest, index + 1, source.Length - index);

            return dest;
        } 
        #endregion

        #region File Info Extensions

        public static string NameWithoutExtension(this FileInfo source)
        {
            if (string.IsNullOrEmpty(source.Extension))
                return source.Name;
            // Extension includes the leading dot, and the last case-insensitive match is cut, so
            // "report.TXT" gives "report".
            var extIdx = source.Name.LastIndexOf(source.Extension, StringComparison.InvariantCultureIgnoreCase);
            return source.Name.Substring(0, extIdx);
        }

        public static string FullNameWithoutExtension(this FileInfo source)
        {
            if (string.IsNullOrEmpty(source.Extension))
                return source.FullName;
            var extIdx = source.FullName.LastIndexOf(source.Extension, StringComparison.InvariantCultureIgnoreCase);
            return source.FullName.Substring(0, extIdx);
        }

        #endregion

        #region Exceptions Extensions
        /// <summary>
        /// Follows InnerException recursively to the innermost exception; an exception with no
        /// inner one is returned itself.
        /// </summary>
        public static Exception GetOriginalException(this Exception ex)
        {
            return
                ex.InnerException == null ?
                ex :
                GetOriginalException(ex.InnerException);
        }
        #endregion

        #region Enum Extensions
        /// <summary>
        /// Both values must be the same enum type. A zero flag always returns true, since any value
        /// ANDed with 0 equals 0.
        /// </summary>
        public static bool HasFlag(this Enum variable, Enum value)
        {
            // check if from the same type.
            if (variable.GetType() != value.GetType())
            {
                throw new ArgumentException("The checked flag is not from the same type as the checked variable.");
            }

            ulong flagBits = Convert.ToUInt64(value);
            ulong variableBits = Convert.ToUInt64(variable);
            return (variableBits & flagBits) == flagBits;
        } 
        #endregion

        #region Nested Property Reflection Extensions

        /// <summary>
        ///  Estensione che dà la possibilità di prelevare il nome di un metodo o proprietà fortemente tipizzata
        /// </summary>
        /// <typeparam name="T">il tipo da cui ci aspettiamo una proprietà</typeparam>
        /// <param name="accessor">Proprietà da accedere</param>
        public static string nameof<T, TT>(this Expression<Func<T, TT>> accessor)
        {
            return nameof(accessor.Body);
        }

        public static string nameof<T>(this Expression<Func<T>> accessor)
        {
            return nameof(accessor.Body);
        }

        /// <summary>
        /// obj is never read; it only lets the compiler infer T.
        /// </summary>
        public static string nameof<T, TT>(this T obj, Expression<Func<T, TT>> propertyAccessor)
        {
            return nameof(propertyAccessor.Body);
        }

        /// <summary>
        /// Returns the name of the outermost member only, so x =&gt; x.A.B gives "B". Method calls,
        /// and value-type properties boxed into an object result (a Convert node), return null.
        /// </summary>
        static string nameof(Expression expression)
        {
            if (expression.NodeType == ExpressionType.MemberAccess)
            {
                return
                    expression is MemberExpression
                        ? ((MemberExpression)expression).Member.Name
                        : null;
            }

            return null;
        }

        #endregion

        #region Stream Extensions

        /// <summary>
        /// Reads from the current position until Read returns 0, in 16 KB chunks. The input stream
        /// is left open.
        /// </summary>
        public static byte[] ToByteArray(this Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Extension method to check if a binary reader is at the end
        /// of its stream.
        /// </summary>
        /// <param name="binaryReader">The binary reader to check.</param>
        /// <returns>
        /// Bool value indicating whether or not it has reached the end
        /// of its stream.
        /// </returns>
        public static bool Eos(this BinaryReader binaryReader)
        {
            // Only IOException is treated as end of stream; other exceptions from Position or
            // Length propagate.
            try
            {
                return binaryReader.BaseStream.Position >= binaryReader.BaseStream.Length;
            }
            catch (System.IO.IOException)
            {
                return true;
            }
        }

        #endregion
    }
}
