using System.ComponentModel;

namespace BrariRen.Design
{
    /// <summary>
    /// Converts DefaultableBoolean to and from its names (Default, True, False).
    /// </summary>
    public class DefaultableBooleanTypeConverter : EnumConverter
    {
        public DefaultableBooleanTypeConverter()
            : base(typeof(DefaultableBoolean))
        {
        }
    }
}
