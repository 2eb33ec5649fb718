// Stand-in for DevExpress's MarqueeProgressBarControl: a Windows Forms marquee bar that Properties.Stopped halts.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MarqueeProgressBarControl : ProgressBar
    {
        private readonly RepositoryItemMarqueeProgressBar properties;

        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            properties = new RepositoryItemMarqueeProgressBar(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemMarqueeProgressBar Properties
        {
            get { return properties; }
        }

        public object EditValue { get; set; }
    }
}
