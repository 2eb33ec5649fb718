// Stand-in for Office's PowerPoint interop: the application's PresentationOpen event.
namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
}
