// Stand-in for DevExpress's RepositoryItemZoomTrackBar: the range and steps of its ZoomTrackBarControl.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemZoomTrackBar : RepositoryItem
    {
        private readonly TrackBar owner;

        internal RepositoryItemZoomTrackBar(TrackBar owner)
        {
            this.owner = owner;
        }

        public int Minimum
        {
            get { return owner.Minimum; }
            set { owner.Minimum = value; }
        }

        public int Maximum
        {
            get { return owner.Maximum; }
            set { owner.Maximum = value; }
        }

        public int LargeChange
        {
            get { return owner.LargeChange; }
            set { owner.LargeChange = value; }
        }

        /// <summary>
        /// Alignment and ScrollThumbStyle are only stored; unlike DevExpress, they change nothing
        /// on the track bar.
        /// </summary>
        public VertAlignment Alignment { get; set; }

        public ScrollThumbStyle ScrollThumbStyle { get; set; }
    }
}
