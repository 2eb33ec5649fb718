/*
 * Loads repository folders into preview tabs, runs text and tag searches, and passes preview,
 * image and menu actions on as events of this control. A search starts in CreateSearchInstance,
 * which builds the shared textSearchQuery and smartSearchBase and subscribes both handlers.
 * StartSmartSearch then sets the query input and config, picks or adds a preview tab and calls
 * SearchAsync with that tab's preview control. The ResultFound and Completed handlers treat their
 * sender as a PreviewIconsUserControl. They load results, set or read isItemFound, and start a new
 * search when a cancel asked for a restart. Tree selection, the repository combo box and the menu
 * items set CurrentEntity or selectedRepository, and the action methods read these fields.
 */
using BRINENOR.EngineComponents.Common.Tags;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Enums;
using BRINENOR.EngineComponents.Configurations.Application;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Favorites;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Forms;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.ObjectShopper.Tags.Managers;
using BRINENOR.EngineComponents.OfficeTreeView;
using BRINENOR.EngineComponents.Preferences.Forms;
using BRINENOR.EngineComponents.SearchEngine.Core;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.SearchEngine.Core.Results;
using BRINENOR.EngineComponents.SearchEngine.Delegates;
using BRINENOR.EngineComponents.UserInterface.Controls;
using BRINENOR.EngineComponents.UserInterface.Delegates;
using BRINENOR.EngineComponents.UserInterface.Models;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using System.Collections.Generic;
// ReSharper disable RedundantNameQualifier
// ReSharper disable LocalizableElement
// ReSharper disable StringLiteralTypo
// ReSharper disable CommentTypo
// ReSharper disable RedundantBaseQualifier
// ReSharper disable InconsistentNaming
// ReSharper disable UnusedVariable
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantUsingDirective

namespace BRINENOR.EngineComponents.UserInterface
{
    public partial class NavigationControl : UserControl
    {
        #region Navigation

        /// <summary>
        /// Shows a document folder in the given tab only if the folder exists on disk and holds
        /// files for the current ShopperType. An existing but empty folder does nothing, and the
        /// tab is not switched. A missing folder leads to a resync prompt instead. resetCache is
        /// passed straight to LoadDocuments.
        /// </summary>
        private void LoadDocumentFolderNode(TabPageComponent tabPageComponent, Parent parent, RepositoryItem repository, bool resetCache)
        {
            // A null parent or a tab without a preview control ends the call before any disk
            // access.
            if (parent == null || tabPageComponent.PreviewControl == null) return;

            if (Directory.Exists(parent.FullPath))
            {
                if (parent.FullPath.HasFiles(ShopperType))
                {
                    ChangeTab(tabPageComponent.XtraTabPage);
                    tabPageComponent.PreviewControl.LoadDocuments(parent, repository, resetCache, (int)SyncParameter.UserClicked);
                }
            }
            else
            {
                // The flag is set as soon as the folder is found missing, whether or not the user
                // agrees to sync.
                PreventReloadingNode = true;
                // The prompt names only the folder, without its extension; a FullPath ending in
                // "Reports" shows as "Reports".
                if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "DBDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(parent.FullPath))))
                {
                    // Repositories are synced first, then the content for this ShopperType is
                    // refreshed from them.
                    RepositoryManager.SyncRepositories(ShopperType);
                    SyncContent(ShopperType);
                }
            }
        }

