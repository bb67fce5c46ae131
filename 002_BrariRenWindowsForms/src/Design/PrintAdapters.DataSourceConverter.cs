using System.ComponentModel;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Converts one data type to another.
    /// </summary>
    public class DataSourceConverter : ReferenceConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceConverter"/> class.
        /// </summary>
        public DataSourceConverter()
            : base(typeof(object))
        {
        }

        /// <summary>
        /// Returns whether the given value object is valid for this type.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <param name="value">..</param>
        /// <returns>..</returns>
        protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
        {
            // Only DataTable and DataView instances, including derived types, appear in the
            // reference list. The base is built for object, so without this filter every component
            // would be listed.
            return (value is System.Data.DataTable) || (value is System.Data.DataView);
        }
    }
}
