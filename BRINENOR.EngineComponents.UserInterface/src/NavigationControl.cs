/*
 * Declares the members of one part of the partial NavigationControl class, a UserControl. The
 * members are sixteen public events, whose names cover document, image, slide, Excel-merge, crop
 * and update operations, a set of private constants, and the private state and child-control
 * fields the class keeps. No methods appear here, so each field keeps its C# default until it is
 * assigned, except isNodeFirstTimeLoad, which starts as true. Because the class is partial, every
 * member declared here is shared with each other part of the same class.
 */
#region

using System;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using BRINENOR.EngineComponents.Configurations.Application.Favorites;
using BRINENOR.EngineComponents.Configurations.Delegates;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.SearchEngine.Core;
using BRINENOR.EngineComponents.SearchEngine.Core.Queries;
using BRINENOR.EngineComponents.UserInterface.Delegates;
using BRINENOR.EngineComponents.UserInterface.Dialogs.FolderBrowser;

#endregion

namespace BRINENOR.EngineComponents.UserInterface
{
    /// <summary>
    /// NavigationControl is the user control on the main application form.
    /// </summary>
    public partial class NavigationControl : UserControl
    {
        #region Repositories Contract

        /// <summary>
        /// A field-like event stays null until a handler is attached, so code that raises any of
        /// these events must check for null first (for example with ?.Invoke) or it throws
        /// NullReferenceException when nothing is subscribed.
        /// </summary>
        public event InsertDocumentHandler InsertDocuments;

        public event InsertImageHandler InsertImages;

        public event InsertSlidesHandler InsertSlides;

        public event ReplaceSlidesHandler ReplaceSlides;

        public event ActivateCropViewHandler ActivateCrop;

        public event CreateFromExistingHandler CreateFromExisting;

        public event CopyToActiveHandler CopyToActive;

        public event RevertToOriginalHandler RevertToOriginal;

        public event CheckForUpdatesHandler CheckForUpdates;

        public event MergeExcelHandler MergeExcel;

        /// <summary>
        /// From here down the events use delegate types with a Delegate suffix rather than Handler;
        /// each subscriber must match the signature of the delegate type named, not anything in
        /// this declaration.
        /// </summary>
        public event RoundCornersDelegate RoundCorners;

        public event RoundCornersSizeChangeDelegate RoundCornersSizeChanged;

        public event FitImageDelegate FitImage;

        public event FillImageDelegate FillImage;

        public event CompressImageDelegate CompressImage;

        public event ResetImageDelegate ResetImage;
        #endregion

        #region Constants

        /// <summary>
        /// The page and tab identifiers are plain case-sensitive string literals, so any name
        /// matched against one of them must be spelled exactly the same.
        /// </summary>
        private const string PreviewPage = "previewPage";

        private const string FavoritesPage = "favoritesPage";

        private const string TagsPage = "tagsPage";

        private const string SearchTabName = "tab";

        private const int MaxCaptionChars = 50;

        private const int ThumbnailMinSize = 16;

        #endregion

        #region Private Fields

        /// <summary>
        /// Unlike the events above, these hold delegate instances as private fields, so the class
        /// can assign and call them directly; each stays null until assigned and must be checked
        /// before it is invoked.
        /// </summary>
        private PasteImageDelegate pasteImageHandler;
        private LoadLocationHandler loadLocationHandler;
        private OfficeTreeView.OfficeTreeView treeView;
        /// <summary>
        /// prevTab starts as null and hasPrevTab as false; the flag is stored separately from the
        /// reference, so nothing keeps the two in step automatically.
        /// </summary>
        private XtraTabPage prevTab;
        private bool hasPrevTab;
        private IFavoritesList favorites;
        private Parent currentEntity;
        private SmartSearchBase smartSearchBase;

