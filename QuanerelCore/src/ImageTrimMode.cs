/*
 * Three named choices for image trimming: height-based, width-based, or cut mode.
 */
namespace Quanerel.Core
{
    public enum ImageTrimMode
    {
        HeightStandard, 
        WidthStandard, 
        CutMode
    }
}
