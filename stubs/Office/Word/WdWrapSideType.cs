// Stand-in for Office's Word interop enum WdWrapSideType, with Word's values.

namespace Microsoft.Office.Interop.Word
{
    public enum WdWrapSideType
    {
        wdWrapBoth = 0,
        wdWrapLeft = 1,
        wdWrapRight = 2,
        wdWrapLargest = 3
    }
}
