using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

using VelnoRio.Lib2.Utilities;

namespace VelnoRio.Lib2.Controls
{
	/// <summary>
	/// Displays associated group of value reporting Enum descriptions.
	/// </summary>
	public class EnumComboBox : System.Windows.Forms.ComboBox
	{
        private ArrayList values;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Initializes a new instance of the EnumComboBox class.
        /// </summary>
        public EnumComboBox() {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any used resources.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if(disposing && components != null)
                components.Dispose(); 
            
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }


        /// <summary>
        /// Fill EnumComboBox with all provided Enum.
        /// </summary>
        /// <param name="tyEnum">Enum Type</param>
        public void Fill(Type tyEnum) {
            this.Fill(tyEnum, false);
        }

        /// <summary>
        /// Fill EnumComboBox with all provided Enum.
        /// </summary>
        /// <param name="tyEnum">Enum Type</param>
        /// <param name="toSort">If True the list will be sorted</param>
        public void Fill(Type tyEnum, bool toSort) {
            if (!tyEnum.IsEnum)
                throw new ArgumentException("Type is not Enum", "tyEnum");
            Array arrayValues = Enum.GetValues(tyEnum);
            // The range spans the smallest and largest member values, since Enum.GetValues is
            // ordered by unsigned magnitude; casting to int also assumes an int-backed enum.
            int minValue = int.MaxValue;
            int maxValue = int.MinValue;
            foreach (object v in arrayValues) {
                int iv = (int)v;
                if (iv < minValue)
                    minValue = iv;
                if (iv > maxValue)
                    maxValue = iv;
            }
            this.Fill(tyEnum, minValue, maxValue, toSort);
        }

        /// <summary>
        /// Fill EnumComboBox with selected Enum.
        /// </summary>
        /// <param name="tyEnum">Enum Type</param>
        /// <param name="selValues">Array of value to select</param>
        public void Fill(Type tyEnum, int[] selValues) {
            this.Fill(tyEnum, selValues, false);
        }

        /// <summary>
        /// Fill EnumComboBox with selected Enum.
        /// </summary>
        /// <param name="tyEnum">Enum Type</param>
        /// <param name="selValues">Array of value to select</param>
        /// <param name="toSort">If True the list will be sorted</param>
        public void Fill(Type tyEnum, int[] selValues, bool toSort) {
            if (!tyEnum.IsEnum)
                throw new ArgumentException("Type is not Enum", "tyEnum");
            FieldInfo[] fieldInfoList = tyEnum.GetFields();
            this.values = new ArrayList();

            StringBuilder sbResource = new StringBuilder(tyEnum.Namespace);
            sbResource.Append(".Enum");
            // Localized names come from a resource named "<enum namespace>.Enum" in the enum's own
            // assembly; the key for each member is "<EnumName>_<MemberName>".
            ResourceManager resManager = new ResourceManager(sbResource.ToString(), Assembly.GetAssembly(tyEnum));
            sbResource.Remove(0, sbResource.Length);
            sbResource.Append(tyEnum.Name);
            sbResource.Append("_");
            // Length of the "<EnumName>_" prefix, kept so each member name can be trimmed off
            // again after lookup.
            int resLen = sbResource.Length;

            foreach (FieldInfo fi in fieldInfoList) {
                // Skips the compiler-generated value__ field, which is marked special name and is
                // not a member.
                if (!fi.IsSpecialName) {
                    object[] atts = fi.GetCustomAttributes(typeof(EnumHelperShowTextAttribute), false);
                    if (atts.Length == 1) {
                        EnumHelperShowTextAttribute shAtt = (EnumHelperShowTextAttribute)atts[0];
                        // Members marked with EnumHelperShowTextAttribute and ShowText false are
                        // never listed.
                        if (!shAtt.ShowText)
                            continue;
                    }
                    sbResource.Append(fi.Name);
                    // Static enum fields ignore the target object; the cast to int throws for
                    // enums with a different underlying type.
                    object objVal = fi.GetValue(0);
                    int val = (int)objVal;
                    string resValue = null;
                    // A null selValues throws in Contains; an empty array yields an empty list.
                    if (this.Contains(val, selValues)) {
                        try {
                            // A missing resource file or key is swallowed, so the member falls
                            // back to its declared name.
                            resValue = resManager.GetString(sbResource.ToString());
                        } catch {
                            ;
                        }
                        if (resValue == null)
                            resValue = fi.Name;
                        this.values.Add(new EnumItem(resValue, val));
                    }
                    // Restores the buffer to the "<EnumName>_" prefix for the next member, whether
                    // or not this one was added.
                    sbResource.Remove(resLen, sbResource.Length - resLen);
                }
            }
            // Sort orders by displayed text through EnumItem.CompareTo, not by numeric value.
            if (toSort)
                this.values.Sort();
            // DataSource is set before DisplayMember and ValueMember, which name the Text and
            // Value properties of EnumItem.
            this.DataSource = this.values;
            this.DisplayMember = "Text";
            this.ValueMember = "Value";
        }

