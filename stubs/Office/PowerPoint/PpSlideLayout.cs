// Stand-in for Office's Interop.PowerPoint enum PpSlideLayout (values as Office numbers them).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSlideLayout
    {
        ppLayoutMixed = -2,
        ppLayoutTitle = 1,
        ppLayoutText = 2,
        ppLayoutTitleOnly = 11,
        ppLayoutBlank = 12,
        ppLayoutCustom = 32
    }
}
