// Stand-in for Office's Interop.PowerPoint enum PpSaveAsFileType (values as Office numbers them).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsDefault = 11,
        ppSaveAsJPG = 17,
        ppSaveAsPNG = 18,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsPDF = 32
    }
}
