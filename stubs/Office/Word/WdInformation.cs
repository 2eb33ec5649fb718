// Stand-in for Office's Interop.Word enum WdInformation (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdInformation
    {
        wdActiveEndAdjustedPageNumber = 1,
        wdActiveEndSectionNumber = 2,
        wdActiveEndPageNumber = 3,
        wdNumberOfPagesInDocument = 4,
        wdFirstCharacterLineNumber = 10,
        wdWithInTable = 12
    }
}