        /// <summary>
        /// Image counterpart of LoadDocumentFolderNode, with three differences. It also needs a
        /// non-blank folder id or path. It checks IsDirectoryExists rather than Directory.Exists.
        /// API folders load without the local file check. There is no cache reset flag.
        /// </summary>
        private void LoadImageFolderNode(TabPageComponent tabPageComponent, Parent parent, RepositoryItem repository)
        {
            if (parent == null || tabPageComponent.PreviewControl == null || string.IsNullOrWhiteSpace(parent.GetFolderIdOrFullPath)) return;

            if (parent.IsDirectoryExists)
            {
                // API folders skip the HasFiles test on FullPath; other folders load only when
                // that path has files for this ShopperType.
                if (parent.IsApiFolder || parent.FullPath.HasFiles(ShopperType))
                {
                    ChangeTab(tabPageComponent.XtraTabPage);
                    tabPageComponent.PreviewControl.LoadImages(parent, repository, (int)SyncParameter.UserClicked);
                }
            }
            else
            {
                PreventReloadingNode = true;
                if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "ISDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(parent.FullPath))))
                {
                    RepositoryManager.SyncRepositories(ShopperType);
                    SyncContent(ShopperType);
                }
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// A null tab falls back to navigatorPage. The page is made visible first, then selected,
        /// and the tab control is redrawn at once.
        /// </summary>
        private void ChangeTab(XtraTabPage tabPage)
        {
            (tabPage ?? navigatorPage).PageVisible = true;

            navigatorTabControl.SelectedTabPage = tabPage ?? navigatorPage;
            navigatorTabControl.Refresh();
        }

        private void ResetRepositoryLabelText()
        {
            // Puts the localized default repository caption back on the label.
            repositoryLabel.Text = Language.CurrentLanguage(ShopperType, "CMNavigation_DefaultRepository");
        }

        /// <summary>
        /// The search config comes from the user's current settings at creation time. Each later
        /// search replaces it through textSearchQuery.SearchConfig. Each call creates a new engine
        /// and subscribes both handlers on it.
        /// </summary>
        private void CreateSearchInstance(ShopperType shopperType)
        {
            textSearchQuery = new TextSearchQuery { ShopperType = shopperType, SearchConfig = GetUserDefinedSearchConfig() };
            smartSearchBase = SearchFactory.CreateInstance(textSearchQuery);
            smartSearchBase.ResultFound += smartSearchBase_ResultFound;
            smartSearchBase.Completed += smartSearchBase_Completed;
        }

        /// <summary>
        /// With the global option on, every predefined and then every custom repository is
        /// searched. Otherwise only the repository selected in the combo box is searched, read
        /// through WithInvoke. The match options are copied from SearchUserSettings in both cases.
        /// </summary>
        private SearchConfig GetUserDefinedSearchConfig()
        {
            var config = new SearchConfig();
            // The list is cleared so that only the locations added below are searched.
            config.SearchLocations.Clear();

            if (SearchUserSettings.Instance.SearchGlobal)
            {
                // ApplyAppropriateAction picks between the standard and the image repository lists
                // according to ShopperType; predefined ones are added before custom ones.
                Settings.Instance.OfficeApplication.ApplyAppropriateAction(ShopperType,
                    () => config.SearchLocations.AddRange(Settings.Instance.PredefinedRepositories),
                    () => config.SearchLocations.AddRange(Settings.Instance.PredefinedImageRepositories));
                Settings.Instance.OfficeApplication.ApplyAppropriateAction(ShopperType,
                    () => config.SearchLocations.AddRange(Settings.Instance.CustomRepositories),
                    () => config.SearchLocations.AddRange(Settings.Instance.CustomImageRepositories));
            }
            else
            {
                config.SearchLocations.Add(repositoryComboBox.WithInvoke(() => (RepositoryItem)repositoryComboBox.SelectedItem));
            }

            config.Match = SearchUserSettings.Instance.Match;
            config.MatchCase = SearchUserSettings.Instance.MatchCase;
            config.Rank = SearchUserSettings.Instance.Rank;
            config.SearchIn = SearchUserSettings.Instance.SearchIn;

            return config;
        }

        /// <summary>
        /// Runs a tag search over all predefined and custom repositories, ignoring the global
        /// option and the combo box selection. It uses fixed options: any tag matches,
        /// case-insensitive, no ranking, metatags only. The engine is created on first use if it
        /// does not exist yet.
        /// </summary>
        public void StartTagSearch(string tags)
        {
            // Null, empty and whitespace-only input all return without searching; the whitespace
            // test alone covers all three.
            if (String.IsNullOrEmpty(tags) || String.IsNullOrWhiteSpace(tags)) return;

            if (smartSearchBase == null || textSearchQuery == null)
                CreateSearchInstance(ShopperType);

            var config = new SearchConfig();
            config.SearchLocations.Clear();

            Settings.Instance.OfficeApplication.ApplyAppropriateAction(ShopperType,
                () => config.SearchLocations.AddRange(Settings.Instance.PredefinedRepositories),
                () => config.SearchLocations.AddRange(Settings.Instance.PredefinedImageRepositories));
            Settings.Instance.OfficeApplication.ApplyAppropriateAction(ShopperType,
                () => config.SearchLocations.AddRange(Settings.Instance.CustomRepositories),
                () => config.SearchLocations.AddRange(Settings.Instance.CustomImageRepositories));
            config.Match = Match.AnyTag;
            config.MatchCase = false;
            config.Rank = Rank.None;
            config.SearchIn = SearchIn.Metatag;
            config.IsSearchMetaTag = true;

            // GUID input gets no tab name, so its results go to a tab named by the GUID text
            // itself. Other tag strings are stored in oldSelectedTags and shown on the TagsPage
            // tab.
            if (tags.IsGuid())
            {
                StartSmartSearch(tags, config);
            }
            else
            {
                oldSelectedTags = tags;
                StartSmartSearch(tags, config, TagsPage);
            }
        }

        /// <summary>
        /// If the engine is busy, this only cancels with restart. The text and config passed in are
        /// then dropped, and the restart in smartSearchBase_Completed uses the search box text and
        /// GetUserDefinedSearchConfig instead.
        /// </summary>
        private void StartSmartSearch(string textToSearch, SearchConfig searchConfig, string tabName = null)
        {
            if (smartSearchBase.IsBusy)
            {
                searchControl.IsSearching = true;
                smartSearchBase.CancelAsync(true);
            }
            else
            {
                textSearchQuery.SearchConfig = searchConfig;
                textSearchQuery.Input = textToSearch;

                // Without a tab name the tab is keyed by the search text, so each distinct query
                // gets its own tab.
                var tabPageComponent = string.IsNullOrEmpty(tabName) ? AddPreviewTabPage(textToSearch) : AddPreviewTabPage(tabName);

                ChangeTab(tabPageComponent.XtraTabPage);

                // Returns here when a plain text search (no tabName) lands on a tab that already
                // existed or has no preview control and the engine config is unchanged. The
                // existing results are then only brought to front. Searching "budget" twice with
                // the same settings reselects the "budget" tab without searching again. Tag
                // searches always pass a tab name, so they never stop here.
                if ((tabPageComponent.PreviewControl == null || tabPageComponent.Existed) && string.IsNullOrEmpty(tabName) && !smartSearchBase.ConfigChanged)
                {
                    return;
                }

                // The preview control is switched into search mode: the selection label is shown,
                // the parent node is cleared and any folder loading in progress is stopped.
                tabPageComponent.PreviewControl.SelectedItemsLabelVisible = true;
                tabPageComponent.PreviewControl.ParentNode = null;
                tabPageComponent.PreviewControl.StopLoading(false);


                if (treeView != null)
                {
                    // The tree selection and CurrentEntity are cleared, so tree and menu actions
                    // do not act on a folder while search results are shown.
                    treeView.SelectedNode = null;
                }

                CurrentEntity = null;
                searchControl.IsSearching = true;
                // Reset before each run; smartSearchBase_ResultFound sets it, and
                // smartSearchBase_Completed reads it to decide whether to show the not-found text.
                isItemFound = false;
                tabPageComponent.PreviewControl.IsSearching = true;
                // The marquee started here is stopped in smartSearchBase_Completed, unless the
                // preview's search queue is still running.
                tabPageComponent.PreviewControl.MarqueeProgress.Start();

                smartSearchBase.SearchAsync(tabPageComponent.PreviewControl);
                Debug.WriteLine("NavigationControl - Search STARTED.");
            }
        }

        /// <summary>
        /// Does nothing when no engine exists or no search is running. With restart, the search
        /// control stays in its searching state and the flag goes to CancelAsync.
        /// smartSearchBase_Completed starts a new search when its event args report Restart.
        /// </summary>
        private void CancelSearch(bool restart = false)
        {
            if (smartSearchBase == null) return;

            if (smartSearchBase.IsBusy)
            {
                searchControl.IsSearching = restart;
                smartSearchBase.CancelAsync(restart);

                Debug.WriteLine(restart
                    ? "NavigationControl - Search canceled with restart."
                    : "NavigationControl - Search canceled.");
            }
        }

        /// <summary>
        /// isItemFound is set before the result is checked, so even an empty event or one of
        /// another result type counts as a find and suppresses the not-found text.
        /// </summary>
        private void smartSearchBase_ResultFound(object sender, ISearchResult eventArgs)
        {
            isItemFound = true;

            var searchResult = eventArgs as FoundSearchResult;

            // Events with no sender, of another result type or with zero results load nothing.
            if (sender == null || searchResult == null || searchResult.Results.Count == 0) return;

            var previewPage = sender as PreviewIconsUserControl;

            // Every result of the event is loaded: a slide search hands all the matching slides of
            // one file at once, which are shown as one batch.
            Settings.Instance.OfficeApplication.ApplyAppropriateAction(ShopperType,
                () => previewPage.FoundSlides(searchResult.Results, true),
                () => searchResult.Results.ForEach(previewPage.LoadItem),
                () => searchResult.Results.ForEach(previewPage.LoadItem),
                null, null);
        }

        /// <summary>
        /// The search control's searching flag is cleared through WithInvoke. The preview control
        /// stays in searching state only when a restart follows.
        /// </summary>
        protected void smartSearchBase_Completed(object sender, SearchAsyncCompletedEventArgs e)
        {
            searchControl.WithInvoke(() => searchControl.IsSearching = false);

            if (sender == null) return;

            var previewPage = sender as PreviewIconsUserControl;

            previewPage.IsSearching = e.Restart;

            // The marquee keeps running while the preview's search queue still has work; otherwise
            // it stops here.
            if (!previewPage.SearchQueueManager.IsRunning)
            {
                previewPage.MarqueeProgress.Stop();
            }

            if (!isItemFound)
            {
                // The not-found text is chosen per ShopperType: slides, documents or images.
                var emptyStateText = ShopperType.ApplyActionForResult(
                    () => Language.CurrentLanguage(ShopperType, "SSNavigation_SlidesNotFound"),
                    () => Language.CurrentLanguage(ShopperType, "DBNavigation_DocumentsNotFound"),
                    () => Language.CurrentLanguage(ShopperType, "ISNavigation_ImagesNotFound"));

                // The generic not-found text and the query in quotes are appended. The query first
                // has symbols removed and then duplicates removed by two different TagParser
                // types, which the full names tell apart.
                emptyStateText += $" {Language.CurrentLanguage(ShopperType, "CMNavigation_SearchNotFound")}\n\"{BRINENOR.EngineComponents.Common.Tags.TagParser.RemoveDuplicates(BRINENOR.EngineComponents.ObjectShopper.Tags.Managers.TagParser.RemoveSymbols(textSearchQuery.Input))}\"";

                previewPage.SetNotFoundLabel(emptyStateText);
            }

            // With no items the selection label is hidden; otherwise the selection is reset for
            // the new results.
            if (!previewPage.ItemsExist)
            {
                previewPage.SelectedItemsLabelVisible = false;
            }
            else
            {
                previewPage.ResetSelectedItems();
            }

            // The restart runs through WithInvoke on this control. It uses the current search box
            // text and user settings, not the input of the cancelled search.
            if (e.Restart)
            {
                this.WithInvoke(() => StartSmartSearch(searchControl.SearchText, GetUserDefinedSearchConfig()));
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Each On method in this region raises its event with this control as sender only when
        /// there are subscribers; with none, the call does nothing.
        /// </summary>
        protected void OnCheckForUpdates(EventArgs eventArgs)
        {
            if (CheckForUpdates != null)
            {
                CheckForUpdates(this, eventArgs);
            }
        }

        protected void OnRevertToOriginal(EventArgs eventArgs)
        {
            if (RevertToOriginal != null)
            {
                RevertToOriginal(this, eventArgs);
            }
        }

        protected void OnMergeExcel(MergeEventArgs eventArgs)
        {
            if (MergeExcel != null)
            {
                MergeExcel(this, eventArgs);
            }
        }

        protected void OnCopyToActive(CopyEventArgs eventArgs)
        {
            if (CopyToActive != null)
            {
                CopyToActive(this, eventArgs);
            }
        }

        protected void OnCreateFromExisting(CreateEventArgs eventArgs)
        {
            if (CreateFromExisting != null)
            {
                CreateFromExisting(this, eventArgs);
            }
        }

        protected virtual void OnInsertDocuments(DocumentEventArgs eventArgs)
        {
            if (InsertDocuments != null)
            {
                InsertDocuments(this, eventArgs);
            }
        }

        protected virtual void OnInsertImages(ImageEventArgs eventArgs)
        {
            if (InsertImages != null)
            {
                InsertImages(this, eventArgs);
            }
        }

        protected virtual void OnInsertSlides(SlideEventArgs eventArgs)
        {
            if (InsertSlides != null)
            {
                InsertSlides(this, eventArgs);
            }
        }

        protected virtual void OnReplaceSlides(SlideEventArgs eventArgs)
        {
            if (ReplaceSlides != null)
            {
                ReplaceSlides(this, eventArgs);
            }
        }

        protected void OnLoadLocation(ParentEventArgs eventArgs)
        {
            if (LoadLocation != null)
            {
                LoadLocation(this, eventArgs);
            }
        }

        #endregion

        #region Image Manipulation

        /// <summary>
        /// Same pattern for image edits: the round size is passed on as given, and the other events
        /// carry only this control.
        /// </summary>
        protected virtual void OnActivateCrop(EventArgs eventArgs)
        {
            if (ActivateCrop != null)
            {
                ActivateCrop(this, eventArgs);
            }
        }

        protected virtual void OnRoundCorners(int roundSize)
        {
            if (RoundCorners != null)
            {
                RoundCorners(this, roundSize);
            }
        }

        protected virtual void OnRoundCornersSizeChanged(int roundSize)
        {
            if (RoundCornersSizeChanged != null)
            {
                RoundCornersSizeChanged(this, roundSize);
            }
        }

        protected virtual void OnFitImage()
        {
            if (FitImage != null)
            {
                FitImage(this);
            }
        }

        protected virtual void OnFillImage()
        {
            if (FillImage != null)
            {
                FillImage(this);
            }
        }

        protected virtual void OnCompress()
        {
            if (CompressImage != null)
            {
                CompressImage(this);
            }
        }

        protected virtual void OnReset()
        {
            if (ResetImage != null)
            {
                ResetImage(this);
            }
        }

        protected virtual void OnPaste()
        {
            if (PasteImage != null)
            {
                PasteImage(this);
            }
        }

        #endregion

        #region Preview Events

        /// <summary>
        /// The preview handlers here pass the preview controls' event args on through this
        /// control's own events, with this control as the sender.
        /// </summary>
        private void IconsLayout_InsertDocumentEvent(object sender, DocumentEventArgs eventArgs)
        {
            OnInsertDocuments(eventArgs);
        }

        private void previewControl_InsertImageEvent(object sender, ImageEventArgs eventArgs)
        {
            OnInsertImages(eventArgs);
        }

        private void PreviewControl_InsertSlidesEvent(object sender, SlideEventArgs eventArgs)
        {
            OnInsertSlides(eventArgs);
        }

        private void PreviewControl_ReplaceSlidesEvent(object sender, SlideEventArgs eventArgs)
        {
            OnReplaceSlides(eventArgs);
        }

        /// <summary>
        /// Reloads the current node with true as the second argument, where
        /// previewControl_LoadLocation passes false.
        /// </summary>
        private void PreviewControl_Sync(object sender, EventArgs eventArgs)
        {
            LoadNode(CurrentEntity, true);
        }

        /// <summary>
        /// CurrentEntity is set before loading, so later menu actions and syncs work on the
        /// location the preview asked for.
        /// </summary>
        private void previewControl_LoadLocation(object sender, ParentEventArgs eventArgs)
        {
            CurrentEntity = eventArgs.Parent;
            LoadNode(CurrentEntity, false, eventArgs.RepositoryItem);
        }

        /// <summary>
        /// The favorites collection follows the preview: the item is added when marked as favorite
        /// and removed when unmarked.
        /// </summary>
        private void previewControl_FavoriteChanged(object sender, FavoriteEventArgs eventArgs)
        {
            if (eventArgs.IsFavorite)
            {
                favorites.Add(eventArgs.Data);
            }
            else
            {
                favorites.Remove(eventArgs.Data);
            }
        }

        #endregion

        #region Data Management

        /// <summary>
        /// On dispose, the stored zoom value is written back, search options are saved and
        /// favorites are written to disk. The Api shopper type writes to the Common favorites file
        /// rather than its own.
        /// </summary>
        private void NavigationControl_Disposed(object sender, EventArgs e)
        {
            UserSettings.Instance.Zoom = oldZoomValue;
            searchOptionsPanel.SaveChanges(ShopperType);
            favorites.Serialize(ShopperType == ShopperType.Api
                ? ShopperType.Common.FavoritesXml()
                : ShopperType.FavoritesXml());
        }

        /// <summary>
        /// Only right-clicks on leaf nodes are handled. The context menu is attached only for the
        /// PowerPoint slide shopper and removed otherwise. CurrentEntity is set from the node so
        /// the menu items act on it.
        /// </summary>
        private void OfficeTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right || e.Node == null || e.Node.Nodes.Count != 0) return;
            e.Node.ContextMenuStrip = Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint && ShopperType == ShopperType.Slide ? treeNodeContextMenu : null;
            CurrentEntity = XmlGenerator<Parent>.ConvertNode(e.Node);
        }

        /// <summary>
        /// Selections caused by expand, collapse or an unknown action are undone, so only real user
        /// selections load content. For the slide shopper, directory nodes are ignored. IsNodeNewer
        /// decides between loading the node and just showing the existing preview tab.
        /// </summary>
        private void OfficeTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var officeTree = (BRINENOR.EngineComponents.OfficeTreeView.OfficeTreeView)sender;

            if (e.Action == TreeViewAction.Collapse || e.Action == TreeViewAction.Expand || e.Action == TreeViewAction.Unknown)
            {
                officeTree.SelectedNode = null;
            }
            else
            {
                var entity = XmlGenerator<Parent>.ConvertNode(e.Node);
                if (ShopperType == ShopperType.Slide && entity.IsDirectory)
                {
                    return;
                }

                CurrentEntity = entity;

                if (IsNodeNewer())
                {
                    Debug.WriteLine("Is newer");
                    LoadNode(CurrentEntity);
                }
                else
                {
                    Debug.WriteLine("Is not newer");
                    ChangeTab(GetTabByName(PreviewPage));
                }
            }
        }

        #endregion

        #region Repository Tab

        /// <summary>
        /// While offline, picking a built-in API repository shows an error and puts the previous
        /// selection back. When there is no previous selection, no error is shown and the selection
        /// stands. The delete button is enabled only for custom repositories.
        /// </summary>
        private void RepositoryComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (RepositoryManager.IsNoInternetConnection && repositoryComboBox.SelectedItem != null)
            {
                var repositoryItem = (RepositoryItem)repositoryComboBox.SelectedItem;

                if (repositoryItem.IsApi && !repositoryItem.IsCustom)
                {
                    if (selectedRepository != null)
                    {
                        var language = Language.CurrentLanguage(ShopperType.Api, "CMDialogs_NoInternetAccess");
                        // Falls back to the Document language text when the Api one is empty.
                        if (string.IsNullOrEmpty(language)) language = Language.CurrentLanguage(ShopperType.Document, "CMDialogs_NoInternetAccess");
                        ExceptionManager.ShowError(language);
                        repositoryComboBox.SelectedItem = selectedRepository;
                    }
                }
            }

            // SelectedItem is read again after the check, so a reverted selection is the one
            // recorded and loaded.
            selectedRepository = (RepositoryItem)repositoryComboBox.SelectedItem;
            repositoryLabel.Text = selectedRepository.Name;

            deleteRepositoryBtn.Enabled = selectedRepository.Repository == Repository.Custom;

            Settings.Instance.OfficeApplication.ApplyAppropriateAction(ShopperType, SelectStandardRepository,
                SelectImageRepository);
        }

