// Stand-in for VSTO's designer ribbon check box: a press flips Checked before Click is raised.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonCheckBox : RibbonControl
    {
        public bool Checked { get; set; }

        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }
    }
}
