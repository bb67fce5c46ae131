namespace BrariRen.Windows.Forms.Render
{
    /// <summary>
    /// Defines the possible plus and minus sign
    /// </summary>
    public enum TreePlusMinusElements
    {
        /// <summary>
        /// The "+" state.
        /// </summary>
        Plus = 1,
        /// <summary>
        /// The "-" state.
        /// </summary>
        Minus = 2,
        /// <summary>
        /// No element.
        /// </summary>
        None = 3
    }
}