        /// <summary>
        /// Loads a standard repository only when a cache entry exists for it and its folder is on
        /// disk; otherwise it shows a warning. The repository setting changes in both cases.
        /// </summary>
        private void SelectStandardRepository()
        {
            Settings.Instance.StandardRepository = selectedRepository.Repository;
            Settings.Instance.CurrentCache = Settings.Instance.CacheRepositories.Has(selectedRepository);

            if (Settings.Instance.CurrentCache != null && Directory.Exists(Settings.Instance.CurrentCache.Path))
            {
                LoadStandardContent(Settings.Instance.CurrentCache);
            }
            else
            {
                ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType, "CMDialogs_RepositoryNull"));
            }
        }

        /// <summary>
        /// Loads an image repository when it has a valid path or is an API source; otherwise it
        /// warns. ImageRepository is set either way.
        /// </summary>
        private void SelectImageRepository()
        {
            Settings.Instance.ImageRepository = selectedRepository.Repository;

            if (selectedRepository.IsValidPathOrAPI)
            {
                LoadImageContent(selectedRepository);
            }
            else
            {
                ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType, "CMDialogs_RepositoryNull"));
            }
        }

        /// <summary>
        /// Enter in the name box adds the repository, the same as the add button.
        /// </summary>
        private void repositoryNameBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                AddRepository();
            }
        }

        private void AddRepositoryBtn_Click(object sender, EventArgs e)
        {
            AddRepository();
        }

        private void DeleteRepositoryBtn_Click(object sender, EventArgs e)
        {
            DeleteRepository();
        }

        #endregion

        #region Search Tab

        protected void SearchControl_CancelSearch(object sender, EventArgs eventArgs)
        {
            CancelSearch();
        }

        /// <summary>
        /// Ignored until an engine exists. A busy engine is cancelled with restart, so the new
        /// search runs from the search box text once cancelling completes. GUID text goes to the
        /// tag search; any other text uses the user's search settings.
        /// </summary>
        protected void SearchControl_StartSearch(object sender, SearchEventArgs eventArgs)
        {
            if (smartSearchBase == null)
                return;

            if (smartSearchBase.IsBusy)
            {
                CancelSearch(true);
            }
            else if (eventArgs.SearchText.IsGuid())
            {
                StartTagSearch(eventArgs.SearchText);
            }
            else
                StartSmartSearch(eventArgs.SearchText, GetUserDefinedSearchConfig());
        }

        #endregion

        #region Actions

        /// <summary>
        /// Same choice as tree selection: reload when the node is newer, otherwise only show the
        /// preview tab.
        /// </summary>
        private void ViewSlidesMenuItem_Click(object sender, EventArgs e)
        {
            if (IsNodeNewer())
            {
                LoadNode(CurrentEntity);
            }
            else
            {
                ChangeTab(GetTabByName(PreviewPage));
            }
        }

        /// <summary>
        /// If the file exists, CopyToActive is raised with the keep-formatting and insert-type user
        /// settings. Otherwise the user is offered a repository resync.
        /// </summary>
        private void CopyToActivePresentationMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentEntity == null) return;

            if (CurrentEntity.FullPath.Exists())
            {
                OnCopyToActive(new CopyEventArgs(CurrentEntity.FullPath, UserSettings.Instance.KeepSourceFormating, UserSettings.Instance.InsertType));
            }
            else if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "SSDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(CurrentEntity.FullPath))))
            {
                RepositoryManager.SyncRepositories(ShopperType);
                SyncContent(ShopperType);
            }
        }

        /// <summary>
        /// Same existence check and resync prompt as copy to active, but CreateFromExisting is
        /// raised with only the path.
        /// </summary>
        private void OpenAsCopyMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentEntity == null) return;

            if (CurrentEntity.FullPath.Exists())
            {
                OnCreateFromExisting(new CreateEventArgs(CurrentEntity.FullPath));
            }
            else if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "SSDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(CurrentEntity.FullPath))))
            {
                RepositoryManager.SyncRepositories(ShopperType);
                SyncContent(ShopperType);
            }
        }

        private void RevertOriginalButton_Click(object sender, EventArgs e)
        {
            OnRevertToOriginal(e);
        }

        private void CheckUpdatesButton_Click(object sender, EventArgs e)
        {
            OnCheckForUpdates(e);
        }

        /// <summary>
        /// A blank path from the dialog ends the action. When remembering the path is configured,
        /// the chosen file's folder is stored before MergeExcel is raised.
        /// </summary>
        private void mergeButton_Click(object sender, EventArgs e)
        {
            var filePath = GetExportDataPath();

            if (string.IsNullOrWhiteSpace(filePath)) return;

            if (ConfigValue.Get_MergeRememberUserPathExcelData(ShopperType.Image))
            {
                UserSettings.Instance.MergePrefferedPath = new FileInfo(filePath).Directory.FullName;
            }

            OnMergeExcel(new MergeEventArgs(filePath));
        }

        #region Extract

        /// <summary>
        /// Opens an XML file dialog and returns the chosen file. Any result other than OK returns
        /// an empty string.
        /// </summary>
        public string GetExportDataPath()
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "XML Files |*.xml";
            dialog.InitialDirectory = GetInitialDirectory();
            var dialogResult = dialog.ShowDialog();
            if (dialogResult != DialogResult.OK) { return string.Empty; }
            return dialog.FileName;
        }

        /// <summary>
        /// A remembered folder is used only when remembering is configured and a non-blank path is
        /// stored; otherwise the default merge path is used.
        /// </summary>
        public string GetInitialDirectory()
        {
            if (ConfigValue.Get_MergeRememberUserPathExcelData(ShopperType.Image) && !string.IsNullOrWhiteSpace(UserSettings.Instance.MergePrefferedPath))
            {
                return UserSettings.Instance.MergePrefferedPath;
            }
            return GetDefaultMergingPath();
        }

        /// <summary>
        /// The configured default is read with ShopperType.Image whatever the control's own
        /// ShopperType. When it is blank, the user's Personal (documents) folder is returned.
        /// </summary>
        private static string GetDefaultMergingPath()
        {
            if (string.IsNullOrWhiteSpace(ConfigValue.Get_MergeExcelDataDefaultPath(ShopperType.Image)))
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            return ConfigValue.Get_MergeExcelDataDefaultPath(ShopperType.Image);
        }


        #endregion

        #endregion
    }
}
