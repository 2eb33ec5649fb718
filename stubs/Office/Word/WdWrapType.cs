// Stand-in for Office's Word interop enum WdWrapType, with Word's values.

namespace Microsoft.Office.Interop.Word
{
    public enum WdWrapType
    {
        wdWrapSquare = 0,
        wdWrapTight = 1,
        wdWrapThrough = 2,
        wdWrapNone = 3,
        wdWrapTopBottom = 4,
        wdWrapInline = 7
    }
}
