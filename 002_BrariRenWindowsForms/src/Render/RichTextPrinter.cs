using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms.Render
{
	/// <summary>
	/// Prints a RichTextBox's text line by line, each run in its own font and colour, words
	/// wrapped at the rectangle's width. Each Draw stops where the next line would not fit and the
	/// next one continues from there, until Reset. The text is laid out with GDI+ from the runs the
	/// box reports (its selection font and colour); the laid-out lines are kept as a format cache
	/// until ClearFormatCache.
	/// </summary>
	internal class RichTextPrinter
	{
		/// <summary>
		/// A piece of one line in one font and colour.
		/// </summary>
		private class Piece
		{
			public string Text;
			public Font Font;
			public Color Color;
			public float X;
		}

		private class Line
		{
			public ArrayList Pieces = new ArrayList();
			public float Height;
			public float Ascent;
			public int End;
		}

		private static StringFormat Measuring = MeasuringFormat();

		private RichTextBox _box;
		/// <summary>
		/// The index of the first character not yet printed.
		/// </summary>
		private int _position;
		private ArrayList _lines;
		private int _nextLine;

		public RichTextPrinter( RichTextBox box )
		{
			_box = box;
		}

		/// <summary>
		/// True while there is a box with text left to print.
		/// </summary>
		public bool IsActive
		{
			get { return _box != null && _position < _box.TextLength; }
		}

		public void Reset()
		{
			_position = 0;
			_lines = null;
		}

		public void ClearFormatCache()
		{
			_lines = null;
		}

		public void Draw( Graphics g, Rectangle page, Rectangle rect, out Rectangle rectangleUsed, out bool hasMorePages )
		{
			rectangleUsed = new Rectangle( rect.Location, new Size( rect.Width, 0 ) );
			if( !IsActive )
			{
				hasMorePages = false;
				return;
			}

			if( _lines == null )
			{
				_lines = Layout( g, rect.Width );
				_nextLine = 0;
			}

			float top = rect.Top;
			while( _nextLine < _lines.Count )
			{
				Line line = (Line)_lines[_nextLine];
				if( top + line.Height > rect.Bottom )
					break;
				foreach( Piece piece in line.Pieces )
				{
					float ascent = Ascent( g, piece.Font );
					using( Brush brush = new SolidBrush( piece.Color ) )
						g.DrawString( piece.Text, piece.Font, brush, rect.Left + piece.X, top + line.Ascent - ascent, StringFormat.GenericTypographic );
				}
				top += line.Height;
				_position = line.End;
				_nextLine++;
			}
			rectangleUsed.Height = (int)Math.Ceiling( top - rect.Top );
			hasMorePages = _nextLine < _lines.Count;
		}

		/// <summary>
		/// Typographic measuring that counts trailing spaces, so words line up as drawn.
		/// </summary>
		private static StringFormat MeasuringFormat()
		{
			StringFormat format = new StringFormat( StringFormat.GenericTypographic );
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			return format;
		}

		private static float Ascent( Graphics g, Font font )
		{
			FontFamily family = font.FontFamily;
			return font.GetHeight( g ) * family.GetCellAscent( font.Style ) / family.GetLineSpacing( font.Style );
		}

		/// <summary>
		/// Breaks the text from the current position into lines no wider than width, breaking
		/// after spaces, at line ends and inside words wider than a line.
		/// </summary>
		private ArrayList Layout( Graphics g, int width )
		{
			ArrayList lines = new ArrayList();
			string text = _box.Text;
			int selectionStart = _box.SelectionStart, selectionLength = _box.SelectionLength;
			Line line = new Line();
			float x = 0;
			int i = _position;
			while( i < text.Length )
			{
				if( text[i] == '\n' )
				{
					i++;
					FinishLine( g, lines, line, i );
					line = new Line();
					x = 0;
					continue;
				}

				// A word with its following spaces, in one font and colour.
				_box.Select( i, 1 );
				Font font = _box.SelectionFont;
				Color color = _box.SelectionColor;
				int end = i + 1;
				while( end < text.Length && text[end] != '\n' && !(text[end] != ' ' && text[end - 1] == ' ') && SameRun( end, font, color ) )
					end++;
				string word = text.Substring( i, end - i );
				float wordWidth = g.MeasureString( word.TrimEnd( ' ' ), font, PointF.Empty, Measuring ).Width;
				if( x > 0 && x + wordWidth > width )
				{
					FinishLine( g, lines, line, i );
					line = new Line();
					x = 0;
				}
				// A word wider than the line is broken where the line is full; the rest goes on
				// the next line.
				while( wordWidth > width && end - i > 1 )
				{
					end--;
					word = text.Substring( i, end - i );
					wordWidth = g.MeasureString( word.TrimEnd( ' ' ), font, PointF.Empty, Measuring ).Width;
				}

				Piece piece = new Piece();
				piece.Text = word;
				piece.Font = font;
				piece.Color = color;
				piece.X = x;
				line.Pieces.Add( piece );
				line.Height = Math.Max( line.Height, font.GetHeight( g ) );
				line.Ascent = Math.Max( line.Ascent, Ascent( g, font ) );
				x += g.MeasureString( word, font, PointF.Empty, Measuring ).Width;
				i = end;
			}
			if( line.Pieces.Count > 0 )
				FinishLine( g, lines, line, text.Length );
			_box.Select( selectionStart, selectionLength );
			return lines;
		}

		private bool SameRun( int index, Font font, Color color )
		{
			_box.Select( index, 1 );
			return _box.SelectionFont.Equals( font ) && _box.SelectionColor == color;
		}

		private void FinishLine( Graphics g, ArrayList lines, Line line, int end )
		{
			if( line.Pieces.Count == 0 )
			{
				line.Height = _box.Font.GetHeight( g );
				line.Ascent = Ascent( g, _box.Font );
			}
			line.End = end;
			lines.Add( line );
		}
	}
}
