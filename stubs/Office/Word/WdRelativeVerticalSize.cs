// Stand-in for Office's Word interop enum WdRelativeVerticalSize, with Word's values.

namespace Microsoft.Office.Interop.Word
{
    public enum WdRelativeVerticalSize
    {
        wdRelativeVerticalSizeMargin = 0,
        wdRelativeVerticalSizePage = 1
    }
}
