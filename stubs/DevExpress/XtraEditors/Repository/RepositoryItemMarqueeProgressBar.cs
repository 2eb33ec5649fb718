// Stand-in for DevExpress's RepositoryItemMarqueeProgressBar: Stopped halts the marquee of its control.
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMarqueeProgressBar : RepositoryItemBaseProgressBar
    {
        private readonly ProgressBar owner;
        private readonly int speed;

        internal RepositoryItemMarqueeProgressBar(ProgressBar owner)
        {
            this.owner = owner;
            speed = owner.MarqueeAnimationSpeed;
        }

        public bool Stopped
        {
            get { return owner.MarqueeAnimationSpeed == 0; }
            set { owner.MarqueeAnimationSpeed = value ? 0 : speed; }
        }

        /// <summary>
        /// Stored only: unlike DevExpress, it never changes how the marquee moves.
        /// </summary>
        public ProgressAnimationMode ProgressAnimationMode { get; set; }
    }
}
