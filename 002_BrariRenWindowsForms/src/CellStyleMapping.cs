using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// Defines a mapping of a <see cref="CellStyle"/> template to a specific table column.
	/// </summary>
	[
		Serializable,
		TypeConverter( typeof( CellStyleMappingConverter ) )
	]
	public class CellStyleMapping
	{
		#region Constructor(s)
		/// <summary>
		/// Base constructor.
		/// </summary>
		public CellStyleMapping()
		{
		}
		/// <summary>
		/// Constructor for the class.
		/// </summary>
		/// <param name="columnIndex">The column index (0...n) to map to the CellStyle name.</param>
		/// <param name="side">Whether to start from the left (FromLeft) or from the right
		/// (FromRight) of the column indices.</param>
		/// <param name="cellStyleName">The name of the CellStyle to use for the column.</param>
		public CellStyleMapping( int columnIndex, ColumnIndexNumbering side, string cellStyleName )
		{
			// ColumnIndex is counted from whichever side the numbering names, e.g. 0 FromRight is
			// the last column.
			_columnIndex = columnIndex;
			_columnIndexNumbering = side;
			_cellStyleName = cellStyleName;
		}

		#endregion
		#region Method Declaration(s)

		#region Methods (private)

		private void invalidateOwner()
		{
			if( Owner != null )
				Owner.Invalidate();
		}

		#endregion

		#endregion
		#region Property Declaration(s)
		
		[NonSerialized]
		private Control _owner;
		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Forms.Control"/> object
		/// which owns or connects to this <c>CellStyle</c> object.  This is used to track changes in the
		/// Visual Studio .NET IDE.
		/// </summary>
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ),
		 DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), DefaultValue( null )]
		public Control Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
		
		private int _columnIndex = 0;
		/// <summary>
		/// Gets or sets the column index (0...n) to map to the CellStyle name.
		/// </summary>
		public int ColumnIndex
		{
			get { return _columnIndex; }
			set
			{
				_columnIndex = value;
				invalidateOwner();
			}
		}

		private ColumnIndexNumbering _columnIndexNumbering = ColumnIndexNumbering.FromLeft;
		/// <summary>
		/// Gets or sets the numbering scheme to use when mapping to columns.  Whether to start from left
		/// (<c>ColumnIndexNumbering.FromLeft</c>), or from right (<c>ColumnIndexNumbering.FromRight</c>).
		/// </summary>
		public ColumnIndexNumbering ColumnIndexNumbering
		{
			get { return _columnIndexNumbering; }
			set
			{
				_columnIndexNumbering = value;
				invalidateOwner();
			}
		}
		
		/// <summary>
		/// This default matches CellStyle.DefaultName.
		/// </summary>
		private string _cellStyleName = "(default)";
		/// <summary>
		/// Gets or sets the name of the CellStyle to use for the given column.
		/// </summary>
		[TypeConverter( typeof ( CellStyleNameConverter ) )]
		public string CellStyleName
		{
			get { return _cellStyleName; }
			set
			{
				_cellStyleName = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// Gets or sets the context-sensitive instance.
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object ContextInstance
		{
			get { return _contextInstance; }
			set
			{
				_contextInstance = value;
				invalidateOwner();
			}
		}
		private object _contextInstance = null;

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// ContextInstance is not copied into the clone.
			CellStyleMapping cs = new CellStyleMapping( 
				this.ColumnIndex,
				this.ColumnIndexNumbering,
				this.CellStyleName );
			cs.Owner = this.Owner;

			return cs;
		}

		#endregion
	}
}
