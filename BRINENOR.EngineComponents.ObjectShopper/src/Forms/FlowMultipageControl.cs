/*
 * Builds a five-part page navigator and wires it to a MultipageArgs read from configuration. Each
 * button passes its page setter to MovePage, which stops when the setter returns false and
 * otherwise notifies listeners and refreshes the display. The same refresh runs whenever the args
 * report a completed load, so the navigator follows both user moves and newly loaded data.
 */
using System;
using System.Windows.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Properties;

namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    /// <summary>
    /// The page navigator under the item list: first, previous, "page / pages", next and last. It
    /// shows itself when the loaded items fill more than one page. A move sets the new page on
    /// ArgsMultipage, raises OnClearPage (when new pages start empty) and then OnLoadPage.
    /// </summary>
    public class FlowMultipageControl : UserControl
    {
        private readonly MultipageArgs argsMultipage;
        private readonly FlowLayoutPanel panel;
        private readonly Button firstButton;
        private readonly Button previousButton;
        private readonly Button nextButton;
        private readonly Button lastButton;
        private readonly Label pageLabel;

        public event Action OnClearPage;
        public event Action OnLoadPage;

        public FlowMultipageControl()
        {
            argsMultipage = MultipageArgs.InitFromConfig();
            // Subscribing here lets each completed load refresh the label, buttons and visibility.
            argsMultipage.OnLoadCompleted += UpdatePages;

            panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Dock = DockStyle.Fill };
            firstButton = NavigationButton(Resources.ic_nav_first, () => argsMultipage.SetNewPage(1));
            previousButton = NavigationButton(Resources.ic_nav_prev, argsMultipage.SetPrevPage);
            pageLabel = new Label { AutoSize = true, Anchor = AnchorStyles.None };
            nextButton = NavigationButton(Resources.ic_nav_next, argsMultipage.SetNextPage);
            // The lambda reads TotalPages at click time, so the last button follows the page count
            // from later loads.
            lastButton = NavigationButton(Resources.ic_nav_last, () => argsMultipage.SetNewPage(argsMultipage.TotalPages));
            panel.Controls.AddRange(new Control[] { firstButton, previousButton, pageLabel, nextButton, lastButton });
            Controls.Add(panel);
            // Sets the initial state, so with multipage disabled or only one page the control
            // starts hidden.
            UpdatePages();
        }

        public MultipageArgs ArgsMultipage
        {
            get { return argsMultipage; }
        }

        private Button NavigationButton(System.Drawing.Image image, Func<bool> setPage)
        {
            var button = new Button { Image = image, Size = new System.Drawing.Size(24, 24), FlatStyle = FlatStyle.Flat };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (sender, eventArgs) => MovePage(setPage);
            return button;
        }

        private void MovePage(Func<bool> setPage)
        {
            // When the setter returns false, no event fires and the display stays as it was.
            if (!setPage()) return;

            // Clearing comes before loading so listeners can empty the list before the new page
            // fills it, and the refresh comes last so the label shows the page just set.
            if (argsMultipage.isClearNewPage && OnClearPage != null) OnClearPage();
            if (OnLoadPage != null) OnLoadPage();
            UpdatePages();
        }

        /// <summary>Runs on the loading thread too, so the controls are changed on their own thread.</summary>
        private void UpdatePages()
        {
            this.WithInvoke(() =>
            {
                pageLabel.Text = string.Format("{0} / {1}", argsMultipage.CurrentPage, argsMultipage.TotalPages);
                firstButton.Enabled = previousButton.Enabled = argsMultipage.AllowPrevPage;
                nextButton.Enabled = lastButton.Enabled = argsMultipage.AllowNextPage;
                // For example, with multipage enabled, 3 pages on page 2 shows "2 / 3", while 1
                // page hides the navigator.
                Visible = argsMultipage.EnableMultipage && argsMultipage.TotalPages > 1;
            });
        }
    }
}
