/*
 * Maps the members of an enum to display text read from a resource named after the enum's
 * namespace plus ".Enum", in the enum's own assembly, using keys of the form TypeName_MemberName.
 * The constructor checks the type and builds the ResourceManager once, and every lookup reuses it.
 * Items builds EnumItem text/value pairs over an inclusive value range. It skips members marked
 * EnumHelperShowText(false) and falls back to the member name when no text exists. GetItem and
 * GetStringFromFlagEnum are built on that list.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Resources;

namespace VelnoRio.Lib2.Utilities
{
    #region EnumHelperShowTextAttribute
    /// <summary>
    /// Default value=true, This attribute is used to filter showing text for a value identified by text\ByTextID
    /// of the enumeration into resources.
    /// EnumObject_EnumValue.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumHelperShowTextAttribute : Attribute {
        bool showText = true;
        public EnumHelperShowTextAttribute(bool showText) {
            this.showText = showText;
        }
        public bool ShowText {
            get {
                return showText;
            }
        }
    }
    #endregion

    public class EnumHelper {
        private Type ty;
        private ResourceManager rm;
        public EnumHelper(Type tyEnum) {
            if(tyEnum.IsEnum==false) {
                throw new ArgumentException("Type is not Enum", "tyEnum");
            }
            //Cached
            this.ty = tyEnum;
            try {
                // For an enum in namespace MyApp.Model this looks for resource MyApp.Model.Enum in
                // the assembly that declares the enum.
                rm = new ResourceManager(ty.Namespace + ".Enum", Assembly.GetAssembly(ty));
            }
            catch {
                throw new ArgumentException("No resource file ", ty.Namespace +".Enum");
            }
        }

        public string GetText(int val) {
            // Value 2 of enum Shape named Circle gives key "Shape_Circle"; an undefined value
            // makes GetName return null, leaving just "Shape_". GetString returns null for a
            // missing key.
            StringBuilder key = new StringBuilder(ty.Name);
            key.Append("_");
            key.Append(Enum.GetName(ty, val));
            
            return rm.GetString(key.ToString());
        }
        public string[] GetTextAndMsg(int val) {
            StringBuilder key = new StringBuilder(ty.Name);
            key.Append("_");
            key.Append(Enum.GetName(ty, val));

            // Slot 0 holds the text and slot 1 the text under the same key plus "_msg", e.g.
            // "Shape_Circle_msg"; either slot may be null.
            string[] retVal = new string[2];
            retVal[0] = rm.GetString(key.ToString());
            key.Append("_msg");
            retVal[1] = rm.GetString(key.ToString());

            return retVal;
        }

        /// <summary>
        /// GetValues is sorted by unsigned magnitude, so this finds the lowest and the highest
        /// member and uses the full range between them.
        /// </summary>
        public ArrayList Items() {
            // Values are unboxed to int, so the enum must have int as its underlying type. An enum
            // with no members leaves min above max, which yields an empty list.
            Array ar=Enum.GetValues(ty);
            int min = int.MaxValue, max = int.MinValue;
            foreach (object v in ar) {
                int i = (int)v;
                if (i < min) min = i;
                if (i > max) max = i;
            }
            return Items(min, max);
        }

        /// <summary>
        /// Enumeration is build on First value instead of declared value;declaration;First...last.If you have variable First you have to know...
        /// </summary>
        /// <param name="firstValue"></param>
        /// <param name="lastValue"></param>
        /// <returns></returns>
        public ArrayList Items(int firstValue,int lastValue) {
            // GetFields also returns the instance field value__, which the IsSpecialName test
            // below filters out.
            FieldInfo[] fields = ty.GetFields();
            ArrayList array = new ArrayList();

            StringBuilder key = new StringBuilder();
            key.Append(ty.Name);
            key.Append("_");
            int prefixLen = key.Length;

            //Iterating in fields
            //This item is excluded:Public Const XY_Val = 12345
            foreach (FieldInfo fi in fields) {
                if (fi.IsSpecialName == false) {
                    //Reject items without EnumHelperShowTextAttribute(true)
                    object[] attrs = fi.GetCustomAttributes(typeof(EnumHelperShowTextAttribute), false);
                    if (attrs.Length == 1) {
                        EnumHelperShowTextAttribute att = (EnumHelperShowTextAttribute)attrs[0];
                        if (!att.ShowText) {
                            // Skipping happens before the member name is appended, so the key
                            // still holds only the "TypeName_" prefix that prefixLen marks, and
                            // the trim below is not needed.
                            continue;
                        }
                    }

                    key.Append(fi.Name);
                    object val = fi.GetValue(0);
                    int enuVal = (int)val;
                    if (enuVal >= firstValue && enuVal <= lastValue) {
                        string txt = rm.GetString(key.ToString());
                        if (txt == null) {
                            txt = fi.Name;
                        }
                        array.Add(new EnumItem(txt, enuVal));
                    }
                    key.Remove(prefixLen, (key.Length - prefixLen));
                }
            }
            return array;
        }

        public EnumItem GetItem(int val) {
            // A one-value range: if several members share the value, the first one found is
            // returned, and an undefined value gives null.
            ArrayList vals=Items(val, val);
            if (vals == null || vals.Count == 0) {
                return null;
            }
            return (EnumItem)vals[0];
        }

        public string GetStringFromFlagEnum(int test) {
            StringBuilder ret = new StringBuilder();
            // Bitwise AND means a member valued 0 never matches and a multi-bit member matches on
            // any shared bit. With A=1, B=2, C=4 and test 5 the result is "A, C" once the trailing
            // comma and space are removed.
            ArrayList allVals = Items();
            foreach (EnumItem item in allVals) {
                if ((((int)item.Value) & test) != 0) {
                    ret.Append(item.Text);
                    ret.Append(", ");
                }
            }
            if (ret.Length > 2) {
                ret.Remove(ret.Length - 2, 2);
            }
            return ret.ToString();
        }
    }

    public class EnumItem : ITextValue {
        private string text;
        private int val;
        private bool selected;


        public EnumItem(string text, int val) {
            this.text = text;
            this.val = val;
        }

        public string Text {
            get { return text; }
            set { text = value; }
        }
        public object Value {
            get { return val; }
            // The setter unboxes, so only a boxed int is accepted.
            set { val = (int)value; }
        }
        public bool Selected {
            get { return selected; }
            set {
                selected = value;
            }
        }
        public override string ToString() {
            return text;
        }


    }

}
