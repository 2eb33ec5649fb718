// Stand-in for DevExpress's ZoomTrackBarControl: a Windows Forms track bar whose range lives in Properties; a value
// outside the range is brought to its nearest end.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ZoomTrackBarControl : TrackBar
    {
        private readonly RepositoryItemZoomTrackBar properties;

        public ZoomTrackBarControl()
        {
            properties = new RepositoryItemZoomTrackBar(this);
            TickStyle = TickStyle.None;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemZoomTrackBar Properties { get { return properties; } }

        public new int Value
        {
            get { return base.Value; }
            set { base.Value = value < Minimum ? Minimum : value > Maximum ? Maximum : value; }
        }

        public object EditValue
        {
            get { return Value; }
            set { Value = System.Convert.ToInt32(value); }
        }
    }
}
