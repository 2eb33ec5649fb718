// Stand-in for VSTO's designer ribbon tab.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonTab : RibbonComponent
    {
        public RibbonTab() { Groups = new RibbonItemCollection<RibbonGroup>(this); }

        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public RibbonItemCollection<RibbonGroup> Groups { get; }
    }
}
