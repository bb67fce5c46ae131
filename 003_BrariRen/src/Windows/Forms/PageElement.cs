namespace BrariRen.Windows.Forms
{
    /// <summary>
    /// The parts of a PrintForm page a setting applies to: none, the body only, or all of header,
    /// body and footer.
    /// </summary>
    public enum PageElement
    {
        None,
        Body,
        All
    }
}
