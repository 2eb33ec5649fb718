// Stand-in for Office's Interop.PowerPoint enum PpWindowState (values as Office numbers them).
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpWindowState
    {
        ppWindowNormal = 1,
        ppWindowMinimized = 2,
        ppWindowMaximized = 3
    }
}