        /// <summary>
        /// Fill EnumComboBox with Enum in provided range.
        /// </summary>
        /// <param name="tyEnum">Enum Type</param>
        /// <param name="firstValue">first value to load</param>
        /// <param name="lastValue">last value to load</param>
        public void Fill(Type tyEnum, int firstValue, int lastValue) {
            this.Fill(tyEnum, firstValue, lastValue, false);
        }

        /// <summary>
        /// Fill EnumComboBox with Enum in provided range.
        /// </summary>
        /// <param name="tyEnum">Enum Type</param>
        /// <param name="firstValue">first value to load</param>
        /// <param name="lastValue">last value to load</param>
        /// <param name="toSort">If True the list will be sorted</param>
        public void Fill(Type tyEnum, int firstValue, int lastValue, bool toSort) {
            if (!tyEnum.IsEnum)
                throw new ArgumentException("Type is not Enum", "tyEnum");
            FieldInfo[] fieldInfoList = tyEnum.GetFields();
            this.values = new ArrayList();

            StringBuilder sbResource = new StringBuilder(tyEnum.Namespace);
            sbResource.Append(".Enum");
            ResourceManager resManager = new ResourceManager(sbResource.ToString(), Assembly.GetAssembly(tyEnum));
            sbResource.Remove(0, sbResource.Length);
            sbResource.Append(tyEnum.Name);
            sbResource.Append("_");
            int resLen = sbResource.Length;

            foreach (FieldInfo fi in fieldInfoList) {
                if (!fi.IsSpecialName) {
                    object[] atts = fi.GetCustomAttributes(typeof(EnumHelperShowTextAttribute), false);
                    if (atts.Length == 1) {
                        EnumHelperShowTextAttribute shAtt = (EnumHelperShowTextAttribute)atts[0];
                        if (!shAtt.ShowText)
                            continue;
                    }
                    sbResource.Append(fi.Name);
                    object objVal = fi.GetValue(0);
                    int val = (int)objVal;
                    string resValue = null;
                    // Both bounds are inclusive; with firstValue greater than lastValue the list
                    // is empty.
                    if (val >= firstValue && val <= lastValue) {
                        try {
                            resValue = resManager.GetString(sbResource.ToString());
                        } catch {
                            ;
                        }
                        if (resValue == null)
                            resValue = fi.Name;
                        this.values.Add(new EnumItem(resValue, val));
                    }
                    sbResource.Remove(resLen, sbResource.Length - resLen);
                }
            }
            if (toSort)
                this.values.Sort();
            this.DataSource = this.values;
            this.DisplayMember = "Text";
            this.ValueMember = "Value";
        }

        private bool Contains(int val, int[] selValues) {
            for (int i = 0; i <= selValues.Length - 1; i++) {
                if (val == selValues[i])
                    return true;
            }
            return false;
        }


        class EnumItem : IComparable {
            string text;
            int val;

            public EnumItem(string text, int val) {
                this.text = text;
                this.val = val;
            }

            public string Text {
                get { return this.text; }
            }
            public int Value {
                get { return this.val; }
            }

            /// <summary>
            /// Non-EnumItem objects sort before this item; text comparison is culture-sensitive.
            /// </summary>
            public int CompareTo(object obj) {
                EnumItem eiObj = obj as EnumItem;
                if (eiObj == null)
                    return -1;
                return this.text.CompareTo(eiObj.Text);
            }

        }
    }
}
