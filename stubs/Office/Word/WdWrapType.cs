// Stand-in for Office's Interop.Word enum WdWrapType (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdWrapType
    {
        wdWrapSquare = 0,
        wdWrapTight = 1,
        wdWrapThrough = 2,
        wdWrapNone = 3,
        wdWrapTopBottom = 4,
        wdWrapBehind = 5,
        wdWrapFront = 3,
        wdWrapInline = 7
    }
}
