// Stand-in for Office's Interop.Word enum WdRelativeHorizontalSize (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdRelativeHorizontalSize
    {
        wdRelativeHorizontalSizeMargin = 0,
        wdRelativeHorizontalSizePage = 1
    }
}
