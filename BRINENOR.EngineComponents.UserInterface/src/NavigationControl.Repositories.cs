/*
 * Part of the navigation control that fills the repository combo box, loads the folder tree for
 * the chosen repository, and opens the selected node in a preview tab. LoadStandardRepositories
 * and LoadImageRepositories rebuild the combo from the settings and then pick a default entry
 * through SetSelectedRepository. AddRepository and DeleteRepository change the custom repository
 * list, save it, and rebuild the combo the same way. LoadNode checks the files limit, adjusts the
 * zoom bar and then hands off to a loader for presentation, document or image content. ReloadNode
 * reloads CurrentEntity only when IsNodeNewer sees that the previewed node differs from it or has
 * changed on disk.
 */
namespace BRINENOR.EngineComponents.UserInterface
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraTab;

    using BRINENOR.EngineComponents.Common;
    using BRINENOR.EngineComponents.Common.Messages;
    using BRINENOR.EngineComponents.Configurations.Application.Business;
    using BRINENOR.EngineComponents.Configurations.Application.Configuration;
    using BRINENOR.EngineComponents.Configurations.Application.Favorites;
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;
    using BRINENOR.EngineComponents.Configurations.Extensions;
    using BRINENOR.EngineComponents.Configurations.Models;
    using BRINENOR.EngineComponents.CommonLibrary.Enums;
    using BRINENOR.EngineComponents.CommonLibrary.Logging;
    using BRINENOR.EngineComponents.ObjectShopper.Business;
    using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
    using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
    using BRINENOR.EngineComponents.ObjectShopper.Forms;
    using BRINENOR.EngineComponents.ObjectShopper.Managers;
    using BRINENOR.EngineComponents.ObjectShopper.Models;
    using BRINENOR.EngineComponents.OfficeTreeView;
    using BRINENOR.EngineComponents.UserInterface.Controls;
    using BRINENOR.EngineComponents.UserInterface.Dialogs;
    using BRINENOR.EngineComponents.UserInterface.Dialogs.NewFolderBrowser;
    using BRINENOR.EngineComponents.UserInterface.Models;

    using Action = System.Action;

    public partial class NavigationControl : UserControl
    {
        /// <summary>
        /// Shared by every instance; LoadImageRepositories and SetSelectedRepository write debug
        /// traces to it through LoggerX.LogDebugX.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();        

        #region METHODS

        #region Methods

        /// <summary>
        /// Removes at most one search tab per call, and only when the count of search tabs has
        /// reached MaxSearchTabs. With a limit of 5, four open search tabs return false and nothing
        /// is removed, while five open tabs drop the first one in collection order and return true.
        /// A search tab is any tab whose name contains SearchTabName, so this count and lookup
        /// match on part of the name, not the whole name.
        /// </summary>
        private bool RemoveOldestTabPageIfLimitExceeded() {
            var searchTabPageCount = navigatorTabControl.TabPages.Count(tab => tab.Name.Contains(SearchTabName));
            if (searchTabPageCount < ShopperType.MaxSearchTabs()) return false;

            var firstSearchTabPage = navigatorTabControl.TabPages.FirstOrDefault(tab => tab.Name.Contains(SearchTabName));
            if (firstSearchTabPage == null) return false;

            // The preview control inside the page is disposed before the page is taken out of the
            // tab control.
            var previewPageUserControl = firstSearchTabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            if (previewPageUserControl != null && !previewPageUserControl.IsDisposed)
                previewPageUserControl.Dispose();

            // The flag is true only while the page is being removed, so code that reads it during
            // the removal sees it set.
            hasPrevTab = true;
            navigatorTabControl.TabPages.Remove(firstSearchTabPage);
            hasPrevTab = false;

            // The page is disposed only after it has left the collection, and the check skips
            // pages that are already disposed.
            if (!firstSearchTabPage.IsDisposed) firstSearchTabPage.Dispose();

            return true;
        }

        /// <summary>
        /// The setter is private, so other code can read the shopper type but only this class can
        /// change it.
        /// </summary>
        public ShopperType ShopperType {
            get { return this.shopperType; }
            private set { this.shopperType = value; }
        }

        /// <summary>
        /// Sets visibility of Image Tools in Options panel
        /// </summary>
        private void SetImageToolsVisibilityAndParams(ShopperType shopperType) {
            // Image tools appear only for the Image shopper, and only when the configuration flag
            // is set; every other case takes the else branch and hides the whole panel.
            if (shopperType == ShopperType.Image && Config.CurrentConfig<bool>(shopperType, "ImageToolsVisible"))
            {
                this.expandablePanelImageTools.Visible = true;

                // Under PowerPoint the round-corner menu item, its label and its spinner are
                // always hidden, whatever the config says. The panel's maximum height is cut to 60
                // to make up for the hidden controls.
                if (Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint)
                {
                    this.toolStripMenuItem_RoundCorners.Visible = this.label_RoundCornersSize.Visible = this.numericUpDown_RoundCorners.Visible = false;
                    this.expandablePanelImageTools.MaxHeight = 60;
                }
                else
                {
                    if (Config.CurrentConfig<bool>(shopperType, "ImageToolsRoundCornersVisible"))
                    {
                        this.toolStripMenuItem_RoundCorners.Visible = true;
                        // A saved user size wins only when it is above zero. A saved 0 falls back
                        // to the shopper's RoundCornersSize default.
                        this.numericUpDown_RoundCorners.Value = UserSettings.Instance.ImageToolsRoundCornersSize > 0 ? UserSettings.Instance.ImageToolsRoundCornersSize : shopperType.RoundCornersSize();
                        // The value actually shown in the spinner is copied into the global
                        // settings, so they hold the resolved size and not the raw user setting.
                        Settings.Instance.ImageToolsRoundSize = (int)this.numericUpDown_RoundCorners.Value;
                    }
                    else
                    {
                        // This is the same layout as the PowerPoint branch, used when the
                        // configuration turns round corners off.
                        this.toolStripMenuItem_RoundCorners.Visible = this.label_RoundCornersSize.Visible = this.numericUpDown_RoundCorners.Visible = false;
                        this.expandablePanelImageTools.MaxHeight = 60;
                    }
                }
            }
            else
            {               
                this.expandablePanelImageTools.Visible = false;
            }
        }

        /// <summary>
        /// Requires an exact name match, unlike the search-tab count, which only checks whether the
        /// name contains SearchTabName. Returns null when no tab matches.
        /// </summary>
        private XtraTabPage GetTabByName(string tabName) {
            return navigatorTabControl.TabPages.FirstOrDefault(tab => tab.Name == tabName);
        }

        /// <summary>
        /// Returns null when the tab is missing or holds no PreviewIconsUserControl. ReloadNode and
        /// IsNodeNewer use this null to mean that nothing has been previewed yet.
        /// </summary>
        private PreviewIconsUserControl GetPageFromTab(string tabName) {
            var tabPage = this.GetTabByName(tabName);
            if (tabPage == null) return null;

            return tabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Holds the entity that ReloadNode reloads and that IsNodeNewer compares against the
        /// entity being previewed.
        /// </summary>
        public Parent CurrentEntity {
            get {
                return this.currentEntity;
            }

            set {
                this.currentEntity = value;
            }
        }      

        /// <summary>
        /// Write-only. The update runs through WithInvoke, the same helper ReloadNode uses, and the
        /// cursor becomes a hand only while the button is enabled.
        /// </summary>
        public bool EnableMerge {
            set {
                this.mergeButton.WithInvoke(() => 
                                                   {
                                                       this.mergeButton.Enabled = value;
                                                       this.mergeButton.Cursor = value ? Cursors.Hand : Cursors.Default;
                                                   });
            }
        }

        public bool EnableUpdate {
            get {
                return this.checkUpdatesButton.Enabled;
            }

            set {
                this.checkUpdatesButton.Enabled = value;
            }
        }
        
        public bool EnableRevert {
            get {
                return this.revertOriginalButton.Enabled;
            }

            set {
                this.revertOriginalButton.Enabled = value;
            }
        }

        /// <summary>
        /// Backed by the isConfigurationsRead field. LoadPresentationNode sets it to true before it
        /// asks the user to sync.
        /// </summary>
        public bool PreventReloadingNode {
            get { return this.isConfigurationsRead; }

            set { this.isConfigurationsRead = value; }
        }
        #endregion

        /// <summary>
        /// Synchronizes content of navigation control with the office application, from which the Shopper was initialized
        /// </summary>
        public void SyncContent(ShopperType shopperType) {
            // Chooses between the standard and the image combo loaders based on the Office
            // application and the shopper type. Both loaders clear and refill repositoryComboBox
            // along with the tree.
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, shopperType,
                 () => this.LoadStandardRepositories(this.repositoryComboBox),
                 () => this.LoadImageRepositories(this.repositoryComboBox));
        }

        /// <summary>
        /// Synchronizes the settings of the opened slides with the ones in configuration form
        /// </summary>
        /// <param name="keepSourceFormatting">Keep source formatting value</param>
        /// <param name="insertType">One of insert type enumeration</param>
        /// <param name="autoCrop">Auto crop value</param>
        public void SyncSettings(bool keepSourceFormatting, InsertType insertType, bool autoCrop) {
            // Every preview page gets the new settings, but only the preview in the currently
            // selected tab refreshes its metadata afterwards.
            foreach (PreviewIconsUserControl page in this.GetAllPreviewPages()) {
                page.SyncSettings(keepSourceFormatting, insertType, autoCrop);
            }

            var previewControl = this.navigatorTabControl.SelectedTabPage.Controls.FirstOrDefault<PreviewIconsUserControl>();
            if (previewControl == null) return;
            
            previewControl.SyncMetadata();
        }

        /// <summary>
        /// Applies theme color and highlight color throughout the Shopper
        /// </summary>
        public void ApplyTheme() {
            // treeView could be null, when PP is opening 
            if (this.treeView != null) {
                // The highlight color goes to the base node color and the theme color goes to the
                // node color.
                this.treeView.NodeBaseColor = UserSettings.Instance.HighLightColor;
                this.treeView.NodeColor = UserSettings.Instance.ThemeColor;
            }

            foreach (PreviewIconsUserControl previewPage in this.GetAllPreviewPages()) {
                previewPage.ApplyTheme();
            }
        }

        /// <summary>
        /// Returns true, meaning reload, when nothing is previewed yet or the preview has no
        /// ParentNode. API folders are compared with CompareTo, where any nonzero result counts as
        /// newer. For the same file path, the entity's date is first read again from disk and then
        /// compared with the preview's LastModified text, ignoring case. A different path is always
        /// treated as newer.
        /// </summary>
        private bool IsNodeNewer() {
            var previewControl = this.GetPageFromTab(PreviewPage);
            if (previewControl == null || previewControl.ParentNode == null) {
                return true;
            }

            if (this.CurrentEntity.IsApiFolder) {
                return previewControl.ParentNode.CompareTo(this.CurrentEntity) != 0;
            }

            if (this.CurrentEntity.FullPath.Equals(previewControl.ParentNode.FullPath)) {
                // to be sure that CurrentEntity has proper LastModifiedDate
                // there were some cases when repository file was recreated at the same path as previously, and things got messy
                this.CurrentEntity.LastModifiedDate = this.CurrentEntity.FullPath.GetLastModifiedDate(this.ShopperType);
                return !this.CurrentEntity.LastModified.Equals(previewControl.ParentNode.LastModified, StringComparison.OrdinalIgnoreCase);
            }

            return true;
        }
        
        /// <summary>
        /// Reloads the node based on current shopper state 
        /// </summary> 
        public void ReloadNode()
        {
            // Both early exits happen on the calling thread, before any marshalling. The null test
            // on CurrentEntity runs inside the invoked action.
            if (this.IsDisposed) return;
            if (this.GetPageFromTab(PreviewPage) == null) return; // possibly the case that NavigationControl is not initialized yet

            this.WithInvoke(() => {
                                if (this.CurrentEntity == null) return;

                                // The reload uses the defaults of LoadNode: the cache is not
                                // reset, and there is no explicit parent repository.
                                if (this.IsNodeNewer()) {
                                    Debug.WriteLine("Node newer, reloading.");
                                    this.LoadNode(this.CurrentEntity);
                                }
                            });
        }
        #endregion

        /// <summary>
        /// Does nothing at all when no standard repository is configured, so the tree and combo
        /// keep their old contents. Otherwise it clears both and keeps only the repositories whose
        /// folder exists, taking predefined repositories first and then custom ones.
        /// </summary>
        private void LoadStandardRepositories(ComboBox repositoryCombo) {
            if (Settings.Instance.StandardRepository == Repository.None) return;
            treeView.Nodes.Clear();
            repositoryCombo.Items.Clear();

            var availableRepositories = new List<RepositoryItem>();
            foreach (var repository in Settings.Instance.PredefinedRepositories) {
                if (!Directory.Exists(repository.Path)) continue;
                availableRepositories.Add(repository);
            }

            foreach (var repository in Settings.Instance.CustomRepositories) {
                if (!Directory.Exists(repository.Path)) continue;
                availableRepositories.Add(repository);
            }

            // Sorted by Name. OrderBy is stable, so when two names are equal the predefined
            // repository stays ahead of the custom one.
            var sortedRepos = availableRepositories.OrderBy(x => x.Name);
            var allRepos = sortedRepos.ToList();
            foreach (var repository in allRepos) {
                repositoryCombo.Items.Add(repository);
            }

            // The default entry is chosen from the user's DefaultRepository setting.
            SetSelectedItem(repositoryCombo);
        }

        //Load repository combo for image content
        private void LoadImageRepositories(ComboBox repositoryCombo) {
            // Mirrors LoadStandardRepositories, but filters with IsValidPathOrAPI instead of
            // Directory.Exists, so API-backed repositories with no local folder can still be
            // listed.
            if (Settings.Instance.ImageRepository == Repository.None) return;
            treeView.Nodes.Clear();
            repositoryCombo.Items.Clear();

            var availableRepositories = new List<RepositoryItem>();
            foreach (var repository in Settings.Instance.PredefinedImageRepositories) {
                // Logs each predefined image repository before its validity check, so the log
                // includes ones that are then skipped. Custom image repositories are not logged.
                BRINENOR.EngineComponents.CommonLibrary.Logging.LoggerX.LogDebugX(logger, "LoadImageRepositories - repository=" + repository.Name);
                if (!repository.IsValidPathOrAPI) continue;
                availableRepositories.Add(repository);
            }

            foreach (var repository in Settings.Instance.CustomImageRepositories) {
                if (!repository.IsValidPathOrAPI) continue;
                availableRepositories.Add(repository);
            }

            var sortedRepos = availableRepositories.OrderBy(x => x.Name);
            var allRepos = sortedRepos.ToList();
            foreach (var repository in allRepos) {
                repositoryCombo.Items.Add(repository);
            }
            
            // Selects through either DefaultRepository or DefaultImageRepository, depending on the
            // Office application and the shopper type.
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, ShopperType,
                () => this.SetSelectedItem(repositoryCombo),
                () => this.SetSelectedImageItem(repositoryCombo));
        }

        private void SetSelectedItem(ComboBox repositoryCombo) {
             this.SetSelectedRepository(repositoryCombo, UserSettings.Instance.DefaultRepository);
        }

        private void SetSelectedImageItem(ComboBox repositoryCombo) {
             this.SetSelectedRepository(repositoryCombo, UserSettings.Instance.DefaultImageRepository);
        }

        /// <summary>
        /// Leaves the selection untouched when the combo is empty. A user default is used only when
        /// its shopper type matches this control's type; if that item is not in the list, the first
        /// entry is chosen. Without a usable default, the code looks for the entry whose Path
        /// equals a configured default.
        /// </summary>
        private void SetSelectedRepository(ComboBox repositoryCombo, RepositoryItem defaultRepositoryItem) {
            var items = repositoryCombo.Items;
            if (items.Count == 0) return;

            if ((defaultRepositoryItem != null) && (defaultRepositoryItem.ShopperType == this.ShopperType)) {
                // It's important that the object in the list is the same instance as the selected object,
                // which has to reference DefaultRepositoryItem from user config                         
                if (items.Contains(defaultRepositoryItem)) { 
                    repositoryCombo.SelectedItem = defaultRepositoryItem;
                } else { 
                    repositoryCombo.SelectedIndex = 0;
                }
            } else {
                var reposList = items.Cast<RepositoryItem>();
                // Video and Document both read Document's DefaultRepository setting, while Image
                // reads Image's DefaultImageRepository setting. For any other shopper type nothing
                // matches. Example: a Video shopper with no user default and no matching path ends
                // up on items[0], which is the alphabetically first repository.
                var selectedItem = reposList.FirstOrDefault(repository => (ShopperType == BRINENOR.EngineComponents.Configurations.Enums.ShopperType.Video || ShopperType == BRINENOR.EngineComponents.Configurations.Enums.ShopperType.Document)
                    ? repository.Path == BRINENOR.EngineComponents.Configurations.Application.Configuration.Config.CurrentConfig<string>(BRINENOR.EngineComponents.Configurations.Enums.ShopperType.Document, "DefaultRepository")
                    : ShopperType == BRINENOR.EngineComponents.Configurations.Enums.ShopperType.Image &&
                      repository.Path ==
                      BRINENOR.EngineComponents.Configurations.Application.Configuration.Config.CurrentConfig<string>(BRINENOR.EngineComponents.Configurations.Enums.ShopperType.Image, "DefaultImageRepository"));

                repositoryCombo.SelectedItem = selectedItem ?? items[0]; // selectedItem is not found when user changed its default repository to something, which doesn't belong to current shopper
            }

            BRINENOR.EngineComponents.CommonLibrary.Logging.LoggerX.LogDebugX(logger, "SetSelectedRepository - exit");
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "LoadXML returns void.")]
        private void LoadStandardContent(Cache cache) {
            // A null cache and a missing XML file are treated the same way: the tree is emptied
            // and nothing else changes.
            var xml = cache == null ? null : cache.XmlFile;
            if (xml == null || !xml.FilePath.Exists()) {
                // Could be empty for a while when file is being synced/downloaded
                treeView.Nodes.Clear();
                return;
            }

            // Video adds a type sort after the XML load, while other shopper types keep the order
            // from the XML.
            XmlGenerator<Parent>.LoadXml(treeView, ShopperType.NodeType(), xml.FilePath);
            if (ShopperType == ShopperType.Video) {
                //Video Shopper has that unique sorting parameter so we must declare it consciously and meticulously and separately
                //Hence the difference in implementation between video and rest of the Shopper Types
                treeView.SortByType();
            }

            // Switches to the first tab page, expands the first root node and then gives the tree
            // focus.
            navigatorTabControl.SelectedTabPage = navigatorTabControl.TabPages[0];

            ExpandFirstNode();
            treeView.Focus();
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "LoadXML returns void.")]
        private void LoadImageContent(RepositoryItem repositoryItem) {
            // The tree is cleared before the lookup, so a repository missing from
            // ImageRepositoriesDictionary leaves an empty tree and the tab selection does not
            // change.
            treeView.Nodes.Clear();
            if (!Settings.Instance.ImageRepositoriesDictionary.ContainsKey(repositoryItem)) {
                return;
            }

            var imageItem = Settings.Instance.ImageRepositoriesDictionary[repositoryItem];
            // Builds one folder-typed root from the repository's ImageItem and adds it only when
            // LoadTree returns a node.
            var node = XmlGenerator<ImageItem>.LoadTree(imageItem, TreeNodeType.Folder);
            if (null != node) {
                treeView.Nodes.Add(node);
            }

            navigatorTabControl.SelectedTabPage = navigatorTabControl.TabPages[0];

            ExpandFirstNode();
            treeView.Focus();
        }

        /// <summary>
        /// Expands first node of TreeView, ensures that at least one Node loads it's content
        /// </summary>
        private void ExpandFirstNode() {
            // Expands the first root node, and only when the tree exists and has at least one
            // node.
            if (treeView != null && treeView.Nodes != null && treeView.Nodes.Count > 0) {
                treeView.Nodes[0].Expand();
            }
        }

        /// <summary>
        /// Adds new repository by folder browser if path is valid.
        /// </summary>        
        private void AddRepository() {
            // A name has to be typed first; without one, a warning appears and the folder dialog
            // never opens.
            if (string.IsNullOrEmpty(this.repositoryNameBox.Text)) {
                ExceptionManager.ShowWarning(Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryNone"));
                return;
            }

            // Localized OK and Cancel captions are registered only for the time the folder dialog
            // is open. Both the cancel path and the accept path unregister them.
            MessageBoxManager.OK = Language.CurrentLanguage(this.ShopperType, "CMDialogs_OkButton");
            MessageBoxManager.Cancel = Language.CurrentLanguage(this.ShopperType, "CMDialogs_CancelButton");
            MessageBoxManager.Register();

            var dialog = new FolderSelectDialog {
                                                    Title = Language.CurrentLanguage(this.ShopperType,
                                                        "CMNavigation_BrowserDescription"),
                                                    InitialDirectory = @"c:\"
                                                };

            if (!dialog.ShowDialog(this.hwndParent)) {
                MessageBoxManager.Unregister();
                return;
            }

            MessageBoxManager.Unregister();

            // Every repository added here is marked as custom and UserDefined, and takes its name
            // from the text box.
            var newRepository = new RepositoryItem {
                                                       Path = dialog.FileName,
                                                       Name = this.repositoryNameBox.Text,
                                                       Repository = Repository.UserDefined,
                                                       ShopperType = this.ShopperType,
                                                       IsCustom = true
                                                   };

            // show warning, something went wrong
            switch (RepositoryManager.AddCustomRepository(newRepository)) {
                // Exists, Invalid and Failed each show an information message and change nothing
                // else.
                case Result.Exists:
                    ExceptionManager.ShowInformation(Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryExists"));
                    break;
                case Result.Invalid:
                    ExceptionManager.ShowInformation(Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryInvalid"));
                    break;
                case Result.Failed:
                    ExceptionManager.ShowInformation(Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryAddFailed"));
                    break;
                case Result.Success:
                    // On success the name box is cleared and the custom list is saved before the
                    // combo is rebuilt.
                    this.repositoryNameBox.Text = string.Empty;
                    RepositoryManager.SerializeCustomRepositories(this.ShopperType);

                    if (this.ShopperType == ShopperType.Image) {
                        // The setting moves from None to UserDefined because the repository
                        // loaders return early while the setting is None, so the combo would stay
                        // empty.
                        if (Settings.Instance.ImageRepository == Repository.None) {
                            Settings.Instance.ImageRepository = Repository.UserDefined;
                        }
                    }
                    else { // Video or Document
                        if (Settings.Instance.StandardRepository == Repository.None) {
                            Settings.Instance.StandardRepository = Repository.UserDefined;
                        }
                    }

                    AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, this.ShopperType,
                        () => this.LoadStandardRepositories(this.repositoryComboBox),
                        () => this.LoadImageRepositories(this.repositoryComboBox));

                    // Favorites are reloaded only when SyncRequired reports that the new path
                    // affects them.
                    if (this.favorites.SyncRequired(newRepository.Path)) {
                        this.ReloadFavorites();
                    }

                    break;
            }
        }

        /// <summary>
        /// Removes selected repository if it is custom.
        /// </summary>
        private void DeleteRepository() {
            // The remembered selection is cleared before anything else, even when no repository is
            // selected and the method returns straight away.
            this.selectedRepository = null;

            var repository = (RepositoryItem)this.repositoryComboBox.SelectedItem;

            if (repository == null) return;

            // Predefined and Failed results only show a message. Success resets the repository
            // label, saves the list and flips None to UserDefined for the same reason as in
            // AddRepository.
            switch (RepositoryManager.DeleteCustomRepository(repository)) {
                case Result.Predefined:
                    ExceptionManager.ShowInformation(Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryPredefined"));
                    break;
                case Result.Failed:
                    ExceptionManager.ShowInformation(Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryDeleteFailed"));
                    break;
                case Result.Success:
                    this.ResetRepositoryLabelText();
                    RepositoryManager.SerializeCustomRepositories(this.ShopperType);
                    if (this.ShopperType == ShopperType.Image) {
                        if (Settings.Instance.ImageRepository == Repository.None) {
                            Settings.Instance.ImageRepository = Repository.UserDefined;
                        }
                    }
                    else {                        // Video or Doc
                        if (Settings.Instance.StandardRepository == Repository.None) {
                            Settings.Instance.StandardRepository = Repository.UserDefined;
                        }
                    }

                    AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, this.ShopperType,
                        () => LoadStandardRepositories(this.repositoryComboBox),
                        () => LoadImageRepositories(this.repositoryComboBox));

                    // Uses the path of the deleted repository to decide whether the favorites need
                    // reloading.
                    if (this.favorites.SyncRequired(repository.Path)) {
                        this.ReloadFavorites();
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads and populates node based on selected (enterance.)
        /// </summary>
        /// <param name="parent">Selected (enterance) entity</param>
        /// <param name="resetCache">Reset cache</param>
        /// <param name="parentRepository">Parent repository</param>
        private void LoadNode(Parent parent, bool resetCache = false, RepositoryItem parentRepository = null)
        {
            // Stops on a null parent, and for the Image shopper also on a folder with no files.
            // Both cases return before any preview tab is created.
            if (parent == null)
            {
                return;
            }

            if ((ShopperType == ShopperType.Image) && (parent.FilesCount < 1))
            {
                return;
            }

            // Gets the preview tab component for the PreviewPage tab and stops when it has no
            // preview control. Any search running in the preview is cancelled before the selection
            // and source link are reset.
            var tabPageComponent = this.AddPreviewTabPage(PreviewPage);
            if (tabPageComponent.PreviewControl == null)
            {
                return;
            }

            CancelSearch(false);

            tabPageComponent.PreviewControl.SelectedItemsLabelVisible = true;
            tabPageComponent.PreviewControl.ResetSelectedItems();
            tabPageComponent.PreviewControl.ResetLinkToSource();
            // API folders use their FilesCount, while other folders are counted on disk through
            // GetItemsCount. With a limit of 500, a folder of 501 items counts as exceeded, but
            // 500 items do not.
            Settings.Instance.IsFilesLimitExceeded = (parent.IsApiFolder ? parent.FilesCount : BRINENOR.EngineComponents.ObjectShopper.Extensions.Common.StringExtensions.GetItemsCount(this.ShopperType, parent.FullPath)) > this.ShopperType.MaxFilesLimit();

            // NavigationContorl Zoom and Fill Window
            if (this.showZoomBarControl)
            {
                this.zoomBarControl.Enabled = !Settings.Instance.IsFilesLimitExceeded;
                this.fillWindowBtn.Enabled = !Settings.Instance.IsFilesLimitExceeded;
                // While the limit is exceeded, the current zoom is saved and the bar is capped at
                // 2, so 5 becomes 2 and 1 stays 1. Below the limit, the saved value is put back on
                // the bar.
                this.oldZoomValue = Settings.Instance.IsFilesLimitExceeded ? this.zoomBarControl.Value : this.oldZoomValue;
                this.zoomBarControl.Value = Settings.Instance.IsFilesLimitExceeded ? this.zoomBarControl.Value > 2 ? 2 : this.zoomBarControl.Value : this.oldZoomValue;
            }

            tabPageComponent.PreviewControl.StopLoading(false);

            // Set a flag that this is the first iteration
            this.isNodeFirstTimeLoad = UserSettings.Instance.Zoom <= 2;

            // The first three actions are the presentation, document folder and image folder
            // loaders. Image loading falls back to the repository chosen in the combo when no
            // parent repository is passed.
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, this.ShopperType,
               () => this.LoadPresentationNode(tabPageComponent, parent, parentRepository, resetCache),
               () => this.LoadDocumentFolderNode(tabPageComponent, parent, parentRepository, resetCache),
               // A folder chosen in the tree belongs to the repository chosen in the combo.
               () => this.LoadImageFolderNode(tabPageComponent, parent, parentRepository ?? this.selectedRepository),
               null,
               null);
        }

        /// <summary>
        /// Returns when the parent is null, is a directory, or has no preview control. An existing
        /// file is opened in its tab; a missing one leads to a sync prompt.
        /// </summary>
        private void LoadPresentationNode(TabPageComponent tabPageComponent, Parent parent, RepositoryItem repository, bool resetCache) {
            if (parent == null || parent.IsDirectory() || tabPageComponent.PreviewControl == null) return;

            if (parent.FullPath.Exists()) {
                ChangeTab(tabPageComponent.XtraTabPage);
                tabPageComponent.PreviewControl.LoadPresentation(parent, repository, resetCache, 1);
            }
            else {
                // ask the user to synchronize repositories on failure
                this.PreventReloadingNode = true;
                // The prompt names the file without its extension, so Sales.pptx shows as Sales.
                // Choosing Yes syncs the repositories and then rebuilds the combo through
                // SyncContent.
                if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(this.ShopperType, "SSDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(parent.FullPath)))) {
                    RepositoryManager.SyncRepositories(this.ShopperType); //sync and re-load the content
                    this.SyncContent(this.ShopperType);
                }
            }
        }
    }
}
