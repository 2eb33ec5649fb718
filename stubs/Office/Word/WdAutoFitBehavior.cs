// Stand-in for Office's Interop.Word enum WdAutoFitBehavior (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdAutoFitBehavior
    {
        wdAutoFitFixed = 0,
        wdAutoFitContent = 1,
        wdAutoFitWindow = 2
    }
}
