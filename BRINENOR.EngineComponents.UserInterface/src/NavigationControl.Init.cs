/*
 * Builds the navigation user control: it loads preferences, localises texts, creates the
 * repository tree, syncs repositories and content, and sets up the search panel, zoom bar and
 * favorites list for the given shopper type. Init runs these steps in a fixed order from either
 * constructor. Preview, search, favorites and tags views share one tab control; AddPreviewTabPage
 * creates or reuses a tab holding a PreviewIconsUserControl whose events are routed back to this
 * control. AddRemoveFavoritesTab, ReloadFavorites and ShowHideTagsTab keep the favorites and tags
 * tabs in step with the filtered favorites list, falling back to prevTab when a selected tab goes
 * away.
 */
namespace BRINENOR.EngineComponents.UserInterface
{


    using BRINENOR.EngineComponents.Configurations.Application.Configuration;
    using BRINENOR.EngineComponents.Configurations.Application.Favorites;
    using BRINENOR.EngineComponents.Configurations.Delegates;
    using BRINENOR.EngineComponents.Configurations.Application.Languages;
    using BRINENOR.EngineComponents.Configurations.Enums;
    using BRINENOR.EngineComponents.Configurations.Extensions;
    using BRINENOR.EngineComponents.Configurations.Models;
    using BRINENOR.EngineComponents.CommonLibrary.Logging;
    using BRINENOR.EngineComponents.ObjectShopper.Business;
    using BRINENOR.EngineComponents.ObjectShopper.Delegates;
    using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
    using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
    using BRINENOR.EngineComponents.ObjectShopper.Forms;
    using BRINENOR.EngineComponents.UserInterface.Delegates;
    using BRINENOR.EngineComponents.UserInterface.Models;
    using DevExpress.Utils;
    using DevExpress.Utils.Menu;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public partial class NavigationControl : System.Windows.Forms.UserControl
    {
        public event PasteImageDelegate PasteImage;
        public event LoadLocationHandler LoadLocation;

        /// <summary>
        /// Only ever incremented, in AddPreviewTabPage, so each search tab name built from it stays
        /// distinct for the lifetime of the control, even after tabs are removed.
        /// </summary>
        private int tabPagesCounter = 0;
        /// <summary>
        /// Starts at 1 and is set to the clamped zoom bar value during Init when the zoom bar is
        /// shown.
        /// </summary>
        private int oldZoomValue = 1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the control with no parent window handle; Init stores IntPtr.Zero as hwndParent.
        /// </summary>
        public NavigationControl(Configurations.Enums.ShopperType shopperType)
        {
            this.Init(shopperType, IntPtr.Zero);
        }
        public NavigationControl(Configurations.Enums.ShopperType shopperType, IntPtr hwndParent)
        {
            this.Init(shopperType, hwndParent);
        }

        #region Init
        /// <summary>
        /// InitializeComponent must run first because every later step reads or changes
        /// designer-created controls such as the panels, buttons and navigatorTabControl.
        /// </summary>
        private void Init(Configurations.Enums.ShopperType shopperType, IntPtr hwndParent)
        {
            InitializeComponent();

            Preferences.Business.Preferences.LoadPreferences();

            this.hwndParent = hwndParent;

            this.tagsPopupMenu = new DXPopupMenu();
            this.tagsPopupMenu.MenuViewType = MenuViewType.Default;

            // Localised texts are set only at run time; in the designer the LicenseManager usage
            // mode is Designtime and these lookups are skipped.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                this.SetControlsNames();
            }

            this.ShopperType = shopperType;

            // Both panels start collapsed; the search panel is collapsed further down, after its
            // height has been adjusted.
            this.repositoryExpandablePanel.Collapse();
            this.expandablePanelImageTools.Collapse();

            EnableRevert = false;
            EnableUpdate = false;
            EnableMerge = true;

            // Decides which of the merge, revert and check-updates buttons appear before the rest
            // of the control is set up.
            FormatLinkedOptionsPanel(shopperType);

            // The tuple's first item decides whether the user setting is kept: when it is false,
            // KeepSourceFormating is overwritten with the second item.
            var config = shopperType.GetKeepSourceConfig();
            if (!config.Item1)
                UserSettings.Instance.KeepSourceFormating = config.Item2;

            // The PowerPoint host gets the "SS" texts and any other Office host gets the "DB"
            // texts for the copy and open-as-copy menu items.
            this.copyToActivePresentationMenuItem.Text = Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint
                    ? Language.CurrentLanguage(this.ShopperType, "SSNavigation_CopyMenuItem")
                    : Language.CurrentLanguage(this.ShopperType, "DBNavigation_CopyMenuItem");

            this.openAsCopyMenuItem.Text = Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint
                    ? Language.CurrentLanguage(this.ShopperType, "SSNavigation_OpenAsCopyMenuItem")
                    : Language.CurrentLanguage(this.ShopperType, "DBNavigation_OpenAsCopyMenuItem");

            // The tree is created before syncing so that repository and content loading have a
            // tree to fill.
            this.treeView = this.CreateTreeView();

            // Repositories are synced before SyncContent so the repository combo box holds the
            // current list when the offline check below reads it.
            RepositoryManager.SyncRepositories(ShopperType);

            LoggerX.LogDebugX(logger, "NavigationControl::Init - before SyncContent");
            this.SyncContent(shopperType);

            // offline with the cloud repository active: switch to another available non-API repository.
            if (RepositoryManager.IsNoInternetConnection && RepositoryManager.IsSkyfish)
            {
                if (repositoryComboBox.Items.Count <= 1) return; // no other repos avaiable, stick with skyfish
                
                // The fallback applies only when the selected repository is an API one that is not
                // custom; a custom repository is left selected.
                var currentRepo = (RepositoryItem)repositoryComboBox.SelectedItem;
                if (currentRepo.IsApi && !currentRepo.IsCustom)
                {
                    foreach (var item in repositoryComboBox.Items)
                    {
                        currentRepo = (RepositoryItem)item;
                        // Both branches of the condition require a non-API item, so the first item
                        // that is either a valid path or custom is chosen. If none matches, the
                        // selection and the IsSkyfish flag stay as they were.
                        if (currentRepo.IsValidPathOrAPI && !currentRepo.IsApi ||
                            (currentRepo.IsCustom && !currentRepo.IsApi))
                        {
                            repositoryComboBox.SelectedItem = item;
                            RepositoryManager.IsSkyfish = false;
                            break;
                        }
                    }
                }
            }
            LoggerX.LogDebugX(logger, "NavigationControl::Init - after SyncContent");

            searchOptionsPanel.LoadOptions(shopperType);
            // The options panel reports how much its height changed; the expandable panel shrinks
            // by that amount and its MaxHeight is capped to the same value, so expanding cannot
            // grow it past the options. The width is fixed at 334.
            var height = this.searchExpandablePanel.Height - this.searchOptionsPanel.HeightChange;
            this.searchExpandablePanel.Size = new System.Drawing.Size(334, height);
            this.searchExpandablePanel.MaxHeight = height;
            this.searchExpandablePanel.Collapse();

            ApplyTheme();

            // Search start and cancel are wired after CreateTreeView and SyncContent, and before
            // CreateSearchInstance.
            this.searchControl.StartSearch += new StartSearchHandler(this.SearchControl_StartSearch);
            this.searchControl.CancelSearch += new CancelSearchHandler(this.SearchControl_CancelSearch);
            this.Disposed += NavigationControl_Disposed;

            this.CreateSearchInstance(this.ShopperType);
            
            this.SetImageToolsVisibilityAndParams(shopperType);

            // The zoom bar and the thumbnail switch are alternatives: exactly one of the two
            // panels is made visible.
            showZoomBarControl = Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl");
            thumbnailReadableSize = ShopperType.ThumbnailReadableSize();

            switchDisplayPanel.Visible = !showZoomBarControl;
            zoomBarPanel.Visible = showZoomBarControl;

            // ImageShopper keeps its own thumbnail and details toggles in UserSettings, separate
            // from those of the other shopper types.
            this.switchDisplayButton.Toggled = ShopperType == Configurations.Enums.ShopperType.ImageShopper ? UserSettings.Instance.ShowImageThumbnails : UserSettings.Instance.ShowThumbnails;
            this.switchDetailsButton.Toggled = ShopperType == Configurations.Enums.ShopperType.ImageShopper ? UserSettings.Instance.ShowImageDetails : UserSettings.Instance.ShowDetails;
            
            Settings.Instance.ScaleFactor = 12;
            // With preview showing, the scale is ScaleFactor times the readable thumbnail size (12
            // × 10 = 120 for a size of 10); otherwise it is ThumbnailMinSize. This value is
            // replaced below when the zoom bar is shown.
            Settings.Instance.ScaleValue = ShopperType.IsPreviewShowing() ? Settings.Instance.ScaleFactor * thumbnailReadableSize : ThumbnailMinSize;

            if (showZoomBarControl)
            {
                this.zoomBarControl.Properties.Minimum = Config.CurrentConfig<int>(this.ShopperType, "ZoomMin");
                this.zoomBarControl.Properties.Maximum = Config.CurrentConfig<int>(this.ShopperType, "ZoomMax");
                // The saved zoom is clamped into the configured range, for example Min 1, Max 10
                // and saved 15 gives 10, and saved 0 gives 1.
                this.zoomBarControl.Value = (UserSettings.Instance.Zoom > this.zoomBarControl.Properties.Maximum)
                                            ? this.zoomBarControl.Properties.Maximum
                                            : (UserSettings.Instance.Zoom < this.zoomBarControl.Properties.Minimum)
                                                ? zoomBarControl.Properties.Minimum : UserSettings.Instance.Zoom;
                oldZoomValue = this.zoomBarControl.Value;
                // With Min above 2 the percentage counts steps from Min, so Min 5 and Value 7 give
                // (7 − 5 + 1) × 10 = 30%. Otherwise it counts from 1, so Value 5 gives 40%.
                percentageBtn.Text = this.zoomBarControl.Properties.Minimum > 2
                                         ? ((((this.zoomBarControl.Value - this.zoomBarControl.Properties.Minimum) + 1) * 10) + "%")
                                         : (((this.zoomBarControl.Value - 1) * 10) + "%");
                // Scale follows the same step count times ScaleFactor: Min 5 and Value 7 give 3 ×
                // 12 = 36. With Min at 2 or below, Value 5 gives (5 − 2) × 12 = 36, while a Value
                // of 2 or less is used as is.
                Settings.Instance.ScaleValue = this.zoomBarControl.Properties.Minimum > 2
                                         ? (((this.zoomBarControl.Value - this.zoomBarControl.Properties.Minimum) + 1) * Settings.Instance.ScaleFactor)
                                         : this.zoomBarControl.Value > 2 ? ((this.zoomBarControl.Value - 2) * Settings.Instance.ScaleFactor) : this.zoomBarControl.Value;
            }

            // The list is filtered to this shopper type before AddRemoveFavoritesTab decides
            // whether a favorites tab is needed.
            this.favorites = new FavoritesList(this.ShopperType);
            this.favorites.FavoriteAdded += new FavoriteAddedHandler(this.favorites_FavoriteAdded);
            this.favorites.FavoriteRemoved += new FavoriteRemovedHandler(this.favorites_FavoriteRemoved);
            favorites.Filter(favoriteData => favoriteData.FavoritesFilter(ShopperType));

            AddRemoveFavoritesTab();
        }

