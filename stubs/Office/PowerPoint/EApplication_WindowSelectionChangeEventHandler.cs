// Stand-in for Office's PowerPoint interop: the application's WindowSelectionChange event.
namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
}
