using System.Drawing;
using BrariRen.Windows.Forms;

namespace BrariRen.Shared
{
	/// <summary>
	/// The steps of drawing a table: a table is begun, then each row is begun, its cells drawn
	/// (or only measured) and ended, then the table is ended.
	/// </summary>
	internal abstract class TableRenderUI
	{
		protected TableStyle _tablestyle;

		protected TableRenderUI( TableStyle tableStyle )
		{
			_tablestyle = tableStyle;
		}

		public abstract void BeginTable();

		public abstract void BeginRow( int currentrowtotal, int currentrowonpage );

		public abstract Size DrawCell( bool measureonly, RowStyle rowstyle, int index, object content );

		public abstract void EndRow( int currentrowtotal, int currentrowonpage );

		public abstract void EndTable();
	}
}
