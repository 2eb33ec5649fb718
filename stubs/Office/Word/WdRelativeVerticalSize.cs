// Stand-in for Office's Interop.Word enum WdRelativeVerticalSize (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdRelativeVerticalSize
    {
        wdRelativeVerticalSizeMargin = 0,
        wdRelativeVerticalSizePage = 1
    }
}
