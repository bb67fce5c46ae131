/*
 * Lets a parent control supply a RegionStyle whose font and colours its children inherit when
 * unset.
 */
namespace BrariRen.Windows.Forms {
    public interface IAmbientRegionStyle {
        RegionStyle RegionStyle { get; }
    }
}
