using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms.Render
{
    /// <summary>
    /// A class used to render <c>TreeNode</c>s to an image.
    /// </summary>
    internal class TreeNodeRenderer
	{
		/// <summary>
		/// Renders a single node with its indent lines, expand box, checkbox, icon and text, in
		/// that order from left to right.
		/// </summary>
		private TreeViewPrinter		_printer				= null;
		private TreeNode			_node					= null;
		private int					_level					= 0;
		private Font				_treeNodeDefaultFont	= null;
        private Color _lineColor = Color.SlateGray;
		
		/// <summary>
		/// Constructs a new instance of <c>TreeNodeRenderer</c>.
		/// </summary>
		/// <param name="printer">The printer that this belongs to.</param>
		/// <param name="node">The node to render.</param>
		/// <param name="level">The node's level in the tree.</param>
		/// <param name="defaultFont">The default font to use if the TreeNode doesn't specify one.</param>
		public TreeNodeRenderer( TreeViewPrinter printer, TreeNode node, int level, Font defaultFont )
		{
			_printer		= printer;
			_node			= node;
			_level			= level;
			_treeNodeDefaultFont = defaultFont;
		}
		
		#region Properties
		/// <summary>
        /// Gets or sets the current node in this rendering operation.
		/// </summary>
		public TreeNode Node
		{
			get { return _node; }
			set { _node = value; }
		}
		/// <summary>
        /// Gets or sets the node's level in the tree.
		/// </summary>
		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}
		#endregion

        #region Methods
		/// <summary>
        /// Renders the node.
		/// </summary>
		/// <param name="g">The graphics object to use for rendering.</param>
		/// <param name="defaultPoint">The default point to be used when rendering the item.</param>
		/// <param name="lineBrush">The brush to use for the lines in the <c>TreeView</c>.</param>
        public void DrawNode( Graphics g, Point defaultPoint, Brush lineBrush )
		{
			// we need:  root node, current node, (current) level, image list
			TreeView treeview		= _node.TreeView;
			// These stay None unless the matching TreeView option is on, and None tells DrawLine
			// to skip that part.
			TreeLineElements dotsGroup	= TreeLineElements.None;
            TreePlusMinusElements plusminus = TreePlusMinusElements.None;
			Point renderPoint		= defaultPoint;

			// draw the indentation lines
			DrawIndent( g, ref renderPoint, lineBrush );
				
			// draw the dots and the plus/minus
			Rectangle rect			= new Rectangle( renderPoint, new Size( treeview.Indent, treeview.ItemHeight ) );
			
			if( treeview.ShowLines ) // draw the dots
			{
				// Which lines are drawn depends on whether the printer reports the node as last or
				// first among its siblings.
				bool _lastChildOfParent	= _printer.IsLastNode( _node );
				bool _firstRoot			= _printer.IsFirstNode( _node );

				// determine what type of dots to draw - lines or corners
                if( _node.Parent != null ) // it's a child of a child node
				{
                    // The last child gets a corner with no line running downward, since nothing
                    // follows it.
                    if( _lastChildOfParent ) dotsGroup = TreeLineElements.LastChild;
					else
						dotsGroup = TreeLineElements.MiddleChild;
				}
				else // it's a node of the top-level root (it has no parent)
				{
					// check against the first root node; an only root has nothing above or below it
					if( _firstRoot && _lastChildOfParent )
						dotsGroup = TreeLineElements.OnlyChild;
					else if( _firstRoot ) // check if it's the first root node
                        dotsGroup = TreeLineElements.FirstChild;
					else if( _lastChildOfParent ) dotsGroup = TreeLineElements.LastChild;
					else
						dotsGroup = TreeLineElements.MiddleChild;
				}
			}

			if( treeview.ShowPlusMinus ) // draw the plus/minus
			{
                if( _node.Nodes.Count > 0 )
				{
					// With PrintCollapsed set, every node that has children shows a minus,
					// matching a fully expanded printout.
					if( _node.IsExpanded || _printer.PrintCollapsed )
                        plusminus = TreePlusMinusElements.Minus;
					else
                        plusminus = TreePlusMinusElements.Plus;
				}
				else
					plusminus = TreePlusMinusElements.None;
			}

			// use what we found out above to draw the dots if we need to.
			if( treeview.ShowLines || treeview.ShowPlusMinus )
			{
				DrawLine( g, rect, lineBrush, dotsGroup, plusminus );
				// The render point advances one Indent only when the connector column was actually
				// drawn.
				renderPoint.X += rect.Width;
			}
				
			// draw the checkbox if it exists
			if( treeview.CheckBoxes )
			{
				// A fixed 13x13 box is centred vertically in the item height and followed by 15px,
				// leaving a 2px gap.
				Point pnt = new Point( renderPoint.X, renderPoint.Y + ((treeview.ItemHeight -13)/2) );
				Rectangle rec = new Rectangle( pnt, new Size( 13,13 ) );
						
				// draw the checkbox
				DrawCheckBox( g, rec, lineBrush );
						
				renderPoint.X += 15;
			}

			// draw the image if it exists
			if( treeview.ImageList != null )
			{
                int imgIndex = _node.ImageIndex;
				// -1 cannot be told apart from "not set", so a node set to -1 still falls back to
				// the tree's ImageIndex.
				if( -1 == imgIndex ) // we're using -1 as ImageIndex even when the node has been set -1 manually; can't be helped...
					imgIndex = treeview.ImageIndex;
						
				if( -1 != imgIndex )
				{
					Point loc = new Point( renderPoint.X +1,
						renderPoint.Y + ((treeview.ItemHeight - treeview.ImageList.ImageSize.Height)/2) );
					Rectangle rect2 = new Rectangle( loc, new Size( treeview.ImageList.ImageSize.Width,
						treeview.ImageList.ImageSize.Height ) );
							
					// The index is not range-checked against the image list.
					g.DrawImage( treeview.ImageList.Images[imgIndex], rect2 );

					// Adds the image width plus 2px, 1px before and 1px after the icon.
					renderPoint.X = renderPoint.X + treeview.ImageList.ImageSize.Width +2; // increment by an extra 2
				}
			}

            Font nodeFont = _node.NodeFont;
            if( nodeFont == null )
                nodeFont = _treeNodeDefaultFont;
				
			StringFormat sf	= new StringFormat( StringFormat.GenericDefault );
			sf.LineAlignment = StringAlignment.Center;
					
			// The point moves to the item's vertical middle because the text is drawn centred on
			// that line.
			renderPoint.Y				+= (treeview.ItemHeight / 2);

            bool brushIsDisposable = false;
            // A node colour is used only when it differs from the tree's and is not fully
            // transparent; an unset node colour therefore falls back to the line brush.
            if( treeview.ForeColor.ToArgb() != _node.ForeColor.ToArgb() )
            {
                if( _node.ForeColor.A != 0 ) // specific color
                {
                    // Only a brush created here is disposed; the caller's brush is left alone.
                    brushIsDisposable = true;
                    lineBrush = new SolidBrush( _node.ForeColor );
                }
            }

			g.DrawString( _node.Text, nodeFont, lineBrush, renderPoint, sf );
			sf.Dispose();

            if( brushIsDisposable )
                lineBrush.Dispose();
		}
		
		/// <summary>
		/// Draws the indentation lines in front of the node and advances the render point past them.
		/// </summary>
		/// <param name="g">The graphics object to use for rendering.</param>
		/// <param name="renderPoint">The current render point, which is moved past the indentation.</param>
		/// <param name="lineBrush">The brush to use for the lines.</param>
		protected virtual void DrawIndent( Graphics g, ref Point renderPoint, Brush lineBrush )
		{
			TreeView treeview = _node.TreeView;

            if( treeview.ShowLines )
            {
                // One column is drawn per ancestor level; a vertical line is drawn only where that
                // ancestor still has siblings below it.
                for( int j=0; j<_level; j++ )
                {
                    bool j_wasLastNode = wasLastNode( _level - j, _node.Parent );
                    Rectangle rect = new Rectangle( renderPoint, new Size( treeview.Indent, treeview.ItemHeight ) );

                    // Column 0 is the root column and is drawn only when ShowRootLines is set.
                    if( ( j == 0 && treeview.ShowRootLines ) || j > 0 )
                    {
                        if( !j_wasLastNode ) DrawLine( g, rect, lineBrush, TreeLineElements.NoChild, TreePlusMinusElements.None );
                    }

                    renderPoint.X += rect.Width;
                }
            }
            else
            {
                // Without lines the text is simply shifted by level times Indent.
                renderPoint.X += _level * treeview.Indent;
            }
        }

		/// <summary>
		/// Walks n-1 steps up from node; if it reaches a root first, it stays there rather than
		/// stepping to null.
		/// </summary>
		private bool wasLastNode( int n, TreeNode node )
		{
			TreeNode tempNode = node;
			
            for( int i = 1; i < n; i++ )
			{
                if( tempNode.Parent != null )
                {
                    tempNode = tempNode.Parent;
                }
			}

			return _printer.IsLastNode( tempNode );
		}

        /// <summary>
        /// Handles the rendering of the checkbox that would be displayed within the given rectangle.
        /// </summary>
        /// <param name="g">The graphics handle to the image we are rendering.</param>
        /// <param name="r">The area the checkbox was to be displayed within, if it would be displayed
        /// in the context of a standard <c>TreeView</c> control.</param>
        /// <param name="foreBrush">The solid brush to use to render the image.</param>
        protected virtual void DrawCheckBox( Graphics g, Rectangle r, Brush foreBrush )
        {
			// The foreBrush argument is not used; the system checkbox style is drawn.
			ControlPaint.DrawCheckBox( g, r, (_node.Checked ? ButtonState.Checked : ButtonState.Normal) );
        }

        /// <summary>
        /// Handles the rendering of the indentation lines (<c>TreeView.ShowLines = true</c>), the plus
        /// and minus buttons and the root nodes' lines (<c>ShowPlusMinus = true, ShowRootLines = true</c>), or both.
        /// </summary>
        /// <param name="g">The graphics object to use for rendering.</param>
		protected virtual void DrawLine( Graphics g, Rectangle r, Brush foreBrush, TreeLineElements tld, TreePlusMinusElements pm )
		{
			TreeView treeview	= _node.TreeView;
			
			bool drawTopDot		= false;
			bool drawMiddleDot	= false;
			bool drawBottomDot	= false;

			// Top draws the upper half of the vertical line, middle the lower half and bottom the
			// horizontal stub, e.g. LastChild gives an "L" shape and MiddleChild a "T".
			drawTopDot		= ( tld == TreeLineElements.MiddleChild ||
				tld == TreeLineElements.LastChild ||
				tld == TreeLineElements.NoChild );
			drawMiddleDot	= ( tld == TreeLineElements.MiddleChild ||
				tld == TreeLineElements.FirstChild ||
				tld == TreeLineElements.NoChild );
			drawBottomDot	= ( tld == TreeLineElements.MiddleChild ||
				tld == TreeLineElements.OnlyChild ||
				tld == TreeLineElements.FirstChild ||
				tld == TreeLineElements.LastChild );
			
			// Drawing takes place in cell-local coordinates; the matching reverse translate at the
			// end must stay, or later drawing would be offset.
			g.TranslateTransform( r.Location.X, r.Location.Y );
			
			// variables for the two styles we're using
			int middle		= r.Width / 2;
			int bottomhalf	= r.Height / 2; // top half is 0 to bottomhalf.
			
			// begin actual drawing
			
			Pen p = new Pen( _lineColor );
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
				
			if( drawTopDot ) g.DrawLine( p, middle, 0, middle, bottomhalf );
			if( drawMiddleDot ) g.DrawLine( p, middle, bottomhalf, middle, r.Height );
			if( drawBottomDot ) g.DrawLine( p, middle, bottomhalf, r.Width, bottomhalf );

			// draw the plus or minus sign
			if( pm != TreePlusMinusElements.None )
			{
				// The box side is roughly half the smaller of item height and indent, but never
				// under 12px; for example, ItemHeight 16 and Indent 19 give 7, raised to 12.
				int width = (Math.Min( treeview.ItemHeight, treeview.Indent ) -2) / 2;
				if( width < 12 )
					width = 12; // minimum 12px width for the square (or we can't really see the plus/minus)
				// For a 12px box, the gap is 2 and the pen is 1px wide.
				int gapWidth = width / 6;
				int boxLeft = middle - (width / 2);
				int boxTop = bottomhalf - (width/2);

				// The box is filled white to hide the dotted lines underneath it.
				g.FillRectangle( Brushes.White, boxLeft, boxTop, width, width );

				p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				g.DrawRectangle( p, boxLeft, boxTop, width, width );
				// The dotted pen is disposed here before the sign pen replaces it, so the dispose
				// call below releases the second pen.
				p.Dispose();
				p = new Pen( treeview.ForeColor );
				p.Width = gapWidth-1;
				
				if( pm == TreePlusMinusElements.Plus )
				{
					g.DrawLine( p, boxLeft + gapWidth, bottomhalf, boxLeft + width - gapWidth, bottomhalf );
					g.DrawLine( p, middle, boxTop + gapWidth, middle, boxTop + width - gapWidth );
				}
				else
				{
					g.DrawLine( p, boxLeft + gapWidth, bottomhalf, boxLeft + width - gapWidth, bottomhalf );
				}
			}

			// dispose of our pen and undo the translation
			p.Dispose();
			g.TranslateTransform( -r.Location.X, -r.Location.Y );
		}
        #endregion
	}
}
