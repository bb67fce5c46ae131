/*
 * Returns localized strings through one lazily created instance that wraps a ResourceManager. A
 * null culture is passed to the ResourceManager, which then uses the current UI culture. When
 * arguments are given, the text is formatted with the invariant culture.
 */
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace BrariRen.Windows.Forms {
    /// <summary>
    /// Gives access to localized strings in the assembly's "BrariRen.Windows.Forms.Res" resources.
    /// The constants are resource names, except the category names, which are literal text.
    /// </summary>
    internal sealed class Res {
        internal const string CategoryAppearance = "Appearance";
        internal const string CategoryBehavior = "Behavior";
        internal const string CategoryLayout = "Layout";
        internal const string CategoryPropertyChanged = "CatPropertyChanged";
        internal const string ConvertToException = "ConvertToException";
        internal const string InvalidNullArgument = "InvalidNullArgument";
        internal const string ToStringNone = "toStringNone";
        internal const string ToStringDefault = "toStringDefault";
        
        private System.Resources.ResourceManager resources;
        
        /// <summary>
        /// Created on the first GetString call and reused by every later one.
        /// </summary>
        private static Res resourceMan;
        
        private Res() {
            resources = new System.Resources.ResourceManager("BrariRen.Windows.Forms.Res", typeof(Res).Module.Assembly);
        }
        
        /// <summary>
        /// Double-checked locking: the unlocked test skips the lock once the instance exists, and
        /// the locked test stops two threads from each creating one.
        /// </summary>
        private static Res GetInstance() {
            if ((resourceMan == null)) {
                lock (typeof(Res)) {
                    if ((resourceMan == null)) {
                        resourceMan = new Res();
                    }
                }
            }
            return resourceMan;
        }
        
        public static string GetString(System.Globalization.CultureInfo culture, string name) {
            Res instance = GetInstance();
            if ((instance == null)) {
                return null;
            }

            return instance.resources.GetString(name, culture);
        }
        public static string GetString(System.Globalization.CultureInfo culture, string name, params object[] args) {
            Res instance = GetInstance();
            if ((instance == null)) {
                return null;
            }

            string val = instance.resources.GetString(name, culture);
            // Formatting happens only when arguments are present, so a call without them returns
            // the text with any braces unchanged. For example, a resource reading "Value {0}" with
            // argument 5 gives "Value 5".
            if (args != null && args.Length > 0) {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, val, args);
            }
            return val;
        }

        public static string GetString(string name) {
            // A null culture makes the ResourceManager use the current UI culture.
            return GetString((System.Globalization.CultureInfo)null, name);
        }
        
        public static string GetString(string name, params object[] args) {
            return GetString((System.Globalization.CultureInfo)null, name, args);
        }
    }
}
