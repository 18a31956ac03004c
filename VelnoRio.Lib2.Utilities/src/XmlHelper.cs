/*
 * Reads typed values from the content of XML elements through an XmlReader. Each Get*Element
 * method expects the reader on an element's start tag, calls Read once to reach the content node,
 * converts its text and returns the value. It leaves the reader on that node, so the caller must
 * move past the end tag. A missing node, a node that is not text, or text that fails conversion
 * becomes an XmlHelperException, with line and position added when the reader is an XmlTextReader.
 * GetStringElement alone returns null for an empty element and accepts an end tag as content.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Utilities {
    /// <summary>
    /// Manage Iterating in Xml for reading
    /// </summary>
    public class XmlHelper {
        #region XmlHelperException
        /// <summary>
        /// Nested, so callers catch it as XmlHelper.XmlHelperException. It covers bad content only:
        /// an exception thrown by Read itself, such as one for malformed XML, is outside every try
        /// and passes through unchanged.
        /// </summary>
        public class XmlHelperException : Exception {
            public XmlHelperException() { }
            public XmlHelperException(string message) : base(message) { }
            public XmlHelperException(string message, Exception inner) : base(message, inner) { }
        }
        #endregion
        
        #region xmlRead
        /// <summary>
        /// The initial value is never returned on failure, because notconv stays true and the
        /// method throws; it only satisfies definite assignment, as in the other readers.
        /// </summary>
        public static int GetIntElement(XmlReader xr) {
            int retInt = 0;
            bool notconv = true;
            // One Read moves from the start tag to its first child: for <n>42</n> that is the text
            // "42". A child element, comment or CDATA section in that place is not Text and fails.
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // XmlConvert parses without regard to culture, so text with group
                        // separators such as "1,000" fails.
                        retInt = XmlConvert.ToInt32(xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            // The position is added only for XmlTextReader, since the base XmlReader has no
            // LineNumber or LinePosition.
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read int element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read int element";
                }

                // The reader has already moved by this point, so after a failure it is no longer
                // on the start tag. Another reader method tried next would see a different node.
                throw new XmlHelperException(rs);
            }
            return retInt;
        }

        /// <summary>
        /// Same single-Read pattern as GetIntElement, with unsigned parsing over 0 to 4294967295; a
        /// leading minus sign, as in "-1", is rejected rather than wrapped.
        /// </summary>
        public static uint GetUIntElement(XmlReader xr) {
            uint retInt = UInt32.MinValue;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        retInt = XmlConvert.ToUInt32(xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read int element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read uint element";
                }
                throw new XmlHelperException(rs);
            }
            return retInt;
        }

        public static double GetDoubleElement(XmlReader xr) {
            double retDouble = 0d;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        retDouble = XmlConvert.ToDouble(xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read double element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read double element";
                }
                throw new XmlHelperException(rs);
            }
            return retDouble;
        }

        public static byte GetByteElement(XmlReader xr) {
            byte retByte = byte.MinValue;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // Accepts 0 to 255; "256" overflows and is reported like any other bad
                        // text.
                        retByte = XmlConvert.ToByte(xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read byte element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read byte element";
                }
                throw new XmlHelperException(rs);
            }
            return retByte;
        }
		
        public static bool GetBoolElement(XmlReader xr) {
            bool retBool = false;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // bool.Parse accepts only "true" or "false" in any letter case, so the XML
                        // Schema forms "1" and "0" fail here.
                        retBool = bool.Parse(xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }

            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read boolean element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read boolean element";
                }
                throw new XmlHelperException(rs);
            }
            return retBool;
        }

        public static string GetStringElement(XmlReader xr) {
            // An empty element <s/> gives null without moving the reader. <s></s> reads straight
            // to its end tag and returns that node's empty Value, so callers can tell the two
            // forms apart.
            if(xr.IsEmptyElement) {
                return null;
            }

            if (xr.Read()) {
                // Accepting EndElement covers the empty-content form; any other node, e.g. a CDATA
                // section or a child element, throws after the reader has moved.
                if (xr.NodeType == XmlNodeType.Text || xr.NodeType == XmlNodeType.EndElement) {
                    return xr.Value;
                }
            }
            
            string rs=null;
            if (xr is XmlTextReader) {
                XmlTextReader xrt = (XmlTextReader)xr;
                rs = "Cannot read string element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
            }
            else {
                rs = "Cannot read string element";
            }
            throw new XmlHelperException(rs);
        }
		
        public static System.Drawing.Color GetColorElement(XmlReader xr) {
            System.Drawing.Color retColor = System.Drawing.Color.White;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // The text is first tried as a KnownColor name, matched case-sensitively,
                        // e.g. "Red". When that throws, it is read as hexadecimal ARGB.
                        System.Drawing.KnownColor c = (KnownColor)Enum.Parse(typeof(KnownColor), xr.Value);
                        retColor = Color.FromKnownColor(c);
                        notconv = false;
                    }
                    catch {
                        try {
                            // Eight hex digits map to A, R, G and B in order: "FF0000FF" parses to
                            // a negative int and gives opaque blue. "0000FF" leaves alpha at 0 and
                            // so gives a fully transparent color.
                            retColor = Color.FromArgb(Int32.Parse(xr.Value, System.Globalization.NumberStyles.HexNumber));
                            notconv = false;
                        }
                        catch {
                        }
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read color element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read color element";
                }
                throw new XmlHelperException(rs);
            }
            return retColor;
        }
		
        public static FontStyle GetFontStyleElement(XmlReader xr) {
            FontStyle retStyle = FontStyle.Regular;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // ignoreCase false makes names case-sensitive. Because FontStyle is a
                        // flags enum, a comma list such as "Bold, Italic" combines styles.
                        retStyle = (FontStyle)Enum.Parse(typeof(FontStyle), xr.Value, false);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read font style element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read font style element";
                }
                throw new XmlHelperException(rs);
            }
            return retStyle;
        }
        // BorderStyle
        public static BorderStyle GetBorderStyleElement(XmlReader xr) {
            BorderStyle retBorderStyle = BorderStyle.None;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // Names must match a BorderStyle member exactly, including case, e.g.
                        // "FixedSingle".
                        retBorderStyle = (BorderStyle)Enum.Parse(typeof(BorderStyle), xr.Value, false);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read border style element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read border style element";
                }
                throw new XmlHelperException(rs);
            }
            return retBorderStyle;
        }
        // Border3DStyle
        public static Border3DStyle GetBorder3DStyleElement(XmlReader xr) {
            Border3DStyle retBorder3DStyl = Border3DStyle.Adjust;
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // This Enum.Parse overload is case-sensitive too, e.g. "Sunken" parses but
                        // "sunken" fails.
                        retBorder3DStyl = (Border3DStyle)Enum.Parse(typeof(Border3DStyle), xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read border style element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read border style element";
                }
                throw new XmlHelperException(rs);
            }
            return retBorder3DStyl;
        }
        // Punto
        public static System.Drawing.Point GetPointElement(XmlReader xr) {
            // If GetPrefixedNumericField returns an empty string for a part, that coordinate stays
            // 0, so text holding only an X part yields (X, 0).
            System.Drawing.Point retP = new Point(0, 0);
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        string v = Conversion.GetPrefixedNumericField(xr.Value, "X=", true);
                        if (v != string.Empty) {
                            // Convert.ToInt32 throws for text that is not a number or is beyond
                            // int range; the catch turns that into a Point error.
                            retP.X = Convert.ToInt32(v);
                        }
                        v = Conversion.GetPrefixedNumericField(xr.Value, "Y=", true);
                        if (v != string.Empty) {
                            retP.Y = Convert.ToInt32(v);
                        }
                        // Set only after both parts are handled, so a failure on Y discards an X
                        // that was already read.
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read Point element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read Point element";
                }
                throw new XmlHelperException(rs);
            }
            return retP;
        }
        public static System.Drawing.Size GetSizeElement(XmlReader xr) {
            System.Drawing.Size retS = new Size(0, 0);
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // Width and Height are read the way X and Y are read above. A missing part
                        // leaves that dimension at 0, and a negative number is kept as it is.
                        string v = Conversion.GetPrefixedNumericField(xr.Value, "Width=", true);
                        if (v != string.Empty) {
                            retS.Width = Convert.ToInt32(v);
                        }
                        v = Conversion.GetPrefixedNumericField(xr.Value, "Height=", true);
                        if (v != string.Empty) {
                            retS.Height = Convert.ToInt32(v);
                        }
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read Size element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read Size element";
                }
                throw new XmlHelperException(rs);
            }
            return retS;
        }

        public static System.TimeSpan GetTimeSpanElement(XmlReader xr) {
            System.TimeSpan retTS = new TimeSpan(0);
            bool notconv = true;
            if (xr.Read()) {
                if (xr.NodeType == XmlNodeType.Text) {
                    try {
                        // TimeSpan.Parse takes the [-][d.]hh:mm[:ss[.ff]] form, so "1.02:03:04" is
                        // one day, 2 h, 3 min and 4 s, and a bare "5" is read as five days.
                        retTS = System.TimeSpan.Parse(xr.Value);
                        notconv = false;
                    }
                    catch {
                    }
                }
            }
            if (notconv) {
                string rs = null;
                if (xr is XmlTextReader) {
                    XmlTextReader xrt = (XmlTextReader)xr;
                    rs = "Cannot read TimeSpan element at line " + xrt.LineNumber.ToString() + " position " + xrt.LinePosition.ToString();
                }
                else {
                    rs = "Cannot read TimeSpan element";
                }
                throw new XmlHelperException(rs);
            }
            return retTS;
        }
        #endregion
    }
}
