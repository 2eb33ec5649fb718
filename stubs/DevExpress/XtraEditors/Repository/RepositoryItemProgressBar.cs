// Stand-in for DevExpress's RepositoryItemProgressBar: the range of its ProgressBarControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : RepositoryItemBaseProgressBar
    {
        private readonly ProgressBar owner;

        internal RepositoryItemProgressBar(ProgressBar owner)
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

        /// <summary>
        /// Stored only: no percentage is drawn, unlike DevExpress.
        /// </summary>
        public bool PercentView { get; set; }
    }
}
