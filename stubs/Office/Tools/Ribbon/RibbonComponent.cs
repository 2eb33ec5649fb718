// Stand-in for VSTO's designer ribbon component: name, label, visibility and the layout calls the designer makes.
using System.Drawing;

namespace Microsoft.Office.Tools.Ribbon
{
    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public object Tag { get; set; }
        public RibbonComponent Parent { get; internal set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public bool ShowLabel { get; set; } = true;
        public string OfficeImageId { get; set; }
        public string SuperTip { get; set; }
        public string ScreenTip { get; set; }
        public string KeyTip { get; set; }
        public Microsoft.Office.Core.RibbonControlSize ControlSize { get; set; }

        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }
}
