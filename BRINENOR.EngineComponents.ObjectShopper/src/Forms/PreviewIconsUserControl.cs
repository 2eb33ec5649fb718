using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using NLog;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.ApiRepository;
using BRINENOR.EngineComponents.ObjectShopper.Enumerations;
using BRINENOR.EngineComponents.ObjectShopper.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.ObjectShopper.Properties;
using BRINENOR.EngineComponents.Skyfish;
using DevExpress.Utils.Drawing;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.OpenXML.Word;
using MetaPresentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using Settings = BRINENOR.EngineComponents.Configurations.Models.Settings;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Forms
{
    public partial class PreviewIconsUserControl : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Static NLog logger; in this class only AttachImage writes to it, when reading or
        /// shrinking a preview file throws.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Number of selected tiles shown in selectedObjectsLabel; it changes only through
        /// SetCounter, which never lets it go below zero.
        /// </summary>
        private int itemsCount = 0;
        /// <summary>
        /// Set only by InitSlideShopper; ExecuteSlidesAction reads it to check for an open
        /// presentation and to compare page setups.
        /// </summary>
        private Microsoft.Office.Interop.PowerPoint.Application powerPointApplication;
        private Microsoft.Office.Interop.Word.Application wordApplication;
        /// <summary>
        /// Re-entry guard for the double-click and menu handlers: each one returns at once while
        /// the flag is set, then sets it before its action and clears it after, so a second click
        /// during an action does nothing.
        /// </summary>
        private bool isActionInProgress = false;
        /// <summary>
        /// Backing field of ParentNode; the folder-page reload and SyncMetadata both rebuild the
        /// panel from it.
        /// </summary>
        private Parent currentParent;
        /// <summary>
        /// Image metadata setting as last seen; SyncMetadata compares it with the current setting
        /// to decide whether the images must be reloaded.
        /// </summary>
        private bool enabledMetadata;

        /// <summary>
        /// Renders previews; its ProgressChanged and Completed events drive tile images and the
        /// thin progress bar.
        /// </summary>
        private GeneratorManager generatorManager;
        /// <summary>
        /// Queue of files whose cached preview is missing; it is built over generatorManager and
        /// started by searchQueueManager_Enqueued.
        /// </summary>
        private SearchQueueManager searchQueueManager;
        /// <summary>
        /// Fills the panel when a folder is loaded, sharing the progress manager, the generator and
        /// the paging counters.
        /// </summary>
        private LoaderManager loaderManager;
        /// <summary>
        /// Wraps the designer's progressBarLoading; the generator and SwitchAllImages advance it.
        /// </summary>
        private ProgressManager progressManager;
        /// <summary>
        /// Wraps the marquee bar that runs while queued previews are being produced.
        /// </summary>
        private MarqueeProgressManager marqueeProgressManager;
        /// <summary>
        /// Every search result passed through MultipageAddAndCheck, including those past the
        /// current page, so OnLoadPage_Search can replay the list for any page;
        /// ClearExistingPreviewIconsUserControl replaces it with an empty list.
        /// </summary>
        private List<FoundItem> foundItems;

        #endregion

        #region Events

        /// <summary>
        /// Raised when an item's source file is gone and the user agrees, in a yes/no dialog, to
        /// resynchronize.
        /// </summary>
        public event SyncHandler Sync;

        /// <summary>
        /// Raised by ExecuteSlidesAction for ObjectAction.Insert with the selected or highlighted
        /// slides.
        /// </summary>
        public event InsertSlidesHandler InsertSlidesEvent;

        /// <summary>
        /// Raised by ExecuteDocumentAction once at least one document is chosen and every chosen
        /// path exists.
        /// </summary>
        public event InsertDocumentHandler InsertDocumentEvent;

        /// <summary>
        /// Raised by ExecuteSlidesAction for ObjectAction.Replace.
        /// </summary>
        public event ReplaceSlidesHandler ReplaceSlidesEvent;

        /// <summary>
        /// Declared with a raiser below, but no method in this class calls that raiser.
        /// </summary>
        public event ReplaceDocumentHandler ReplaceDocumentEvent;

        /// <summary>
        /// Raised by ExecuteImageAction whichever ObjectAction it is given, so both image insert
        /// and image replace arrive here.
        /// </summary>
        public event InsertImageHandler InsertImageEvent;

        /// <summary>
        /// Relays a tile's LoadLocation event to the host unchanged.
        /// </summary>
        public event LoadLocationHandler LoadLocation;

        /// <summary>
        /// Relays a tile's FavoriteChanged event so the host can update its favorites list.
        /// </summary>
        public event FavoriteChangedHandler FavoriteChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Reads the check box directly, so it reflects the current UI state rather than the saved
        /// user setting.
        /// </summary>
        public bool IsAutoCropChecked
        {
            get
            {
                return this.autoCropCheckBox.Checked;
            }
        }

        /// <summary>
        /// Null until a Load method runs or the host assigns it; page navigation in preview mode
        /// and SyncMetadata reload from this value.
        /// </summary>
        public Parent ParentNode
        {
            get
            {
                return this.currentParent;
            }
            set
            {
                this.currentParent = value;
            }
        }

        /// <summary>
        /// Assigned only by LoadImages; OnLoadPage_Preview passes it to whichever Load method the
        /// selector picks.
        /// </summary>
        public RepositoryItem CurrentRepository { get; private set; }

        /// <summary>
        /// Fixed at construction; decides the slide, document or image branch in almost every
        /// method here.
        /// </summary>
        public ShopperType ShopperType { get; }

        /// <summary>
        /// Exposes the queue so the host can observe or drive preview generation.
        /// </summary>
        public SearchQueueManager SearchQueueManager
        {
            get
            {
                return this.searchQueueManager;
            }
        }

        /// <summary>
        /// False when there is no generator manager; the constructor always creates one, so in
        /// practice this mirrors IsRunning.
        /// </summary>
        public bool HasRunningGenerators
        {
            get
            {
                return this.generatorManager != null ? this.generatorManager.IsRunning : false;
            }
        }

        /// <summary>
        /// Supplied by the host; IsItemFavorite treats null or empty as "nothing is a favorite",
        /// and the loader receives it to mark folder tiles.
        /// </summary>
        public IEnumerable<BaseData> Favorites { get; set; }

        /// <summary>
        /// Lets the host start or stop the marquee bar around its own search work.
        /// </summary>
        public MarqueeProgressManager MarqueeProgress
        {
            get
            {
                return this.marqueeProgressManager;
            }
        }

        /// <summary>
        /// Write-only; marshals to the label's UI thread when needed, and for the image shopper the
        /// label stays hidden whatever value is set.
        /// </summary>
        public bool SelectedItemsLabelVisible
        {
            set
            {
                if (selectedObjectsLabel.InvokeRequired)
                    selectedObjectsLabel.Invoke((MethodInvoker)(() => selectedObjectsLabel.Visible = ShopperType != ShopperType.ImageShopper ? value : false));
                else
                    selectedObjectsLabel.Visible = ShopperType != ShopperType.ImageShopper ? value : false;
            }
        }

        /// <summary>
        /// Area of the tile panel that is also inside this control, in panel client coordinates,
        /// which lets callers tell which tiles can be seen.
        /// </summary>
        public Rectangle VisibleRectangle
        {
            get
            {
                var clientRectangle = this.filesLayoutPanel.ClientRectangle;
                // With no vertical scroll bar, 20 pixels are taken off the width, so a
                // 310-pixel-wide client area counts as 290 before the intersection.
                if (!this.filesLayoutPanel.VerticalScroll.Visible)
                    clientRectangle.Width -= 20;
                // Converting both rectangles to screen coordinates puts them in one space so they
                // can be intersected; the result is converted back to the panel's space.
                var rectangle = this.filesLayoutPanel.RectangleToScreen(clientRectangle);
                rectangle.Intersect(this.RectangleToScreen(this.ClientRectangle));
                return this.filesLayoutPanel.RectangleToClient(rectangle);
            }
        }

        /// <summary>
        /// Maintained by FilesLayoutPanel_ControlAdded: true after a tile is added, false after a
        /// label such as the not-found message is added.
        /// </summary>
        public bool ItemsExist { get; private set; }

        /// <summary>
        /// Set to true by the constructor; the shown code otherwise only stores it for callers.
        /// </summary>
        public bool AreItemsScaled { get; set; }

        public bool ShowItemsDetails { get; set; }

        /// <summary>
        /// ShowItemPaths shows a tile's path only when this and the user's ShowPath setting are
        /// both true.
        /// </summary>
        public bool ShowItemsSource { get; set; }

        /// <summary>
        /// While true, searchQueueManager_Completed leaves the marquee running, because the search
        /// is still producing results.
        /// </summary>
        public bool IsSearching { get; set; }

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// InitializeComponent must run first, because the progress managers wrap the designer's
        /// bars and the loader needs the panel and the paging control. The generator is built
        /// before the queue and the loader, since both take it.
        /// </summary>
        public PreviewIconsUserControl(ShopperType shopperType)
        {
            InitializeComponent();

            // Reads the image-shopper metadata setting whatever shopperType is, matching what
            // SyncMetadata later compares against.
            this.enabledMetadata = ShopperType.ImageShopper.GetEnabledImageMetadata();

            this.progressManager = new ProgressManager(progressBarLoading);
            this.marqueeProgressManager = new MarqueeProgressManager(marqueeProgressBarLoader);
            this.ShopperType = shopperType;
            this.AreItemsScaled = true;
            this.generatorManager = new GeneratorManager(this, this.progressManager, shopperType);
            this.generatorManager.ProgressChanged += generatorManager_ProgressChanged;
            this.generatorManager.Completed += generatorManager_Completed;
            this.searchQueueManager = new SearchQueueManager(generatorManager);
            this.searchQueueManager.Enqueued += searchQueueManager_Enqueued;
            this.searchQueueManager.Completed += searchQueueManager_Completed;
            this.searchQueueManager.StartDequeue += searchQueueManager_StartDequeue;
            // The loader receives the same ArgsMultipage object that the search path uses, so
            // folder loading and searching share one page state.
            this.loaderManager = new LoaderManager(shopperType, this.filesLayoutPanel, this.progressManager, generatorManager, flowMultipageControl.ArgsMultipage);
            this.loaderManager.AssignHandlers += loaderManager_AssignHandlers;
            
            // Runs exactly one of the three initializers, chosen from the Office application and
            // the shopper type, to set which buttons and check boxes are shown.
            AppropriateAction.ApplyAppropriateAction(
                Settings.Instance.OfficeApplication,
                ShopperType,
                () => InitSlideShopper(),
                () => InitDocumentShopper(),
                () => InitImageShopper());

            // Runs after the initializers; it sets texts and tooltips on every control, visible or
            // not.
            SetControlsNames();

            // Select all, unselect all and the counter label share one rule: visible when the
            // selector takes its first branch for this application and shopper type.
            this.selectAllToolStripMenuItem.Visible = AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication, ShopperType,
                () => true,
                () => false);
            this.unselectAllToolStripMenuItem.Visible = AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication, ShopperType,
                () => true,
                () => false);
            this.selectedObjectsLabel.Visible = AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication, ShopperType,
                () => true,
                () => false);
            // Initial counter text: the slide wording or the document wording, chosen by the
            // Office application in the same way SetCounter chooses later.
            this.selectedObjectsLabel.Text = AppropriateAction.ApplyActionForResult(Settings.Instance.OfficeApplication,
                () => Language.CurrentLanguage(ShopperType, "CMDialogs_NoSlides"),
                () => Language.CurrentLanguage(ShopperType, "CMDialogs_NoDocuments"));

            this.foundItems = new List<FoundItem>();

            // Clearing a page is wired here for every instance; the page-load handler is added
            // later by one of the two Wire methods below.
            this.flowMultipageControl.OnClearPage += OnClearPage;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Subscribes the folder reload, so a page change rebuilds the panel from ParentNode.
        /// </summary>
        public void WirePageNavigationForPreview()
        {
            this.flowMultipageControl.OnLoadPage += OnLoadPage_Preview;
        }

        /// <summary>
        /// Subscribes the search replay, so a page change redraws the stored foundItems instead of
        /// reading a folder.
        /// </summary>
        public void WirePageNavigationForSearch()
        {
            this.flowMultipageControl.OnLoadPage += OnLoadPage_Search;
        }

        /// <summary>
        /// Starts a new result set: drops the stored results and resets the shared paging counters,
        /// so the next search counts its items from the beginning.
        /// </summary>
        public void ClearExistingPreviewIconsUserControl()
        {
            foundItems = new List<FoundItem>();
            this.flowMultipageControl.ArgsMultipage.ResetCnt();
        }

        /// <summary>
        /// Assigns each tile's Selected to its own value so the setter runs again for every tile;
        /// non-tile controls such as the not-found label are skipped.
        /// </summary>
        public void ApplyTheme()
        {
            if (this.filesLayoutPanel == null) return;
            foreach (Control ctrl in this.filesLayoutPanel.Controls)
            {
                if (ctrl is ItemControl)
                {
                    var item = (ItemControl)ctrl;
                    item.Selected = item.Selected;
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Path of the parsed-content cache for one node, for example CachePath plus "\" plus the
        /// identifier plus ".xml"; LoadPresentation and LoadDocuments read and write it.
        /// </summary>
        private string GetNodeCache(string identifier)
        {
            return Settings.Instance.CurrentCache.CachePath + "\\" + identifier + ".xml";
        }

        /// <summary>
        /// Stops any loading on the UI thread first; because beforeDispose is false, that also
        /// disposes every tile, so the favorites replace the panel's contents.
        /// </summary>
        public void LoadFavorites(IEnumerable<BaseData> favoritesCollection)
        {
            this.filesLayoutPanel.WithInvoke(() => StopLoading());
            foreach (var item in favoritesCollection)
            {
                this.AddFavorite(item);
            }
        }

        /// <summary>
        /// Null is ignored. Each branch casts with as, so a favorite of the wrong kind for this
        /// shopper becomes null and the chosen Add method returns without adding anything.
        /// </summary>
        public void AddFavorite(BaseData favorite)
        {
            if (favorite == null) return;
            AppropriateAction.ApplyAppropriateAction(ShopperType,
            () => this.AddFavoriteSlide(favorite as SlideFavorite),
            () => this.AddFavoriteDocument(favorite as DocumentFavorite),
            () => this.AddFavoriteImage(favorite as ImageFavorite));
        }

        /// <summary>
        /// Builds a favorite slide tile on the UI thread, marks it favorited, wires its handlers,
        /// then shows its cached preview or queues the slide for rendering.
        /// </summary>
        private void AddFavoriteSlide(SlideFavorite slideFavorite)
        {
            if (slideFavorite == null) return;

            ItemControl item;
            item = this.filesLayoutPanel.WithInvoke(() => this.filesLayoutPanel.Controls.AddSlideItem(slideFavorite.ConvertToData(), slideFavorite.Repository));
            item.Favorited = true;
            item.ShowPath = UserSettings.Instance.ShowPath;
            this.AssignEventHandlers(item);
            // Resolution comes from the tile's aspect ratio, quality, orientation and custom size;
            // its file format becomes part of the cache lookup, and SwitchSlideImage and
            // DisplayFoundSlide compute it the same way so all three find the same file.
            Resolution itemResolution = ImageResolutionExtension.GetResolution(item.AspectRatio, item.Quality, item.Orientation, item.CustomSize);
            var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, item.SourceFile, itemResolution.FileFormat, item.AditionalMapName);
            // In icon mode the icon is shown straight away, before the cache check, so the tile is
            // not left blank when the preview is missing.
            if (!ShopperType.IsPreviewShowing() && !Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl")) item.ShowIcon(Settings.Instance.ScaleValue);
            if (File.Exists(cacheItem.MapPath))
            {
                // Previews are attached when the shopper shows previews or the zoom bar is
                // configured; otherwise only the icon is shown.
                if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
                {
                    this.AttachImage(item, cacheItem.MapPath);
                }
                else
                {
                    item.ShowIcon(Settings.Instance.ScaleValue);
                }
            }
            else
            {
                // Queues only this favorite's slide id against its own repository.
                this.searchQueueManager.Enqueue(new QueueItem
                    {
                        Source = item.SourceFile,
                        Repository = slideFavorite.Repository,
                        SlideIds = new List<int> { slideFavorite.Id }
                    },
                        true);
            }
        }

        /// <summary>
        /// Documents use a PNG cache entry keyed by the source file alone, with no extra map name,
        /// unlike slides.
        /// </summary>
        private void AddFavoriteDocument(DocumentFavorite documentFavorite)
        {
            if (documentFavorite == null) return;
            ItemControl item;
            item = this.filesLayoutPanel.WithInvoke(() => this.filesLayoutPanel.Controls.AddDocumentItem(documentFavorite.ConvertToData()));
            item.Favorited = true;
            item.ShowPath = UserSettings.Instance.ShowPath;
            this.AssignEventHandlers(item);
            var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, item.SourceFile, FileFormat.PNG);
            if (!ShopperType.IsPreviewShowing() && !Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl")) item.ShowIcon(Settings.Instance.ScaleValue);
            if (File.Exists(cacheItem.MapPath))
            {
                if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
                {
                    this.AttachImage(item, cacheItem.MapPath);
                }
                else
                {
                    item.ShowIcon(Settings.Instance.ScaleValue);
                }
            }
            else
            {
                // Document queue items carry only the source file, with no repository and no slide
                // ids.
                this.searchQueueManager.Enqueue(new QueueItem { Source = item.SourceFile }, true);
            }
        }

        /// <summary>
        /// Image favorites need no cache: the favorite's Source is itself the picture, so it is
        /// attached directly or an icon is shown.
        /// </summary>
        private void AddFavoriteImage(ImageFavorite imageFavorite)
        {
            if (imageFavorite == null) return;

            // The repository is looked up by the key stored on the favorite, so the tile is tied
            // to the same repository it came from.
            RepositoryItem repository = Settings.Instance.GetApiRepositoryByKey(imageFavorite.RepositoryKey);
            ItemControl item;
            item =
                this.filesLayoutPanel.WithInvoke(
                    () => this.filesLayoutPanel.Controls.AddImageItem(imageFavorite, repository));
            item.Favorited = true;
            item.ShowPath = UserSettings.Instance.ShowPath;

            this.AssignEventHandlers(item);
            if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
            {
                this.AttachImage(item, imageFavorite.Source);
            }
            else
            {
                item.ShowIcon(Settings.Instance.ScaleValue);
            }
        }

        /// <summary>
        /// Remove favorite's visual representation
        /// </summary>
        public void RemoveFavorite(BaseData data)
        {
            // Tile names are built per shopper: slides use identifier and id, for example "deck"
            // with id 3 gives "deck_3"; documents and images use the identifier alone.
            if (data == null) return;

            string name = AppropriateAction.ApplyActionForResult(ShopperType,
                () => $"{data.Identifier}_{data.Id}",
                () => data.Identifier,
                () => data.Identifier);

            // When no tile has that name, for example because the item is on another page, nothing
            // happens.
            Control ctrl = this.filesLayoutPanel.Controls.FirstOrDefault<ItemControl>(item => item.Name.Equals(name));
            if (ctrl == null) return;

            // The control is taken out of the panel before being disposed.
            this.filesLayoutPanel.Controls.Remove(ctrl);
            ctrl.Dispose();
        }

        /// <summary>
        /// Check if the item is a favorite
        /// </summary>
        private bool IsItemFavorite(string identifier, int id)
        {
            // Null or empty favorites mean no match. A match needs both the identifier and the id;
            // documents pass 0 as the id.
            if (Favorites == null || Favorites.Count() == 0) return false;
            return Favorites.FirstOrDefault(data => data.Identifier.Equals(identifier) && data.Id == id) != null;
        }

        /// <summary>
        /// Synchronize the favorite button with the item name
        /// </summary>
        public void SyncFavorite(BaseData data, bool isFavorite)
        {
            // Uses the same naming rule as RemoveFavorite, and leaves everything alone when the
            // tile is not in the panel.
            if (data == null) return;

            string name = AppropriateAction.ApplyActionForResult(ShopperType,
                () => $"{data.Identifier}_{data.Id}",
                () => data.Identifier,
                () => data.Identifier);

            ItemControl item = filesLayoutPanel.Controls
                .FirstOrDefault<ItemControl>(i => i.Name.Equals(name));

            if (item == null) return;
            item.Favorited = isFavorite;
        }

        /// <summary>
        /// Loads a presentation node: parsed content comes from the XML cache unless resetCache is
        /// set or reading the cache fails, in which case the file is parsed and the cache
        /// rewritten.
        /// </summary>
        public void LoadPresentation(Parent parent, RepositoryItem repository, bool resetCache = false, int pageStart = 0)
        {
            this.ParentNode = parent.Copy();

            var parser = ParserFactory.CreateInstance(parent.FullPath, parent.Identifier);
            // Short-circuiting matters here: with resetCache true the cache is not read at all.
            if (resetCache || !parser.Deserialize(GetNodeCache(parent.Identifier)))
            {
                parser.Parse();
                parser.Serialize(GetNodeCache(parent.Identifier));
            }

            // When linking must always be kept, an admin source disables the box and forces it on;
            // any other source leaves the box enabled and keeps its current value.
            if (Settings.Instance.AlwaysKeepLinkToMasterContentSource)
            {
                // Enabled is set before Checked, so when the box is forced on,
                // LinkToSourceCheckBox_CheckedChanged sees it disabled and does not save the
                // forced value as the user's insert type.
                this.linkToSourceCheckBox.Enabled = !parser.IsAdminMetaSource;
                this.linkToSourceCheckBox.Checked = parser.IsAdminMetaSource || this.linkToSourceCheckBox.Checked;
            }

            // A pageStart of 0 or less keeps whatever page the paging control already holds.
            if (0 < pageStart)
            {
                this.flowMultipageControl.ArgsMultipage.SetNewPage(pageStart);
            }

            // The loader takes over from here: it creates the tiles, raises AssignHandlers for
            // each one and feeds the generator.
            this.loaderManager.StartLoading(parser, Favorites, repository, this.flowMultipageControl.ArgsMultipage);
        }

        public void LoadDocuments(Parent parent, RepositoryItem repository, bool resetCache = false, int pageStart = 0)
        {
            this.ParentNode = parent.Copy();

            // The factory gets no identifier for documents, but the cache file is still named
            // after the parent's identifier.
            var parser = ParserFactory.CreateInstance(parent.FullPath, null);
            if (resetCache || !parser.Deserialize(GetNodeCache(parent.Identifier)))
            {
                parser.Parse();
                parser.Serialize(GetNodeCache(parent.Identifier));
            }

            if (0 < pageStart)
            {
                this.flowMultipageControl.ArgsMultipage.SetNewPage(pageStart);
            }

            this.loaderManager.StartLoading(parser, Favorites, repository, this.flowMultipageControl.ArgsMultipage);
        }

        /// <summary>
        /// Images skip parsing and caching; the loader receives the folder id or full path and
        /// records the repository for later page reloads.
        /// </summary>
        public void LoadImages(Parent parent, RepositoryItem repository, int pageStart = 0)
        {
            this.ParentNode = parent.Copy();
            this.CurrentRepository = repository;
            if (0 < pageStart)
            {
                this.flowMultipageControl.ArgsMultipage.SetNewPage(pageStart);
            }
            this.loaderManager.StartImageLoading(parent.GetFolderIdOrFullPath, Favorites, repository, this.flowMultipageControl.ArgsMultipage);
        }

        /// <summary>
        /// True when the panel reports that every tile has its image.
        /// </summary>
        public bool AllImagesAreLoaded()
        {
            return this.filesLayoutPanel.AreAllImagesLoaded();
        }

        public void StopPreviewGenerator()
        {
            this.generatorManager.CallCancelActions();
        }

        /// <summary>
        /// Passes null as the generator's first argument, together with the parent and the shared
        /// paging state.
        /// </summary>
        public void StartPreviewGenerator(Parent parent)
        {
            this.generatorManager.StartPreviewGenerator(null, parent, this.flowMultipageControl.ArgsMultipage);
        }

        /// <summary>
        /// The loader raises this for each tile it creates, so folder tiles get the same handlers
        /// as search tiles.
        /// </summary>
        private void loaderManager_AssignHandlers(object sender, ItemControl itemControl)
        {
            this.AssignEventHandlers(itemControl);
        }

        /// <summary>
        /// Advances the bar for every report, even those without a file, then finds the tile whose
        /// Name equals the preview file's name without extension, for example a preview named
        /// "deck_3.png" updates tile "deck_3".
        /// </summary>
        private void generatorManager_ProgressChanged(object sender, PreviewProgressEventArgs eventArgs)
        {
            this.progressManager.PublishProgress();

            if (string.IsNullOrEmpty(eventArgs.PreviewFile)) return;
            // Find with searchAllChildren false looks only at the panel's direct children; a
            // report for a tile that is not shown is dropped.
            Control control = this.filesLayoutPanel.Controls.Find(Path.GetFileNameWithoutExtension(eventArgs.PreviewFile), false).FirstOrDefault();
            if (control == null) return;

            if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
            {
                control.WithInvoke(() => this.AttachImage(control as ItemControl, eventArgs.PreviewFile));
                // Debug.WriteLine calls are compiled only into debug builds.
                Debug.WriteLine("PG_IMAGE " + (control as ItemControl).Title);
            }
            else
            {
                control.WithInvoke(() => (control as ItemControl).ShowIcon(Settings.Instance.ScaleValue));
                Debug.WriteLine("PG_ICON " + (control as ItemControl).Title);
            }
            // The marquee is refreshed and the tile repainted on its UI thread so the new image
            // shows at once.
            this.marqueeProgressManager.Refresh();
            control.WithInvoke(() => control.Refresh());



        }

        /// <summary>
        /// Ends the progress bar; when neither the zoom bar nor previews are showing, every tile is
        /// then switched back to its icon.
        /// </summary>
        private void generatorManager_Completed(object sender, AsyncCompletedEventArgs eventArgs)
        {
            this.progressManager.PublishComplete();
            if (Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl")) return;
            if (ShopperType.IsPreviewShowing()) return;
            this.SwitchAllImages(false);
        }

        /// <summary>
        /// Does nothing while the generator runs. Otherwise it shows previews or icons on every
        /// tile, advancing the progress bar once per control in the panel.
        /// </summary>
        public void SwitchAllImages(bool isPreviewShowing)
        {
            if (generatorManager.IsRunning) return;
            // The total counts every control, labels included, and progress is published before
            // the type check, so the bar still reaches its total when non-tile controls are
            // present.
            this.progressManager.Init(this.filesLayoutPanel.Controls.Count);

            foreach (Control ctrl in this.filesLayoutPanel.Controls)
            {
                this.progressManager.PublishProgress();
                if (!(ctrl is ItemControl)) continue;
                var item = ctrl as ItemControl;
                // Switching runs on the tile's UI thread; the shopper type picks the slide,
                // document or image variant.
                item.WithInvoke(() => AppropriateAction.ApplyAppropriateAction(ShopperType,
                    () => this.SwitchSlideImage(item, isPreviewShowing),
                    () => this.SwitchDocumentImage(item, isPreviewShowing),
                    () => this.SwitchImage(item, isPreviewShowing)));
                item.WithInvoke(() => item.Refresh());

            }

            this.progressManager.PublishComplete();
        }

        /// <summary>
        /// Preview mode attaches the cached slide image if there is one; otherwise the tile shows
        /// the loading image and the slide is queued. Icon mode shows the icon.
        /// </summary>
        private void SwitchSlideImage(ItemControl item, bool isPreviewShowing)
        {
            var resolution = ImageResolutionExtension.GetResolution(item.AspectRatio, item.Quality, item.Orientation, item.CustomSize);
            var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, item.SourceFile, resolution.FileFormat, item.AditionalMapName);
            if (isPreviewShowing)
            {
                if (File.Exists(cacheItem.MapPath))
                {
                    this.AttachImage(item, cacheItem.MapPath);
                    Debug.WriteLine("IMAGE " + item.Title);
                }
                else
                {
                    item.ScaleValue = Settings.Instance.ScaleValue;
                    item.Image = Resources.ic_loading;
                    // The slide id is parsed from AditionalMapName, so that value must be a
                    // number; Convert.ToInt32 throws on any other text.
                    this.searchQueueManager.Enqueue(new QueueItem { Source = item.SourceFile, Repository = item.Repository, SlideIds = new List<int> { Convert.ToInt32(item.AditionalMapName) } }, false);
                }
            }
            else
            {
                item.ShowIcon(Settings.Instance.ScaleValue);
                Debug.WriteLine("ICON " + item.Title);
            }

        }

        private void SwitchDocumentImage(ItemControl item, bool isPreviewShowing)
        {

            // Same cache key as AddFavoriteDocument: source file and PNG format, no extra name.
            var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, item.SourceFile, FileFormat.PNG);
            if (isPreviewShowing)
            {
                if (File.Exists(cacheItem.MapPath))
                {
                    this.AttachImage(item, cacheItem.MapPath);
                }
                else
                {
                    item.ScaleValue = Settings.Instance.ScaleValue;
                    item.Image = Resources.ic_loading;
                    this.searchQueueManager.Enqueue(new QueueItem { Source = item.SourceFile }, false);
                }
            }
            else
            {
                item.ShowIcon(Settings.Instance.ScaleValue);
            }
        }

        /// <summary>
        /// Images are their own preview, so no cache lookup or queueing takes place.
        /// </summary>
        private void SwitchImage(ItemControl item, bool isPreviewShowing)
        {
            if (isPreviewShowing)
            {
                this.AttachImage(item, item.SourceFile);
            }
            else
            {
                item.ShowIcon(Settings.Instance.ScaleValue);
            }
        }

        /// <summary>
        /// Loads a preview file and stores a shrunken copy on the tile. A missing file returns
        /// quietly, leaving the tile as it was, and any exception is only logged.
        /// </summary>
        private void AttachImage(ItemControl itemControl, string previewFile)
        {
            try
            {
                // The shrink factor comes from the shopper type; a 1920×1080 preview with a factor
                // of 4 becomes a 480×270 thumbnail.
                int shrink = ShopperType.ShrinkFactor();

                if (!File.Exists(previewFile))
                {
                    return;
                }
                // The using block disposes the full image, which Image.FromFile keeps locked until
                // disposed; the thumbnail is a separate image, so the tile keeps it.
                using (var img = Image.FromFile(previewFile))
                {
                    itemControl.Image = img.GetThumbnailImage(img.Width / shrink, img.Height / shrink, null, IntPtr.Zero);
                    itemControl.HasImage = true;
                    itemControl.ScaleValue = Settings.Instance.ScaleValue;

                    // For images the tile's custom size takes the thumbnail's size.
                    if (this.ShopperType == ShopperType.ImageShopper)
                    {
                        itemControl.CustomSize = itemControl.Image.Size;
                    }
                }
            }
            catch (Exception ex)
            { logger.LogExceptionTrace(ex); }
        }

        /// <summary>
        /// The same five handlers must be detached in DeAssignEventHandlers, which DisposeObjects
        /// calls before disposing a tile.
        /// </summary>
        private void AssignEventHandlers(ItemControl item)
        {
            item.Click += Item_Click;
            item.ItemDoubleClick += Item_DoubleClick;
            item.LoadLocation += Item_LoadLocation;
            item.FavoriteChanged += item_FavoriteChanged;
            item.ItemMouseOver += Item_MouseOver;
        }

        private void DeAssignEventHandlers(ItemControl item)
        {
            item.Click -= Item_Click;
            item.ItemDoubleClick -= Item_DoubleClick;
            item.LoadLocation -= Item_LoadLocation;
            item.FavoriteChanged -= item_FavoriteChanged;
            item.ItemMouseOver -= Item_MouseOver;
        }

        /// <summary>
        /// Splits results into runs of the same file so FoundSlides parses each file once per run;
        /// results A, A, B, A give the runs [A, A], [B], [A].
        /// </summary>
        public void FoundSlidesOnLoadPage(IEnumerable<FoundItem> foundSlides)
        {
            List<FoundItem> foundSlidesBatch = new List<FoundItem>();
            foreach (var foundSlide in foundSlides)
            {
                if (foundSlidesBatch.Count > 0 && !foundSlidesBatch[0].FileName.Equals(foundSlide.FileName))
                {
                    // Paging is off here because OnLoadPage_Search has already chosen which
                    // results are on the page.
                    FoundSlides(foundSlidesBatch, false);
                    foundSlidesBatch.Clear();
                }

                foundSlidesBatch.Add(foundSlide);
            }

            // Sends the last run; with no results the list is empty and FoundSlides returns at
            // once.
            FoundSlides(foundSlidesBatch, false);
        }

        /// <summary>
        /// Expects every result to come from the first result's file, because one parser built from
        /// that file resolves all of their slide ids.
        /// </summary>
        public void FoundSlides(IEnumerable<FoundItem> foundSlides, bool mustCheckMultipage)
        {
            // An empty sequence shows nothing; ElementAt(0) below needs at least one result.
            if (foundSlides.Count() == 0) return;
            bool attachementFailed = false;

            var firstSlide = foundSlides.ElementAt(0);
            var parser = ParserFactory.CreateInstance(firstSlide.FileName, firstSlide.FileName.GetIdentifier());
            // The cache repository must match both the repository and the identifier of the
            // repository path; when none matches, the file is parsed without writing any cache.
            var repository = Settings.Instance.CacheRepositories.FirstOrDefault(cache => cache.Repository == firstSlide.Repository.Repository && cache.Identifier.Equals(firstSlide.Repository.Path.GetIdentifier()));
            var cacheFile = repository == null ? null : repository.CachePath + "\\" + firstSlide.FileName.GetIdentifier() + ".xml";

            if (cacheFile == null)
                parser.Parse();
            else if (!parser.Deserialize(cacheFile))
            {
                parser.Parse();
                parser.Serialize(cacheFile);
            }

            // With paging on, the loop stops at the first result that finds the page full; that
            // result and those before it are still recorded in foundItems.
            foreach (var foundSlide in foundSlides)
            {
                if (mustCheckMultipage && !MultipageAddAndCheck(foundSlide))
                {
                    break;
                }

                DisplayFoundSlide(foundSlide, parser, ref attachementFailed);
            }

            // One queue request covers the whole run: it carries every result's slide id,
            // including any not displayed because the loop stopped early.
            if (attachementFailed)
            {
                this.searchQueueManager.Enqueue(new QueueItem
                {
                    Source = firstSlide.FileName,
                    Repository = firstSlide.Repository,
                    SlideIds = foundSlides.Select(slide => slide.Id).ToList()
                }, !ShopperType.IsPreviewShowing());
            }
        }

        /// <summary>
        /// Resolves a result's slide id through the parser, adds the tile on the UI thread and
        /// shows its cached preview or icon. A missing cache image only sets attachementFailed, so
        /// the caller can queue the whole file once.
        /// </summary>
        private void DisplayFoundSlide(FoundItem foundSlide, IParser<BaseData> parser, ref bool attachementFailed)
        {
            SlideData slideData = (SlideData)parser.Get(foundSlide.Id);
            // An id the parser does not know is skipped without a tile.
            if (slideData == null) return;

            var item = this.filesLayoutPanel.WithInvoke(() => this.filesLayoutPanel.Controls.AddSlideItem(slideData, foundSlide.Repository, foundSlide.Rank));

            // The add helper can return null, in which case nothing more is done for this result.
            if (item == null)
            {
                return;
            }

            // Favorite status matches on the slide's identifier and id.
            item.Favorited = IsItemFavorite(slideData.Identifier, slideData.Id);
            item.ShowPath = UserSettings.Instance.ShowPath;
            this.AssignEventHandlers(item);
            var resolution = ImageResolutionExtension.GetResolution(item.AspectRatio, item.Quality, item.Orientation, item.CustomSize);
            var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, item.SourceFile, resolution.FileFormat, item.AditionalMapName);

            // Icon mode shows the icon before the cache check, so a tile without a cached preview
            // still has a picture.
            if (!ShopperType.IsPreviewShowing() && !Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl")) item.WithInvoke(() => item.ShowIcon(Settings.Instance.ScaleValue));

            if (File.Exists(cacheItem.MapPath))
            {
                if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
                {
                    this.AttachImage(item, cacheItem.MapPath);
                }
                else
                {
                    item.WithInvoke(() => item.ShowIcon(Settings.Instance.ScaleValue));
                }
            }
            else
            {
                attachementFailed = true;
            }

            item.WithInvoke(() => item.Refresh());

            this.marqueeProgressManager.Refresh();
        }

        /// <summary>
        /// Records the result for paging and shows it only while the current page has room.
        /// </summary>
        public void FoundDocument(FoundItem foundItem)
        {
            if (MultipageAddAndCheck(foundItem))
            {
                DisplayFoundDocument(foundItem);
            }
        }

        /// <summary>
        /// Parses the document every time, with no XML cache, then adds its tile and shows the
        /// cached PNG or queues the file.
        /// </summary>
        private void DisplayFoundDocument(FoundItem foundItem)
        {
            DocumentParser documentParser = new DocumentParser(foundItem.FileName, foundItem.FileName.GetIdentifier());
            documentParser.Parse();

            var item = this.filesLayoutPanel.WithInvoke(() => this.filesLayoutPanel.Controls.AddDocumentItem(documentParser.DocumentData, foundItem.Repository, foundItem.Rank));
            if (item == null) return;
            // Document favorites are looked up with id 0.
            item.Favorited = IsItemFavorite(documentParser.DocumentId, 0);

            item.ShowPath = UserSettings.Instance.ShowPath;
            this.AssignEventHandlers(item);
            var cacheItem = MappingManager.AddCacheItem(Settings.Instance.CurrentCache, item.SourceFile, FileFormat.PNG);
            if (!ShopperType.IsPreviewShowing() && !Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl")) item.ShowIcon(Settings.Instance.ScaleValue);

            if (File.Exists(cacheItem.MapPath))
            {
                if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
                {
                    this.AttachImage(item, cacheItem.MapPath);
                }
                else
                {
                    item.ShowIcon(Settings.Instance.ScaleValue);
                }
            }
            else
            {
                // Queues only the file name; the second argument is true exactly when previews are
                // not showing.
                this.searchQueueManager.Enqueue(new QueueItem { Source = foundItem.FileName }, !ShopperType.IsPreviewShowing());
            }

            item.WithInvoke(() => item.Refresh());

            this.marqueeProgressManager.Refresh();
        }

        /// <summary>
        /// Same paging check as FoundDocument, then the image is shown.
        /// </summary>
        public void FoundImage(FoundItem foundItem)
        {
            if (MultipageAddAndCheck(foundItem))
            {
                DisplayFoundImage(foundItem);
            }
        }

        /// <summary>
        /// Shows one search result as the item of this pane's kind: a slide, a document or an image.
        /// </summary>
        public void LoadItem(FoundItem foundItem)
        {
            switch (ShopperType)
            {
                case ShopperType.SlideShopper:
                    // A single slide is wrapped as a one-item run, with paging on so a full page
                    // stops it.
                    FoundSlides(new[] { foundItem }, true);
                    break;
                case ShopperType.DocumentShopper:
                    FoundDocument(foundItem);
                    break;
                case ShopperType.ImageShopper:
                    FoundImage(foundItem);
                    break;
            }
        }

        /// <summary>
        /// Builds an image record for a search result, adds its tile, and shows either the
        /// thumbnail or the icon. Returns false when the tile could not be created.
        /// </summary>
        private bool DisplayFoundImage(FoundItem foundItem)
        {
            ImageFavorite imageData = null;

            // Repository items are described by the repository wrapper: it supplies the local
            // download path at the configured thumbnail size and the file's repository path, while
            // the result supplies id, folder, names and keywords.
            if (foundItem.Repository.IsApi)
            {
                Wrapper skyfish = (Wrapper)foundItem.Repository.ItemApi.Wrapper;
                imageData = new ImageFavorite
                {
                    Source = skyfish.ImageDownloadPath(new ImageFileInfo(foundItem.Item.FileId, foundItem.Item.FileThumbnailUrl, foundItem.Repository.ItemApi.ImageThumbnailSize, foundItem.Item.Created)),
                    Identifier = foundItem.Item.FileId,
                    FolderId = foundItem.Item.FolderId,
                    Filename = foundItem.Item.FileName,
                    Title = foundItem.Item.FileTitle,
                    MetaTags = foundItem.Item.FileKeywords,
                    RepositoryFilePath = skyfish.GetFileRepositoryPath(foundItem.Item.FolderId, foundItem.FileName),
                    RepositoryKey = foundItem.Repository.ApiRepositoryKey
                };
            }
            else
            {
                // Local files use the file name as the source and its identifier; SetMetadata then
                // fills in the rest of the record.
                imageData = new ImageFavorite
                {
                    Source = foundItem.FileName,
                    Identifier = foundItem.FileName.GetIdentifier()
                };
                imageData.SetMetadata();
            }

            var item = this.filesLayoutPanel.WithInvoke(() => this.filesLayoutPanel.Controls.AddImageItem(imageData, foundItem.Repository, foundItem.Rank));

            if (item == null)
            {
                return false;
            }

            item.Favorited = IsItemFavorite(imageData.Identifier, imageData.Id);
            item.ShowPath = UserSettings.Instance.ShowPath;
            this.AssignEventHandlers(item);

            if (ShopperType.IsPreviewShowing() || Config.CurrentConfig<bool>(ShopperType, "ShowZoomBarControl"))
            {
                // Repository images use the tile's SourceFile; local images use the result's file
                // name.
                this.AttachImage(item, foundItem.Repository.IsApi ? item.SourceFile : foundItem.FileName);

            }
            else
            {
                item.ShowIcon(Settings.Instance.ScaleValue);
            }

            item.WithInvoke(() => item.Refresh());

            this.marqueeProgressManager.Refresh();
            return true;
        }

        /// <summary>
        /// Every result is stored and counted, even when the page is already full, so that later
        /// pages can be rebuilt from foundItems. Returns false once the page is full.
        /// </summary>
        private bool MultipageAddAndCheck(FoundItem foundItem)
        {
            this.foundItems.Add(foundItem);
            this.flowMultipageControl.ArgsMultipage.AddFoundItemIdx();
            if (this.flowMultipageControl.ArgsMultipage.IsPageFull)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The dequeue loop starts only when previews are showing; in icon mode this handler leaves
        /// the queued items alone.
        /// </summary>
        private void searchQueueManager_Enqueued(object sender, EventArgs eventArgs)
        {
            if (!ShopperType.IsPreviewShowing()) return;
            this.searchQueueManager.StartDequeueLoop();
        }

        /// <summary>
        /// The marquee stops when the queue finishes, unless a search is still producing results.
        /// </summary>
        private void searchQueueManager_Completed(object sender, EventArgs e)
        {
            if (!this.IsSearching)
            {
                this.marqueeProgressManager.Stop();
            }
        }

        private void searchQueueManager_StartDequeue(object sender, EventArgs e)
        {
            this.marqueeProgressManager.Start();
        }

        /// <summary>
        /// Adds a not-found message on the panel's UI thread; ControlAdded then clears ItemsExist
        /// and stretches the label to the panel's width.
        /// </summary>
        public void SetNotFoundLabel(string text)
        {
            if (this.filesLayoutPanel.InvokeRequired)
            {
                this.filesLayoutPanel.Invoke(new MethodInvoker(() =>
                    {
                        // A new label is created for each call, so calling twice shows two
                        // messages.
                        var notFoundLabel = this.CreateNotFoundLabel();
                        notFoundLabel.Text = text;
                        this.filesLayoutPanel.Controls.Add(notFoundLabel);
                    }));
            }
            else
            {
                var notFoundLabel = this.CreateNotFoundLabel();
                notFoundLabel.Text = text;
                this.filesLayoutPanel.Controls.Add(notFoundLabel);
            }
        }

        /// <summary>
        /// Cancels rendering and empties the queue in that order, then disposes the tiles. From
        /// Dispose, beforeDispose is true and the tiles are left in place, since disposing a
        /// control also disposes its children.
        /// </summary>
        public void StopLoading(bool beforeDispose = false)
        {
            this.generatorManager.CallCancelActions();
            this.searchQueueManager.StopDequeueLoop();
            this.searchQueueManager.Clear();
            if (!beforeDispose)
            {
                this.DisposeObjects();
            }
        }


        /// <summary>
        /// Rescales every tile only when the panel has at least one control.
        /// </summary>
        public void ChangeSize(int scaleValue)
        {
            if (this.filesLayoutPanel.Controls.Count > 0)
            {
                this.filesLayoutPanel.ResizeAll(scaleValue);
            }
        }

        /// <summary>
        /// Resets the counter to zero and its text to the "none" wording, on the label's UI thread.
        /// </summary>
        public void ResetSelectedItems()
        {
            this.selectedObjectsLabel.WithInvoke(() => this.SetCounter(true, true));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Each raiser checks for subscribers before invoking, so raising with no subscribers does
        /// nothing.
        /// </summary>
        protected virtual void OnSync(EventArgs eventArgs)
        {
            if (this.Sync != null)
            {
                this.Sync(this, eventArgs);
            }
        }

        protected virtual void OnInsertSlidesEvent(SlideEventArgs eventArgs)
        {
            if (this.InsertSlidesEvent != null)
            {
                this.InsertSlidesEvent(this, eventArgs);
            }
        }

        protected virtual void OnInsertDocumentEvent(DocumentEventArgs eventArgs)
        {
            if (this.InsertDocumentEvent != null)
            {
                this.InsertDocumentEvent(this, eventArgs);
            }
        }

        protected virtual void OnReplaceSlidesEvent(SlideEventArgs eventArgs)
        {
            if (this.ReplaceSlidesEvent != null)
            {
                this.ReplaceSlidesEvent(this, eventArgs);
            }
        }

        protected virtual void OnReplaceDocumentEvent(DocumentEventArgs eventArgs)
        {
            if (this.ReplaceDocumentEvent != null)
            {
                this.ReplaceDocumentEvent(this, eventArgs);
            }
        }

        protected virtual void OnInsertImageEvent(ImageEventArgs eventArgs)
        {
            if (this.InsertImageEvent != null)
            {
                this.InsertImageEvent(this, eventArgs);
            }
        }

        protected void OnLoadLocation(ParentEventArgs eventArgs)
        {
            if (this.LoadLocation != null)
            {
                this.LoadLocation(this, eventArgs);
            }
        }

        protected void OnFavoriteChanged(FavoriteEventArgs eventArgs)
        {
            if (this.FavoriteChanged != null)
            {
                this.FavoriteChanged(this, eventArgs);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Applies the path setting to every tile; a path is shown only when the user setting and
        /// ShowItemsSource are both true.
        /// </summary>
        private void ShowItemPaths()
        {
            if (this.filesLayoutPanel.Controls.Count == 0) return;
            foreach (Control ctrl in this.filesLayoutPanel.Controls)
            {
                if (ctrl is ItemControl)
                {
                    (ctrl as ItemControl).ShowPath = UserSettings.Instance.ShowPath && this.ShowItemsSource;
                }
            }
        }

        #region Private Configuration Methods

        /// <summary>
        /// Localizes labels and tooltips. Slides and images have their own insert and replace
        /// tooltips; any other shopper type, documents included, falls back to the slide texts.
        /// </summary>
        private void SetControlsNames()
        {
            this.linkToSourceCheckBox.Text = Language.CurrentLanguage(ShopperType, "CMPreview_LinkToSource");
            this.autoCropCheckBox.Text = Language.CurrentLanguage(ShopperType, "CMPreview_AutoCropDescription");
            this.keepSourceCheckBox.Text = Language.CurrentLanguage(ShopperType, "CMPreview_KeepFormatting");

            switch (ShopperType)
            {
                case ShopperType.SlideShopper:
                    this.insertObjectMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_InsertSlideToolTip");
                    this.replaceObjectMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_ReplaceSlideToolTip");
                    break;
                case ShopperType.ImageShopper:
                    this.insertObjectMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "ISPreview_InsertImageToolTip");
                    this.replaceObjectMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "ISPreview_ReplaceImageToolTip");
                    break;
                default:
                    this.insertObjectMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_InsertSlideToolTip");
                    this.replaceObjectMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_ReplaceSlideToolTip");
                    break;
            }

            this.insertLinkMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_InsertLinkedToolTip");
            this.insertUnlinkMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_InsertUnlinkedToolTip");
            this.selectAllToolStripMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_SelectAllToolTip");
            this.unselectAllToolStripMenuItem.ToolTipText = Language.CurrentLanguage(ShopperType, "CMPreview_UnselectAllToolTip");
        }

        /// <summary>
        /// The link box shows only when linked content is enabled and linking is not forced; the
        /// document buttons and auto crop are hidden, and the paging control moves to y = 40.
        /// </summary>
        private void InitSlideShopper()
        {
            this.powerPointApplication = Settings.Instance.Application as Microsoft.Office.Interop.PowerPoint.Application;
            this.linkToSourceCheckBox.Visible = Config.CurrentConfig<bool>(ShopperType, "EnableLinkedContent") && !Config.CurrentConfig<bool>(ShopperType, "AlwaysLinkContent");
            this.keepSourceCheckBox.Visible = ShopperType.GetKeepSourceConfig().Item1;
            this.insertLinkMenuItem.Visible = false;
            this.insertUnlinkMenuItem.Visible = false;
            this.autoCropCheckBox.Visible = false;
            this.flowMultipageControl.Location = new Point(this.flowMultipageControl.Location.X, 40);
        }

        /// <summary>
        /// Documents use the separate linked and unlinked insert buttons instead of insert and
        /// replace. For example, with linked content enabled and always on, only the linked button
        /// shows; with linked content disabled, only the unlinked button shows.
        /// </summary>
        private void InitDocumentShopper()
        {
            this.wordApplication = Settings.Instance.Application as Microsoft.Office.Interop.Word.Application;
            this.replaceObjectMenuItem.Visible = false;
            this.insertObjectMenuItem.Visible = false;
            this.keepSourceCheckBox.Visible = false;
            this.linkToSourceCheckBox.Visible = false;
            this.insertLinkMenuItem.Visible = Config.CurrentConfig<bool>(ShopperType, "EnableLinkedContent");
            this.insertUnlinkMenuItem.Visible = !Config.CurrentConfig<bool>(ShopperType, "EnableLinkedContent") || !Config.CurrentConfig<bool>(ShopperType, "AlwaysLinkContent");
            this.autoCropCheckBox.Visible = false;
            this.flowMultipageControl.Location = new Point(this.flowMultipageControl.Location.X, 40);
        }

        /// <summary>
        /// Image mode hides the whole menu strip, so insertion runs through double-click; auto crop
        /// is offered for every Office version except Office_2003.
        /// </summary>
        private void InitImageShopper()
        {
            this.insertLinkMenuItem.Visible = false;
            this.insertUnlinkMenuItem.Visible = false;
            this.insertObjectMenuItem.Visible = false;
            this.replaceObjectMenuItem.Visible = false;
            this.handleMenuStrip.Visible = false;
            this.keepSourceCheckBox.Visible = false;
            this.linkToSourceCheckBox.Visible = false;
            this.autoCropCheckBox.Visible = Settings.Instance.OfficeVersion != OfficeVersion.Office_2003;
        }
        #endregion

        /// <summary>
        /// Italic, 50-pixel-high label docked to the top; its width is set when it is added to the
        /// panel.
        /// </summary>
        private Label CreateNotFoundLabel()
        {
            return new Label
            {
                Font = new Font(this.Font, FontStyle.Italic),
                AutoSize = false,
                BackColor = this.BackColor,
                TextAlign = ContentAlignment.MiddleCenter,
                Margin = new Padding(0),
                Height = 50,
                Dock = DockStyle.Top
            };
        }

        /// <summary>
        /// Rules in order: a positive value sets the count; otherwise reset gives 0; otherwise
        /// selected adds one; otherwise one is subtracted, never going below zero. A count of 2
        /// with selected false gives 1; a count of 0 stays 0.
        /// </summary>
        private void SetCounter(bool selected, bool reset = false, int value = 0)
        {
            this.itemsCount = value > 0 ? value : reset ? 0 : selected ? this.itemsCount + 1 : this.itemsCount - 1 < 0 ? 0 : this.itemsCount - 1;
            // Text for a count of 0, 1 or more, for example "3 " followed by the plural wording;
            // the slide or document wording depends on the Office application.
            this.selectedObjectsLabel.Text = AppropriateAction.ApplyActionForResult(
                Settings.Instance.OfficeApplication,
                () => this.itemsCount == 0 ? Language.CurrentLanguage(ShopperType, "CMDialogs_NoSlides") :
                    this.itemsCount == 1 ? Language.CurrentLanguage(ShopperType, "CMDialogs_OneSlide") :
                    $"{this.itemsCount} {Language.CurrentLanguage(ShopperType, "CMDialogs_MultipleSlides")}",
                () => this.itemsCount == 0 ? Language.CurrentLanguage(ShopperType, "CMDialogs_NoDocuments") :
                    this.itemsCount == 1 ? Language.CurrentLanguage(ShopperType, "CMDialogs_OneDocument") :
                    $"{this.itemsCount} {Language.CurrentLanguage(ShopperType, "CMDialogs_MultipleOneDocuments")}");
        }

        /// <summary>
        /// Always takes the first child: detaches a tile's handlers and then disposes it, and
        /// disposing a control removes it from its parent, so the count falls until the loop ends.
        /// </summary>
        private void DisposeObjects()
        {
            if (this.filesLayoutPanel == null || this.filesLayoutPanel.Controls == null) return;
            while (this.filesLayoutPanel.Controls.Count > 0)
            {
                if (this.filesLayoutPanel.Controls[0] is ItemControl)
                {
                    this.DeAssignEventHandlers(this.filesLayoutPanel.Controls[0] as ItemControl);
                }

                this.filesLayoutPanel.Controls[0].Dispose();
            }

            // Clears anything still left in the collection after the loop.
            this.filesLayoutPanel.Controls.Clear();
        }

        /// <summary>
        /// A tile matches only when its orientation (Item1) and its width and height (Item3 and
        /// Item4) equal the active presentation's page setup; Item2 is not compared.
        /// </summary>
        private bool IsPageSetupMatch(MetaPresentation activePresentation, ItemControl itemControl)
        {
            var activeslide = activePresentation.EstablishSlidesPageSetup();
            if (itemControl.Orientation != activeslide.Item1) return false;
            if (itemControl.CustomSize.Width != activeslide.Item3 || itemControl.CustomSize.Height != activeslide.Item4) return false;
            return true;
        }

        /// <summary>
        /// Runs insert or replace for slides: returns when no presentation is open, warns once when
        /// any selected or highlighted slide's page setup differs, builds the slide list unless
        /// eventArgs is supplied, then raises the event only if every source presentation still
        /// exists.
        /// </summary>
        private void ExecuteSlidesAction(ObjectAction action, bool keepSourceFormating, InsertType insertType, SlideEventArgs eventArgs = null)
        {
            if (!this.powerPointApplication.HasAnyPresentation(true)) return;

            // The check stops at the first mismatching tile; one mismatch is enough to show the
            // dialog.
            bool proceed = true;
            bool doesNotMatch = false;
            foreach (Control ctrl in this.filesLayoutPanel.Controls)
            {
                if (!(ctrl is ItemControl)) continue;
                var item = ctrl as ItemControl;
                if (!item.Selected && !item.Highlighted) continue;

                //Continue if page setup matches
                if (IsPageSetupMatch(this.powerPointApplication.ActivePresentation, item)) continue; doesNotMatch = true; break;
            }

            if (doesNotMatch)
            {
                // Clears the hover flag on every tile before the confirmation dialog opens.
                this.SetNoContainMouse();
                if (!ExceptionManager.ShowYesNoConfirmationDialog($"Slides size does not match!\n{action.ToString()} them anyway?")) proceed = false;
            }

            if (!proceed) return;

            // Caller-supplied arguments are used as they are, without rebuilding from the current
            // selection.
            SlideEventArgs args = null;
            if (eventArgs == null)
            {
                args = new SlideEventArgs();
                args.SlidePairs.Clear();

                if (this.filesLayoutPanel.Controls.Count > 0)
                {
                    foreach (Control ctrl in this.filesLayoutPanel.Controls)
                    {
                        if (!(ctrl is ItemControl)) continue;
                        var item = ctrl as ItemControl;
                        if (item.Selected || item.Highlighted)
                        {
                            // Each pair carries the tile's index, checksum and source file;
                            // highlighted tiles count just like selected ones.
                            args.SlidePairs.Add(new SlidePair(item.Index, item.Checksum, item.SourceFile));
                        }
                    }
                }

                args.InsertType = insertType;
                args.KeepSourceFormated = keepSourceFormating;
            }
            else
            {
                args = eventArgs;
            }


            if (args.SlidePairs.Count > 0)
            {
                // Only the first missing presentation is named in the sync prompt; nothing is
                // inserted or replaced while any source is missing.
                var nonExistingPresentation = args.SlidePairs.FirstOrDefault(args1 => !args1.Presentation.Exists());
                if (nonExistingPresentation == null)
                {
                    switch (action)
                    {
                        case ObjectAction.Insert:
                            this.OnInsertSlidesEvent(args);
                            break;
                        case ObjectAction.Replace:
                            this.OnReplaceSlidesEvent(args);
                            break;
                    }
                }
                else if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "SSDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(nonExistingPresentation.Presentation))))
                {
                    this.OnSync(EventArgs.Empty);
                }
            }
            else
            {
                // With no chosen slides the user only gets an information message.
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType, "CMDialogs_NoSlides"));
            }
        }

        private void SetNoContainMouse()
        {
            foreach (var item in from ItemControl i in this.filesLayoutPanel.Controls.OfType<ItemControl>() where i.ContainsMouse select i)
            {
                item.ContainsMouse = false;
            }
        }

        /// <summary>
        /// Collects the paths of selected or highlighted document tiles and raises the insert event
        /// only if every path exists; the first missing one is named in the sync prompt.
        /// </summary>
        private void ExecuteDocumentAction(InsertType insertType)
        {
            DocumentEventArgs args = new DocumentEventArgs();
            args.InsertType = insertType;
            if (this.filesLayoutPanel.Controls.Count > 0)
            {
                foreach (Control ctrl in this.filesLayoutPanel.Controls)
                {
                    if (!(ctrl is ItemControl)) continue;
                    var item = ctrl as ItemControl;
                    if (item.Selected || item.Highlighted)
                    {
                        args.DocumentFilePaths.Add(item.SourceFile);
                    }
                }
            }

            if (args.DocumentFilePaths.Count > 0)
            {
                string pathNotExists = args.DocumentFilePaths.FirstOrDefault(path => !path.Exists());
                if (string.IsNullOrEmpty(pathNotExists))
                {
                    this.OnInsertDocumentEvent(args);
                }
                else if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "DBDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(pathNotExists))))
                {
                    this.OnSync(EventArgs.Empty);
                }
            }
            else
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType, "CMDialogs_NoDocuments"));
            }
        }

        /// <summary>
        /// Builds the image insert arguments from the chosen tiles. Each match replaces args, so
        /// the event carries the last selected or highlighted tile in panel order.
        /// </summary>
        private void ExecuteImageAction(ObjectAction action, InsertType insertType, bool autoCrop)
        {
            ImageEventArgs args = null;
            if (this.filesLayoutPanel.Controls.Count > 0)
            {
                foreach (Control ctrl in this.filesLayoutPanel.Controls)
                {
                    if (!(ctrl is ItemControl)) continue;
                    var item = ctrl as ItemControl;
                    if (item.Selected || item.Highlighted)
                    {
                        string src = item.SourceFile;

                        //if it's Skyfish item then we need load it source first
                        if (item.IsApi)
                        {
                            // For repository images the wrapper is asked for the file at the
                            // insert size; when that succeeds, its source is used and a changed
                            // identifier is copied back to the tile.
                            var skyfish = item.Repository.ItemApi.Wrapper as Wrapper;
                            var skyfishItem = new BaseData { Identifier = item.FileId, FolderId = item.FolderId, Filename = item.Filename };
                            if (skyfish.UpdateItem(item.Repository.ItemApi.ImageInsertSize, skyfishItem))
                            {
                                if (skyfishItem.Identifier != item.FileId)
                                {
                                    item.FileId = skyfishItem.Identifier;
                                }
                                src = skyfishItem.Source;
                            }
                        }

                        // Non-PNG images report the width, height and horizontal DPI of the tile's
                        // image, which is the shrunken thumbnail.
                        if (!item.Filename.ToLower().EndsWith(".png"))
                            args = new ImageEventArgs(src, item.Image.Width, item.Image.Height, (int)item.Image.HorizontalResolution, insertType);
                        else
                        {
                            // For PNG files an "_original" copy next to the source takes priority;
                            // FileId 12 in folder X gives X\12_original.png, and its real size is
                            // used when it exists.
                            var src2 = Path.Combine(Path.GetDirectoryName(src), item.FileId + "_original.png");
                            if (File.Exists(src2))
                            {
                                var ImageOriginal = Image.FromFile(src2);
                                args = new ImageEventArgs(src2, ImageOriginal.Width, ImageOriginal.Height, (int)ImageOriginal.HorizontalResolution, insertType);
                            }
                            else
                            {
                                args = new ImageEventArgs(src, item.Image.Width, item.Image.Height, (int)item.Image.HorizontalResolution, insertType);
                            }
                        }

                        args.Data = item.Title + " " + item.DescriptionFormated;
                        // Auto crop is always off on Office_2003, whatever the check box says.
                        args.IsAutoCrop = Settings.Instance.OfficeVersion == OfficeVersion.Office_2003 ? false : autoCrop;
                    }
                }
            }

            // A null args means no tile was chosen; otherwise the event fires only if the chosen
            // file exists, or the user is offered a resync.
            if (args != null)
            {
                if (args.FilePath.Exists())
                {
                    this.OnInsertImageEvent(args);
                }
                else if (ExceptionManager.ShowYesNoConfirmationDialog(string.Format(Language.CurrentLanguage(ShopperType, "ISDialogs_SyncErrorFormat"), Path.GetFileNameWithoutExtension(args.FilePath))))
                {
                    this.OnSync(EventArgs.Empty);
                }
            }
            else
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType, "CMDialogs_NoImages"));
            }
        }

        /// <summary>
        /// Called by the paging control before it shows another page; removes and disposes all
        /// tiles.
        /// </summary>
        private void OnClearPage()
        {
            this.DisposeObjects();
        }

        /// <summary>
        /// pageStart is 0, so the page already set on the paging control decides which items the
        /// reload shows.
        /// </summary>
        private void OnLoadPage_Preview()
        {
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, ShopperType,
            () => this.LoadPresentation(ParentNode, CurrentRepository, false, 0),
            () => this.LoadDocuments(ParentNode, CurrentRepository, false, 0),
            () => this.LoadImages(ParentNode, CurrentRepository, 0));
        }

        /// <summary>
        /// Replays the stored results for the current page: each result advances the item counter,
        /// the loop ends once the page is full, and results before the page are skipped.
        /// </summary>
        private void OnLoadPage_Search()
        {
            List<FoundItem> foundSlides = new List<FoundItem>();

            foreach (FoundItem item in foundItems)
            {
                this.flowMultipageControl.ArgsMultipage.AddItemIdx();
                if (this.flowMultipageControl.ArgsMultipage.IsPageFull)
                {
                    break;
                }

                if (!this.flowMultipageControl.ArgsMultipage.IsItemOnPage)
                {
                    continue;
                }

                // Images and documents are drawn at once; slides are collected and then grouped
                // per file, so each file is parsed once.
                switch (ShopperType)
                {
                    case ShopperType.ImageShopper:
                        DisplayFoundImage(item);
                        break;
                    case ShopperType.SlideShopper:
                        foundSlides.Add(item);
                        break;
                    case ShopperType.DocumentShopper:
                        DisplayFoundDocument(item);
                        break;
                }
            }

            switch (ShopperType)
            {
                case ShopperType.SlideShopper:
                    FoundSlidesOnLoadPage(foundSlides);
                    break;
            }
        }

        #region Item Control Item Events

        /// <summary>
        /// Runs when the pointer enters a tile: every other tile that is highlighted but not
        /// selected, or that still holds the hover flag, loses the flag and runs its leave
        /// handling.
        /// </summary>
        private void Item_MouseOver(object sender, EventArgs eventArgs)
        {
            // Only exact ItemControl senders count; a subclass fails the GetType check.
            if (sender == null || sender.GetType() != typeof(ItemControl)) return;
            // Operator precedence groups this as (not selected and highlighted) or hovered, and
            // the second where removes the sender by its Index.
            foreach (ItemControl i in from i in this.filesLayoutPanel.Controls.OfType<ItemControl>() where !i.Selected && i.Highlighted || i.ContainsMouse where i.Index != (sender as ItemControl).Index select i)
            {
                i.ContainsMouse = false;
                i.DoContainerLeave();
            }
        }

        private void Item_LoadLocation(object sender, ParentEventArgs ea)
        {
            this.OnLoadLocation(ea);
        }

        private void item_FavoriteChanged(object sender, FavoriteEventArgs eventArgs)
        {
            this.OnFavoriteChanged(eventArgs);
        }

        /// <summary>
        /// Clicks do nothing in image mode. Otherwise the tile's selection is toggled, the counter
        /// follows it, and focus moves to the tile's parent.
        /// </summary>
        private void Item_Click(object sender, EventArgs eventArgs)
        {
            if (ShopperType == ShopperType.ImageShopper) return;
            var item = (ItemControl)sender;
            item.Selected = !item.Selected;
            this.SetCounter(item.Selected);

            if (item.Parent != null && !item.Parent.Focused)
            {
                item.Parent.Focus();
            }
        }

        /// <summary>
        /// Inserts the current selection using the check boxes' state; documents use the saved
        /// insert type instead. Then the panel's selection and the counter are reset with the same
        /// calls the unselect button makes.
        /// </summary>
        private void Item_DoubleClick(object sender, EventArgs eventArgs)
        {
            if (isActionInProgress) return;
            isActionInProgress = true;
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, ShopperType,
                () => this.ExecuteSlidesAction(ObjectAction.Insert, this.keepSourceCheckBox.Checked, this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert),
                () => this.ExecuteDocumentAction(UserSettings.Instance.InsertType),
                () => this.ExecuteImageAction(ObjectAction.Insert, this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert, this.autoCropCheckBox.Checked));
            this.filesLayoutPanel.SelectAll();
            this.SetCounter(true, true);
            isActionInProgress = false;
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Adding a tile sets ItemsExist, and a tile with a non-zero rank makes the panel re-sort
        /// by rank after each add; adding a label clears ItemsExist and stretches the label to the
        /// panel's width.
        /// </summary>
        private void FilesLayoutPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is ItemControl)
            {
                this.ItemsExist = true;

                var item = (ItemControl)e.Control;
                if (item.Rank != 0)
                {
                    this.filesLayoutPanel.Controls.SortByRank();
                }
            }
            else if (e.Control is Label)
            {
                this.ItemsExist = false;
                e.Control.Width = this.filesLayoutPanel.Width;

            }
        }

        /// <summary>
        /// Keeps a lone label, such as the not-found message, as wide as the panel when it is
        /// resized.
        /// </summary>
        private void FilesLayoutPanel_SizeChanged(object sender, EventArgs e)
        {
            if (this.filesLayoutPanel.Controls.Count == 1 && this.filesLayoutPanel.Controls[0] is Label)
            {
                this.filesLayoutPanel.Controls[0].Width = this.filesLayoutPanel.Width;
            }
        }

        /// <summary>
        /// Clicking empty space focuses the panel.
        /// </summary>
        private void FilesLayoutPanel_Click(object sender, EventArgs e)
        {
            if (!filesLayoutPanel.Focused)
            {
                filesLayoutPanel.Focus();
            }
        }

        /// <summary>
        /// Replace runs for slides and images; the document branch is null, so nothing runs for
        /// documents.
        /// </summary>
        private void ReplaceMenuItem_Click(object sender, EventArgs e)
        {
            if (isActionInProgress) return;

            isActionInProgress = true;
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, ShopperType,
                () => this.ExecuteSlidesAction(ObjectAction.Replace, this.keepSourceCheckBox.Checked, this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert),
                null,
                () => this.ExecuteImageAction(ObjectAction.Replace, this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert, this.autoCropCheckBox.Checked));
            this.filesLayoutPanel.SelectAll();
            this.SetCounter(true, true);
            isActionInProgress = false;
        }

        /// <summary>
        /// Inserts slides or images with the current check boxes; documents have their own buttons.
        /// </summary>
        private void InsertMenuItem_Click(object sender, EventArgs e)
        {
            if (isActionInProgress) return;
            isActionInProgress = true;
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication, ShopperType,
                () => this.ExecuteSlidesAction(ObjectAction.Insert, this.keepSourceCheckBox.Checked, this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert),
                null,
                () => this.ExecuteImageAction(ObjectAction.Insert, this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert, this.autoCropCheckBox.Checked));
            this.filesLayoutPanel.SelectAll();
            this.SetCounter(true, true);
            isActionInProgress = false;
        }

        /// <summary>
        /// Only the document branch is set; it inserts the chosen documents unlinked.
        /// </summary>
        private void InsertUnlinkMenuItem_Click(object sender, EventArgs e)
        {
            if (isActionInProgress) return;
            isActionInProgress = true;
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication,
                null,
                () => this.ExecuteDocumentAction(InsertType.UnlinkedInsert));
            this.filesLayoutPanel.SelectAll();
            this.SetCounter(true, true);
            isActionInProgress = false;
        }

        /// <summary>
        /// Only the document branch is set; it inserts the chosen documents linked.
        /// </summary>
        private void InsertLinkMenuItem_Click(object sender, EventArgs e)
        {
            if (isActionInProgress) return;
            isActionInProgress = true;
            AppropriateAction.ApplyAppropriateAction(Settings.Instance.OfficeApplication,
                null,
                () => this.ExecuteDocumentAction(InsertType.LinkedInsert));
            this.filesLayoutPanel.SelectAll();
            this.SetCounter(true, true);
            isActionInProgress = false;
        }

        /// <summary>
        /// SelectAll(true) returns how many tiles it selected, and that number becomes the counter;
        /// a return of 0 falls through SetCounter's rules and decrements instead.
        /// </summary>
        private void SelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (isActionInProgress) return;
            isActionInProgress = true;
            this.SetCounter(false, false, this.filesLayoutPanel.SelectAll(true));
            isActionInProgress = false;
        }

        /// <summary>
        /// Clears the selection and resets the counter to zero.
        /// </summary>
        private void UnselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (isActionInProgress) return;
            isActionInProgress = true;
            this.filesLayoutPanel.SelectAll();
            this.SetCounter(true, true);
            isActionInProgress = false;
        }

        /// <summary>
        /// Saves the formatting choice in the user settings as soon as it changes.
        /// </summary>
        private void KeepSourceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UserSettings.Instance.KeepSourceFormating = this.keepSourceCheckBox.Checked;
        }

        private void LinkToSourceCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Saved only while the box is enabled, so a state forced by LoadPresentation for an
            // admin source never reaches the user settings.
            if (this.linkToSourceCheckBox.Enabled) UserSettings.Instance.InsertType = this.linkToSourceCheckBox.Checked ? InsertType.LinkedInsert : InsertType.UnlinkedInsert;
        }

        private void AutoCropCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Saves the auto crop choice in the user settings.
            UserSettings.Instance.AutoCropView = this.autoCropCheckBox.Checked;
        }

        #endregion

        #endregion

        /// <summary>
        /// Re-enables the link box after LoadPresentation has locked it.
        /// </summary>
        public void ResetLinkToSource()
        {
            this.linkToSourceCheckBox.Enabled = true;
        }

        /// <summary>
        /// Applies saved settings to the check boxes and refreshes path display. A disabled link
        /// box keeps its forced state; otherwise it is unchecked when linked content is off, and
        /// checked when linking is forced or insertType is linked.
        /// </summary>
        public void SyncSettings(bool sourceFormatting, InsertType insertType, bool autoCrop)
        {
            this.keepSourceCheckBox.Checked = sourceFormatting;
            if (this.linkToSourceCheckBox.Enabled)
            {
                // For example, with linked content on, linking not forced and an unlinked
                // insertType, the box ends up unchecked.
                this.linkToSourceCheckBox.Checked = Config.CurrentConfig<bool>(ShopperType, "EnableLinkedContent") ? Config.CurrentConfig<bool>(ShopperType, "AlwaysLinkContent") || InsertType.LinkedInsert == insertType : false;
            }

            this.autoCropCheckBox.Checked = autoCrop;
            this.ShowItemPaths();
        }

        public void SyncMetadata()
        {
            // Acts only when the image metadata setting changed since the last check, and stores
            // the new value before reloading.
            if (enabledMetadata != ShopperType.ImageShopper.GetEnabledImageMetadata())
            {
                enabledMetadata = ShopperType.ImageShopper.GetEnabledImageMetadata();
                if (this.ParentNode != null)
                {
                    //clear old assets
                    this.StopLoading();
                    // The reload passes null paging arguments, so it does not use the paging
                    // control's state.
                    this.loaderManager.StartImageLoading(this.ParentNode.GetFolderIdOrFullPath, this.Favorites, this.CurrentRepository, null);
                }
            }
        }
    }
}
