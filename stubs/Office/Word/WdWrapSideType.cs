// Stand-in for Office's Interop.Word enum WdWrapSideType (values as Office numbers them).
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
