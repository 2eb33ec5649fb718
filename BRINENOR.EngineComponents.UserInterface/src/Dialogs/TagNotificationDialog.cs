/*
 * Shows a small borderless, borderless-blue notice that tags were found, with the message chosen
 * by tag type. It starts collapsed at 90 pixels wide, and the arrow button toggles it to 500 and
 * back. A timer closes it on its first tick, as do the close and search buttons, all through
 * CloseNotification. The search button closes the notice first and then raises SearchByTag with
 * the stored tag type and tags. The check box writes the don't-show preference to Settings each
 * time it changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BRINENOR.EngineComponents.UserInterface.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Application.Languages;

namespace BRINENOR.EngineComponents.UserInterface.Dialogs
{
    public partial class TagNotificationDialog : Form
    {
        /// <summary>
        /// In milliseconds, so the first tick, 8 seconds after construction, closes the notice.
        /// </summary>
        private const int CloseInterval = 8000;
        private const int MaxWidth = 500;
        private const int MinWidth = 90;

        public event SearchTagHandler SearchByTag;

        private string tags;
        private TagType tagType;
        private Timer selfCloseTimer;
        private bool isExpanded;
        /// <summary>
        /// One bitmap is flipped in place on each toggle, so its direction stays in step with
        /// isExpanded only because each toggle flips it exactly once.
        /// </summary>
        private Bitmap arrow;

        public TagNotificationDialog(TagType tagType, string tags)
        {
            InitializeComponent();

            this.tagType = tagType;
            this.tags = tags;
            this.isExpanded = false;
            this.arrow = Properties.Resources.ic_arrow_right;
			// Starts collapsed, so isExpanded begins false to match.
			this.Width = MinWidth;
            selfCloseTimer = new Timer() 
            {
                Interval = CloseInterval
            };
            selfCloseTimer.Tick += new EventHandler(this.selfCloseTimer_Tick);
            selfCloseTimer.Enabled = true;
            selfCloseTimer.Start();
            dontShowCheckBox.Text = Language.CurrentLanguage(ShopperType.UserInterface, "CMNotification_TagDontShowAgain");

            // A tag type with no case here keeps the label text set in the designer.
            switch (tagType)
            {
                case TagType.AttributeSet:
                    messageLabel.Text = Language.CurrentLanguage(ShopperType.UserInterface, "SSNotification_TagFound");
                    break;
                case TagType.Identifier:
                    messageLabel.Text = Language.CurrentLanguage(ShopperType.UserInterface, "ISNotification_TagFound");
                    break;
                case TagType.CaptureCollection:
                    messageLabel.Text = Language.CurrentLanguage(ShopperType.UserInterface, "CCNotification_TagFound");
                    break;
                case TagType.Source:
                    messageLabel.Text = Language.CurrentLanguage(ShopperType.UserInterface, "DBNotification_TagFound");
                    break;
            }
        }

        #region Public
        /// <summary>
        /// Stops the timer and disposes it, then disposes the form, so no tick fires on a disposed
        /// form.
        /// </summary>
        public void CloseNotification()
        {
            this.selfCloseTimer.Enabled = false;
            this.selfCloseTimer.Stop();
            this.selfCloseTimer.Dispose();
            this.Dispose();
        }

        private void Expand(bool expand)
        {
            this.Width = expand ? TagNotificationDialog.MaxWidth : TagNotificationDialog.MinWidth;
            arrow.RotateFlip(RotateFlipType.RotateNoneFlipX);
            expandBtn.Image = arrow;
        }
        #endregion

        #region Event handling
        /// <summary>
        /// With no subscribers, nothing is raised.
        /// </summary>
        protected void OnSearchByTag(SearchTagEventArgs eventArgs)
        {
            if (this.SearchByTag != null)
            {
                this.SearchByTag(this, eventArgs);
            }
        }
        #endregion

        #region Event handling ~ Control events
        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.CloseNotification();
        }

        /// <summary>
        /// The event is raised after the notice has been disposed, carrying the tag type and the
        /// tags string given to the constructor.
        /// </summary>
        private void searchByTagBtn_Click(object sender, EventArgs e)
        {
            this.CloseNotification();
            this.OnSearchByTag(
                new SearchTagEventArgs()
                {
                    TagType = this.tagType,
                    Tags = this.tags
                });
        }

        /// <summary>
        /// Written on every change, so unchecking the box restores the setting at once.
        /// </summary>
        private void dontShowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Settings.Instance.DontShowTagNotification = dontShowCheckBox.Checked;
        }

        private void expandBtn_Click(object sender, EventArgs e)
        {
            this.isExpanded = !this.isExpanded;
            this.Expand(this.isExpanded);
        }

        private void selfCloseTimer_Tick(object sender, EventArgs e)
        {
            this.CloseNotification();
        }
        #endregion
    }
}
