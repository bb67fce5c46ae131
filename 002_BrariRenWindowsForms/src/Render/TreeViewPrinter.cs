using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace BrariRen.Windows.Forms.Render
{
	/// <summary>
	/// Prints a TreeView a node a line, each line one ItemHeight high, starting from the tree's
	/// root nodes or from the nodes placed in RootNodes. A node's children follow it when it is
	/// expanded or PrintCollapsed is set. Draw continues from the next node, until Reset.
	/// </summary>
	internal class TreeViewPrinter
	{
		private TreeView _tree;
		private bool _printCollapsed;
		private bool _autoDetectRootNodes = true;
		private ArrayList _rootNodes = new ArrayList();
		/// <summary>
		/// The nodes to print, in order, with their levels below the printed roots; built by the
		/// first Draw after Reset.
		/// </summary>
		private ArrayList _lines;
		private ArrayList _levels;
		private int _nextLine;

		public TreeViewPrinter( TreeView tree, bool printCollapsed )
		{
			_tree = tree;
			_printCollapsed = printCollapsed;
		}

		/// <summary>
		/// Whether collapsed nodes print with their children, as if expanded: PrintTreeView's
		/// PrintTreeExpanded, as TreeNodeRenderer reads it.
		/// </summary>
		public bool PrintCollapsed
		{
			get { return _printCollapsed; }
			set { _printCollapsed = value; }
		}

		public bool AutoDetectRootNodes
		{
			get { return _autoDetectRootNodes; }
			set { _autoDetectRootNodes = value; }
		}

		/// <summary>
		/// The nodes printing starts from when AutoDetectRootNodes is false.
		/// </summary>
		public ArrayList RootNodes
		{
			get { return _rootNodes; }
		}

		private IList PrintedRoots
		{
			get { return _autoDetectRootNodes ? (IList)_tree.Nodes : _rootNodes; }
		}

		public void Reset()
		{
			_lines = null;
			_nextLine = 0;
		}

		private void AddLines( TreeNode node, int level )
		{
			_lines.Add( node );
			_levels.Add( level );
			if( node.IsExpanded || _printCollapsed )
			{
				foreach( TreeNode child in node.Nodes )
					AddLines( child, level + 1 );
			}
		}

		/// <summary>
		/// Draws the next nodes into rect, as many as fit.
		/// </summary>
		public void Draw( Graphics g, Rectangle page, Rectangle rect, out Rectangle rectangleUsed, out bool hasMorePages )
		{
			rectangleUsed = new Rectangle( rect.Location, new Size( rect.Width, 0 ) );
			hasMorePages = false;
			if( _tree == null )
				return;

			if( _lines == null )
			{
				_lines = new ArrayList();
				_levels = new ArrayList();
				foreach( TreeNode root in PrintedRoots )
					AddLines( root, 0 );
			}

			using( Brush lineBrush = new SolidBrush( _tree.ForeColor ) )
			{
				while( _nextLine < _lines.Count && rectangleUsed.Height + _tree.ItemHeight <= rect.Height )
				{
					TreeNodeRenderer renderer = new TreeNodeRenderer( this, (TreeNode)_lines[_nextLine], (int)_levels[_nextLine], _tree.Font );
					renderer.DrawNode( g, new Point( rect.Left, rect.Top + rectangleUsed.Height ), lineBrush );
					rectangleUsed.Height += _tree.ItemHeight;
					_nextLine++;
				}
			}
			hasMorePages = _nextLine < _lines.Count;
		}

		private IList Siblings( TreeNode node )
		{
			if( PrintedRoots.Contains( node ) )
				return PrintedRoots;
			return node.Parent != null ? node.Parent.Nodes : _tree.Nodes;
		}

		/// <summary>
		/// Whether the node comes last among its siblings, or among the printed roots for a root.
		/// </summary>
		public bool IsLastNode( TreeNode node )
		{
			IList siblings = Siblings( node );
			return siblings.Count > 0 && siblings[siblings.Count - 1] == node;
		}

		/// <summary>
		/// Whether the node comes first among its siblings, or among the printed roots for a root.
		/// </summary>
		public bool IsFirstNode( TreeNode node )
		{
			IList siblings = Siblings( node );
			return siblings.Count > 0 && siblings[0] == node;
		}
	}
}
