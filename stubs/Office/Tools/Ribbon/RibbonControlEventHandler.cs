// Stand-in for VSTO's ribbon control event delegate.
namespace Microsoft.Office.Tools.Ribbon
{
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
}
