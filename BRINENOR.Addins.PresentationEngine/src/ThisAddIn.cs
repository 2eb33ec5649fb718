using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags;
using BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTemplate;
using BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Tags;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace BRINENOR.Addins.PresentationEngine
{
    /// <summary>
    /// The add-in's start, as VSTO generates it: PowerPoint hands over its Application; the add-in
    /// loads its settings and texts, gives PowerPoint its ribbon (Ribbon's XML) and follows the
    /// selection (the tags the context menu searches by, shown in a notice) and the presentations
    /// opened or made from a meta template (whose slides are filled from the repositories).
    /// </summary>
    public sealed partial class ThisAddIn : AddInBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        internal PowerPoint.Application Application;

        private MetaTemplateManager metaTemplateManager;

        public ThisAddIn(Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = Factory;
        }

        /// <summary>
        /// The ribbon PowerPoint was given; its callbacks and panes act for the add-in.
        /// </summary>
        public Ribbon CurrentRibbon { get; private set; }

        /// <summary>
        /// Office asks for the ribbon before the start-up event, so the settings and texts it reads
        /// are loaded here. The searches, previews and conversions started on this thread report
        /// back on it, also before any of the add-in's controls (which would give it the context) exists.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Application = GetHostItem<PowerPoint.Application>(typeof(PowerPoint.Application), "Application");
            Globals.ThisAddIn = this;

            Application.EstablishOfficeApplication();
            Config.LoadConfig();
            Language.LoadLanguage();

            Startup += (sender, e) => AttachEvents();
        }

        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            CurrentRibbon = new Ribbon();
            return CurrentRibbon;
        }

        /// <summary>
        /// Follows the selection, and the presentations opened and made. Attaching twice adds no
        /// second handler.
        /// </summary>
        public void AttachEvents()
        {
            Application.WindowSelectionChange -= Application_WindowSelectionChange;
            Application.WindowSelectionChange += Application_WindowSelectionChange;
            AttachOpenCloseEvent();
        }

        public void AttachOpenCloseEvent()
        {
            if (Settings.Instance.ArePresentationOpenCloseEventAttached)
                return;

            Application.PresentationOpen += Application_PresentationOpen;
            Application.AfterNewPresentation += Application_PresentationOpen;
            Application.PresentationCloseFinal += Application_PresentationCloseFinal;
            Settings.Instance.ArePresentationOpenCloseEventAttached = true;
        }

        /// <summary>
        /// Stops following the selection and the presentations opened, made and closed, while the
        /// add-in opens presentations itself (a conversion to meta presentations); AttachEvents
        /// follows them again.
        /// </summary>
        public void DetachEvents()
        {
            Application.WindowSelectionChange -= Application_WindowSelectionChange;
            Application.PresentationOpen -= Application_PresentationOpen;
            Application.AfterNewPresentation -= Application_PresentationOpen;
            Application.PresentationCloseFinal -= Application_PresentationCloseFinal;
            Settings.Instance.ArePresentationOpenCloseEventAttached = false;
        }

        /// <summary>
        /// The tags of the selected slide, or of the selected shape, become the held tags that the
        /// context menu searches by; revert is offered for linked slides.
        /// </summary>
        private void Application_WindowSelectionChange(PowerPoint.Selection selection)
        {
            try
            {
                var tagHolder = CurrentRibbon.TagHolder;
                var shape = selection.Type == PowerPoint.PpSelectionType.ppSelectionShapes ? selection.CurrentPPShape() : null;
                var slide = shape == null ? selection.CurrentSlideOrNoSelection() : null;

                var tagType = shape != null ? TagType.Image : slide != null ? TagType.Slide : TagType.None;
                var found = 0;
                if (shape != null)
                {
                    var shapeTags = TagFactory.CreateTagManager<PowerPoint.Shape>(TagType.Shape);
                    found = shapeTags.Find(shape);
                    tagHolder.Tags = shapeTags.Tags;
                }
                else if (slide != null)
                {
                    var slideTags = TagFactory.CreateTagManager<PowerPoint.Slide>(TagType.Slide);
                    found = slideTags.Find(slide);
                    tagHolder.Tags = slideTags.Tags;
                }

                tagHolder.TagType = found > 0 ? tagType : TagType.None;
                CurrentRibbon.SetContextMenuEnabled(tagHolder.TagType);
                CurrentRibbon.SyncNavigationTags();
                // The tags found are shown in a notice on the window, unless the user turned it off.
                if (tagHolder.TagType != TagType.None && !Settings.Instance.DontShowTagNotification)
                    CurrentRibbon.ShowNotificationDialog(Application.ActiveWindow, tagHolder.TagType, TagHolder.AsString(tagHolder.Tags));

                // The slide pane's revert acts on the selected slides that are linked to a source.
                var slideRange = Application.GetSelectedSlideRange();
                CurrentRibbon.EnableRevert = slideRange != null && slideRange.HasAnyLinkToSourceTag();
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// A presentation opened by the add-in itself is left alone. One made from a meta template
        /// gets its slides searched for; the blank slides left over are offered for deletion.
        /// </summary>
        private void Application_PresentationOpen(PowerPoint.Presentation presentation)
        {
            if (Settings.Instance.IsOpenByCode)
            {
                Settings.Instance.IsOpenByCode = false;
                return;
            }

            CurrentRibbon.SetButtonsEnabled(true);
            // An admin meta presentation says so in its window; its slides' meta tags are kept unique
            // with those of the other open ones.
            if (presentation.IsAdminMetaPresentation())
            {
                MetaPresentationTagManager.Instance.Add(presentation);
                CurrentRibbon.ShowPowerAdminNotification(presentation.Windows[1]);
            }
            // Its linked slides can be checked for updates of their sources.
            CurrentRibbon.EnableUpdate = presentation.Slides.Range().HasAnyLinkToSourceTag();

            if (string.IsNullOrEmpty(presentation.Tags["MetaTemplate"]))
                return;

            if (metaTemplateManager == null)
            {
                metaTemplateManager = new MetaTemplateManager();
                metaTemplateManager.Completed += (sender, e) => CurrentRibbon.StartNotifTimer(e.BlankSlides);
            }
            metaTemplateManager.FillMetaTemplate(presentation);
        }

        private void Application_PresentationCloseFinal(PowerPoint.Presentation presentation)
        {
            MetaPresentationTagManager.Instance.Remove(presentation);
        }
    }
}
