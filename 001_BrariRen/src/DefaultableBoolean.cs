using System.ComponentModel;

namespace BrariRen
{
    /// <summary>
    /// A boolean that may be left to a default. Default is the zero value, so new fields start
    /// there.
    /// </summary>
    [TypeConverter(typeof(Design.DefaultableBooleanTypeConverter))]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public enum DefaultableBoolean
    {
        /// <summary>Specifies a default <see cref='BrariRen.DefaultableBoolean'/> state.</summary>
        Default,
        /// <summary>Specifies a true <see cref='BrariRen.DefaultableBoolean'/> state.</summary>
        True,
        /// <summary>Specifies a false <see cref='BrariRen.DefaultableBoolean'/> state.</summary>
        False
    }
}
