namespace BrariRen.Windows.Forms
{
    /// <summary>
    /// How PrintForm centres the body within the margins.
    /// </summary>
    public enum CenterStyle
    {
        None,
        Horizontal,
        Vertical,
        Both
    }
}
