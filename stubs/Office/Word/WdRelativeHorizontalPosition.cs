// Stand-in for Office's Word interop enum WdRelativeHorizontalPosition, with Word's values.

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