        private TextSearchQuery textSearchQuery;
        private RepositoryItem selectedRepository;
        private bool isItemFound;
        /// <summary>
        /// This is the only field with an initializer, so it begins true while every other bool in
        /// the class begins false.
        /// </summary>
        private bool isNodeFirstTimeLoad = true;
        /// <summary>
        /// Starts at 0, as thumbnailReadableSize does, so any code that reads either before it is
        /// set gets zero.
        /// </summary>
        private int oldVisibleWidth;
        private bool isFillPressed;
        private bool showZoomBarControl;
        private int thumbnailReadableSize;
        private DXPopupMenu tagsPopupMenu;
        /// <summary>
        /// Starts as null, not as an empty string, so comparing a new tag selection with it before
        /// it is first set compares against null.
        /// </summary>
        private string oldSelectedTags;

        #endregion

        #region Controls
        /// <summary>
        /// Defaults to IntPtr.Zero, the value Windows uses for no window handle.
        /// </summary>
        private IntPtr hwndParent;
        /// <summary>
        /// Each control field from here on is null until assigned, so accessing a member of one
        /// before then throws NullReferenceException.
        /// </summary>
        private System.Windows.Forms.ComboBox repositoryComboBox;
        private BRINENOR.EngineComponents.UserInterface.Controls.ExpandablePanel repositoryExpandablePanel;
        private BRINENOR.EngineComponents.UserInterface.Controls.HintTextBox repositoryNameBox;
        private System.Windows.Forms.Label repositoryLabel;
        private BRINENOR.EngineComponents.UserInterface.Controls.ExpandablePanel searchExpandablePanel;
        private BRINENOR.EngineComponents.UserInterface.Controls.SearchControl searchControl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private BRINENOR.EngineComponents.Preferences.Forms.SearchOptions searchOptionsPanel;
        private DevExpress.XtraEditors.ZoomTrackBarControl zoomBarControl;
        private System.Windows.Forms.Panel zoomBarPanel;
        private DevExpress.XtraEditors.SimpleButton percentageBtn;
        private DevExpress.XtraEditors.SimpleButton fillWindowBtn;
        private DevExpress.XtraEditors.SimpleButton deleteRepositoryBtn;
        private DevExpress.XtraEditors.SimpleButton addRepositoryBtn;
        private System.Windows.Forms.ImageList treeImageList;
        private System.Windows.Forms.ContextMenuStrip treeNodeContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyToActivePresentationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openAsCopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewSlidesMenuItem;
        private System.Windows.Forms.TableLayoutPanel linkedOptionsPanel;
        private DevExpress.XtraEditors.SimpleButton revertOriginalButton;
        private DevExpress.XtraEditors.SimpleButton settingsButton;
        private DevExpress.XtraEditors.SimpleButton checkUpdatesButton;
        private BRINENOR.EngineComponents.UserInterface.Controls.ExpandablePanel expandablePanelImageTools;
        private System.Windows.Forms.MenuStrip menuStrip_ImageTools;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_InsertImage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_PasteImage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_RoundCorners;
        private System.Windows.Forms.OpenFileDialog openFileDialog_InsertImage;
        private System.Windows.Forms.Label label_RoundCornersSize;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.NumericUpDown numericUpDown_RoundCorners;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Crop;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Fill;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Fit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Compress;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Reset;
        private BRINENOR.EngineComponents.UserInterface.Controls.SdXtraTabControl navigatorTabControl;
        private XtraTabPage navigatorPage;
        private System.Windows.Forms.Panel switchDisplayPanel;
        private LabelControl thumbnailsLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private BRINENOR.EngineComponents.UserInterface.Controls.SwitchButton switchDisplayButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private BRINENOR.EngineComponents.UserInterface.Controls.SwitchButton switchDetailsButton;
        private LabelControl detailsLabel;
        private DropDownButton searchByTagDDBtn;
        private ShellFolderBrowser folderBrowser;
        private SimpleButton mergeButton;
        /// <summary>
        /// shopperType and isConfigurationsRead sit among the control fields but hold plain state:
        /// the enum starts at its zero value and the flag at false.
        /// </summary>
        private ShopperType shopperType;
        private bool isConfigurationsRead;
        #endregion
    }
}
