// Stand-in for Office's Word interop enum WdRowHeightRule, with Word's values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdRowHeightRule
    {
        wdRowHeightAuto = 0,
        wdRowHeightAtLeast = 1,
        wdRowHeightExactly = 2
    }
}
