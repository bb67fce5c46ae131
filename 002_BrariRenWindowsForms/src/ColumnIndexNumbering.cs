namespace BrariRen.Windows.Forms
{
    /// <summary>
    /// The side of the row from which a column index is counted.
    /// </summary>
    public enum ColumnIndexNumbering
    {
        /// <summary>
        /// The index is counted from the left-most column.
        /// </summary>
        FromLeft = 0,
        /// <summary>
        /// The index is counted from the right-most column.
        /// </summary>
        FromRight = 1
    }
}
