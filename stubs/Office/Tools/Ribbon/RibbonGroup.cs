// Stand-in for VSTO's designer ribbon group.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonGroup : RibbonComponent
    {
        public RibbonGroup() { Items = new RibbonItemCollection<RibbonControl>(this); }

        public RibbonItemCollection<RibbonControl> Items { get; }
    }
}
