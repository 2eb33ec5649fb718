// Stand-in for Office's Interop.Word enum WdRelativeVerticalPosition (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdRelativeVerticalPosition
    {
        wdRelativeVerticalPositionMargin = 0,
        wdRelativeVerticalPositionPage = 1,
        wdRelativeVerticalPositionParagraph = 2,
        wdRelativeVerticalPositionLine = 3
    }
}
