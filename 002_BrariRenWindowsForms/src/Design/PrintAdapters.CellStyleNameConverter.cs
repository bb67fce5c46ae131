using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Converts a <see cref="String"/> value to and from the names in the <see cref="CellStyleCollection"/> of the context instance.
    /// </summary>
    public class CellStyleNameConverter : StringConverter
    {
        /// <summary>
        /// Indicates whether this object supports a standard set of values that can be picked from a list using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns>
        /// <see langword="true"/> because <see cref="GetStandardValues(ITypeDescriptorContext)"/> should be called to find a common set of values the object supports. This method never returns <see langword="false"/>.
        /// </returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // True so the grid shows a drop-down list of names.
            return true;   // we have a list of standard values
        }

        /// <summary>
        /// Indicates whether the specified context allows only standard values to be specified.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns><see langword="true"/> because only the listed cell style names are supported. This method always returns <see langword="true"/>.</returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // True so the grid rejects typed text that is not in the list.
            return true;  // the list is all that is supported
        }

        /// <summary>
        /// Returns a collection of standard values for the data type this validator is designed for when provided with the specified context.
        /// </summary>
        /// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
        /// <returns>A <see cref="TypeConverter.StandardValuesCollection"/> that holds a standard set of valid values. This method never returns <see langword="null"/>.</returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GetValues(context);
        }

        /// <summary>
        /// Reads the style names by reflection from the ContextInstance of the edited object, which
        /// CellStyleMappingCollectionEditor sets. "(default)" is always the first entry, so the
        /// list is never empty.
        /// </summary>
        private static StandardValuesCollection GetValues(ITypeDescriptorContext context)
        {
            ArrayList valuesList = new ArrayList(new string[] { "(default)" });

            // context and context.Instance must be non-null or this throws. Only the first
            // property named "ContextInstance" is used.
            for (int i = 0; i < context.Instance.GetType().GetProperties().Length; i++)
            {
                if (context.Instance.GetType().GetProperties()[i].Name == "ContextInstance")
                {
                    object contextInstance = context.Instance.GetType().GetProperties()[i].GetValue(context.Instance, null);
                    // With no context instance, the list holds only "(default)".
                    if (contextInstance == null)
                    {
                        break;
                    }
                    for (int j = 0; j < contextInstance.GetType().GetProperties().Length; j++)
                    {
                        // Only the first property whose declared type is exactly
                        // CellStyleCollection is read; derived or interface-typed properties do
                        // not match.
                        if (contextInstance.GetType().GetProperties()[j].PropertyType == typeof(CellStyleCollection))
                        {
                            CellStyleCollection collection = contextInstance.GetType().GetProperties()[j].GetValue(contextInstance, null) as CellStyleCollection;
                            if (collection == null)
                            {
                                break;
                            }

                            foreach (CellStyle style in collection)
                            {
                                // Names are added in collection order; duplicates and null names
                                // are added as they are.
                                valuesList.Add(style.Name);
                            }
                            break;
                        }
                    }
                    break;
                }
            }

            return new StandardValuesCollection(valuesList);
        }
    }
}
