// Stand-in for Office's Interop.Word enum WdOrientation (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdOrientation
    {
        wdOrientPortrait = 0,
        wdOrientLandscape = 1
    }
}