        /// <summary>
        /// All three buttons are hidden first and then shown again only when their configuration
        /// allows it. ImageShopper never gets revert or check-updates, and only ExcelShopper can
        /// get merge.
        /// </summary>
        private void FormatLinkedOptionsPanel(Configurations.Enums.ShopperType shopperType)
        {
            var controlList = new System.Collections.Generic.List<Control>();
            mergeButton.Visible = false;
            revertOriginalButton.Visible = false;
            checkUpdatesButton.Visible = false;

            if (shopperType != Configurations.Enums.ShopperType.ImageShopper && Config.CurrentConfig<bool>(shopperType, "EnableLinkedContent"))
            {
                revertOriginalButton.Visible = true;
                checkUpdatesButton.Visible = true;
                controlList.Add(revertOriginalButton);
                controlList.Add(checkUpdatesButton);
            }
            
            if(shopperType == Configurations.Enums.ShopperType.ExcelShopper && Config.CurrentConfig<bool>(shopperType, "MergeExcelEnable"))
            {
                mergeButton.Visible = true;
                controlList.Add(mergeButton);
            }
            
            // With no buttons to show, the whole panel is hidden rather than left empty.
            if (controlList.Count == 0)
            {
                linkedOptionsPanel.Visible = false;
            }
            else
            {
                linkedOptionsPanel.ColumnCount = controlList.Count;
                // Columns split the width evenly: two buttons get 50% each, three get about 33.3%
                // each.
                var percent = (float)100 / controlList.Count;

                // Designer column styles are cleared so that exactly one percent column exists per
                // visible button, with each button placed in row 0 of its column.
                linkedOptionsPanel.ColumnStyles.Clear();
                for (var x = 0; x < controlList.Count; x++)
                {
                    linkedOptionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, percent));
                    linkedOptionsPanel.Controls.Add(controlList[x], x, 0);
                }
            }
        }
        /// <summary>
        /// Every text is looked up through Language.CurrentLanguage using the control's ShopperType
        /// and a resource key.
        /// </summary>
        private void SetControlsNames()
        {
            this.repositoryNameBox.HintText = Language.CurrentLanguage(this.ShopperType, "CMUserInterface_RepositoryHint");

            this.settingsButton.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_SettingsBtn");
            this.checkUpdatesButton.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_CheckUpdatesBtn");
            this.mergeButton.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_MergeBtn");
            this.revertOriginalButton.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RevertOriginalBtn");

            this.groupBox1.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryGroup");
            this.addRepositoryBtn.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryAddBtn");
            this.deleteRepositoryBtn.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryDeleteBtn");
            this.repositoryLabel.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_DefaultRepository");

            this.repositoryExpandablePanel.PanelText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RepositoryPanelName");
            this.searchExpandablePanel.PanelText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_SearchPanelName");
            this.expandablePanelImageTools.PanelText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_ImageToolsPanelName");

            this.label_RoundCornersSize.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RoundCornersSize");

            this.fillWindowBtn.ToolTip = Language.CurrentLanguage(this.ShopperType, "CMNavigation_FitWindowToolTip");

            this.viewSlidesMenuItem.Text = Language.CurrentLanguage(this.ShopperType, "SSNavigation_ViewSlidesMenuItem");

            this.toolStripMenuItem_Crop.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMPreview_CropToolTip");
            this.toolStripMenuItem_PasteImage.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Paste");
            this.toolStripMenuItem_Fill.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Fill");
            this.toolStripMenuItem_Fit.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Fit");
            this.toolStripMenuItem_InsertImage.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_BrowseForImage");
            this.toolStripMenuItem_RoundCorners.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_RoundCorners");
            this.toolStripMenuItem_Reset.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Reset");
            this.toolStripMenuItem_Compress.ToolTipText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Compress");

            // The round-corners label is sized to its measured text plus horizontal padding and 20
            // pixels, so longer translations fit. The numeric box is then moved to the label's
            // right edge plus both margins, keeping its vertical position.
            label_RoundCornersSize.Width = label_RoundCornersSize.MeasureText(false).Width + label_RoundCornersSize.Padding.Horizontal + 20;
            numericUpDown_RoundCorners.Location = new Point(label_RoundCornersSize.Location.X + label_RoundCornersSize.Width + numericUpDown_RoundCorners.Margin.Left + label_RoundCornersSize.Margin.Right, numericUpDown_RoundCorners.Location.Y);

            this.thumbnailsLabel.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_ShowThumbnails");
            this.thumbnailsLabel.ToolTip = Language.CurrentLanguage(this.ShopperType, "CMNavigation_ShowThumbnails");
            this.detailsLabel.Text = Language.CurrentLanguage(this.ShopperType, "CMNavigation_ShowDetails");
            this.detailsLabel.ToolTip = Language.CurrentLanguage(this.ShopperType, "CMNavigation_ShowDetails");

            this.switchDisplayButton.OnText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Thumbnail_On");
            this.switchDisplayButton.OffText = Language.CurrentLanguage(this.ShopperType, "CMNavigation_Thumbnail_Off");
        }

        /// <summary>
        /// Creates the repository tree, docks it to fill the first tab page and wires selection and
        /// node clicks to this control. The tab control must already hold at least one page.
        /// </summary>
        private OfficeTreeView.OfficeTreeView CreateTreeView()
        {

            var officeTree = new OfficeTreeView.OfficeTreeView();
            // The tree image list is assigned only when the host is PowerPoint; other hosts get a
            // tree without node images.
            if (Settings.Instance.OfficeApplication == OfficeApplication.PowerPoint)
            {
                officeTree.ImageList = treeImageList;
            }
            officeTree.BackColor = Color.White;
            officeTree.NodeBaseColor = Color.Orange;
            officeTree.NodeColor = Color.DarkOrange;

            officeTree.HotTracking = true;

            officeTree.FullRowSelect = true;
            officeTree.FontColorHotTracking = Color.Black;
            officeTree.FontColorSelected = Color.White;
            officeTree.Indent = 15;
            officeTree.ItemHeight = 20;
            officeTree.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8.25F, System.Drawing.FontStyle.Regular);
            officeTree.BorderStyle = System.Windows.Forms.BorderStyle.None;

            this.navigatorTabControl.TabPages[0].Controls.AddRange(new Control[] { officeTree });
            officeTree.Dock = System.Windows.Forms.DockStyle.Fill;
            officeTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OfficeTree_AfterSelect);
            officeTree.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.OfficeTree_NodeMouseClick);

            return officeTree;
        }

        /// <summary>
        /// Returns true only when the favorites tab already exists and the filtered list is not
        /// empty. Adding a new tab, removing it, or finding no tab and no favorites all return
        /// false.
        /// </summary>
        private bool AddRemoveFavoritesTab()
        {
            var tab = GetTabByName(FavoritesPage);
            
            if (tab == null)
            {
                if (favorites.IsEmpty()) return false;
                
                // A new favorites tab is filled straight from the current filtered favorites.
                var ctrl = AddPreviewTabPage(FavoritesPage);
                ctrl.PreviewControl.LoadFavorites(favorites.Favorites);
            }
            else
            {
                if (!favorites.IsEmpty()) return true;
                
                // The preview control is disposed before its page is removed, so the page holds no
                // live control when it is disposed below.
                var control = tab.Controls.FirstOrDefault<PreviewIconsUserControl>();
                if (control != null && !control.IsDisposed) control.Dispose();

                // hasPrevTab is true only while Remove runs, so it affects only code triggered by
                // that removal.
                hasPrevTab = true;
                navigatorTabControl.TabPages.Remove(tab);
                hasPrevTab = false;

                // If the favorites page was still selected after removal, selection returns to the
                // tab recorded in prevTab.
                if (navigatorTabControl.SelectedTabPage.Name.Equals(FavoritesPage))
                {
                    ChangeTab(prevTab);
                }
                
                if (!tab.IsDisposed) tab.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Does nothing when no tags tab exists. Showing the tab selects it. Hiding it returns to
        /// prevTab, unless prevTab is the tags page itself.
        /// </summary>
        private void ShowHideTagsTab(bool show)
        {
            var tab = GetTabByName(TagsPage);
            if (tab == null) return;
            
            tab.PageVisible = show;
            if (show)
            {
                ChangeTab(tab);
            }
            else if(!prevTab.Name.Equals(TagsPage))
            {
                ChangeTab(prevTab);
            }
        }

        /// <summary>
        /// Re-applies the shopper-type filter, then either adds the favorites tab, removes it, or
        /// reloads the existing tab's preview control with the new list.
        /// </summary>
        private void ReloadFavorites()
        {
            var tab = GetTabByName(FavoritesPage);
            
            favorites.Filter(favoriteData => favoriteData.FavoritesFilter(ShopperType));
            if (tab == null && !favorites.IsEmpty())
            {
                AddRemoveFavoritesTab();
            }
            else if (tab != null && favorites.IsEmpty())
            {
                AddRemoveFavoritesTab();
            }
            else if(tab != null || !favorites.IsEmpty())
            {
                var control = tab.Controls.FirstOrDefault<PreviewIconsUserControl>();
                
                if (control != null && !control.IsDisposed)
                {
                    control.LoadFavorites(favorites.Favorites);
                }
            }
        }

        /// <summary>
        /// Returns a TabPageComponent with Existed true when a tab of that name was reused, or
        /// false when a new one was built.
        /// </summary>
        TabPageComponent AddPreviewTabPage(string name)
        {
            // A null name is treated as empty so the Equals comparisons below can run.
            name = name ?? string.Empty;
            var tab = navigatorTabControl.TabPages.FirstOrDefault(x => x.Name.Equals(name));
            if (tab != null)
            {
                // A reused tab keeps its page and preview control; only the control's existing
                // items are cleared.
                var control = tab.Controls.FirstOrDefault<PreviewIconsUserControl>();
                control.ClearExistingPreviewIconsUserControl();
                return new TabPageComponent { XtraTabPage = tab, PreviewControl = control, Existed = true }; 
            }
            else
            {
                // Only search tabs can cause the oldest tab page to be removed; the preview,
                // favorites and tags pages never trigger it.
                if (!name.Equals(PreviewPage) && !name.Equals(FavoritesPage) && !name.Equals(TagsPage))
                {
                    var removedTab = RemoveOldestTabPageIfLimitExceeded();
                    System.Diagnostics.Debug.WriteLine("Removed oldest tab: " + removedTab);
                }
                
                var previewControl = new PreviewIconsUserControl(this.ShopperType);
                // Each new preview control shares the current favorites and reports sync, insert,
                // replace, location and favorite changes back to this control's handlers.
                previewControl.Favorites = favorites.Favorites;
                // Source information is shown on every tab except the preview page.
                previewControl.ShowItemsSource = !name.Equals(PreviewPage);
                previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
                previewControl.Sync += this.PreviewControl_Sync;
                previewControl.InsertDocumentEvent += this.IconsLayout_InsertDocumentEvent;
                previewControl.InsertImageEvent += new InsertImageHandler(this.previewControl_InsertImageEvent);
                previewControl.InsertSlidesEvent += this.PreviewControl_InsertSlidesEvent;
                previewControl.ReplaceSlidesEvent += this.PreviewControl_ReplaceSlidesEvent;
                previewControl.LoadLocation += new LoadLocationHandler(this.previewControl_LoadLocation);
                previewControl.FavoriteChanged += new FavoriteChangedHandler(this.previewControl_FavoriteChanged);
                var page = navigatorTabControl.TabPages.Add();
                page.ShowCloseButton = DefaultBoolean.False;
                // Tag keeps the requested name, while Name below may differ for search tabs.
                page.Tag = name;
                
                if (name.Equals(PreviewPage))
                {
                    //Move Preview tab to 4th position
                    if (navigatorTabControl.TabPages.IndexOf(page) > 3)
                        navigatorTabControl.TabPages.Move(3, page);
                    // The preview page is added at the end and moved to index 3 when it lands
                    // beyond it.
                    page.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.overview;
                    page.Name = PreviewPage;
                    previewControl.WirePageNavigationForPreview();
                }
                else if (name.Equals(FavoritesPage))
                {
                    //Move Favorites tab to 2nd position
                    if (navigatorTabControl.TabPages.IndexOf(page) > 1)
                        navigatorTabControl.TabPages.Move(1, page);
                    // Favorites is the only page of these four kinds given a close button.
                    page.ShowCloseButton = DefaultBoolean.True;
                    page.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.star_fav_blue;
                    page.Name = FavoritesPage;
                }
                else if (name.Equals(TagsPage))
                {
                    //Move Tags tab to 3rd position
                    if (navigatorTabControl.TabPages.IndexOf(page) > 2)
                        navigatorTabControl.TabPages.Move(2, page);
                    page.Image = global::BRINENOR.EngineComponents.UserInterface.Properties.Resources.ic_tag;
                    page.Name = TagsPage;
                    previewControl.WirePageNavigationForSearch();
                }
                else
                {
                    // Search tabs get a generated name from SearchTabName and the counter, while
                    // the search text goes into the tooltip; for example, the third search tab
                    // created gets SearchTabName followed by 3.
                    this.tabPagesCounter++;
                    page.Name = SearchTabName + this.tabPagesCounter;
                    page.Tooltip = name;
                    this.SetTabCaption(page, true);
                    previewControl.WirePageNavigationForSearch();
                }
                // The preview control is added after the page is named and placed, and the page is
                // returned with Existed false.
                page.Controls.Add(previewControl);

                return new TabPageComponent { XtraTabPage = page, PreviewControl = previewControl, Existed = false };
            }
        }
        #endregion
    }

}
