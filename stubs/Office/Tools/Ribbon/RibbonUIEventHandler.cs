// Stand-in for VSTO's ribbon load event delegate.
namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
}
