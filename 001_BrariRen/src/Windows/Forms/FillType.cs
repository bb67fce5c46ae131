/*
 * Fill styles: none, solid, or one of four directional fills.
 */
namespace BrariRen.Windows.Forms
{
    public enum FillType
    {
        None,
        Solid,
        BackwardDiagonal,
        ForwardDiagonal,
        Horizontal,
        Vertical
    }
}
