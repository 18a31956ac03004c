/*
 * Describes the rows of a property editor. Each row pairs a caption, icon index, help text and
 * error text with one typed value holder (numeric, text, list, disabled, time span or date/time).
 * The BaseType chosen at construction decides which holder the row keeps and how it reads, writes
 * and formats its value. List values are string keys that are looked up to get their display text.
 * Text holders carry regular expressions and limits for checking typed input.
 */
using System;
using System.Collections;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Summary description for PropertyEditorItem.
	/// </summary>
	public class PropertyEditorItem
	{
		/// <summary>
		/// Decides which typed holder a PropertyEditorItem stores and which branch each of its
		/// switch statements takes.
		/// </summary>
		public enum BaseType
		{
			Numeric,
			Text,
			List,
			Disabled,
			TimeSpanInput,
            DateTime
            
        }
					
		/// <summary>
		/// Same as the full constructor, with the item starting enabled.
		/// </summary>
		public PropertyEditorItem(object val, string text, BaseType vt, int iconIndex, string helpText, string errText) : this(val, text, vt, iconIndex, helpText, errText, false)
		{
			
		}

        private string msg = String.Empty;
        private string err = String.Empty;
		/// <summary>
		/// The val argument must be the holder class that matches vt. A mismatch throws
		/// InvalidCastException, and only that one holder field is set.
		/// </summary>
		public PropertyEditorItem(object val, string text, BaseType vt, int iconIndex, string helpText, string errText, bool isDisable)
		{
			isDisabled = isDisable;
			this.text = text;
			this.vt = vt;
			icIndx = iconIndex;
			// An empty help or error text leaves the String.Empty default in place.
			if(helpText!=String.Empty) msg = helpText;
			if(errText!=String.Empty) err = errText;
			switch(vt)
			{
				case BaseType.Numeric:
					numItem = (PropertyEditorNumericItem) val;
					break;
				case BaseType.Text:
					txtItem = (PropertyEditorTextItem) val;
					break;
				case BaseType.List:
					listItem = (PropertyEditorListItem) val;
					break;
				case BaseType.Disabled:
					disItem = (PropertyEditorDisabledItem) val;
					break;
				case BaseType.TimeSpanInput:
					tsItem = (PropertyEditoTimeSpanItem) val;
					break;
                case BaseType.DateTime:
                    dtItem = (PropertyEditorDateTimeItem)val;
                    break;
			}
		}


		/// <summary>
		/// Writes a new raw value into the current holder, unboxed to that holder's type, for
		/// example decimal for Numeric and the string key for List. A Disabled item matches no case
		/// and is left unchanged.
		/// </summary>
		public void ChangeValue(object val)
		{
			switch(vt)
			{
				case BaseType.Numeric:
					numItem.Val = (decimal) val;
					break;
				case BaseType.Text:
					txtItem.Val = (string) val;
					break;
				case BaseType.List:
					listItem.Val = (string) val;
					break;
				case BaseType.TimeSpanInput:
					tsItem.Val = (TimeSpan) val;
					break;
                case BaseType.DateTime:
                    dtItem.Val = (DateTime)val;
                    break;
            }
		}

		private PropertyEditorNumericItem numItem;
		private PropertyEditorTextItem txtItem;
		private PropertyEditorListItem listItem;
		private PropertyEditorDisabledItem disItem;

		private PropertyEditoTimeSpanItem tsItem;
        private PropertyEditorDateTimeItem dtItem;

		private int icIndx;
		private string text;
		private BaseType vt;

		private bool isDisabled;
		public bool IsDisabled
		{
			get{ return isDisabled;}
			set{isDisabled=value;}
		}


		public int IconIndex
		{
			get{return icIndx;}
		}

		public string ErrText
		{
			get{ return err;}
		}

		public string HelpText
		{
			get{ return msg;}
		}

		public string Text
		{
			get{return text;}
		}

		/// <summary>
		/// Returns the holder object itself, not its raw value. GetItemValue returns the raw value
		/// and ValueText the display string.
		/// </summary>
		public object Value
		{
			get
			{
				switch(vt)
				{
					case BaseType.Numeric:
						return numItem;
					case BaseType.Text:
						return txtItem;
					case BaseType.List:
						return listItem;
					case BaseType.Disabled:
						return disItem;
					case BaseType.TimeSpanInput:
						return tsItem;
                    case BaseType.DateTime:
                        return dtItem;
				}
				return null;
			}
		}
		/// <summary>
		/// Display string for the row. For a List it is the looked-up display text, not the stored
		/// key.
		/// </summary>
		public string ValueText
		{
			get
			{
				switch(vt)
				{
					case BaseType.Numeric:
						return (numItem.Val).ToString();
					case BaseType.Text:
						return txtItem.Val;
					case BaseType.List:
						return listItem.Text;
					case BaseType.Disabled:
						return disItem.Val;
					case BaseType.TimeSpanInput:
						TimeSpan ts = tsItem.Val;
						// Hours come from TotalHours, so they are not capped at 24. For example, 1
						// day 2 h 5 m shows as "26:05", and with seconds visible 1 h 2 m 3 s shows
						// as "01:02:03".
						if(tsItem.SecondsVisible)
							return string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
						else
							return string.Format("{0:00}:{1:00}", (int)ts.TotalHours, ts.Minutes);
                    case BaseType.DateTime:
                        DateTime val = dtItem.Val;
                        // The holder's format string is passed to DateTime.ToString.
                        return val.ToString(dtItem.Format);
                    default:
						return String.Empty;
				}
			}
		}
		/// <summary>
		/// Raw value of the holder, boxed: decimal, string, TimeSpan or DateTime, depending on the
		/// type.
		/// </summary>
		public object GetItemValue
		{
			get
			{
				switch(vt)
				{
					case BaseType.Numeric:
						return numItem.Val;
					case BaseType.Text:
						return txtItem.Val;
					case BaseType.List:
						return listItem.Val;
					case BaseType.Disabled:
						return disItem.Val;
					case BaseType.TimeSpanInput:
						return tsItem.Val;
					case BaseType.DateTime:
						return dtItem.Val;
					default:
						return null;
				}
			}
		}
		public BaseType Type
		{
			get
			{
				return vt;
			}
		}
	}

	/// <summary>
	/// Time span value with min/max bounds and an input pattern that matches whether seconds are
	/// shown.
	/// </summary>
	public class PropertyEditoTimeSpanItem
	{
		public PropertyEditoTimeSpanItem(TimeSpan val, TimeSpan minValue, TimeSpan maxValue, bool secVisible)
		{
			this.val = val;
			this.minValue = minValue;
			this.maxValue = maxValue;
			secondsVisible = secVisible;
			// The pattern takes one or two digits per part, with the first digit limited to 0–2
			// for hours and 0–5 for minutes and seconds. So "9:05" and "23:59:59" match, and
			// "9:65" does not.
			if(secondsVisible)
				rgx = new System.Text.RegularExpressions.Regex("^([0-2])?[0-9]:([0-5])?[0-9]:([0-5])?[0-9]$");
			else
				rgx = new System.Text.RegularExpressions.Regex("^([0-2])?[0-9]:([0-5])?[0-9]$");
		}

		private TimeSpan val;
		public TimeSpan Val
		{
			get{return val;}
			set{val=value;}
		}
		
		private bool secondsVisible;
		public bool SecondsVisible
		{
			get{return secondsVisible;}
		}

		private TimeSpan minValue;
		public TimeSpan MinValue
		{
			get{return minValue;}
		}

		private TimeSpan maxValue;
		public TimeSpan MaxValue
		{
			get{return maxValue;}
		}

		private System.Text.RegularExpressions.Regex rgx;
		public System.Text.RegularExpressions.Regex RegExp
		{
			get{return rgx;}
		}
	}

	/// <summary>
	/// Date/time value paired with the format string that ValueText uses to display it.
	/// </summary>
	public class PropertyEditorDateTimeItem
	{
		public PropertyEditorDateTimeItem(DateTime val, string format)
		{
			this.val = val;
			this.format = format;
		}
		private DateTime val;
		public DateTime Val
		{
			get{return val;}
			set{val=value;}
		}
		private string format;
		public string Format
		{
			get{return format;}
		}
	}

	/// <summary>
	/// Value chosen from a list of PropertyEditorSingleListItem entries. Val holds the chosen
	/// entry's Value key and Text holds its display text.
	/// </summary>
	public class PropertyEditorListItem
	{
		public PropertyEditorListItem(string initVal, System.Collections.ArrayList items)
		{
			// The items are stored before Val is assigned, because the Val setter searches the
			// items to fill Text.
			this.items = items;
			this.Val = initVal;
			isBool = false;
		}

		/// <summary>
		/// Two-entry list for a boolean. The keys come from Convert.ToString, so true is stored as
		/// "True" with caption strue, and false as "False" with caption sfalse.
		/// </summary>
		public PropertyEditorListItem(bool val, string strue, string sfalse)
		{
			items = new ArrayList();
			items.Add(new PropertyEditorSingleListItem(strue, System.Convert.ToString(true)));
			items.Add(new PropertyEditorSingleListItem(sfalse, System.Convert.ToString(false)));
			this.Val = System.Convert.ToString(val);
			isBool = true;
		}

		/// <summary>
		/// Position of the first entry whose Value equals Val (string equality), or -1 if no entry
		/// matches.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				for(int j=0; j< items.Count; j++)
				{
					PropertyEditorSingleListItem ss = (PropertyEditorSingleListItem) this.Items[j];
					if(ss.Value==this.Val) return j;
				}
				return -1;
			}
		}
		public ArrayList Items
		{
			get{ return items;}
			set{items = value;}
		}
		public string Text
		{
			get{return text;}
			set{text=value;}
		}

		/// <summary>
		/// Setting the key resets Text to empty, then copies the display text of the first entry
		/// whose Value compares equal. A key with no match leaves Text empty.
		/// </summary>
		public string Val
		{
			get{ return val;}
			set
			{ 
				val = value;
				text = string.Empty;
				foreach(PropertyEditorSingleListItem single in Items)
				{
					if(val.CompareTo(single.Value)==0)
					{
						text = single.Text;
						break;
					}
				}
			}
		}

		private bool isBool;

		public bool IsBool
		{
			get{ return isBool;}
		}

		private ArrayList items;
		private string val;
		private string text;
	}

	/// <summary>
	/// Display text plus string key for one list entry. Ordering compares display text, so sorting
	/// a list of these orders them by what the user sees.
	/// </summary>
	public class PropertyEditorSingleListItem : IComparable
	{
		public PropertyEditorSingleListItem(string text, string val)
		{
			this.text = text;
			this.val = val;
		}

		public string Text
		{
			get{ return text;}
		}

		public string Value
		{
			get{ return val;}
			set{ val = value;}
		}
	
		private string text;
		private string val;

		#region IComparable Members
		public int CompareTo(object obj)
		{
			// The argument must be a PropertyEditorSingleListItem; any other type throws
			// InvalidCastException.
			return this.Text.CompareTo(((PropertyEditorSingleListItem) obj).Text);
		}

		#endregion
	}
	/// <summary>
	/// Read-only display value for a row. ChangeValue does not update it.
	/// </summary>
	public class PropertyEditorDisabledItem
	{
		public PropertyEditorDisabledItem(string val)
		{
			this.val = val;
		}
		private string val;

		public string Val
		{
			get{return val;}
			set{val=value;}
		}


	}

	/// <summary>
	/// Text value with an input pattern and limits. Separate constructors build free-text, float
	/// and decimal variants.
	/// </summary>
	public class PropertyEditorTextItem
	{
		public PropertyEditorTextItem(string val) : this(val, String.Empty, Int16.MaxValue, false)
		{
		}

		public PropertyEditorTextItem(string val, int maxLength):this(val, string.Empty, maxLength, false)
		{
			
		}

		public PropertyEditorTextItem(string val, string rgx) : this(val, rgx, Int16.MaxValue, false)
		{
		}

		public PropertyEditorTextItem(string val, string rgx, int maxLength) : this(val, rgx, maxLength, false)
		{
		}

		/// <summary>
		/// Free-text form. IsNumeric and IsDecimal stay false, and both numeric ranges stay 0.
		/// </summary>
		public PropertyEditorTextItem(string val, string rgx, int maxLength, bool isNull)
		{
			this.maxLength = maxLength;
			this.val = val;
			this.isNull = isNull;
			// An empty pattern becomes ".", which matches any string holding at least one
			// character other than a newline.
			if(rgx!=string.Empty)
				this.rgx = new System.Text.RegularExpressions.Regex(rgx);
			else
				this.rgx = new System.Text.RegularExpressions.Regex(".");
			rnum = new System.Text.RegularExpressions.Regex(".");
		}

		public PropertyEditorTextItem(float val) : this(val, float.MinValue, float.MaxValue)
		{}

		/// <summary>
		/// Float form. MaxLength keeps its Int16.MaxValue default, and the decimal range stays 0.
		/// </summary>
		public PropertyEditorTextItem(float val, float minVal, float maxVal)
		{
			isNumeric = true;
			this.minVal = minVal;
			this.maxVal = maxVal;
			isNull =false;
			this.val = val.ToString();
			System.Globalization.NumberFormatInfo numInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
			// The current culture's decimal separator is placed inside a character class. With "."
			// the pattern accepts "12", "-3.5" and "1.2e-4".
			string exp = "^[-+]?[0-9]+" +"[" + numInfo.NumberDecimalSeparator + "]" + "?[0-9]*" 
				+ "[eE]?[-+]?[0-9]*$";
			rgx = new System.Text.RegularExpressions.Regex(exp);
			// This pattern has no anchors. It matches any run of sign, digit, exponent or
			// separator characters, so it can test single typed characters.
			string expNum = "[-+0-9eE" + numInfo.NumberDecimalSeparator +"]+";
			rnum = new System.Text.RegularExpressions.Regex(expNum);
		}

		public PropertyEditorTextItem(decimal val) : this(val, Decimal.MinValue, Decimal.MaxValue)
		{
		}

		/// <summary>
		/// Decimal form. It sets IsDecimal, uses MinValD and MaxValD, and leaves the float range at
		/// 0.
		/// </summary>
		public PropertyEditorTextItem(decimal val, decimal minVal, decimal maxVal)
		{
			isNumeric = true;
			isDecimal = true;
			minValD = minVal;
			maxValD = maxVal;
			isNull =false;
			this.val = val.ToString();
			System.Globalization.NumberFormatInfo numInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
			string exp = "^[-+]?[0-9]+" +"[" + numInfo.NumberDecimalSeparator + "]" + "?[0-9]*" 
				+ "[eE]?[-+]?[0-9]*$";
			rgx = new System.Text.RegularExpressions.Regex(exp);
			string expNum = "[-+0-9eE" + numInfo.NumberDecimalSeparator +"]+";
			rnum = new System.Text.RegularExpressions.Regex(expNum);
		}

		private string val;
		public string Val
		{
			get { return val;}
			set { val = value;}
		}
		
		private int maxLength = Int16.MaxValue;
		public int MaxLength
		{
			get{ return maxLength;}
			set
			{
				// Only negative values are rejected; there is no upper bound.
				if(value<0) 
					throw new ArgumentException("MaxLength must be greater than 32767", "maxLength");
				maxLength=value;
			}
		}

		private System.Text.RegularExpressions.Regex rgx;
		public System.Text.RegularExpressions.Regex RegExp
		{
			get{return rgx;}
		}

		private bool isNumeric;

		public bool IsNumeric
		{
			get{return isNumeric;}
		}

		private bool isDecimal;

		public bool IsDecimal
		{
			get{ return isDecimal;}
		}

		private bool isNull;
		public bool IsNull
		{
			get{return isNull;}
		}


		private System.Text.RegularExpressions.Regex rnum;
		public System.Text.RegularExpressions.Regex RegExpNum
		{
			get{return rnum;}
		}

		private float minVal;
		public float MinVal
		{
			get {return minVal;}
		}

		private float maxVal;
		public float MaxVal
		{
			get{return maxVal;}
		}

		private decimal minValD;
		public decimal MinValD
		{
			get {return minValD;}
		}

		private decimal maxValD;
		public decimal MaxValD
		{
			get{return maxValD;}
		}
	}
	
	/// <summary>
	/// Decimal value with range, step and display precision. Assigning Val does not check it
	/// against Minimum or Maximum.
	/// </summary>
	public class PropertyEditorNumericItem
	{
		/// <summary>
		/// Defaults: range 0–100, no decimal places, increment 1.
		/// </summary>
		public PropertyEditorNumericItem(decimal val) : this(val, 0, 100, 0, 1)
		{
		}
		public PropertyEditorNumericItem(decimal val, decimal min, decimal max) : this(val,min,max,0,1)
		{}

		public PropertyEditorNumericItem(decimal val, decimal min, decimal max, int decPlaces) : this(val, min,max,decPlaces, 1)
		{
			
		}

		public PropertyEditorNumericItem(decimal val, decimal min, decimal max, int decPlaces, decimal incr)
		{
			this.val = val;
			minimum = min;
			maximum = max;
			increment = incr;
			decimalPlaces = decPlaces;
		}

		private decimal val;
		public decimal Val
		{
			get { return val;}
			set { val = value;}
		}

		private decimal increment=1;
		public decimal Increment
		{
			get { return increment;}
			set { increment = value;}
		}

		private int decimalPlaces = 0;
		public int DecimalPlaces
		{
			get { return decimalPlaces; }
			set 
			{
				// Zero is allowed; only negative counts throw.
				if(value<0)
					throw new ArgumentException("Decimal Places must be greater than 0", "DecimalPlaces");
				decimalPlaces = value;
			}
		}

		private decimal minimum = 0;
		public decimal Minimum
		{
			get { return minimum; }
			set 
			{
				minimum = value;
			}
		}

		private decimal maximum=100;
		public decimal Maximum
		{
			get { return maximum; }
			set 
			{
				maximum = value;
			}
		}
	}

	/// <summary>
	/// Event data that carries a PropertyEditorItem together with its index.
	/// </summary>
	public class PropertyEditorItemEventArgs : System.EventArgs
	{
		public PropertyEditorItemEventArgs(PropertyEditorItem pe, int indx)
		{
			this.pe = pe;
			this.indx = indx;
		}

		private int indx;

		public int Index
		{
			get{return indx;}
			set{indx=value;}
		}
		private  PropertyEditorItem  pe;


		public PropertyEditorItem Item
		{
			get{ return pe; }
			set{pe=value;}
		}
	}
}
