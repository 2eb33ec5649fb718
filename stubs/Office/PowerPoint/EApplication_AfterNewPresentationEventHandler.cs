// Stand-in for Office's PowerPoint interop: the application's AfterNewPresentation event.
namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_AfterNewPresentationEventHandler(Presentation Pres);
}
