// Stand-in for Office's Interop.Word enum WdRowHeightRule (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdRowHeightRule
    {
        wdRowHeightAuto = 0,
        wdRowHeightAtLeast = 1,
        wdRowHeightExactly = 2
    }
}
