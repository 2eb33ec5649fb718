// Stand-in for Office's Interop.PowerPoint enum PpSelectionType (values as Office numbers them).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides = 1,
        ppSelectionShapes = 2,
        ppSelectionText = 3
    }
}
