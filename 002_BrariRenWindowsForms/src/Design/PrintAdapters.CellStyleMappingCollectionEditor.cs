using System;
using System.ComponentModel.Design;

namespace BrariRen.Windows.Forms.Design
{
    /// <summary>
    /// Provides a UI interface to work with <see cref="CellStyleMappingCollection"/> collections.
    /// </summary>
    public class CellStyleMappingCollectionEditor : CollectionEditor
    {
        #region [ Constructors ]

        /// <summary>
        /// Creates a new instance of <see cref="CellStyleMappingCollectionEditor"/>.
        /// </summary>
        /// <param name="type"><see cref="System.Type"/> of the collection editor.</param>
        public CellStyleMappingCollectionEditor(Type type)
            : base(type)
        {
        }

        #endregion [ Constructors ]

        #region [ Methods ]

        /// <summary>
        /// Creates a new instance of the specified collection item type.
        /// </summary>
        /// <param name="itemType">..</param>
        /// <returns>..</returns>
        protected override object CreateInstance(Type itemType)
        {
            // The "as" cast leaves non-CellStyleMapping items unchanged and skips the context
            // assignment for them.
            CellStyleMapping mapping = base.CreateInstance(itemType) as CellStyleMapping;

            if (mapping != null)
            {
                // The new mapping gets the edited component so CellStyleNameConverter can read
                // that component's cell styles for its drop-down.
                mapping.ContextInstance = this.Context.Instance;
            }

            return mapping;
        }

        /// <summary>
        /// Gets the the specified array of collection items.
        /// </summary>
        /// <param name="editValue">..</param>
        /// <returns>..</returns>
        protected override object[] GetItems(object editValue)
        {
            // Items already in the collection get the context too, because mappings read from code
            // do not carry it.
            object[] returning = base.GetItems(editValue);

            for (int i = 0; i < returning.Length; i++)
            {
                CellStyleMapping mapping = returning[i] as CellStyleMapping;
                if (mapping != null)
                {
                    // Reassigned on every open, so existing items always point at the component
                    // now being edited.
                    mapping.ContextInstance = Context.Instance;
                }
            }

            return returning;
        }

        #endregion [ Methods ]
    }
}
