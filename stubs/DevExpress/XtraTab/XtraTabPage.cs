// Stand-in for DevExpress's XtraTabPage: a Windows Forms tab page that can be hidden without leaving its
// control's page list, with a tooltip, a header image and a close-button switch.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        private bool pageVisible = true;

        internal XtraTabControl Owner { get; set; }

        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        private Image image;

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Owner?.ShowImage(this);
            }
        }

        public DefaultBoolean ShowCloseButton { get; set; } = DefaultBoolean.Default;

        /// <summary>A hidden page keeps its place among the control's pages but shows no header.</summary>
        public bool PageVisible
        {
            get { return pageVisible; }
            set
            {
                if (pageVisible == value)
                    return;
                pageVisible = value;
                Owner?.ShowPages();
            }
        }
    }
}
