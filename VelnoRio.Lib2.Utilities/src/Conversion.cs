using System;
using System.Text;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Utilities
{
    /// <summary>
    /// Classe contenente metodi di utilità varia sulla conversione di variabili.
    /// </summary>
    public class Conversion
    {
        private static NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo.Clone() as NumberFormatInfo;
        private static ASCIIEncoding asciiEncoding = new ASCIIEncoding();

        /// <summary>
        /// Pone il separatore dei decimali pari a quello specificato.
        /// E' importante per una corretta interpretazione dei dati da file una volta passati
        /// i parametri a StringBuilder o StringWriter.
        /// </summary>
        /// <param name="sep">Separatore dei decimali</param>
        public static void SetNumberDecimalSeparator(string sep)
        {
            nfi.NumberDecimalSeparator = sep;
        }
        /// <summary>
        /// Ritorna il byte più basso di 16 bit.
        /// </summary>
        /// <param name="Word">Valore in word</param>
        /// <returns></returns>
        public static byte ToLowByte(ushort Word)
        {
            return (byte)(Word & 0x00FF);
        }
        /// <summary>
        /// Ritorna la word meno significativa presa da un double word
        /// </summary>
        /// <param name="DWord">Double word di partenza</param>
        /// <returns>Word meno significativa</returns>
        public static ushort ToLowWord(uint DWord)
        {
            return (ushort)(DWord & 0xFFFF);
        }
        /// <summary>
        /// Ritorna il byte più alto di 16 bit.
        /// </summary>
        /// <param name="Word">Valore in word</param>
        /// <returns></returns>
        public static byte ToHiByte(ushort Word)
        {
            return (byte)(Word >> 8);
        }
        /// <summary>
        /// Ritorna la word più significativa presa da un double word
        /// </summary>
        /// <param name="DWord">Double word di partenza</param>
        /// <returns>Word più significativa</returns>
        public static ushort ToHiWord(uint DWord)
        {
            return (ushort)(DWord >> 16);
        }
        /// <summary>
        /// Ottiene una word unendo il byte più alto e più basso.
        /// </summary>
        /// <param name="Hi">Byte più alto</param>
        /// <param name="Low">Byte più basso</param>
        /// <returns>La word ad essi relativa</returns>
        public static ushort ToUInt16(byte Hi, byte Low)
        {
            return (ushort)((Hi << 8) | Low);
        }
        /// <summary>
        /// Ottiene un double word unendo la word più alta e più bassa.
        /// </summary>
        /// <param name="Hi">Word più alta</param>
        /// <param name="Low">Word più bassa</param>
        /// <returns></returns>
        public static uint ToUInt32(ushort Hi, ushort Low)
        {
            return ((uint)Hi << 16) | Low;
        }

		/// <summary>
		/// Inverte il valore di una word
		/// </summary>
		/// <param name="Value">Valore word</param>
		/// <returns>La word con il valore invertito</returns>
		public static ushort SwapUInt16(ushort Value)
		{
			return ToUInt16(ToLowByte(Value), ToHiByte(Value));
		}
		/// <summary>
		/// Inverte il valore di una dworld
		/// </summary>
		/// <param name="Value">Valore dword</param>
		/// <returns>La dword con il valore invertito</returns>
		public static uint SwapUInt32(uint Value)
		{
			byte b0 = Conversion.ToLowByte(Conversion.ToLowWord(Value));
			byte b1 = Conversion.ToHiByte(Conversion.ToLowWord(Value));
			byte b2 = Conversion.ToLowByte(Conversion.ToHiWord(Value));
			byte b3 = Conversion.ToHiByte(Conversion.ToHiWord(Value));
			return Conversion.ToUInt32(Conversion.ToUInt16(b0, b1), Conversion.ToUInt16(b2, b3));
		}


		/// <summary>
		/// Inverte il valore di un float
		/// </summary>
		/// <param name="Value">Valore float</param>
		/// <returns>Il valore float invertito</returns>
		public static float SwapFloat(float Value)
		{
			byte[] arrBytes = BitConverter.GetBytes(Value);
			byte bTmp = arrBytes[0];
			arrBytes[0] = arrBytes[3];
			arrBytes[3] = bTmp;
			bTmp = arrBytes[1];
			arrBytes[1] = arrBytes[2];
			arrBytes[2] = bTmp;
			return BitConverter.ToSingle(arrBytes, 0);
		}

        /// <summary>
        /// Converte un numero in una stringa rappresentante la stringa binaria del numero
        /// </summary>
        /// <param name="Val">Numero da convertire</param>
        /// <returns>Stringa con valore binario</returns>
        public static string ToBinString(uint Val, byte NrBits)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = NrBits;
            for (int i = NrBits; i > 0; i--)
            {
                if ((Val & 1) == 1)
                    sb[i - 1] = '1';
                else
                    sb[i - 1] = '0';
                Val >>= 1;
            }
            return sb.ToString();
        }

        public static uint FromBinString(string binStr)
        {
            uint res = 0;
            uint mul = 1;
            for (int i = binStr.Length; i > 0; i--)
            {
                if (binStr[i - 1] == '1')
                    res += mul;
                mul <<= 1;
            }
            return res;
        }

        /// <summary>
        /// Ritorna il valore di Val convertito in codice Gray
        /// </summary>
        /// <param name="Val">Valore da convertire in Gray</param>
        /// <returns>Valore codificato Gray</returns>
        public static uint ToGray(uint Val)
        {
            return Val ^ (Val / 2);
        }

        /// <summary>
        /// Converte un array di byte in stringa a partire da un indice specificato.
        /// </summary>
        /// <param name="buf">Array di byte di partenza</param>
        /// <param name="StartIndex">Indice di partenza</param>
        /// <returns>La stringa convertita.</returns>
        public static string ToString(byte[] buf, int StartIndex)
        {
            if (buf != null)
            {
                return asciiEncoding.GetString(buf, StartIndex, buf.Length - StartIndex);
            }
            else
                return string.Empty;
        }
        /// <summary>
        /// Converte un array di byte in stringa.
        /// </summary>
        /// <param name="buf">Array di byte di partenza</param>
        /// <returns>La stringa convertita.</returns>
        public static string ToString(byte[] buf)
        {
            return ToString(buf, 0);
        }

        /// <summary>
        /// Ritorna true se è possibile convertire la stringa in un double perchè 
        /// in essa ci sono solo caratteri numerici accettabili.
        /// Altrimenti ritorna false.
        /// </summary>
        public static bool ToDouble(string strValue, out double retValue)
        {
            NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
            Regex r = new Regex(@"^[-+]?[0-9]+[" + nfi.CurrencyDecimalSeparator + "]?[0-9]*$");
            if (! r.IsMatch(strValue))
            {
                retValue = 0;
                return false;
            }
            retValue = Convert.ToDouble(strValue);
            return true;
        }

        /// <summary>
        /// Converte una stringa di lunghezza arbitraria in una stringa di byte.
        /// </summary>
        /// <param name="str">La stringa di partenza</param>
        /// <returns>L'array di byte convertito.</returns>
        public static byte[] ToByteArray(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                return asciiEncoding.GetBytes(str);
            }
            else
                return null;
        }
        /// <summary>
        /// Converte una stringa di tre caratteri, seguiti da ':' finali in un array di byte.
        /// </summary>
        /// <param name="str">Stringa di larghezza 3</param>
        /// <returns></returns>
        public static byte[] ToByteArray2(string str)
        {
            if (str == null || str == string.Empty)
            {
                throw new ArgumentNullException();
            }
            if (str.Length < 3)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            int len = (str.Length + 1) / 4;
            byte[] ba = new byte[len];
            for (int i = 0; i < len; i++)
                ba[i] = Convert.ToByte(str.Substring(i * 4, 3));
            return ba;
        }
        /// <summary>
        /// Converte un array di byte in una stringa formattata nel modo seguente
        /// "nnn:nnn:nnn"
        /// </summary>
        /// <param name="ba">L'array di byte</param>
        /// <returns>La stringa risultate.</returns>
        public static string ToString2(byte[] ba)
        {
            if (ba == null || ba.Length == 0)
            {
                throw new ArgumentNullException();
            }
            StringBuilder sb = new StringBuilder(3 * ba.Length);
            bool bFirst = true;
            foreach (byte b in ba)
            {
                if (bFirst)
                    bFirst = false;
                else
                    sb.Append(':');
                sb.Append(b.ToString("000"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converte un numero da un qualsiasi base a numero decimale.
        /// </summary>
        /// <param name="OtherSourceBaseNumber">Numero espresso in altra base
        /// <param name="SourceBase">Base originale</param>
        /// <returns>Numero in base 10</returns>
        /// Ulteriori info al link: http://stackoverflow.com/questions/923771/quickest-way-to-convert-a-base-10-number-to-any-base-in-net
        public static int AnyBase2DecBase(string OtherSourceBaseNumber, int SourceBase)
        {
            int value, res = 0;
            if (SourceBase < 2 || SourceBase > 36)
                throw new ArgumentOutOfRangeException("SourceBase", SourceBase, "Base must be in range 2-36");
            string chars = @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(0, SourceBase);
            char c;
            string str = OtherSourceBaseNumber.ToUpper();
            for (int i = 0; i < str.Length; i++)
            {
                c = str[i];
                value = chars.IndexOf(c);
                if (value < 0)
                    throw new ArgumentException("Invalid character");
                res = res * SourceBase + value;
            }
            return res;
        }

        /// <summary>
        /// Converte un numero da base decimale a una qualsiasi base.
        /// </summary>
        /// <param name="DecNumber">Numero da convertire</param>
        /// <param name="DestBase">Base di destinazione</param>
        /// <returns> Stringa rappresentante il numero espresso nella base specificata </returns>
        /// Ulteriori info al link: http://stackoverflow.com/questions/923771/quickest-way-to-convert-a-base-10-number-to-any-base-in-net
        public static string DecBase2AnyBase(int DecNumber, short DestBase)
        {
            int rem;
            string sign = DecNumber < 0 ? "-" : string.Empty;
            StringBuilder builder = new StringBuilder();
            if (DestBase < 2 || DestBase > 36)
                throw new ArgumentOutOfRangeException("DestBase", DestBase, "Base must be in range 2-36");
            do
            {
                rem = Math.Abs(DecNumber % DestBase);
                DecNumber /= DestBase;
                builder.Insert(0, @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring(rem, 1));
            } while (DecNumber != 0);
            return sign + builder.ToString();
        }

        /// <summary>
        /// Converte una generica stringa contenente un valore numerico (intero o float) preceduta da 
        /// un determinato prefisso in stringa strettamente numerica.
        /// </summary>
        /// <param name="EntireString">Stringa completa</param>
        /// <param name="Prefix">Prefisso di ricerca</param>
        /// <param name="IgnoreCase">Ignora maiuscole/minuscole</param>
        /// <returns>Stringa contenente il valore numerico con virgola o vuota se non trova alcun valore.</returns>
        public static string GetPrefixedNumericField(string EntireString, string Prefix, bool IgnoreCase)
        {
            Regex r;
            Match m = null;
            // Formato es. Spacing(100)
            r = new Regex(@"(" + Prefix + @")(?<Value>\-?[0-9]+((\.|,)?[0-9])*)",
                IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            m = r.Match(EntireString);
            if (m.Success)
            {
                return m.Groups["Value"].Value;
            }
            else
                return string.Empty;
        }

        public static string GetPrefixedStringField(string EntireString, string Prefix, bool IgnoreCase)
        {
            Regex r;
            Match m = null;
            r = new Regex(@"(" + Prefix + @")('|"")(?<Value>[\w\W][^'""]*)('|"")",
                IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            m = r.Match(EntireString);
            if (m.Success)
            {
                return m.Groups["Value"].Value;
            }
            else
                return string.Empty;
        }

        public static bool GetPrefixedBooleanField(string EntireString, string Prefix, bool IgnoreCase, out bool ValueFound)
        {
            Regex r;
            Match m = null;
            r = new Regex(@"(" + Prefix + @")(?<Value>0|1|no|yes|false|true)",
                IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            m = r.Match(EntireString);
            if (m.Success)
            {
                ValueFound = true;
                switch (m.Groups["Value"].Value.ToLower())
                {
                    case "0":
                    case "no":
                    case "false":
                        return false;
                    case "1":
                    case "yes":
                    case "true":
                        return true;
                }
            }
            ValueFound = false;
            return false;
        }

        public static int CountOnBits(int value)
        {
            int count = 0;
            while (value != 0)
            {
                if ((value & 1) != 0)
                    count++;
                value >>>= 1;
            }
            return count;
        }
        /// <summary>
        /// Ritorna un doubele convertito in double in stringa
        /// già formattata con separatore dei decimali corretto, e con un numero di decimali
        /// indicato dal parametro.
        /// Es. ToString(1.0 / 3, 3) --> 0.333
        ///     ToString(1.0 / 10, 3) --> 0.100
        /// </summary>
        /// <param name="value">Valore da convertire</param>
        /// <param name="precision">Precisione (numeri dopo virgola)</param>
        /// <returns></returns>
        public static string ToString(double value, int precision)
        {
            nfi.NumberDecimalDigits = precision;
            return value.ToString("N", nfi);
        }
        /// <summary>
        /// Converte una stringa in float nel formato corrente.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static float ToFloat(string val)
        {
            return Convert.ToSingle(val, nfi);
        }
        /// <summary>
        /// Converte una stringa in double nel formato corretto.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double ToDouble(string val)
        {
            return Convert.ToDouble(val, nfi);
        }
        /// <summary>
        /// Converte un valore in radianti in uno in gradi.
        /// </summary>
        /// <param name="radValue">Valore in radianti</param>
        /// <returns>Valore in gradi</returns>
        public static double ToDeg(double radValue)
        {
            return radValue * 180 / Math.PI;
        }
        /// <summary>
        /// Converte un valore in gradi in uno in radianti.
        /// </summary>
        /// <param name="degValue">Valore in deg</param>
        /// <returns>Valore in radianti</returns>
        public static double ToRad(double degValue)
        {
            return degValue * Math.PI / 180;
        }
        /// <summary>
        /// Converte un valore da una scala all'altra
        /// es.: converte un valore compreso tra 0 e 255 in uno compreso tra 0 e 100
        /// </summary>
        /// <param name="InScaleStart">Valore iniziale ingresso</param>
        /// <param name="InScaleEnd">Valore finale ingresso</param>
        /// <param name="OutScaleStart">Valore iniziale uscita</param>
        /// <param name="OutScaleEnd">Valore finale uscita</param>
        /// <param name="InScaleValue">Valore ingresso</param>
        /// <returns>Valore in scala di uscita</returns>
        public static double ConvertScale(double InScaleStart, double InScaleEnd, double OutScaleStart,
            double OutScaleEnd, double InScaleValue)
        {
            return OutScaleStart + (OutScaleEnd - OutScaleStart) / (InScaleEnd - InScaleStart) *
                   (InScaleValue - InScaleStart);
        }
    }
}
