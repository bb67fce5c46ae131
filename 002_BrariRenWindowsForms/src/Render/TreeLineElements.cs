namespace BrariRen.Windows.Forms.Render
{
    /// <summary>
    /// Line elements for a tree-structured rendering.
    /// </summary>
    public enum TreeLineElements
    {
        /// <summary>
        /// Only the horizontal mark, for an only root node.
        /// </summary>
        OnlyChild = 0,
        /// <summary>
        ///  Has horizontal line below it for the first child.
        /// </summary>
        FirstChild = 1,
        /// <summary>
        /// Has neither horizontal above nor below for middle children.
        /// </summary>
        MiddleChild = 2,
        /// <summary>
        /// Has horizontal above it only for the last child.
        /// </summary>
        LastChild = 3,
        /// <summary>
        /// Has neither horizonal above nor below for simple pass-through lines.
        /// </summary>
        NoChild = 4,
        /// <summary>
        /// No element (used when there is space between elements).
        /// </summary>
        None = 5
    }
}
