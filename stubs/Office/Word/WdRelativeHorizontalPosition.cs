// Stand-in for Office's Interop.Word enum WdRelativeHorizontalPosition (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdRelativeHorizontalPosition
    {
        wdRelativeHorizontalPositionMargin = 0,
        wdRelativeHorizontalPositionPage = 1,
        wdRelativeHorizontalPositionColumn = 2,
        wdRelativeHorizontalPositionCharacter = 3
    }
}
