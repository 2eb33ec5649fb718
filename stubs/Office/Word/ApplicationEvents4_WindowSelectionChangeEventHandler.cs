// Stand-in for Office's Word interop: the application's WindowSelectionChange event.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_WindowSelectionChangeEventHandler(Selection Sel);
}
