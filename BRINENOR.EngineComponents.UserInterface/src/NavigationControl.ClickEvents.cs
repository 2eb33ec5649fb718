/*
 * Handles the clicks, toggles and tab events of the navigation control and routes them to its
 * preview pages, favorites tab, tag menu and image tools. The zoom bar drives a shared scale
 * value: zooming marks every preview page as unscaled, and each page is rescaled when it becomes
 * the selected tab. On tab switches the leaving page's dequeue loop is stopped and the new page's
 * loop is restarted when previews are shown, so only the visible page loads images. Several fields
 * carry state between handlers: prevTab and hasPrevTab link tab closing to the selection change,
 * and isFillPressed with oldVisibleWidth links the fill button to the zoom handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.ObjectShopper.Tags;
using BRINENOR.EngineComponents.OfficeTreeView;
using BRINENOR.EngineComponents.Preferences.Forms;
using BRINENOR.EngineComponents.SearchEngine.Delegates;
using BRINENOR.EngineComponents.UserInterface.Controls;

namespace BRINENOR.EngineComponents.UserInterface
{
    public partial class NavigationControl : UserControl
    {
        #region Clickable Elements events

        public void SettingsButton_Click(object sender, EventArgs e)
        {
            // A new dialog is built on each click and disposed by the using block; the handlers
            // are detached after the modal ShowDialog returns.
            using (var dialog = new UserPreferencesDialog(ShopperType))
            {
                dialog.FormClosed += PreferencesDialog_FormClosed;
                dialog.SyncSettings += PreferencesDialog_SyncSettings;
                var screenPoint = PointToScreen(settingsButton.Location);
                // Places the dialog to the left of the button when it fits there, otherwise to the
                // button's right; e.g. X = 300 with a 400-wide dialog gives -100, so left becomes
                // 300 plus the button width.
                var left = screenPoint.X - dialog.Width > 0 ? screenPoint.X - dialog.Width : screenPoint.X + settingsButton.Width;
                // If the dialog would run past Settings.Instance.WindowHeight, it is raised so its
                // bottom lines up with the button's bottom; otherwise its top lines up with the
                // button.
                var top = settingsButton.PointToScreen(settingsButton.Location).Y + dialog.Height > Settings.Instance.WindowHeight ? (settingsButton.PointToScreen(settingsButton.Location).Y - dialog.Height) + settingsButton.Height : settingsButton.PointToScreen(settingsButton.Location).Y;
                dialog.Location = new Point(left, top);
                dialog.ShowDialog();
                dialog.FormClosed -= PreferencesDialog_FormClosed;
                dialog.SyncSettings -= PreferencesDialog_SyncSettings;
            }
        }

        private void PreferencesDialog_SyncSettings(object sender, SettingsEventArgs eventArgs)
        {
            // Format and insert type come from the dialog's event, while AutoCropView is read from
            // the stored user settings.
            SyncSettings(eventArgs.KeepSourceFormatting, eventArgs.InsertType, UserSettings.Instance.AutoCropView);
        }

        private void PreferencesDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed fires inside ShowDialog, while this handler is still attached, so the
            // theme is reapplied when the dialog closes.
            ApplyTheme();
        }

        private void favorites_FavoriteAdded(object sender, FavoriteEventArgs e)
        {
            // Syncronize navigatorTabControl
            if (AddRemoveFavoritesTab())
            {
                // When the favorites page is missing or disposed, the handler returns here and the
                // preview pages are not synced either.
                var favoritesPage = GetPageFromTab(FavoritesPage);
                if (favoritesPage == null || favoritesPage.IsDisposed)
                {
                    return;
                }

                favoritesPage.AddFavorite(e.Data);
            }

            // Sync all preview pages
            foreach (var control in GetAllPreviewPages())
            {
                // True marks the item as added; the removal handler passes false.
                control.SyncFavorite(e.Data, true);
            }
        }

        private void favorites_FavoriteRemoved(object sender, FavoriteEventArgs e)
        {
            if (AddRemoveFavoritesTab())
            {
                var favoritesPage = GetPageFromTab(FavoritesPage);
                if (favoritesPage == null || favoritesPage.IsDisposed) return;
                favoritesPage.RemoveFavorite(e.Data);
            }

            foreach (var control in GetAllPreviewPages())
            {
                control.SyncFavorite(e.Data, false);
            }
        }

        private void ScaleItems(PreviewIconsUserControl previewPage, bool changeSize = true)
        {
            // With Minimum above 2 the scale is (Value - Minimum + 1) * ScaleFactor, e.g. Min 3,
            // Value 5, factor 20 gives 60; otherwise values above 2 give (Value - 2) * ScaleFactor
            // and values 1 and 2 are used as they are.
            Settings.Instance.ScaleValue = (zoomBarControl.Properties.Minimum > 2 ? (zoomBarControl.Value - zoomBarControl.Properties.Minimum + 1) * Settings.Instance.ScaleFactor : (zoomBarControl.Value > 2 ? (zoomBarControl.Value - 2) * Settings.Instance.ScaleFactor : zoomBarControl.Value));
            // The label counts steps of 10 percent; with Minimum 1 and Value 5 it shows 40%.
            percentageBtn.Text = zoomBarControl.Properties.Minimum > 2 ? ((zoomBarControl.Value - zoomBarControl.Properties.Minimum + 1) * 10) + @"%" : ((zoomBarControl.Value - 1) * 10) + @"%";
            // Only values 1 and 2 get an icon; every other value clears the image.
            percentageBtn.Image = (zoomBarControl.Value == 1 ? Properties.Resources.ic_title : (zoomBarControl.Value == 2 ? Properties.Resources.ic_no_preview : null));
            if (changeSize)
            {
                // Marking the page as scaled lets the tab-change handler skip rescaling it later.
                previewPage.AreItemsScaled = true;
                previewPage.ChangeSize(Settings.Instance.ScaleValue);
            }
        }

        private void zoomBarControl_ValueChanged(object sender, EventArgs e)
        {
            // The old zoom is kept so the code can tell whether the value crossed the threshold of
            // 2 in either direction.
            var oldValue = UserSettings.Instance.Zoom;
            UserSettings.Instance.Zoom = zoomBarControl.Value;
            // While the files limit is exceeded, oldZoomValue stays at its earlier value.
            oldZoomValue = Settings.Instance.IsFilesLimitExceeded ? oldZoomValue : zoomBarControl.Value;
            // Every page is marked unscaled; pages other than the selected one are rescaled when
            // they are next selected.
            foreach (var control in GetAllPreviewPages())
            {
                control.AreItemsScaled = false;
            }

            var previewPage = navigatorTabControl.SelectedTabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            // Tab index 0 and tabs without a preview page only get the label and shared scale
            // value updated, with no page resized.
            if (navigatorTabControl.SelectedTabPageIndex != 0 && previewPage != null)
            {
                if (!previewPage.SearchQueueManager.IsEmpty())
                {
                    // The loop starts only when zoom rises above 2 and stops only when it drops to
                    // 2 or below; moves within one side change nothing.
                    if (zoomBarControl.Value > 2 && oldValue <= 2)
                    {
                        previewPage.SearchQueueManager.StartDequeueLoop();
                    }
                    else if (zoomBarControl.Value <= 2 && oldValue > 2)
                    {
                        previewPage.SearchQueueManager.StopDequeueLoop();
                    }
                }
                else if (isNodeFirstTimeLoad && zoomBarControl.Value > 2 && oldValue <= 2)
                {
                    // With an empty queue the preview generator is started once, on the first rise
                    // above 2 after a node load, and never for the image shopper.
                    isNodeFirstTimeLoad = false;
                    if (!previewPage.AllImagesAreLoaded() && CurrentEntity != null && ShopperType != ShopperType.ImageShopper)
                    {
                        previewPage.StartPreviewGenerator(CurrentEntity);
                    }
                }

                ScaleItems(previewPage);
            }
            else
            {
                ScaleItems(null, false);
            }

            // If fill was pressed and the visible width then changed, fill runs again so the zoom
            // matches the new width.
            if (previewPage != null && oldVisibleWidth != previewPage.VisibleRectangle.Width && isFillPressed)
            {
                fillWindowBtn_Click(this, e);
            }

            oldVisibleWidth = previewPage != null ? previewPage.VisibleRectangle.Width : oldVisibleWidth;
            // Cleared after each change so a later zoom change does not repeat the fill.
            isFillPressed = false;
        }

        private void fillWindowBtn_Click(object sender, EventArgs e)
        {
            var previewPage = navigatorTabControl.SelectedTabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            if (previewPage == null) return;
            oldVisibleWidth = previewPage.VisibleRectangle.Width;
            // A fixed 236 is removed before dividing; a width of 836 with ScaleFactor 100 gives
            // 600 / 100 = 6 and zoom 8, which the zoom handler turns back into (8 - 2) * 100 =
            // 600.
            int realWindowSize = previewPage.VisibleRectangle.Width - 236;
            int fillFactor = realWindowSize / Settings.Instance.ScaleFactor;
            // Pages too narrow for one step (fillFactor 0 or less) leave the zoom unchanged.
            if (fillFactor > 0)
            {
                isFillPressed = true;
                // While the files limit is exceeded the value is reassigned to itself, so fill has
                // no effect.
                zoomBarControl.Value = Settings.Instance.IsFilesLimitExceeded ? zoomBarControl.Value : fillFactor + 2;
            }
        }

        private void percentageBtn_Click(object sender, EventArgs e)
        {
            if (Settings.Instance.IsFilesLimitExceeded)
            {
                // Under the files limit the button cycles: any value above 2 goes to 2, 2 goes to
                // 1, and 1 goes to 2.
                zoomBarControl.Value = ((zoomBarControl.Value > 2) ? 2 : (zoomBarControl.Value == 1 ? 2 : 1));
            }
            else
            {
                // Otherwise it jumps to the middle of the range, rounded up; Min 1 and Max 10 give
                // ceil(4.5) + 1 = 6.
                zoomBarControl.Value = (int) Math.Ceiling((zoomBarControl.Properties.Maximum - (double) zoomBarControl.Properties.Minimum) / 2) + zoomBarControl.Properties.Minimum;
            }
        }

        private void toolStripMenuItem_InsertImage_Click(object sender, EventArgs e)
        {
            OnInsertImages(null);
        }

        private void toolStripMenuItem_PasteImage_Click(object sender, EventArgs e)
        {
            OnPaste();
        }

        private void toolStripMenuItem_RoundCorners_Click(object sender, EventArgs e)
        {
            // The radius is stored in the shared settings before the event is raised, so handlers
            // see the same value.
            Settings.Instance.ImageToolsRoundSize = (int)numericUpDown_RoundCorners.Value;
            OnRoundCorners(Settings.Instance.ImageToolsRoundSize);
        }

        private void numericUpDown_RoundCorners_ValueChanged(object sender, EventArgs e)
        {
            Settings.Instance.ImageToolsRoundSize = (int) numericUpDown_RoundCorners.Value;
            OnRoundCornersSizeChanged((int) numericUpDown_RoundCorners.Value);
        }

        private void toolStripMenuItem_Crop_Click(object sender, EventArgs e)
        {
            OnActivateCrop(e);
        }

        private void toolStripMenuItem_Fill_Click(object sender, EventArgs e)
        {
            OnFillImage();
        }

        private void toolStripMenuItem_Fit_Click(object sender, EventArgs e)
        {
            OnFitImage();
        }

        private void toolStripMenuItem_Compress_Click(object sender, EventArgs e)
        {
            OnCompress();
        }

        private void toolStripMenuItem_Reset_Click(object sender, EventArgs e)
        {
            OnReset();
        }

        #endregion

        #region NavigationTabControl events

        private void navigatorTabControl_CloseButtonClick(object sender, EventArgs e)
        {
            // closes a tab if an X button is pressed
            var clickedTabbedControlGroup = sender as XtraTabControl;
            // The cast assumes the event args are always ClosePageButtonEventArgs.
            var currentTabbedControlPage = (((ClosePageButtonEventArgs) e).Page as XtraTabPage);
            if (currentTabbedControlPage == null) return;
            // Closing the preview page also clears the tree selection.
            if (currentTabbedControlPage.Name.Equals(PreviewPage)) treeView.SelectedNode = null;

            var previewPage = currentTabbedControlPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            // The preview control is disposed before its tab is removed.
            if (previewPage != null && !previewPage.IsDisposed) previewPage.Dispose();
            // While the flag is set, the selection change caused by Remove keeps prevTab, so
            // ChangeTab returns to the tab that was active before the closed one.
            hasPrevTab = true;
            clickedTabbedControlGroup.TabPages.Remove(((ClosePageButtonEventArgs) e).Page as XtraTabPage);
            hasPrevTab = false;
            ChangeTab(prevTab);
            // The closed page is disposed last, after selection has moved away from it.
            if (!currentTabbedControlPage.IsDisposed) currentTabbedControlPage.Dispose();
        }

        /// <summary>
        /// prevTab records the page being left unless a tab is being closed, when hasPrevTab keeps
        /// the earlier value.
        /// </summary>
        private void navigatorTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            // activate selected tab
            prevTab = hasPrevTab ? prevTab : e.PrevPage;
            var currentPreviewPage = e.PrevPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            Debug.WriteLine(@"STOPED " + e.PrevPage.Tooltip);
            // Stopping the leaving page's loop keeps only the active page loading images.
            if (currentPreviewPage != null) currentPreviewPage.SearchQueueManager.StopDequeueLoop();
            // The active tab gets MaxCaptionChars and other tabs the shorter shopper-specific
            // limit.
            SetTabCaption(e.PrevPage, false);
            SetTabCaption(e.Page, true);
            var newPreviewPage = e.Page.Controls.FirstOrDefault<PreviewIconsUserControl>();
            if (newPreviewPage == null) return;
            // The page is brought in line with the current user settings and metadata each time it
            // is shown.
            newPreviewPage.SyncSettings(UserSettings.Instance.KeepSourceFormating, UserSettings.Instance.InsertType, UserSettings.Instance.AutoCropView);
            newPreviewPage.SyncMetadata();

            if (showZoomBarControl)
            {
                // Pages marked unscaled by a zoom change are rescaled here, the first time they
                // are selected after that change.
                if (!newPreviewPage.AreItemsScaled)
                {
                    Debug.WriteLine(@"Scaled Items for: " + e.Page.Tooltip);
                    ScaleItems(newPreviewPage, true);
                }
            }
            else
            {
                SwitchItemDisplay(newPreviewPage, ShopperType.IsPreviewShowing(), ShopperType.IsDetailShowing(), true);
            }

            Debug.WriteLine(@"STARTED " + e.Page.Tooltip);
            // The dequeue loop restarts only when previews are shown.
            if (!ShopperType.IsPreviewShowing()) return;
            newPreviewPage.SearchQueueManager.StartDequeueLoop();
        }

        private void SetTabCaption(XtraTabPage tabPage, bool isCurrentTab)
        {
            if (tabPage == null || tabPage.Tag == null) return;
            var text = tabPage.Tag.ToString();

            if (string.IsNullOrEmpty(text.Trim())) return;
            // Blank tags and the three fixed pages keep their captions.
            if (text.Equals(PreviewPage) || text.Equals(FavoritesPage) || text.Equals(TagsPage)) return;

            var maxChars = isCurrentTab ? MaxCaptionChars : ShopperType.TabTextMaxChars();

            // Long captions are cut and get two dots; "Quarterly results" with a limit of 8
            // becomes "Quarterl..".
            tabPage.Text = text.Length > maxChars ? text.Substring(0, maxChars) + ".." : text;
        }

        private void switchDisplayButton_ToggleChanged(object sender, EventArgs e)
        {
            var myButton = sender as SwitchButton;
            if (ShopperType == ShopperType.ImageShopper)
            {
                UserSettings.Instance.ShowImageThumbnails = myButton.Toggled;
            }
            else
            {
                UserSettings.Instance.ShowThumbnails = myButton.Toggled;
            }
            // Turning thumbnails on also turns details on.
            if (myButton.Toggled && !switchDetailsButton.Toggled) switchDetailsButton.Toggled = true;
            var previewPage = navigatorTabControl.SelectedTabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            // Tab 0 or a tab without a preview page only stores the setting.
            if (navigatorTabControl.SelectedTabPageIndex == 0 || previewPage == null) return;
            if (!previewPage.SearchQueueManager.IsEmpty())
            {
                if (ShopperType.IsPreviewShowing())
                {
                    previewPage.SearchQueueManager.StartDequeueLoop();
                    SwitchItemDisplay(previewPage, true, ShopperType.IsDetailShowing());
                }
                else
                {
                    previewPage.SearchQueueManager.StopDequeueLoop();
                    // Hiding previews discards the queued work as well as stopping the loop.
                    previewPage.SearchQueueManager.Clear();
                    SwitchItemDisplay(previewPage, false, ShopperType.IsDetailShowing());
                }
            }
            else
            {
                if (ShopperType.IsPreviewShowing())
                {
                    SwitchItemDisplay(previewPage, true, ShopperType.IsDetailShowing());
                    if (!previewPage.AllImagesAreLoaded() && CurrentEntity != null && ShopperType != ShopperType.ImageShopper)
                    {
                        previewPage.StartPreviewGenerator(CurrentEntity);
                    }
                }
                else
                {
                    if (ShopperType != ShopperType.ImageShopper)
                    {
                        previewPage.StopPreviewGenerator();
                    }
                    SwitchItemDisplay(previewPage, false, ShopperType.IsDetailShowing(), true);
                }
            }
        }

        private void SwitchItemDisplay(PreviewIconsUserControl previewPage, bool isPreviewShowing, bool isDetailShowing, bool bidirectional = false)
        {
            // Does nothing when the page already shows the requested state.
            if (previewPage.AreItemsScaled == isPreviewShowing && previewPage.ShowItemsDetails == isDetailShowing) return;
            previewPage.AreItemsScaled = isPreviewShowing;
            previewPage.ShowItemsDetails = isDetailShowing;
            // The shared scale becomes ScaleFactor * thumbnailReadableSize when previews show, or
            // ThumbnailMinSize when they are hidden.
            Settings.Instance.ScaleValue = isPreviewShowing ? Settings.Instance.ScaleFactor * thumbnailReadableSize : ThumbnailMinSize;
            // Hiding previews without bidirectional only updates the flags and scale; showing
            // previews always refreshes both buttons and switches the images.
            if (!bidirectional && !isPreviewShowing) return;
            switchDisplayButton.Refresh();
            switchDetailsButton.Refresh();
            previewPage.SwitchAllImages(isPreviewShowing);
        }

        private void switchDetailsButton_ToggleChanged(object sender, EventArgs e)
        {
            var myButton = sender as SwitchButton;
            if (ShopperType == ShopperType.ImageShopper)
            {
                UserSettings.Instance.ShowImageDetails = myButton.Toggled;
            }
            else
            {
                UserSettings.Instance.ShowDetails = myButton.Toggled;
            }
            // Turning details off while thumbnails are on switches thumbnails off and returns
            // without changing the page here.
            if (!myButton.Toggled && switchDisplayButton.Toggled)
            {
                switchDisplayButton.Toggled = false;
                return;
            }
            var previewPage = navigatorTabControl.SelectedTabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            if (navigatorTabControl.SelectedTabPageIndex == 0 || previewPage == null) return;
            // The details switch never turns previews on, so false is always passed for them.
            SwitchItemDisplay(previewPage, false, ShopperType.IsDetailShowing(), true);
        }

        #endregion

        #region Tags
        private void searchByTagDDBtn_Click(object sender, EventArgs e)
        {
            // The button's Tag holds the string of all tags built in InitTagPopupMenu, so a plain
            // click searches by every tag.
            if (searchByTagDDBtn.Tag == null) return;
            StartTagSearch(searchByTagDDBtn.Tag.ToString());
        }

        private void searchByTagDDBtn_ArrowButtonClick(object sender, EventArgs e)
        {
            // The tag menu opens directly below the button.
            if (tagsPopupMenu == null) return;
            ((IDXDropDownControl)tagsPopupMenu).Show(new SkinMenuManager(searchByTagDDBtn.LookAndFeel.ActiveLookAndFeel), searchByTagDDBtn,
                new Point(0, searchByTagDDBtn.Height));
        }

        private void tagMenuItem_Click(object sender, EventArgs e)
        {
            var item = sender as DXMenuItem;
            if (item.Tag == null) return;
            StartTagSearch(item.Tag.ToString());
        }

        public void InitTagPopupMenu(List<Tag> tagsList)
        {
            // A null or empty list disables the button and hides the tags tab.
            searchByTagDDBtn.Enabled = tagsList != null && tagsList.Count > 0;
            if (!searchByTagDDBtn.Enabled)
            {
                ShowHideTagsTab(false);
            }
            else
            {
                searchByTagDDBtn.Tag = TagHolder.AsString(tagsList);
                tagsPopupMenu.Items.Clear();
                // OrderBy is stable and false sorts before true, so mandatory tags come first and
                // keep their order.
                foreach (var tag in tagsList.OrderBy(t => !t.IsMandatory))
                {
                    var menuTagItem = new DXMenuItem(tag.Name, tagMenuItem_Click);
                    // The menu shows the short name, but the search uses the full name.
                    menuTagItem.Tag = tag.FullName;
                    tagsPopupMenu.Items.Add(menuTagItem);
                }

                // Earlier selected tags are split on spaces, and the tags tab is shown when any of
                // them is still in the new list.
                if (string.IsNullOrEmpty(oldSelectedTags)) return;
                ShowHideTagsTab(IsAtLeastOne(searchByTagDDBtn.Tag.ToString(), oldSelectedTags.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries)));
            }
        }

        /// <summary>
        /// Matches by case-insensitive substring, so "art" matches "Cart"; an empty array returns
        /// false.
        /// </summary>
        private bool IsAtLeastOne(string tags, string[] namesToCheck)
        {
            if (namesToCheck.Length == 0) return false;
            for (var i = 0; i < namesToCheck.Length; i++)
            {
                if (tags.IndexOf(namesToCheck[i], StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        public bool GetTagTabVisible()
        {
            var tagTab = GetTabByName(TagsPage);
            // A missing tags tab counts as not visible.
            return tagTab != null ? tagTab.PageVisible : false;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when disposing is true, before the base class disposes.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
