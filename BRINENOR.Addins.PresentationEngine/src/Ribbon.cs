/*
 * Supplies and drives the add-in's PowerPoint ribbon: it builds the custom UI markup from a ribbon
 * file picked by priority, or from built-in markup, and answers the ribbon's image, label, enabled
 * and visible callbacks. It routes clicks to image tools, tag dialogs, meta-tag clipboard actions
 * and presentation conversion. Enabled flags kept in fields are read by the getEnabled callbacks,
 * so each setter invalidates the affected controls on the IRibbonUI stored by Ribbon_Load; before
 * that call, invalidation is skipped. A shared TagHolder carries the selection's tags between the
 * context menus, the tag dialogs and the navigation task panes, which are looked up by shopper
 * type and active window caption. Notification forms are reparented into the document window and
 * follow its resizes through OfficeNativeWindow wrappers, and two WinForms timers run work after
 * the current call has returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using NLog;
using BRINENOR.Addins.PresentationEngine.Extensions;
using BRINENOR.Addins.PresentationEngine.Properties;
using BRINENOR.EngineComponents.Configurations.Application;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using static BRINENOR.EngineComponents.Configurations.Application.Business.WindowHandler;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Application.Ribbon;
using BRINENOR.EngineComponents.Configurations.Application.Serialization;
using BRINENOR.EngineComponents.Configurations.Application.Win32API;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using Settings = BRINENOR.EngineComponents.Configurations.Models.Settings;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Engine;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.ObjectShopper.Tags;
using BRINENOR.EngineComponents.UserInterface;
using BRINENOR.EngineComponents.UserInterface.Delegates;
using BRINENOR.EngineComponents.UserInterface.Dialogs;
using BRINENOR.EngineComponents.UserInterface.Dialogs.NewFolderBrowser;
using BRINENOR.EngineComponents.UserInterface.Helpers;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;

namespace BRINENOR.Addins.PresentationEngine
{
    [ComVisible(true)]
    public partial class Ribbon : IRibbonExtensibility
    {
        #region Fields

        /// <summary>
        /// Both delays are in milliseconds, as WinForms Timer.Interval is; TimerDelay drives timer
        /// through StartTimer and NotificationTimerDelay drives notifTimer through StartNotifTimer.
        /// </summary>
        private const int TimerDelay = 300;
        private const int NotificationTimerDelay = 600;

        /// <summary>
        /// These ids must equal the id attributes in the ribbon markup, since every callback below
        /// tells controls apart by comparing control.Id with them.
        /// </summary>
        private const string SlideShopperButtonId = "slideShopperBtn";
        private const string ImageShopperButtonId = "imageShopperBtn";
        private const string SaveMetaPresentationButton = "saveMetaPresentationButton";

        private const string ButtonCropId = "buttonCrop";

        private const string ButtonFillId = "buttonFill";

        private const string ButtonFitId = "buttonFit";

        private const string ButtonInsertId = "buttonInsert";

        private const string ButtonPasteId = "buttonPaste";

        private const string ButtonCompressId = "buttonCompress";

        private const string ButtonRoundCornersId = "buttonRoundCorners";

        private const string ButtonResetId = "buttonReset";

        /// <summary>
        /// Context-menu ids are matched by prefix with StartsWith, so numbered copies such as
        /// "SearchTag1" share one handler; "ButtonSearchTag" does not start with "SearchTag", so
        /// the two groups never overlap.
        /// </summary>
        private const string ContextMenuId = "SearchTag";

        /// <summary>
        /// Prefixed to a context menu's id in GetTagsMenuContent: menu "SearchTag1" gets the
        /// all-tags button "ButtonSearchTag1", which then starts with ContextMenuButtonId.
        /// </summary>
        private const string MenuButtonId = "Button";

        private const string ContextMenuButtonId = "ButtonSearchTag";

        private const string AddTagButtonId = "addTagButton";

        private const string AddTagAsAdminButtonId = "addTagAsAdmin";

        private const string MetaTagMenuId = "metaTagMenu";

        private const string MetaTagPasteButtonId = "pasteMetaTagButton";

        private const string MetaTagCutButtonId = "cutMetaTagButton";

        private const string MetaTagCopyButtonId = "copyMetaTagButton";

        private const string MetaTagAdminNewPresentationId = "adminMetaPresentationButton";

        private const string MetaTagAdminFromTemplateId = "adminFromTemplateButton";

        private const string ConvertPresentationId = "convertPresentationButton";

        private const string ConvertFolderId = "convertFolderButton";

        private const string ConvertMarkAsFinalId = "convertMarkAsFinalCheckBoxId";

        /// <summary>
        /// Read by IsEnabled and changed only through SetButtonsEnabled, which invalidates the
        /// matching controls so Office asks again.
        /// </summary>
        private bool isSlideShopperButtonEnabled = true;

        private bool isImageShopperButtonEnabled = true;

        private bool isSaveMetaPresentationButtonEnabled = true;

        /// <summary>
        /// At most one of these two is true at a time; SetContextMenuEnabled sets both from one
        /// TagType and GetContextMenuEnabled reads them.
        /// </summary>
        private bool isSlideContextMenuEnabled = false;

        private bool isShapeContextMenuEnabled = false;

        /// <summary>
        /// officeNativeWindow follows the host of the tag notification dialog and mainNativeWindow
        /// that of the power admin notification; each is created on the first show and dropped when
        /// its form is disposed.
        /// </summary>
        private OfficeNativeWindow officeNativeWindow = null;

        private OfficeNativeWindow mainNativeWindow = null;

        private TagNotificationDialog notificationDialog = null;

        private PowerAdminNotification powerAdminNotification = null;

        /// <summary>
        /// Null until Office calls Ribbon_Load; every invalidation checks it first.
        /// </summary>
        private IRibbonUI ribbon;

        private TaskPanesManager taskPaneManager;

        private System.Windows.Forms.Timer timer;

        private System.Windows.Forms.Timer notifTimer;

        private TagHolder tagHolder = null;

        /// <summary>
        /// Slide indexes handed over by StartNotifTimer and read when notifTimer fires.
        /// </summary>
        private IEnumerable<int> blankSlides;

        private bool isAdminMetaPresentation;

        private Tuple<MetaAction, string> adminMetaAction;

        /// <summary>
        /// Backs EnableUpdate only while no slide navigation control exists.
        /// </summary>
        private bool updateEnabled;

        #endregion

        #region Constructors

        /// <summary>
        /// Both timers are created stopped and run only after StartTimer or StartNotifTimer.
        /// WindowGotFocus is registered here as the focus callback, so later focus changes can
        /// reload the navigation panes.
        /// </summary>
        public Ribbon()
        {
            ApplicationExtension.LoadScreenSize();
            taskPaneManager = new TaskPanesManager();
            tagHolder = new TagHolder();
            WindowHandlerManager.Initialize(WindowGotFocus);

            // A WinForms timer raises Tick through the UI thread's message loop, so the Tick
            // handlers run on the thread that owns the forms.
            timer = new System.Windows.Forms.Timer
            {
                Interval = TimerDelay
            };
            timer.Tick += timer_Tick;

            notifTimer = new System.Windows.Forms.Timer
            {
                Interval = NotificationTimerDelay
            };
            notifTimer.Tick += notifTimer_Tick;
        }
        #endregion

        #region Properties

        public bool IsAdminMetaPresentation
        {
            get { return isAdminMetaPresentation; }
            set { isAdminMetaPresentation = value; }
        }

        public Tuple<MetaAction, string> AdminMetaAction
        {
            get { return adminMetaAction; }
            set { adminMetaAction = value; }
        }

        public TaskPanesManager TaskPaneManager
        {
            get { return taskPaneManager; }
        }

        /// <summary>
        /// Null when the active window has no slide pane, when that pane has no CustomTaskPane, or
        /// when its control is not a NavigationControl; callers check for null every time.
        /// </summary>
        public NavigationControl SlideNavigationControl
        {
            get
            {
                // Panes are keyed by shopper type and the active window's caption, so each
                // document window has its own pane.
                var currentTaskPane = taskPaneManager.Current(ShopperType.Slide, WindowCaption);
                return currentTaskPane == null || currentTaskPane.CustomTaskPane == null
                    ? null
                    : currentTaskPane.CustomTaskPane.Control as NavigationControl;
            }
        }

        public NavigationControl ImageNavigationControl
        {
            get
            {
                var currentTaskPane = taskPaneManager.Current(ShopperType.Image, WindowCaption);
                return currentTaskPane == null || currentTaskPane.CustomTaskPane == null
                    ? null
                    : currentTaskPane.CustomTaskPane.Control as NavigationControl;
            }
        }

        /// <summary>
        /// Any failure reading the caption is logged and gives an empty string, which the pane
        /// lookups then use as their key.
        /// </summary>
        public string WindowCaption
        {
            get
            {
                try
                {
                    return Globals.ThisAddIn.Application.ActiveWindow.Caption;
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// With a slide navigation control, the flag lives in that control; without one, it goes to
        /// UpdateEnabled. A value stored while no control existed is not carried into a control
        /// opened later.
        /// </summary>
        public bool EnableUpdate
        {
            get { return SlideNavigationControl != null ? SlideNavigationControl.EnableUpdate : UpdateEnabled; }
            set
            {
                if (SlideNavigationControl != null)
                    SlideNavigationControl.EnableUpdate = value;
                else
                    UpdateEnabled = value;
            }
        }

        /// <summary>
        /// Without a slide navigation control this reads false, and a value that is set is dropped.
        /// </summary>
        public bool EnableRevert
        {
            get { return SlideNavigationControl != null && SlideNavigationControl.EnableRevert; }
            set
            {
                if (SlideNavigationControl != null)
                    SlideNavigationControl.EnableRevert = value;
            }
        }

        public bool UpdateEnabled
        {
            get { return updateEnabled; }
            set { updateEnabled = value; }
        }

        public TagHolder TagHolder
        {
            get { return tagHolder; }
        }

        #endregion

        #region IRibbonExtensibility Members

        /// <summary>
        /// Office calls this with a ribbon id. The ribbon file text, adjusted for the Office
        /// version, wins. Only when that gives null does the PowerPoint presentation ribbon get the
        /// built-in markup; any other ribbon id then gets null, which means no custom UI.
        /// </summary>
        public string GetCustomUI(string ribbonId)
        {
            var resourceText = GetResourceText();
            var customUI = ApplySettingsToCustomUI(resourceText);
            if (customUI != null)
                return customUI;

            if (ribbonId.Equals("Microsoft.PowerPoint.Presentation"))
            {
                // The built-in markup is returned as it stands, without passing through
                // ApplySettingsToCustomUI. Its callback names, such as Ribbon_Load,
                // taskPaneBtn_Click, IsEnabled, ImageToolsBtn_Click and GetImageImageShopper, must
                // match public methods of this class.
                customUI = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><customUI onLoad=\"Ribbon_Load\" xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\" xmlns:pe=\"BRINENOR.Addins.PresentationEngine\">  <ribbon>    <tabs>      <tab idQ=\"pe:PPEngineTab\" label=\"Dallavo\" insertAfterMso=\"TabHome\" visible=\"true\">\t<group idQ=\"pe:PPEnginePresentationContentGroup\" visible=\"true\" label=\"Presentation Content\"/>\t<group idQ=\"pe:SharingToolsGroup\" label=\"Sharing tools\" visible=\"false\" >\t\t\t\t\t\t\t </group>        <group idQ=\"pe:designToolsGroup\" label=\"Productivity\" visible=\"true\" >\t<button id=\"slideShopperBtn\" onAction=\"taskPaneBtn_Click\" label=\"Slide shopper\" size=\"large\" imageMso=\"OmsSlideInsert\" getEnabled=\"IsEnabled\"/>\t\t\t\t<button id=\"imageShopperBtn\" onAction=\"taskPaneBtn_Click\" label=\"Image shopper\" size=\"large\" imageMso=\"PictureReflectionGallery\" getEnabled=\"IsEnabled\"/>                                                         \t\t\t\t\t\t<menu id=\"splitButtonImageTools__mnu\" label=\"Image tools\" size=\"large\" imageMso=\"PictureCrop\" >\t\t\t\t\t<button id=\"buttonCrop\" label=\"Crop\" onAction=\"ImageToolsBtn_Click\" imageMso=\"PictureCrop\" visible=\"true\"/>\t\t\t\t\t<button id=\"buttonFill\" label=\"Fill\" onAction=\"ImageToolsBtn_Click\"  imageMso=\"PictureFillCrop\" visible=\"true\"/>\t\t\t\t\t<button id=\"buttonFit\" label=\"Fit\" onAction=\"ImageToolsBtn_Click\"  imageMso=\"PictureFitCrop\" visible=\"true\"/>\t\t\t\t\t<button id=\"buttonInsert\" label=\"Insert...\" onAction=\"ImageToolsBtn_Click\"  imageMso=\"PictureInsertFromFile\" visible=\"true\"/>\t\t\t\t\t<button id=\"buttonPaste\" label=\"Paste\" onAction=\"ImageToolsBtn_Click\"  imageMso=\"Paste\" visible=\"true\"/>\t\t\t\t\t<button id=\"buttonCompress\" label=\"Compress\" onAction=\"ImageToolsBtn_Click\"  imageMso=\"PicturesCompress\" visible=\"true\"/>\t\t\t\t\t<button id=\"buttonRoundCorners\" label=\"Round Corners\" onAction=\"ImageToolsBtn_Click\"  getImage=\"GetImageImageShopper\" visible=\"false\" />\t\t\t\t\t<button id=\"buttonReset\" label=\"Reset\" onAction=\"ImageToolsBtn_Click\"  imageMso=\"PictureReset\"/>\t\t\t\t</menu>        </group>      </tab>    </tabs>  </ribbon></customUI>";
            }

            return customUI;
        }

        #endregion

        /// <summary>
        /// On Office 2007 the crop, fill and fit buttons are forced invisible. Other versions get
        /// the markup unchanged, and null stays null on every version.
        /// </summary>
        private string ApplySettingsToCustomUI(string customUI)
        {
            // Called on every GetCustomUI, before the version in Settings is checked below.
            Globals.ThisAddIn.Application.EstablishOfficeVersion();

            if (Settings.Instance.OfficeVersion == OfficeVersion.Office2007 && customUI != null)
            {
                var hidingControlIDs = new List<string>();
                hidingControlIDs.Add(ButtonCropId);
                hidingControlIDs.Add(ButtonFillId);
                hidingControlIDs.Add(ButtonFitId);

                return GetCustomUIToHideControl(hidingControlIDs, customUI);
            }

            return customUI;
        }

        /// <summary>
        /// Each id is searched once, and only its first match is changed. Worked example: in
        /// &lt;button id="buttonCrop" label="Crop" visible="true"/&gt; the match ends right after
        /// true, so index = end − 4 points at "true", which is removed and replaced by "false". An
        /// id with no visible="true" after it leaves the markup unchanged.
        /// </summary>
        private string GetCustomUIToHideControl(IEnumerable<string> controlIDs, string customUIResource)
        {
            var stringBuilder = new StringBuilder(customUIResource);
            foreach (var id in controlIDs)
            {
                // The \b anchors keep "buttonCrop" from matching inside a longer word. The .* is
                // greedy and does not cross a newline, so the attribute replaced is the last
                // visible="true" after the id on that line.
                var regexPattern = "\\b" + id + "\\b.*\\bvisible=\"true\\b";
                var regex = new System.Text.RegularExpressions.Regex(regexPattern);

                // Matched against the builder's current text, so edits made for earlier ids are
                // seen by the later ones.
                var match = regex.Match(stringBuilder.ToString());
                if (match.Success)
                {
                    var index = match.Index + match.Length - 4;
                    stringBuilder.Remove(index, 4);
                    stringBuilder.Insert(index, "false");
                }
            }

            return stringBuilder.ToString();
        }

        #region Template Methods

        /// <summary>
        /// Office passes its IRibbonUI here once the markup is loaded; storing it lets the setters
        /// below invalidate controls later. Invalidate makes Office call every get callback again.
        /// </summary>
        public void Ribbon_Load(IRibbonUI ribbonUI)
        {
            ribbon = ribbonUI;

            if (ribbon != null)
            {
                ribbon.Invalidate();
            }
        }

        public Image GetImageSlideShopper(IRibbonControl control)
        {
            // Any other control gets no image.
            return control.Id == SlideShopperButtonId ? Resources.SlideShopper : null;
        }

        /// <summary>
        /// Unknown ids fall back to the image shopper picture rather than to null.
        /// </summary>
        public Image GetImageImageShopper(IRibbonControl control)
        {
            switch (control.Id)
            {
                case ImageShopperButtonId:
                    return Resources.image_shopper;

                case ButtonCropId:
                    return Resources.crop_1;

                case ButtonFillId:
                    return Resources.fill_1;

                case ButtonFitId:
                    return Resources.fit_window_1;

                case ButtonInsertId:
                    return Resources.toolStripMenuItem_InsertImage_Image;

                case ButtonPasteId:
                    return Resources.toolStripMenuItem_PasteImage_Image;

                case ButtonCompressId:
                    return Resources.compress_1;

                case ButtonRoundCornersId:
                    return Resources.toolStripMenuItem_RoundCorners_Image;

                case ButtonResetId:
                    return Resources.Reset_1;
                default:
                    return Resources.image_shopper;
            }
        }

        /// <summary>
        /// Prefixes are tested in order: search menus, then meta-tag menus, then tag buttons. An id
        /// that matches none of them gets no image.
        /// </summary>
        public Image GetContextMenuImage(IRibbonControl control)
        {
            if (control.Id.StartsWith(ContextMenuId))
            {
                return Resources.ic_search_blue;
            }
            if (control.Id.StartsWith(MetaTagMenuId))
            {
                return Resources.ic_meta_tag;
            }
            if (control.Id.StartsWith(AddTagButtonId) ||
                control.Id.StartsWith(ContextMenuButtonId) ||
                control.Id.StartsWith(AddTagAsAdminButtonId))
            {
                return Resources.ic_tag;
            }
            return null;
        }

        /// <summary>
        /// Meta-tag ids are checked first and need no tag. All other labels depend on control.Tag
        /// converted to TagType, and a type other than Slide or Image gives an empty label.
        /// </summary>
        public string GetLabel(IRibbonControl control)
        {
            if (control.Id.StartsWith(MetaTagMenuId))
            {
                return Language.CurrentLanguage(ShopperType.Slide,
                    "CMContextMenu_MetaTag");
            }
            if (control.Id.StartsWith(MetaTagPasteButtonId))
            {
                return Language.CurrentLanguage(ShopperType.Slide,
                    "CMContextMenu_MetaTagPaste");
            }
            if (control.Id.StartsWith(MetaTagCopyButtonId))
            {
                return Language.CurrentLanguage(ShopperType.Slide,
                    "CMContextMenu_MetaTagCopy");
            }
            if (control.Id.StartsWith(MetaTagCutButtonId))
            {
                return Language.CurrentLanguage(ShopperType.Slide,
                    "CMContextMenu_MetaTagCut");
            }

            // For Slide and Image, ids starting with ContextMenuId get the search text and all
            // others get the manage text. The image search text is read under ShopperType.Icon and
            // the image manage text under ShopperType.Image.
            switch (control.Tag.ToEnum<TagType>())
            {
                case TagType.Slide:
                    return control.Id.StartsWith(ContextMenuId)
                        ? Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_SSSearch")
                        : Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_SSManage");

                case TagType.Image:
                    return control.Id.StartsWith(ContextMenuId)
                        ? Language.CurrentLanguage(ShopperType.Icon, "CMContextMenu_ISSearch")
                        : Language.CurrentLanguage(ShopperType.Image, "CMContextMenu_ISManage");
            }

            return string.Empty;
        }

        /// <summary>
        /// Types other than Slide and Image are never enabled.
        /// </summary>
        public bool GetContextMenuEnabled(IRibbonControl control)
        {
            switch (control.Tag.ToEnum<TagType>())
            {
                case TagType.Slide: return isSlideContextMenuEnabled;
                case TagType.Image: return isShapeContextMenuEnabled;
            }

            return false;
        }

        /// <summary>
        /// The menus show in every view except slide master, notes page, handout master, notes
        /// master and master thumbnails.
        /// </summary>
        public bool GetContextMenuVisible(IRibbonControl control)
        {
            bool isVisible = true;

            // WithComCleanup wraps the COM objects so that leaving the using blocks releases them.
            using (var window = Globals.ThisAddIn.Application.ActiveWindow.WithComCleanup())
            {
                using (var activePane = window.Resource.ActivePane.WithComCleanup())
                {
                    switch (activePane.Resource.ViewType)
                    {
                        case PpViewType.ppViewSlideMaster:
                        case PpViewType.ppViewNotesPage:
                        case PpViewType.ppViewHandoutMaster:
                        case PpViewType.ppViewNotesMaster:
                        case PpViewType.ppViewMasterThumbnails:
                            isVisible = false;
                            break;

                        default:
                            break;
                    }
                }
            }

            return isVisible;
        }

        #endregion

        #region Powerpoint Ribbon Controls

        /// <summary>
        /// Set by the convert check box's callback and read by convertButton_Click when a
        /// conversion starts; a conversion does not reset it.
        /// </summary>
        bool convertMarkAsFinal = false;

        public void convertToMasterContent_Checked(IRibbonControl control, bool pressed)
        {
            if (control.Id == ConvertMarkAsFinalId)
            {
                convertMarkAsFinal = pressed;
            }
        }

        /// <summary>
        /// The active presentation is saved as a meta template where the user chooses; one whose
        /// slides carry no meta tag is not saved, and the user is told so.
        /// </summary>
        public void saveMetaPresentationButton_Click(IRibbonControl control)
        {
            var presentation = Globals.ThisAddIn.Application.ActivePresentation;
            if (!MetaPresentationTagManager.Instance.IsValidMetaPresentation(presentation))
            {
                ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaPresentationInvalid"));
                return;
            }

            presentation.SaveAsMetaTemplate();
        }

        /// <summary>
        /// Converts the active presentation's file, or a folder the user picks (starting at the
        /// active presentation's folder), to admin meta presentations; presentations marked as final
        /// only when the check box is ticked. The converter opens presentations itself, so the
        /// add-in's events are off until its results dialog is closed. A path it can't take is
        /// reported and leaves the add-in as it was.
        /// </summary>
        public void convertButton_Click(IRibbonControl control)
        {
            var application = Globals.ThisAddIn.Application;
            var pathToConvert = application.ActivePresentation.FullName;

            if (control.Id == ConvertFolderId)
            {
                // The dialog opens at the active presentation's folder and is owned by
                // PowerPoint's main window; cancelling it returns without converting.
                var folderDialog = new FolderSelectDialog { InitialDirectory = System.IO.Path.GetDirectoryName(pathToConvert) };
                if (!folderDialog.ShowDialog((IntPtr)application.HWND))
                    return;

                pathToConvert = folderDialog.FileName;
            }

            var converter = new MetaTagConverter();
            var convertResultDialog = new ConvertResultsDialog(converter);
            // FormClosed calls AttachEvents, so whenever this dialog closes, the events detached
            // below are attached again.
            convertResultDialog.FormClosed += convertResultDialog_FormClosed;

            // Detached before the converter runs, so the add-in's presentation handlers don't act
            // on presentations the converter opens.
            Globals.ThisAddIn.DetachEvents();
            convertResultDialog.Show();
            try
            {
                converter.ConvertAsync(pathToConvert, convertMarkAsFinal);
            }
            catch (Exception ex)
            {
                // A path it can't take (a presentation never saved): the closed dialog attaches the events again.
                convertResultDialog.Close();
                ExceptionManager.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Copy puts the selected slide's meta tag on the clipboard; Cut also takes it off the
        /// slide, which gets a new one. Paste puts the copied meta tag on the selected slide, after
        /// asking when it has one; a tag that then stands twice in the open admin meta
        /// presentations is shown and the slide's own tag is put back.
        /// </summary>
        public void metaTagButton_Click(IRibbonControl control)
        {
            // Nothing happens when the selection has no current slide.
            var slide = Globals.ThisAddIn.Application.ActiveWindow.Selection.CurrentSlide();
            if (slide == null)
                return;

            var tagManager = MetaPresentationTagManager.Instance;
            // Tested with IsNullOrEmpty below, so a slide whose tag is null or empty counts as
            // having none.
            var slideTag = slide.Tags["MetaTag"];

            switch (control.Id)
            {
                case MetaTagCopyButtonId:
                case MetaTagCutButtonId:
                    if (string.IsNullOrEmpty(slideTag))
                    {
                        ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaTagNotCopyed"));
                        return;
                    }

                    Clipboard.SetText(slideTag);
                    if (control.Id == MetaTagCutButtonId)
                        tagManager.ProcessSlide(slide, MetaAction.PasteOnOriginalSlideAfterRemove);
                    break;

                case MetaTagPasteButtonId:
                    var metaTag = Clipboard.ContainsText() ? Clipboard.GetText() : null;
                    if (string.IsNullOrEmpty(metaTag))
                    {
                        ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaTagNotCopyed"));
                        return;
                    }
                    // Meta tags are GUID strings. Clipboard text that doesn't parse as a GUID,
                    // such as copied slide text, is refused before the slide is touched.
                    if (!Guid.TryParse(metaTag, out _))
                    {
                        ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaTagInvalid"));
                        return;
                    }
                    if (!string.IsNullOrEmpty(slideTag) &&
                        !ExceptionManager.ShowYesNoConfirmationDialog(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaTagExistsWarning")))
                        return;

                    // Undo puts the tag given on the slide: the pasted one, and on a duplicate its own again.
                    tagManager.ProcessSlide(slide, MetaAction.Undo, metaTag);
                    // Item1 tells whether the tag now stands twice; Item2 is the message shown to
                    // the user.
                    var duplicate = tagManager.IsDuplicateMetaTag(metaTag);
                    if (duplicate.Item1)
                    {
                        ExceptionManager.ShowWarning(duplicate.Item2);
                        tagManager.ProcessSlide(slide, MetaAction.Undo, slideTag);
                    }
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes so the closed dialog keeps no handler, then attaches the add-in's events
        /// that convertButton_Click detached.
        /// </summary>
        private void convertResultDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            var convertResultDialog = sender as ConvertResultsDialog;

            if (convertResultDialog != null)
            {
                convertResultDialog.FormClosed -= convertResultDialog_FormClosed;
            }

            Globals.ThisAddIn.AttachEvents();
        }

        /// <summary>
        /// Visible only for presentations carrying a non-empty AdminMetaPresentation tag.
        /// </summary>
        public bool GetMetaMenuVisible(IRibbonControl control)
        {
            return !String.IsNullOrEmpty(Globals.ThisAddIn.Application.ActivePresentation.Tags["AdminMetaPresentation"]);
        }

        private void DummyTestMethod()
        {
        }

        /// <summary>
        /// The native-window wrapper is made only once and reports the host's resizes to
        /// mainNativeWindow_Resize, while a new notification is created on each call.
        /// </summary>
        public void ShowPowerAdminNotification(DocumentWindow window)
        {
            IntPtr hostWindowHandle = (IntPtr)window.HWND;

            if (mainNativeWindow == null)
            {
                mainNativeWindow = new OfficeNativeWindow(hostWindowHandle);
                mainNativeWindow.Resize += mainNativeWindow_Resize;
            }

            powerAdminNotification = new PowerAdminNotification(ShopperType.Slide);
            powerAdminNotification.Disposed += powerAdminNotification_Disposed;

            Rectangle bounds;
            bounds = new Rectangle();

            // The notification becomes a child of the document window and sits at its bottom-left
            // corner: with a client height of 800 and a notification 60 high, y = 800 − 60 = 740.
            Win32NativeMethods.GetClientRect(hostWindowHandle, ref bounds);
            Win32NativeMethods.SetParent(powerAdminNotification.Handle, hostWindowHandle);

            var y = bounds.Height - powerAdminNotification.Height; 
            powerAdminNotification.Location = new Point(0, y);
            powerAdminNotification.Show();

            // Foregrounding the main PowerPoint window after showing the child form.
            Win32NativeMethods.SetForegroundWindow((IntPtr)Globals.ThisAddIn.Application.HWND);
        }

        /// <summary>
        /// Releasing the handle stops listening to the host window; the next
        /// ShowPowerAdminNotification builds a new wrapper.
        /// </summary>
        private void powerAdminNotification_Disposed(object sender, EventArgs e)
        {
             if(mainNativeWindow != null)
            {
                mainNativeWindow.ReleaseHandle();
                mainNativeWindow.Resize -= mainNativeWindow_Resize;
                mainNativeWindow = null;
            }
        }

        /// <summary>
        /// Keeps the notification on the bottom edge when the host is resized, using the same y
        /// formula as on show, and returns early once the form is gone.
        /// </summary>
        private void mainNativeWindow_Resize()
        {
            if (powerAdminNotification == null || powerAdminNotification.IsDisposed) return;

            Rectangle bounds;
            bounds = new Rectangle();

            Win32NativeMethods.GetClientRect(mainNativeWindow.Handle, ref bounds);

            var y = bounds.Height - powerAdminNotification.Height; 
            powerAdminNotification.Location = new Point(0, y);
        }

        /// <summary>
        /// Any open notification is closed first, so at most one tag notification is shown. The new
        /// one is reparented into the document window and centred along its top edge.
        /// </summary>
        public void ShowNotificationDialog(DocumentWindow window, TagType tagType, string tags)
        {
            CloseNotificationDialog();

            IntPtr hostWindowHandle = (IntPtr)window.HWND;

            if (officeNativeWindow == null)
            {
                officeNativeWindow = new OfficeNativeWindow(hostWindowHandle);
                officeNativeWindow.Resize += officeNativeWindow_Resize;
            }
                
            notificationDialog = new TagNotificationDialog(tagType, tags);
            notificationDialog.SearchByTag += notificationDialog_SearchByTag;
            notificationDialog.SizeChanged += notificationDialog_SizeChanged;
            notificationDialog.Disposed += notification_Disposed;

            Rectangle bounds;
            bounds = new Rectangle();

            Win32NativeMethods.GetClientRect(hostWindowHandle, ref bounds);

            Win32NativeMethods.SetParent(notificationDialog.Handle, hostWindowHandle);

            // Worked example: a client width of 1200 and a dialog width of 400 give x = (1200 −
            // 400) / 2 = 400. A dialog wider than the client gives a negative x.
            var x = (bounds.Width - notificationDialog.Width) / 2; 
            notificationDialog.Location = new Point(x, 0);
            notificationDialog.Show();

            Win32NativeMethods.SetForegroundWindow((IntPtr)Globals.ThisAddIn.Application.HWND);
        }

        /// <summary>
        /// Does nothing when no dialog was shown or when it is already disposed.
        /// </summary>
        public void CloseNotificationDialog()
        {
            if (notificationDialog != null && !notificationDialog.IsDisposed)
            {
                notificationDialog.CloseNotification();
            }
        }

        /// <summary>
        /// Recentres the dialog when the host is resized, and returns early once the dialog is
        /// gone.
        /// </summary>
        private void officeNativeWindow_Resize()
        {
            if (notificationDialog == null || notificationDialog.IsDisposed) return;

            Rectangle bounds;
            bounds = new Rectangle();

            Win32NativeMethods.GetClientRect(officeNativeWindow.Handle, ref bounds);


            var x = (bounds.Width - notificationDialog.Width) / 2;
            notificationDialog.Location = new Point(x, 0);
        }

        /// <summary>
        /// Recentres the dialog when its own size changes, using the same formula.
        /// </summary>
        private void notificationDialog_SizeChanged(object sender, EventArgs e)
        {
            Rectangle bounds;
            bounds = new Rectangle();

            Win32NativeMethods.GetClientRect(officeNativeWindow.Handle, ref bounds);

            var x = (bounds.Width - notificationDialog.Width) / 2;
            notificationDialog.Location = new Point(x, 0);
        }

        private void notificationDialog_SearchByTag(object sender, SearchTagEventArgs eventArgs)
        {
            // IsNullOrWhiteSpace already covers the empty case, so tags that are null, empty or
            // only blanks start no search.
            if (string.IsNullOrEmpty(eventArgs.Tags) || string.IsNullOrWhiteSpace(eventArgs.Tags)) return;

            switch (eventArgs.TagType)
            {
                case TagType.Slide:
                    StartSlideTagSearch(eventArgs.Tags);
                    break;
                case TagType.Image:
                    StartImageTagSearch(eventArgs.Tags);
                    break;

            }
        }

        /// <summary>
        /// Stops following the host window; the next ShowNotificationDialog wraps it again.
        /// </summary>
        private void notification_Disposed(object sender, EventArgs e)
        {
            if(officeNativeWindow != null)
            {
                officeNativeWindow.ReleaseHandle();
                officeNativeWindow.Resize -= officeNativeWindow_Resize;
                officeNativeWindow = null;
            }
        }

        /// <summary>
        /// Builds the dynamic menu XML for a context menu. The first button is the all-tags entry
        /// handled by contextMenuButton_Click, and each held tag then gets a button handled by
        /// singleTagButton_Click. Every button carries the menu's tag attribute, so the handlers
        /// know Slide or Image.
        /// </summary>
        public string GetTagsMenuContent(IRibbonControl control)
        {
            var menu = new StringBuilder("<menu xmlns=\"http://schemas.microsoft.com/office/2006/01/customui\" >");

            menu.Append("<button id=\"" + MenuButtonId + control.Id + "\" onAction=\"contextMenuButton_Click\" " +
                        "label=\"" + Language.CurrentLanguage(ShopperType.All, "CMContextMenu_AllTags") +
                        "\" getImage=\"GetContextMenuImage\" tag=\"" + control.Tag + "\" />");

            if (TagHolder.Tags != null && TagHolder.Tags.Count > 0)
            {
                menu.Append("<menuSeparator id=\"tagSeparator\" />");
                // OrderBy on !IsMandatory puts mandatory tags (false) before the rest and, being a
                // stable sort, keeps their order within each group.
                foreach (var tag in TagHolder.Tags.Distinct().OrderBy(t => !t.IsMandatory))
                {
                    // An id is "M" for a mandatory tag, then the menu id, a dot and the tag name:
                    // mandatory tag Finance in menu SearchTag1 gives "MSearchTag1.Finance".
                    menu.Append(
                               "<button id=\"" + (tag.IsMandatory ? "M" : string.Empty) + control.Id +
                               "." + tag.Name + 
                               "\" label=\"" + tag.Name + 
                               "\" onAction=\"singleTagButton_Click\" tag=\"" + control.Tag + "\" />");
                }
            }

            menu.Append("</menu>");
            return menu.ToString();
        }

        public void singleTagButton_Click(IRibbonControl control)
        {
            // The button id built in GetTagsMenuContent is turned back into a tag name by
            // Tag.SplitFromValue and Tag.ToFullName, then searched under the menu's type.
            var tagName = Tag.ToFullName(Tag.SplitFromValue(control.Id));

            switch (control.Tag.ToEnum<TagType>())
            {
                case TagType.Slide:
                    StartSlideTagSearch(tagName);
                    break;

                case TagType.Image:
                    StartImageTagSearch(tagName);
                    break;
            }
        }

        /// <summary>
        /// Only ids starting with ContextMenuButtonId react. The search gets null instead of a tag
        /// name, since this is the all-tags button.
        /// </summary>
        public void contextMenuButton_Click(IRibbonControl control)
        {
            if (control.Id.StartsWith(ContextMenuButtonId))
            {
                switch (control.Tag.ToEnum<TagType>())
                {
                    case TagType.Slide:
                        StartSlideTagSearch(null);
                        break;

                    case TagType.Image:
                        StartImageTagSearch(null);
                        break;
                }
            }
        }

        /// <summary>
        /// The tag manager edits the held tags of the selection when they are of the button's type
        /// (Slide or Image); they are written back when it closes.
        /// </summary>
        public void addTagButton_Click(IRibbonControl control)
        {
            var tagType = control.Tag.ToEnum<TagType>();
            var tagManagerDialog = new TagManagerDialog(TagHolder.TagType == tagType ? TagHolder.Tags : null, tagType);
            tagManagerDialog.FormClosed += tagManagerDialog_FormClosed;
            tagManagerDialog.ShowDialog();
        }

        /// <summary>
        /// The tag admin edits the selection's tags as text; the text is written back when it closes.
        /// </summary>
        public void addTagAsAdmin_Click(IRibbonControl control)
        {
            var tagType = control.Tag.ToEnum<TagType>();
            var tagAdminDialog = new TagAdminDialog(TagHolder.TagType == tagType ? TagHolder.AsString(TagHolder.Tags) : string.Empty);
            // The lambda captures tagType, so the text is written back under the type of the
            // button clicked. The menus are then enabled from the holder's type as it stands after
            // the write.
            tagAdminDialog.FormClosed += (sender, e) =>
            {
                WriteTagsTo(tagType, tagAdminDialog.AdminTags);
                SetContextMenuEnabled(TagHolder.TagType);
                SyncNavigationTags();
            };
            tagAdminDialog.ShowDialog();
        }

        /// <summary>
        /// The dialog's tags are written back as text. A null or empty list disables both context
        /// menus through TagType.None.
        /// </summary>
        private void tagManagerDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            var tagManagerDialog = sender as TagManagerDialog;

            if (tagManagerDialog == null)
            {
                return;
            }

            var tags = tagManagerDialog.Tags;

            WriteTagsTo(tagManagerDialog.TagType, TagHolder.AsString(tags));

            SetContextMenuEnabled(
                tags != null && tags.Count > 0
                    ? tagManagerDialog.TagType
                    : TagType.None);

            SyncNavigationTags();
        }

        /// <summary>
        /// A fresh image tool set is made from the application on every click; ids not listed do
        /// nothing.
        /// </summary>
        public void ImageToolsBtn_Click(IRibbonControl control)
        {
            var imageTools = ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application);

            switch (control.Id)
            {
                case ButtonCropId:
                    imageTools.Crop();
                    break;

                case ButtonFillId:
                    imageTools.Fill();
                    break;

                case ButtonFitId:
                    imageTools.Fit();
                    break;

                case ButtonInsertId:
                    imageTools.Insert(null);
                    break;

                case ButtonPasteId:
                    imageTools.Paste();
                    break;

                case ButtonCompressId:
                    imageTools.Compress();
                    break;

                case ButtonRoundCornersId:
                    imageTools.RoundCorners(0);
                    break;

                case ButtonResetId:
                    imageTools.Reset();
                    break;
            }
        }

        #endregion

        #region Managers

        /// <summary>
        /// Only the three ids listed have a flag; any other control asking through getEnabled is
        /// disabled.
        /// </summary>
        public bool IsEnabled(IRibbonControl control)
        {
            switch (control.Id)
            {
                case SlideShopperButtonId: return isSlideShopperButtonEnabled;
                case ImageShopperButtonId: return isImageShopperButtonEnabled;
                case SaveMetaPresentationButton: return isSaveMetaPresentationButtonEnabled;
            }

            return false;
        }

        /// <summary>
        /// Slide enables only the slide menus, Image only the shape menus, and any other type
        /// disables both.
        /// </summary>
        public void SetContextMenuEnabled(TagType tagType)
        {
            isSlideContextMenuEnabled = tagType == TagType.Slide;
            isShapeContextMenuEnabled = tagType == TagType.Image;

            if (ribbon != null)
            {
                // Office asks again only for invalidated controls; the ids refreshed here are
                // ButtonSearchTag1 to ButtonSearchTag20.
                for (var i = 1; i <= 20; i++)
                {
                    ribbon.InvalidateControl(ContextMenuButtonId + i);
                }
            }
        }

        /// <summary>
        /// Worked cases: enabled false turns all three buttons off; enabled true turns both
        /// shoppers on, and turns the save button on only when the active presentation has no
        /// AdminMetaPresentation tag.
        /// </summary>
        public void SetButtonsEnabled(bool enabled)
        {
            isSlideShopperButtonEnabled = enabled;
            isImageShopperButtonEnabled = enabled;
            isSaveMetaPresentationButtonEnabled = enabled ? String.IsNullOrEmpty(Globals.ThisAddIn.Application.ActivePresentation.Tags["AdminMetaPresentation"]) : enabled;

            if (ribbon != null)
            {
                ribbon.InvalidateControl(SlideShopperButtonId);
                ribbon.InvalidateControl(ImageShopperButtonId);
                ribbon.InvalidateControl(SaveMetaPresentationButton);
            }
        }

        /// <summary>
        /// Stopped before anything else, so each StartNotifTimer gives one run even while the
        /// confirmation below waits for the user.
        /// </summary>
        private void notifTimer_Tick(object sender, EventArgs e)
        {
            notifTimer.Stop();
            notifTimer.Enabled = false;
            if (blankSlides == null || blankSlides.Count() == 0)
                return;
            // The view moves to the list's first index as given, so a blank slide is on screen
            // while the user is asked.
            Globals.ThisAddIn.Application.ActiveWindow.View.GotoSlide(blankSlides.ElementAt(0));
            if (ExceptionManager.ShowYesNoConfirmationDialog(
                    Language.CurrentLanguage(ShopperType.Slide, "SSMasterContent_BlankSlideNotFound")))
            {
                // Slides are deleted only after the user answers yes; a no keeps them all. From the last
                // back, so the indexes still to delete stay in place.
                foreach (int slideIndex in blankSlides.OrderByDescending(index => index))
                {
                    Globals.ThisAddIn.Application.ActivePresentation.Slides[slideIndex].Delete();
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A sender that isn't a CustomTaskPane gives null to RemoveTaskPane.
        /// </summary>
        protected void TaskPane_VisibleChanged(object sender, EventArgs e)
        {
            var taskPane = (sender == null) ? null : sender as CustomTaskPane;
            RemoveTaskPane(taskPane, false);
        }

        /// <summary>
        /// The 300 ms timer is started after the operation, so its Tick handler runs once this call
        /// has returned.
        /// </summary>
        private void SlideNavigation_CheckForUpdates(object sender, EventArgs eventArgs)
        {
            Globals.ThisAddIn.Application.ActivePresentation.CheckForUpdates();
            StartTimer();
        }

        private void SlideNavigation_RevertToOriginal(object sender, EventArgs eventArgs)
        {
            Globals.ThisAddIn.Application.ActivePresentation.RevertToOriginal();
            StartTimer();
        }

        /// <summary>
        /// Each image handler here makes its own image tool set from the application and applies
        /// one operation to it.
        /// </summary>
        protected void ImageNavigationControl_ActivateCrop(object sender, EventArgs eventArgs)
        {
            var imageTools = ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application);
            imageTools.Crop();
        }

        protected void imageNavigationControl_CompressImage(object sender)
        {
            var imageTools = ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application);
            imageTools.Compress();
        }

        protected void imageNavigationControl_FillImage(object sender)
        {
            var imageTools = ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application);
            imageTools.Fill();
        }

        protected void imageNavigationControl_FitImage(object sender)
        {
            var imageTools = ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application);
            imageTools.Fit();
        }

        /// <summary>
        /// roundSize is passed through unchanged.
        /// </summary>
        protected void imageNavigationControl_RoundCorners(object sender, int roundSize)
        {
            var imageTools = ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application);
            imageTools.RoundCorners(roundSize);
        }

        /// <summary>
        /// Each navigation control gets the held tags only when they are of its type, and null
        /// otherwise.
        /// </summary>
        public void SyncNavigationTags()
        {
            if (SlideNavigationControl != null)
            {
                SlideNavigationControl.InitTagPopupMenu(TagHolder.TagType == TagType.Slide
                    ? TagHolder.Tags
                    : null);
            }

            if (ImageNavigationControl != null)
            {
                ImageNavigationControl.InitTagPopupMenu(TagHolder.TagType == TagType.Image
                    ? TagHolder.Tags
                    : null);
            }
        }

        /// <summary>
        /// False when the control for the type is missing, and for types other than Slide and
        /// Image.
        /// </summary>
        public bool GetTabTagVisible(TagType tagType)
        {
            switch (tagType)
            {
                case TagType.Slide:
                    return SlideNavigationControl != null && SlideNavigationControl.GetTagTabVisible();

                case TagType.Image:
                    return ImageNavigationControl != null && ImageNavigationControl.GetTagTabVisible();
            }

            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// One slide pane per window caption: an existing pane is left as it is, and the loading
        /// dialog is shown only while a new one loads.
        /// </summary>
        private void OpenSlideShopper()
        {
            if (taskPaneManager.Exists(ShopperType.Slide, WindowCaption))
                return;

            LoadingDialog.ShowLoadingDialog(ShopperType.Slide);
            LoadSlideTaskPane();
            LoadingDialog.CloseDialog();
        }

        private void OpenImageShopper()
        {
            if (taskPaneManager.Exists(ShopperType.Image, WindowCaption))
                return;

            LoadingDialog.ShowLoadingDialog(ShopperType.Image);
            LoadImageTaskPane();
            LoadingDialog.CloseDialog();
        }

        /// <summary>
        /// 350 on Office 2013, 340 on every other version.
        /// </summary>
        private int GetProperCustomTaskPaneWith()
        {
            return Settings.Instance.OfficeVersion == OfficeVersion.Office2013
                ? 350
                : 340;
        }

        /// <summary>
        /// A width under 340 is pushed back to 340, except on Office 2013, where the pane is left
        /// as it is.
        /// </summary>
        private void slideNavigationControl_SizeChanged(object sender, EventArgs e)
        {
            var currentTaskPane = taskPaneManager.Current(ShopperType.Slide, WindowCaption);
            if (currentTaskPane == null)
                return;

            var customTaskPane = currentTaskPane.CustomTaskPane;
            if (customTaskPane != null &&
                customTaskPane.Width < 340 && Settings.Instance.OfficeVersion != OfficeVersion.Office2013)
            {
                // Wrong width
                customTaskPane.Width = 340;
            }
        }

        /// <summary>
        /// Same width rule as for the slide pane.
        /// </summary>
        private void imageNavigationControl_SizeChanged(object sender, EventArgs e)
        {
            var currentTaskPane = taskPaneManager.Current(ShopperType.Image, WindowCaption);
            if (currentTaskPane == null)
                return;

            var customTaskPane = currentTaskPane.CustomTaskPane;
            if (customTaskPane != null &&
                customTaskPane.Width < 340 && Settings.Instance.OfficeVersion != OfficeVersion.Office2013)
            {
                // Wrong width
                customTaskPane.Width = 340;
            }
        }

        /// <summary>
        /// Tick follows after TimerDelay, 300 ms.
        /// </summary>
        public void StartTimer()
        {
            timer.Enabled = true;
            timer.Start();
        }

        /// <summary>
        /// The list is stored and read when the timer fires after NotificationTimerDelay (600 ms), not at this
        /// call.
        /// </summary>
        public void StartNotifTimer(IEnumerable<int> blankSlides)
        {
            this.blankSlides = blankSlides;
            notifTimer.Enabled = true;
            notifTimer.Start();
        }

        /// <summary>
        /// On a focus change, each navigation control reloads its node on a new thread, unless its
        /// PreventReloadingNode flag is set; in that case the flag is cleared and the reload
        /// skipped.
        /// </summary>
        private void WindowGotFocus(Object callbackArgs)
        {
            if (SlideNavigationControl != null)
            {
                // Returning when the slide flag is set also skips the image control's reload for
                // this focus change.
                if (SlideNavigationControl.PreventReloadingNode)
                {
                    SlideNavigationControl.PreventReloadingNode = false;
                    return;
                }

                // ReloadNode runs on this new thread, not on the UI thread.
                var t = new Thread(SlideNavigationControl.ReloadNode);
                t.Start();
            }
            if (ImageNavigationControl != null)
            {
                if (ImageNavigationControl.PreventReloadingNode)
                {
                    ImageNavigationControl.PreventReloadingNode = false;
                    return;
                }
                var t = new Thread(ImageNavigationControl.ReloadNode);
                t.Start();
            }
        }

        #endregion

        #region Helpers               

        /// <summary>
        /// The highest-priority "Ribbon.sd" file is decrypted and used. If there is none, or it
        /// decrypts to empty text, the highest-priority "Ribbon" file is used instead. With
        /// neither, the result is null, so GetCustomUI falls back to its built-in markup.
        /// </summary>
        private static string GetResourceText()
        {
            var ribbonConfig = new RibbonConfig(OfficeApplication.Presentation);
            var fileName = PriorityManager.GetManager().FindHighest(ShopperType.Slide, "Ribbon.sd");
            if (!string.IsNullOrEmpty(fileName))
            {
                var encryptionService = new EncryptionEngine();
                var decriptedText = encryptionService.DecryptFile(fileName);
                if (!string.IsNullOrEmpty(decriptedText))
                    return ribbonConfig.ApplyRibbonSettings(decriptedText, false);
            }

            var filePath = PriorityManager.GetManager().FindHighest(ShopperType.Slide, "Ribbon");
            return string.IsNullOrEmpty(filePath)
                ? null
                : ribbonConfig.ApplyRibbonSettings(filePath, true);
        }

        #endregion

        /// <summary>
        /// Class-wide NLog logger; WindowCaption logs its failures through it.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    }
}
