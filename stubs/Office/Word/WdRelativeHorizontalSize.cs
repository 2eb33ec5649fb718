// Stand-in for Office's Word interop enum WdRelativeHorizontalSize, with Word's values.

namespace Microsoft.Office.Interop.Word
{
    public enum WdRelativeHorizontalSize
    {
        wdRelativeHorizontalSizeMargin = 0,
        wdRelativeHorizontalSizePage = 1
    }
}
