// Stand-in for Office's Interop.Word enum WdSaveOptions (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveOptions
    {
        wdPromptToSaveChanges = -2,
        wdSaveChanges = -1,
        wdDoNotSaveChanges = 0
    }
}
