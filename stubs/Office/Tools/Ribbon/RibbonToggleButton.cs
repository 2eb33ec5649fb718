// Stand-in for VSTO's designer ribbon toggle button: a press flips Checked before Click is raised.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonToggleButton : RibbonControl
    {
        public bool Checked { get; set; }

        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }
}
