using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;

namespace VelnoRio.Lib2.Utilities.Globalization {
    /// <summary>
    /// Attributes for Categories and Descriptions in the Properties View.
    /// (To localise the content of the Properties View)
    /// </summary>
    public class GlobalDescriptionAttribute : DescriptionAttribute {
        public GlobalDescriptionAttribute(string descriptionKey,Type callingType) {
            try {
                // If the key is missing, GetString returns null and does not throw, so the catch
                // only covers load failures.
                ResourceManager rm = new ResourceManager(callingType.Namespace + ".Properties.Resources", Assembly.GetAssembly(callingType));
                this.DescriptionValue = rm.GetString(descriptionKey);
            } catch {
                this.DescriptionValue = descriptionKey;
            }
        }
    }

    /// <summary>
    /// Attributes for Categories and Descriptions in the Properties View.
    /// (To localise the content of the Properties View)
    /// </summary>
    public class GlobalCategoryAttribute : CategoryAttribute {
        private Type callingType;
        /// <summary>
        /// The raw key is stored, and the framework resolves it lazily through GetLocalizedString.
        /// </summary>
        public GlobalCategoryAttribute(string categoryKey, Type callingType)
            : base(categoryKey) {
            this.callingType = callingType;
        }
        protected override string GetLocalizedString(string value) {
            try {
                ResourceManager rm = new ResourceManager(callingType.Namespace + ".Properties.Resources", Assembly.GetAssembly(callingType));
                // The Properties.Resources resource of the calling type's namespace is used. If
                // the key is missing, null is returned rather than the key.
                return rm.GetString(value);
            } catch {
                return value;
            }
        }
    }
}
