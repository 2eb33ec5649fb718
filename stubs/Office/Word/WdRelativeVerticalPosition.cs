// Stand-in for Office's Word interop enum WdRelativeVerticalPosition, with Word's values.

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
