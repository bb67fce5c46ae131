using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BrariRen.Windows.Forms
{
    /*****************************************************************************************/
    //									Table Style Class									 //
    /*****************************************************************************************/

    /// <summary>
	/// Represents a table's style: its name, border, column headers and row styles.
	/// </summary>
	/// <remarks>
	/// The <see cref="Name"/> is <see cref="DefaultStyleName"/> for the system default.
	/// </remarks>
    [Serializable()]
    [TypeConverter(typeof(BrariRen.Windows.Forms.Design.TableStyleConverter))]
    [Editor(typeof(BrariRen.Windows.Forms.Design.TableStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class TableStyle : IDisposable, ICloneable
	{
		#region Fields

        /// <summary>
        /// The field to hold the parent control.
        /// </summary>
        [NonSerialized()]
        private Control _Owner;
        /// <summary>
        /// The field to hold the <see cref="BrariRen.Windows.Forms.RowStyle"/>'s.
        /// </summary>
        private RowStyleCollection _RowStyles = new RowStyleCollection();
        /// <summary>
        /// The field to hold the border style.
        /// </summary>
        private BorderStyle _BorderStyle = new BorderStyle();
        /// <summary>
        /// The field to hold the default <see cref="BrariRen.Windows.Forms.ColumnHeader"/>.
        /// </summary>
        private ColumnHeader _ColumnDefault = new ColumnHeader();
        /// <summary>
        /// The field to hold the column heading styles.
        /// </summary>
        private ColumnHeaderCollection _Columns = new ColumnHeaderCollection();
        /// <summary>
        /// The Name field.
        /// </summary>
        private string _Name = DefaultStyleName;
        /// <summary>
        /// The default name for a custom style.
        /// </summary>
        public const string CustomStyleName = "(custom)";
        /// <summary>
        /// The name of the system default style.
        /// </summary>
        public const string DefaultStyleName = "(default)";
        /// <summary>
        /// If set to true the headings will be autodetected.
        /// </summary>
        private const bool DefaultAutoDetectHeadings = true;
        /// <summary>
        /// Determines if the table borders will be snapped to the rows and columns.
        /// </summary>
        private const bool DefaultSnapBordersToData = false;
        /// <summary>
        /// The field to hold the headings detection mode.
        /// </summary>
        private bool _AutoDetectHeadings = DefaultAutoDetectHeadings;
        /// <summary>
        /// Determines if the table borders will be snapped to the rows and columns.
        /// </summary>
        private bool _SnapBordersToData = DefaultSnapBordersToData;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TableStyle"/> class to the 
		/// system defaults.
		/// </summary>
		public TableStyle()
		{  
			// These fonts are created and then released; none of them is stored, so the new style
			// keeps the field defaults: name "(default)", empty collections, a new border and
			// column header.
			Font f = new Font("Microsoft Sans Serif", 8.25f);
			Font f2 = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);

			this._RowStyles = new RowStyleCollection();

			Font dispFont = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
			f.Dispose(); f2.Dispose(); dispFont.Dispose();

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableStyle"/> class from the 
		/// passed components.
		/// </summary>
        /// <param name="name">The name of the style.</param>
        /// <param name="rowStyles">Default null (means empty).</param>
        /// <param name="columns">Default <see langword="null"/> (means empty).</param>
        /// <param name="borderStyle">Default null (no border).</param>
        /// <param name="autoDetectHeadings">See <see cref="AutoDetectHeadings"/>.</param>
        /// <param name="snapBordersToData">See <see cref="SnapBordersToData"/>.</param>
		public TableStyle(string name, RowStyle[] rowStyles, ColumnHeader[] columns,
            BorderStyle borderStyle, bool autoDetectHeadings, 
            bool snapBordersToData) : this()
		{
			// Going through the Name setter repaints the owner, but no owner is set yet at this
			// point, so nothing is invalidated.
			this.Name = name;
            this._AutoDetectHeadings = autoDetectHeadings;
            this._SnapBordersToData = snapBordersToData;

            // A null border becomes an explicit no-border style rather than the default border, so
            // this instance is not reported by IsDefaultTableStyle even with otherwise default
            // values.
            if (borderStyle != null)
                this._BorderStyle = borderStyle.Clone() as BorderStyle;
            else
                this._BorderStyle = BorderStyle.BorderNone();

            // Every row style and column header passed in is cloned, so later edits to the
            // caller's arrays or items never reach this style. A null entry in either array throws
            // on Clone.
            this._RowStyles = new RowStyleCollection();
            if (rowStyles != null)
            {
                foreach (RowStyle rs in rowStyles)
                    this._RowStyles.Add(rs.Clone() as RowStyle);
            }

            this._Columns = new ColumnHeaderCollection();
            if (columns != null)
            {
                foreach (ColumnHeader ch in columns)
                    this._Columns.Add(ch.Clone() as ColumnHeader);
            }
        }
        #endregion
        #region Public Properties

        /// <summary>
		/// The parent <see cref="System.Windows.Forms.Control"/> that owns this style.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable( EditorBrowsableState.Never )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Owner
		{
			get { return this._Owner; }
			set
			{
				// Skipping an unchanged owner avoids walking every child collection again; on a
				// change the owner is pushed down to the border, default header, columns and rows
				// so they all repaint the same control.
				if(this._Owner != value)
				{
                    this._Owner = value;

                    if (this._BorderStyle != null)
                        this._BorderStyle.Owner = value;
                    if (this._ColumnDefault != null)
                        this._ColumnDefault.Owner = value;
                    this._Columns.Owner = value;
                    this._RowStyles.Owner = value;
                }
			}
		}

		/// <summary>
		/// Gets or sets the name of the table style.
		/// </summary>
		/// <remarks>
		/// This is set to <see cref="DefaultStyleName"/> for the system default.  
		/// </remarks>
        [Browsable(false)]
        public string Name
		{
			get{ return this._Name; }
			set
			{
				this._Name = value;

				this.OnStyleChanged();
			}
		}

        /// <summary>
        /// The <see cref="BrariRen.Windows.Forms.ColumnHeader"/>'s for the 
        /// table.
        /// </summary>
        /// <remarks>
        /// A copy of this setting is not made, the collection should be changed.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ColumnHeaderCollection Columns
        {
            get { return this._Columns; }
        }

		/// <summary>
		/// Gets the <see cref="TableStyle.RowStyles"/>.
		/// </summary>
		/// <remarks>
		/// This property is never null.
		/// </remarks>
		/// <returns>Is never null.</returns>
		/// <seealso cref="RowStyleCollection"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]       
		public RowStyleCollection RowStyles
		{
			get{ return this._RowStyles; }
		}

		/// <summary>
		/// Gets or sets flag if the table is set to AutoDetectHeadings or not.
		/// </summary>
		/// <remarks>
        /// The default value is set to <see langword="true"/>.
        /// </remarks>
        [DefaultValue(DefaultAutoDetectHeadings)]
        public bool AutoDetectHeadings
		{
			get{ return this._AutoDetectHeadings; }
			set
			{
				this._AutoDetectHeadings = value;

				this.OnStyleChanged();
			}
		}

        /// <summary>
        /// Determines if the table borders will be snapped to the rows and columns.
        /// </summary>
        /// <remarks>
        /// The default value is set to <see langword="false"/>.
        /// </remarks>
        [DefaultValue(DefaultSnapBordersToData)]
        public bool SnapBordersToData
        {
            get { return this._SnapBordersToData; }
            set
            {
                this._SnapBordersToData = value;

                this.OnStyleChanged();
            }
        }
		
		/// <summary>
		/// The <see cref="BorderStyle"/> to be applied to the table.
		/// </summary>
		public BorderStyle BorderStyle
		{
			get{ return this._BorderStyle; }
            set
            {
                // The old border is detached before the swap so that it no longer invalidates this
                // table's owner if it is shared elsewhere or edited later.
                if (this._BorderStyle != value)
                {
                    if (this._BorderStyle != null)
                        this._BorderStyle.Owner = null;   
                    
                    this._BorderStyle = value;
                    
                    if (this._BorderStyle != null)
                        this._BorderStyle.Owner = this._Owner;

                    this.OnStyleChanged();
                }
            }
		}

		/// <summary>
		/// The style to use for the column heading.
		/// </summary>
		public ColumnHeader ColumnDefault 
		{
			get{ return this._ColumnDefault; }
            set
            {
                // The same detach-then-attach order as BorderStyle keeps only the current default
                // header tied to the owner.
                if (this._ColumnDefault != value)
                {
                    if (this._ColumnDefault != null)
                        this._ColumnDefault.Owner = null;
                    
                    this._ColumnDefault = value;

                    if (this._ColumnDefault != null)
                        this._ColumnDefault.Owner = this._Owner;

                    this.OnStyleChanged();
                }
            }
		}

		/// <summary>
		/// Gets if the current instance is the default <see cref="TableStyle"/> style.
		/// </summary>
		public bool IsDefaultTableStyle
		{
			get
			{
                // Every part must match its default, including the name; a style renamed to
                // anything but "(default)" is never the default even with no other change. This
                // throws if BorderStyle or ColumnDefault was set to null.
                return this._BorderStyle.IsDefaultBorderStyle
                    && this._ColumnDefault.IsDefaultColumnHeader 
                    && this._Columns.Count == 0
                    && this._RowStyles.Count == 0
                    && this._AutoDetectHeadings == DefaultAutoDetectHeadings
                    && this._Name == DefaultStyleName
                    && this._SnapBordersToData == DefaultSnapBordersToData;
            }
		}

		/// <summary>
		/// Determines if the ColumnDefault value needs to be serialized.
		/// </summary>
		/// <returns>True if serialization happens.</returns>
        private bool ShouldSerializeColumnDefault()
		{
			// This is read by the designer serializer through its naming convention; a null
			// ColumnDefault makes it throw.
			return (!this.ColumnDefault.IsDefaultColumnHeader);
		}

		/// <summary>
		/// Resets the ColumnDefault value.
		/// </summary>
		private void ResetColumnDefault()
		{
			this.ColumnDefault = new ColumnHeader();
		}

        private bool ShouldSerializeBorderStyle()
        {
            return !this.BorderStyle.IsDefaultBorderStyle;
        }

        private void ResetBorderStyle()
        {
            this.BorderStyle = new BorderStyle();
        }

        #endregion

        /// <summary>
        /// Copies <see cref="TableStyle"/>
        /// </summary>
        /// <param name="tableStyle">TableStyle to copy from.</param>
        public void CopyFrom(TableStyle tableStyle)
        {
            // The owner is copied first so that each following setter and child copy repaints the
            // source's owner.
            this.Owner = tableStyle.Owner;
            this.Name = tableStyle.Name;
            this.AutoDetectHeadings = tableStyle.AutoDetectHeadings;
            this.SnapBordersToData = tableStyle.SnapBordersToData;

            // The border is copied into the existing instance rather than replaced, so any other
            // holder of this border object sees the new values.
            this.BorderStyle.CopyFrom(tableStyle.BorderStyle);

            this.RowStyles.Clear();
            foreach (RowStyle rs in tableStyle.RowStyles)
                this.RowStyles.Add(rs.Clone() as RowStyle);

            // Columns are cloned, like rows and the default header, so the two styles share no
            // ColumnHeader objects afterwards.
            this.ColumnDefault = tableStyle.ColumnDefault.Clone() as ColumnHeader;
            this.Columns.Clear();
            foreach (ColumnHeader ch in tableStyle.Columns)
                this.Columns.Add(ch.Clone() as ColumnHeader);
        }

		#region Private Helper Functions

		/// <summary>
		/// Helper function to repaint the owner when the style changes.
		/// </summary>
		private void OnStyleChanged()
		{
            if (this._Owner != null)
                this._Owner.Invalidate();
		}

		#endregion

		#region Overridden Public Methods
		/// <summary>
		/// Converts object to string.
		/// </summary>
		/// <returns>Converts object to string.</returns>
		public override string ToString()
		{
			// A null name differs from String.Empty and is returned as is, so ToString can return
			// null.
			if(this._Name != String.Empty)
				return this._Name;
			else
				return base.ToString();
		}
		#endregion

		#region Implementation of ICloneable

		/// <summary>
		/// Creates a new TableStyle with the same values as the current TableStyle.
		/// </summary>
		/// <returns>A cloned copy of this TableStyle.</returns>
		public object Clone()
		{
			TableStyle result = new TableStyle();

            // The owner is set while the clone's collections are still empty, so it reaches the
            // items added below only if those collections apply their owner on add.
            result.Owner = this.Owner;
            result.Name = this.Name;
            result.AutoDetectHeadings = this.AutoDetectHeadings;
            result.SnapBordersToData = this.SnapBordersToData;

            result.BorderStyle = this._BorderStyle.Clone() as BorderStyle;
            
            foreach (RowStyle rs in this.RowStyles)
                result.RowStyles.Add(rs.Clone() as RowStyle);

            result.ColumnDefault = this.ColumnDefault.Clone() as ColumnHeader;

            // As in CopyFrom, column headers are cloned rather than shared with the source.
            foreach (ColumnHeader ch in this.Columns)
                result.Columns.Add(ch.Clone() as ColumnHeader);

			return result;
		}
		#endregion


        #region Implementation of IDisposable

        public void Dispose()
        {

        }

        #endregion
    }

}
