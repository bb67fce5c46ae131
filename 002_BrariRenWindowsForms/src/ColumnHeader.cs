using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// Specifies information about a single column.
	/// </summary>
	[
		Serializable,
		TypeConverter( typeof( Design.ColumnHeaderConverter ) ),
		ToolboxItem( false ),
		DesignTimeVisible( false ),
		DefaultProperty( "Text" )
	]
	public class ColumnHeader : ICloneable
	{
		#region Constructor(s)

		private const string DEFAULT_TEXT = "column";
		private const int DEFAULT_WIDTH = 70;
		private const HorizontalAlignment DEFAULT_TEXTALIGNMENT = HorizontalAlignment.Left;

		/// <summary>
		/// Initializes a new instance of the ColumnHeader class.
		/// </summary>
		public ColumnHeader()
		{
			width = DEFAULT_WIDTH;
			text = DEFAULT_TEXT;
			_textalign = DEFAULT_TEXTALIGNMENT;
		}
		/// <summary>
		/// Initializes a new instance of the ColumnHeader
		/// class, specifying the text for the header and the width of the column.
		/// </summary>
		/// <param name="text">The text for the header.</param>
		/// <param name="width">The width of the column.</param>
		public ColumnHeader( string text, int width )
		{
			// Alignment stays Left from its field initializer; unlike the default constructor,
			// text and width are not defaulted.
			this.text = text;
			this.width = width;
		}

		/// <summary>
		/// Initializes a new instance of the ColumnHeader
		/// class, specifying the text for the header, the width of the column, and the text alignment of the column header.
		/// </summary>
		/// <param name="text">The text for the header.</param>
		/// <param name="width">The width of the column.</param>
		/// <param name="stringAlignment">The text alignment within the header.</param>
		public ColumnHeader( string text, int width, HorizontalAlignment stringAlignment ) :
			this( text, width )
		{
			_textalign = stringAlignment;
		}

		#endregion
		#region Property Declaration(s)

		[NonSerialized]
		private Control _owner;
		/// <summary>
		/// Gets or sets the owning object.
		/// </summary>
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ),
		 DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), DefaultValue( null )]
		public Control Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}
		

		private string text;
		/// <summary>
		/// Indicates the text for the header.
		/// </summary>
		[DefaultValue( null ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				invalidateOwner();
			}
		}
		
		private int width;
		/// <summary>
		/// Indicates the width of the column.
		/// </summary>
		[DefaultValue( DEFAULT_WIDTH ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public int Width
		{
			get { return width; }
			set
			{
				width = value;
				invalidateOwner();
			}
		}
		
		private HorizontalAlignment _textalign = HorizontalAlignment.Left;
		/// <summary>
		/// Indicates the alignment of text in the header.
		/// </summary>
		[DefaultValue( HorizontalAlignment.Left )]
		public HorizontalAlignment TextAlignment
		{
			get { return _textalign; }
			set
			{
				_textalign = value;
				invalidateOwner();
			}
		}

		/// <summary>
		/// Gets whether or not all the values of the class are default values or not.
		/// </summary>
		public bool IsDefaultColumnHeader
		{
			get
			{
				// This is true only when text, width and alignment all equal the constants used by
				// the parameterless constructor.
				return _textalign == DEFAULT_TEXTALIGNMENT &&
					text == DEFAULT_TEXT &&
					width == DEFAULT_WIDTH;
			}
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
		#region ICloneable Members

		public object Clone()
		{
			// Owner is copied across, so the clone invalidates the same control as the original.
			ColumnHeader retval = new ColumnHeader();
			retval.Text		= text;
			retval.Width	= width;
			retval.TextAlignment = _textalign;
			retval.Owner	= _owner;

			return retval;
		}

		#endregion
	}
}
