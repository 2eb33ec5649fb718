// Stand-in for Office's Word interop enum WdOrientation, with Word's values.

namespace Microsoft.Office.Interop.Word
{
    public enum WdOrientation
    {
        wdOrientPortrait = 0,
        wdOrientLandscape = 1
    }
}
