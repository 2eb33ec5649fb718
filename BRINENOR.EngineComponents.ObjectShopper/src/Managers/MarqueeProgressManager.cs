/*
 * Shows and hides an indeterminate progress bar, with an isRunning flag that makes repeated Start
 * or Stop calls do nothing and ignores Refresh while stopped.
 */
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using DevExpress.XtraEditors;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
    public class MarqueeProgressManager
    {
        #region Members

        private MarqueeProgressBarControl progressBar;
        private bool isRunning = false;

        #endregion

        #region Ctor

        public MarqueeProgressManager(MarqueeProgressBarControl progressBar)
        {
            this.progressBar = progressBar;
        }

        #endregion

        #region Methods

        public void Start()
        {
            // A second Start while running leaves the bar untouched.
            if (isRunning) return;

            isRunning = true;

            progressBar.WithInvoke(() =>
                                   {
                                       progressBar.Properties.Stopped = false;
                                       progressBar.Visible = true;
                                   });
        }

        public void Refresh()
        {
            if (!isRunning) return;

            progressBar.WithInvoke(() => progressBar.Refresh());
        }

        public void Stop()
        {
            // Stop before Start does nothing, so the bar is only hidden after it was shown.
            if (!isRunning) return;

            isRunning = false;

            progressBar.WithInvoke(() =>
                                   {
                                       progressBar.Properties.Stopped = true;
                                       progressBar.Visible = false;
                                   });
        }

        #endregion
    }
}
