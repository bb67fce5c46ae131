using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BrariRen.Windows.Forms
{
    /// <summary>
    /// Styling for one row: a default cell style, optional named cell styles, and mappings that
    /// pick a named style by column position counted from the left or the right.
    /// </summary>
    [Serializable()]
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [TypeConverter(typeof(BrariRen.Windows.Forms.Design.RowStyleConverter))]
    [DefaultProperty("CellStyleDefault")]
    public class RowStyle : ICloneable
    {
        #region Fields

        [NonSerialized()]
        private Control _Owner;
        private CellStyle _CellStyleDefault = null;
        private BorderStyle _BorderStyle = new BorderStyle();
        private CellStyleCollection _CellStyles = new CellStyleCollection();
        private CellStyleMappingCollection _CellStyleMappings 
            = new CellStyleMappingCollection();
        private bool _Hidden = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Returns an instance of a <see cref="RowStyle"/> class.
        /// </summary>
        public RowStyle()
        {
            // With no font given, cells default to an 8-point sans serif, slightly smaller than
            // the 8.25-point size used elsewhere.
            this._CellStyleDefault = new CellStyle
                (new Font("Microsoft Sans Serif", 8.0f));
        }

        /// <summary>
        /// Returns an instance of a <see cref="RowStyle"/> class.
        /// </summary>
        /// <param name="defaultFont">The font of the default <see cref="CellStyle"/>.</param>
        public RowStyle(Font defaultFont)
        {
	        _CellStyleDefault = new CellStyle(defaultFont);
        }

        /// <summary>
        /// Initializes a new <see cref="RowStyle"/>.
        /// </summary>
        /// <param name="defaultCellStyle">The <see cref="CellStyle"/> to apply as default.</param>
        public RowStyle( CellStyle defaultCellStyle )
        {
            // The passed cell style is kept by reference, not cloned; a null value here makes the
            // Owner setter and GetCellStyle throw later.
            this._CellStyleDefault = defaultCellStyle;
        }

        /// <summary>
        /// Returns an instance of a <see cref="RowStyle"/> class.
        /// </summary>
        /// <param name="defaultCellStyle"><see cref="CellStyle"/> to apply.</param>
        /// <param name="borderStyle"><see cref="BorderStyle"/> to apply.</param>
        /// <param name="cellStyles"><see cref="CellStyle"/>'s to add to the 
        /// <see cref="CellStyles"/> collecion.</param>
        /// <param name="cellStyleMappings"><see cref="CellStyleMapping"/>'s to add to 
        /// <see cref="CellStyleMappings"/> collecion.</param>
        /// <exception cref="ArgumentNullException">
        /// defaultCellStyle is <see langword="null"/> (<see langword="Nothing"/> 
        /// in VB.NET).
        /// </exception>
        public RowStyle(CellStyle defaultCellStyle, BorderStyle borderStyle,
            CellStyle[] cellStyles, CellStyleMapping[] cellStyleMappings)
        {
            if (defaultCellStyle == null)
                throw new ArgumentNullException("defaultCellStyle");

            // Inputs are cloned so the caller's objects stay independent; a null border leaves the
            // field-initialised new BorderStyle in place.
            this._CellStyleDefault = defaultCellStyle.Clone() as CellStyle;

            if (borderStyle != null)
                this._BorderStyle = borderStyle.Clone() as BorderStyle;

            this._CellStyles = new CellStyleCollection();
            if (cellStyles != null)
            {
                foreach (CellStyle cs in cellStyles)
                {
                    CellStyle cs2 = cs.Clone() as CellStyle;
                    this._CellStyles.Add(cs2);
                }
            }

            this._CellStyleMappings = new CellStyleMappingCollection();
            if (cellStyleMappings != null)
            {
                foreach (CellStyleMapping csm in cellStyleMappings)
                {
                    CellStyleMapping csm2 = null;
                    // Null mappings and clones that are not CellStyleMapping are skipped silently,
                    // while a null entry in cellStyles throws on Clone.
                    if (csm != null)
                        csm2 = csm.Clone() as CellStyleMapping;

                    if (csm2 != null)
                        this._CellStyleMappings.Add(csm2);
                }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The parent <see cref="System.Windows.Forms.Control"/> that owns this object.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Owner
        {
            get { return this._Owner; }
            set
            {
                // Cell style mappings are not told about the owner; only the border, the cell
                // styles and the default cell style repaint it.
                if (this._Owner != value)
                {
                    this._Owner = value;

                    this._BorderStyle.Owner = value;
                    this._CellStyles.Owner = value;
                    this._CellStyleDefault.Owner = value;
                }
            }
        }

        /// <summary>
        /// If the rows are hidden or not.
        /// </summary>
        public bool Hidden
        {
            get { return this._Hidden; }
            set
            {
                this._Hidden = value;

                this.OnCellStyleChanged();
            }
        }

        /// <summary>
        /// Gets or sets the default <see cref="CellStyle"/>.
        /// </summary>
        public CellStyle CellStyleDefault
        {
            get { return this._CellStyleDefault; }
            set
            {
                // A null value throws on the next line after the field has already been replaced.
                this._CellStyleDefault = value;
                this._CellStyleDefault.Owner = Owner;
                this.OnCellStyleChanged();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="BorderStyle"/>.
        /// </summary>
        [Browsable(false)]
        public BorderStyle BorderStyle
        {
            get { return this._BorderStyle; }
            set
            {
                this._BorderStyle = value;
                this._BorderStyle.Owner = Owner;

                this.OnCellStyleChanged();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellStyleCollection CellStyles
        {
            get { return this._CellStyles; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CellStyleMappingCollection CellStyleMappings
        {
            get { return this._CellStyleMappings; }
        }
        #endregion

        /// <summary>
        /// The instance method to get the <see cref="CellStyle"/> for the <see cref="RowStyle"/>.
        /// </summary>
        /// <param name="i">The counter value (default: 0=first index).</param>
        /// <param name="columnCount">The total number of columns in the row.</param>
        /// <returns>The <see cref="CellStyle"/>.</returns>
        public CellStyle GetCellStyle(int i, int columnCount)
        {
            // A column with no mapping, a mapping to "(default)", or a mapping naming a style that
            // is not in CellStyles all fall back to a clone of the default. A matched named style
            // is returned by reference, so changes to it alter the row style itself.
            CellStyle result = null;

            CellStyleMapping csm = GetCellStyleMapping(i, columnCount);
            if (csm != null)
                result = this.GetCellStyle(csm);

            if (result == null)
                result = this._CellStyleDefault.Clone() as CellStyle;

            return result;
        }

        /// <summary>
        /// Makes the current instance the same as the passed RowStyle.
        /// </summary>
        /// <param name="rowStyle">RowStyle to copy from.</param>
        public void CopyFrom(RowStyle rowStyle)
        {
            // The owner is set before the copies so the border and default cell style, copied in
            // place, keep repainting the right control.
            this.Owner = rowStyle.Owner;

            this.BorderStyle.CopyFrom(rowStyle.BorderStyle);
            this.CellStyleDefault.CopyFrom(rowStyle.CellStyleDefault);
            this.Hidden = rowStyle.Hidden;

            this.CellStyles.Clear();
            foreach (CellStyle cs in rowStyle.CellStyles)
                this.CellStyles.Add((CellStyle)cs.Clone());

            this.CellStyleMappings.Clear();
            foreach (CellStyleMapping csm in rowStyle.CellStyleMappings)
            {
                // Mappings are rebuilt from their three values instead of cloned, which gives the
                // same copy as the Clone path.
                CellStyleMapping csm2 = new CellStyleMapping(csm.ColumnIndex,
                    csm.ColumnIndexNumbering, csm.CellStyleName);
                this.CellStyleMappings.Add(csm2);
            }
        }

        /// <summary>
        /// Helper function that applies the style changes.
        /// </summary>
        private void OnCellStyleChanged()
        {
            if (this._Owner != null)
                this._Owner.Invalidate();
        }

        #region Private Helpers
        /// <summary>
        /// Gets the style mapping information.
        /// </summary>
        /// <param name="columnIndex">The 0 index column index.</param>
        /// <param name="columnCount">The total number of columns in the row.</param>
        /// <returns>A <see cref="CellStyleMapping"/> that matches the given information.</returns>
        private CellStyleMapping GetCellStyleMapping(int columnIndex,
            int columnCount)
        {
            // Both distances are measured once so that a mapping from either side can match. For
            // example, with 5 columns and columnIndex 1, left is 1 and right is 5-1-1 = 3. The
            // first matching mapping wins, so mapping order decides between conflicting left and
            // right entries.
            int left = columnIndex;
            int right = columnCount - 1 - columnIndex;

            foreach (CellStyleMapping csm in CellStyleMappings)
            {
                if (csm.ColumnIndexNumbering == ColumnIndexNumbering.FromLeft 
                    && left == csm.ColumnIndex)
                {
                    // A mapping naming "(default)" is skipped so a later mapping for the same
                    // column can still apply; without any, the caller uses CellStyleDefault.
                    if (csm.CellStyleName != "(default)")
                        return csm;
                }
                else if (csm.ColumnIndexNumbering == ColumnIndexNumbering.FromRight 
                    && right == csm.ColumnIndex)
                {
                    if (csm.CellStyleName != "(default)")
                        return csm;
                }
            }
            return null;
        }

        /// <summary>
        /// Fetches a CellStyle with the CellStyleName given from <see cref="RowStyle.CellStyles" />.
        /// </summary>
        /// <param name="cellStyleMapping">The <see cref="CellStyleMapping"/> to get the name 
        /// of the <see cref="CellStyle"/> from.</param>
        /// <returns>The <see cref="CellStyle"/> if it's available otherwise  
        /// returns null.</returns>
        private CellStyle GetCellStyle(CellStyleMapping cellStyleMapping)
        {
            // Names are compared by exact, case-sensitive equality; with duplicate names, the
            // first cell style in the collection wins.
            foreach (CellStyle cs in CellStyles)
            {
                if (cellStyleMapping != null && 
                    cellStyleMapping.CellStyleName == cs.Name)
                {
                    return cs;
                }
            }
            return null;
        }
        #endregion

        #region Implementation of ICloneable

        public object Clone()
        {
            // The owner is not copied, so a cloned row style does not repaint anything until it is
            // added to an owned collection.
            RowStyle result = new RowStyle();

            result.BorderStyle = (BorderStyle)this.BorderStyle.Clone();
            result.CellStyleDefault = (CellStyle)this.CellStyleDefault.Clone();
            result.Hidden = this.Hidden;

            foreach (CellStyle cs in this.CellStyles)
                result.CellStyles.Add((CellStyle)cs.Clone());

            foreach (CellStyleMapping csm in this.CellStyleMappings)
            {
                result.CellStyleMappings.Add(new CellStyleMapping(
                    csm.ColumnIndex, csm.ColumnIndexNumbering, csm.CellStyleName));
            }

            return result;
        }
        #endregion
    }

    #region RowStyleCollection Class
    /// <summary>
    /// This class implements a custom <see cref="RowStyle"/> collection.
    /// </summary>
    [Serializable()]
    public sealed class RowStyleCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// The parent <see cref="System.Windows.Forms.Control"/> that owns this collection.
        /// </summary>
        [NonSerialized()]
        private Control _Owner;
        /// <summary>
        /// Gets or sets the reference to the parent <see cref="System.Windows.Forms.Control"/>.
        /// </summary>
        /// <remarks>
        /// The default value is <see langword="null"/> (<see langword="Nothing"/> in VB).
        /// </remarks>
        [Browsable(false)]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Owner
        {
            get { return this._Owner; }
            set
            {
                this._Owner = value;
                this.SetOwner(this._Owner);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="BrariRen.Windows.Forms.RowStyle"/> at the specified 
        /// index.
        /// </summary>
        /// <returns>
        /// The <see cref="BrariRen.Windows.Forms.RowStyle"/> at the specified index.
        /// </returns>
        /// <param name="index">The zero-based index of the entry to locate in the collection.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException"><paramref name="index"/> 
        /// is outside the valid range of indexes for the collection.</exception>
        public RowStyle this[int index]
        {
            get
            {
                return ((RowStyle)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        #region CollectionBase Overrides
        protected override void OnClear()
        {
            // Clear has already run when base.OnClear returns, so SetOwner(null) walks an empty
            // list and the removed row styles keep their old owner.
            base.OnClear();

            this.SetOwner(null);
        }

        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);

            ((RowStyle)(value)).Owner = this._Owner;
        }

        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);

            ((RowStyle)(value)).Owner = null;
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            // The old item is detached before the new one is attached, so the same instance set
            // again keeps the owner.
            base.OnSetComplete(index, oldValue, newValue);

            ((RowStyle)(oldValue)).Owner = null;
            ((RowStyle)(newValue)).Owner = this._Owner;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a row style to this collection.
        /// </summary> 
        /// <param name="item">The <see cref="RowStyle"/> to add to the collection.</param>
        /// <returns>The added item.</returns>
        public RowStyle Add(RowStyle item)
        {
            this.List.Add(item);

            return item;
        }

        /// <summary>
        /// Adds the specified array of row styles to the end of this collection.
        /// </summary>
        /// <param name="value">The <see cref="RowStyle"/> to add to the collection.</param>
        public void AddRange(RowStyle[] value)
        {
            foreach (RowStyle f in value)
                this.List.Add(f);
        }

        /// <summary>
        /// Determines whether this collection contains the specified value.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the specified value is found in this collection; 
        /// otherwise, <see langword="false"/>.
        /// </returns>
        /// <param name="value">The value to locate in this collection.</param>
        public bool Contains(RowStyle value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Copies this collection to the specified array.
        /// </summary>
        /// <param name="array">The array to copy the collection to.</param>
        /// <param name="index">The location to copy the collection to.</param>
        public void CopyTo(RowStyle[] array, int index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the index of the specified row style in the collection.
        /// </summary>
        /// <returns>
        /// The index of the specified <see cref="BrariRen.Windows.Forms.RowStyle"/>, 
        /// or -1 if the <see cref="BrariRen.Windows.Forms.RowStyle"/> is not found 
        /// in the collection.
        /// </returns>
        /// <param name="value">The <see cref="BrariRen.Windows.Forms.RowStyle"/>
        /// to be located in the collection.</param>
        public int IndexOf(RowStyle value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a row style into this collection at the specified location.
        /// </summary>
        /// <param name="index">The zero-based index location to insert the 
        /// <see cref="RowStyle"/>.</param>
        /// <param name="value">The <see cref="RowStyle"/> to add to this collection.</param>
        public void Insert(int index, RowStyle value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes a specified <see cref="RowStyle"/> from the collection.
        /// </summary>
        /// <param name="value"><see cref="RowStyle"/> to remove.</param> 
        public void Remove(RowStyle value)
        {
            List.Remove(value);
        }
		#endregion

		private void SetOwner(Control owner)
        {
            foreach (RowStyle rs in this.List)
                rs.Owner = owner;
        }
	}
    #endregion
}
