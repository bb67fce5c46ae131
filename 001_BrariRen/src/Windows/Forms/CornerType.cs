/*
 * Lists three corner shapes: Normal, Round and Mitre.
 */
namespace BrariRen.Windows.Forms
{
    public enum CornerType
    {
        Normal,
        Round,
        Mitre
    }
}
