// Stand-in for VSTO's designer ribbon split button: a button (or toggle) with a menu of items.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonSplitButton : RibbonControl
    {
        public RibbonSplitButton() { Items = new RibbonItemCollection<RibbonControl>(this); }

        public RibbonButtonType ButtonType { get; set; }
        public bool Checked { get; set; }
        public RibbonItemCollection<RibbonControl> Items { get; }

        public override void PerformClick()
        {
            if (ButtonType == RibbonButtonType.ToggleButton) Checked = !Checked;
            base.PerformClick();
        }
    }
}
