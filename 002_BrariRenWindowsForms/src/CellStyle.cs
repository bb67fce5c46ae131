using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using BrariRen.Windows.Forms.Design;

namespace BrariRen.Windows.Forms
{
	/// <summary>
	/// Defines the functionality of a set of style traits, particularly for use in tables.
	/// </summary>
	[
	Serializable,
 	TypeConverter( typeof( CellStyleConverter ) )
	]
	public class CellStyle : ICloneable, IDisposable
	{
		#region Constructor(s)

		/// <summary>
		/// The default name for a <c>CellStyle</c> object.
		/// </summary>
		public const string DefaultName = "(default)";

		private string _name;
		private Font _font;
		private Color _backColor;
		private Color _foreColor;
		private BorderStyle _borderStyle;
		private HorizontalAlignment _align;
		private StringTrimming _trimming;
		/// <summary>
		/// The owner is not serialized, so after deserialization it must be set again before
		/// changes invalidate anything.
		/// </summary>
		[NonSerialized]
		private System.Windows.Forms.Control _owner;
		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Forms.Control"/> object
		/// which owns or connects to this <c>CellStyle</c> object.  This is used to track changes in the
		/// Visual Studio .NET IDE.
		/// </summary>
		[Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ),
			DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), DefaultValue( null )]
		public System.Windows.Forms.Control Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}


        /// <summary>
        /// Gets or sets the name of the current <c>CellStyle</c> object.
        /// </summary>
		[DefaultValue( typeof( string ), "(default)" )]
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// The font to use when rendering cell contents.
		/// </summary>
		[DefaultValue( typeof( Font ), "Microsoft Sans Serif, 8.25pt" )]
		public Font Font
		{
			get { return _font; }
			set
			{
				_font = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// The background color for the cell.
		/// </summary>
		[DefaultValue( typeof( Color ), "White" )]
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				_backColor = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// The foreground color for the cell.
		/// </summary>
		[DefaultValue( typeof( Color ), "Black" )]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				_foreColor = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// The border style for the <c>CellStyle</c>.
		/// </summary>
		public BorderStyle BorderStyles
		{
			get { return _borderStyle; }
			set
			{
				_borderStyle = value;
				// The new border style is tied to this style's current owner; it must not be null
				// or this line throws.
				_borderStyle.Owner = Owner;
				invalidateOwner();
			}
		}
		/// <summary>
		/// The alignment of the string relative to the cell.
		/// </summary>
		[DefaultValue( HorizontalAlignment.Left )]
		public HorizontalAlignment TextAlignment
		{
			get { return _align; }
			set
			{
				_align = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// Determines how the string is trimmed when the cell is too small.
		/// </summary>
		[DefaultValue( StringTrimming.EllipsisCharacter )]
		public StringTrimming StringTrimming
		{
			get { return _trimming; }
			set
			{
				_trimming = value;
				invalidateOwner();
			}
		}
		/// <summary>
		/// Creates a new instance of the <c>CellStyle</c> class using Microsoft Sans Serif, 8.25pt as the font.
		/// </summary>
		public CellStyle()
		{
			// Each style owns its own Font instance, which Dispose releases.
			_font			= new Font( "Microsoft Sans Serif", 8.25f );
			_name			= DefaultName;
			_backColor		= Color.White;
			_foreColor		= Color.Black;
			_borderStyle	= new BorderStyle();
			_align			= HorizontalAlignment.Left;
			_trimming		= StringTrimming.EllipsisCharacter;
		}
		/// <summary>
		/// Creates a new instance of the <c>CellStyle</c> class using the given default font.
		/// </summary>
		/// <param name="defaultFont">The defaultFont to use for the CellStyle.</param>
		public CellStyle( Font defaultFont ) : this()
		{
			if( defaultFont != null )
			{
				_font.Dispose();
				_font = defaultFont.Clone() as Font;
			}
		}
		/// <summary>
		/// Creates a new instance of <c>CellStyle</c> with the given default font and colors.
		/// </summary>
		/// <param name="defaultFont">Font to use for the default font.</param>
		/// <param name="backgroundColor">Color to use for the background.</param>
		/// <param name="foregroundColor">Color to use for the foreground.</param>
		public CellStyle( Font defaultFont, Color backgroundColor, Color foregroundColor ) : this( defaultFont )
		{
			_backColor = backgroundColor;
			_foreColor = foregroundColor;
		}
		/// <summary>
		/// Creates a new instance of <c>CellStyle</c> with the given defaults and font, colors, and borderstyle.
		/// </summary>
		/// <param name="defaultFont">Font to use for the default font.</param>
		/// <param name="backgroundColor">Color to use for the background.</param>
		/// <param name="foregroundColor">Color to use for the foreground.</param>
		/// <param name="borderStyle">A BorderStyle object containing the border styles for this CellStyle.</param>
		public CellStyle( Font defaultFont, Color backgroundColor, Color foregroundColor, BorderStyle borderStyle ) : this( defaultFont, backgroundColor, foregroundColor )
		{
			if( borderStyle != null )
				_borderStyle = borderStyle.Clone() as BorderStyle;
		}
		/// <summary>
		/// Creates a new instance of <c>CellStyle</c> within the given specifications.
		/// </summary>
		/// <param name="name">The name of this <c>CellStyle</c> object.</param>
		/// <param name="defaultFont">Font to use for the default font.</param>
		/// <param name="backgroundColor">Color to use for the background.</param>
		/// <param name="foregroundColor">Color to use for the foreground.</param>
		/// <param name="borderStyle">A BorderStyle object containing the border styles for this CellStyle.</param>
		public CellStyle( string name, Font defaultFont, Color backgroundColor, Color foregroundColor,
			BorderStyle borderStyle ) : this( defaultFont, backgroundColor, foregroundColor, borderStyle )
		{
			_name = name;
		}
		/// <summary>
		/// Creates a new instance of <c>CellStyle</c> within the given specifications.
		/// </summary>
		/// <param name="name">The name of this <c>CellStyle</c> object.</param>
		/// <param name="defaultFont">Font to use for the default font.</param>
		/// <param name="backgroundColor">Color to use for the background.</param>
		/// <param name="foregroundColor">Color to use for the foreground.</param>
		/// <param name="borderStyle">A BorderStyle object containing the border styles for this CellStyle.</param>
		/// <param name="stringAlignment">A HorizontalAlignment value indicating the text alignment.</param>
		/// <param name="stringTrimming">A StringTrimming value indicating how the StringFormat will trim text.</param>
		public CellStyle( string name, Font defaultFont, Color backgroundColor, Color foregroundColor,
			BorderStyle borderStyle, HorizontalAlignment stringAlignment, StringTrimming stringTrimming ) :
			this( name, defaultFont, backgroundColor, foregroundColor, borderStyle )
		{
			_align		= stringAlignment;
			_trimming	= stringTrimming;
		}

		#endregion
		#region Method Declaration(s)

		/// <summary>
		/// Copies the name, font, colors, borders and text alignment from the given <c>CellStyle</c> object.
		/// </summary>
		/// <param name="cellStyle">The cell style to copy from.</param>
		public void CopyFrom( CellStyle cellStyle )
		{
			if( cellStyle == null )
				throw new ArgumentNullException( "cellStyle" );
			
			Name			= cellStyle.Name;
			// StringTrimming and Owner are not copied; the borders are copied into the existing
			// border object, not replaced. The style's own font is released once replaced.
			Font ownFont	= _font;
			Font			= cellStyle.Font.Clone() as Font;
			ownFont.Dispose();
			BackColor		= cellStyle.BackColor;
			ForeColor		= cellStyle.ForeColor;
			BorderStyles.CopyFrom( cellStyle.BorderStyles );
			TextAlignment	= cellStyle.TextAlignment;
		}
		
		#region Methods (private)

		private void invalidateOwner()
		{
			if( Owner != null )
				Owner.Invalidate();
		}

		#endregion

		#endregion

		internal static StringAlignment ToStringAlignment( HorizontalAlignment ha )
		{
			switch( ha )
			{
				case HorizontalAlignment.Left: return StringAlignment.Near;
				case HorizontalAlignment.Right: return StringAlignment.Far;
				// Any value other than Left or Right, including Center, maps to Center.
				default: return StringAlignment.Center;
			}
		}

		#region IDisposable Member

		public void Dispose()
		{
			// Disposing the font breaks any later use of this style for drawing or cloning.
			_font.Dispose();
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Creates a new instance of this object that is an exact clone.
		/// </summary>
		/// <returns>Returns the new <c>CellStyle</c>.</returns>
		public object Clone()
		{
			// The constructors clone the font and border style, so the copy shares neither with
			// this style.
			CellStyle ret	= new CellStyle( 
									Name,
									Font,
									BackColor,
									ForeColor,
									BorderStyles,
									TextAlignment,
									StringTrimming );
			ret.Owner = this.Owner;

			return ret;
		}

		#endregion
	}
}
