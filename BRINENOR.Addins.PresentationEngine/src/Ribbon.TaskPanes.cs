using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
using BRINENOR.Addins.PresentationEngine.Extensions;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Actions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.OpenXML.PowerPoint;
using BRINENOR.EngineComponents.UserInterface;
using BRINENOR.EngineComponents.UserInterface.Delegates;

namespace BRINENOR.Addins.PresentationEngine
{
    /// <summary>
    /// The ribbon's panes: the slide and image panes (a NavigationControl each, one of each kind per
    /// window), what they hand the add-in (slides and pictures to insert, image tools, updates of
    /// linked slides), tag searches in them and the tags written back to the selection.
    /// </summary>
    public partial class Ribbon
    {
        /// <summary>
        /// The slide and image buttons open their pane in the active window.
        /// </summary>
        public void taskPaneBtn_Click(IRibbonControl control)
        {
            switch (control.Id)
            {
                case SlideShopperButtonId:
                    OpenSlideShopper();
                    break;

                case ImageShopperButtonId:
                    OpenImageShopper();
                    break;
            }
        }

        public void LoadSlideTaskPane()
        {
            var navigationControl = new NavigationControl(ShopperType.Slide, (IntPtr)Globals.ThisAddIn.Application.ActiveWindow.HWND);
            navigationControl.InsertSlides += SlideNavigation_InsertSlides;
            navigationControl.ReplaceSlides += SlideNavigation_ReplaceSlides;
            navigationControl.CopyToActive += SlideNavigation_CopyToActive;
            navigationControl.CreateFromExisting += SlideNavigation_CreateFromExisting;
            navigationControl.CheckForUpdates += SlideNavigation_CheckForUpdates;
            navigationControl.RevertToOriginal += SlideNavigation_RevertToOriginal;
            navigationControl.SizeChanged += slideNavigationControl_SizeChanged;

            AddTaskPane(navigationControl, ShopperType.Slide, "SSTitle");

            // A value set while the pane was closed is handed to the new pane.
            navigationControl.EnableUpdate = UpdateEnabled;
            SyncNavigationTags();
        }

        public void LoadImageTaskPane()
        {
            var navigationControl = new NavigationControl(ShopperType.Image, (IntPtr)Globals.ThisAddIn.Application.ActiveWindow.HWND);
            navigationControl.InsertImages += (sender, eventArgs) => ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application).Insert(eventArgs);
            navigationControl.PasteImage += sender => ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application).Paste();
            navigationControl.ResetImage += sender => ImageToolsFactory.CreateFactory(Globals.ThisAddIn.Application).Reset();
            navigationControl.ActivateCrop += ImageNavigationControl_ActivateCrop;
            navigationControl.CompressImage += imageNavigationControl_CompressImage;
            navigationControl.FillImage += imageNavigationControl_FillImage;
            navigationControl.FitImage += imageNavigationControl_FitImage;
            navigationControl.RoundCorners += imageNavigationControl_RoundCorners;
            navigationControl.SizeChanged += imageNavigationControl_SizeChanged;

            AddTaskPane(navigationControl, ShopperType.Image, "ISTitle");
            SyncNavigationTags();
        }

        /// <summary>
        /// The pane is docked in the active window and kept under that window's caption.
        /// </summary>
        private void AddTaskPane(NavigationControl navigationControl, ShopperType shopperType, string titleKey)
        {
            var window = Globals.ThisAddIn.Application.ActiveWindow;
            var customTaskPane = Globals.ThisAddIn.CustomTaskPanes.Add(navigationControl,
                Language.CurrentLanguage(shopperType, titleKey), window);
            customTaskPane.Width = GetProperCustomTaskPaneWith();

            taskPaneManager.Add(new TaskPaneItem
            {
                CustomTaskPane = customTaskPane,
                ShopperType = shopperType,
                Window = WindowCaption,
                Identifier = WindowCaption + " - " + shopperType
            });

            customTaskPane.Visible = true;
            customTaskPane.VisibleChanged += TaskPane_VisibleChanged;
            // The window's panes are reloaded when it gets the focus again (WindowGotFocus).
            WindowHandlerManager.AddWindowHandler();
        }

        /// <summary>
        /// A pane that is hidden (closed by the user) is removed with its control; force removes a
        /// shown pane as well.
        /// </summary>
        public void RemoveTaskPane(CustomTaskPane taskPane, bool force)
        {
            if (taskPane == null || (taskPane.Visible && !force))
                return;

            var taskPaneItem = taskPaneManager.Current(taskPane);
            if (taskPaneItem != null)
                taskPaneManager.Remove(taskPaneItem);

            taskPane.VisibleChanged -= TaskPane_VisibleChanged;
            var control = taskPane.Control;
            Globals.ThisAddIn.CustomTaskPanes.Remove(taskPane);
            control.Dispose();
        }

        /// <summary>
        /// Opens the slide pane and searches its repositories by the tags; null searches by all the
        /// held tags.
        /// </summary>
        public void StartSlideTagSearch(string tags)
        {
            OpenSlideShopper();
            var navigationControl = SlideNavigationControl;
            if (navigationControl != null)
                navigationControl.StartTagSearch(tags ?? global::BRINENOR.EngineComponents.ObjectShopper.Tags.TagHolder.AsString(TagHolder.Tags));
        }

        public void StartImageTagSearch(string tags)
        {
            OpenImageShopper();
            var navigationControl = ImageNavigationControl;
            if (navigationControl != null)
                navigationControl.StartTagSearch(tags ?? global::BRINENOR.EngineComponents.ObjectShopper.Tags.TagHolder.AsString(TagHolder.Tags));
        }

        /// <summary>
        /// Slide tags go to the name and notes of each selected slide, image tags to the name of the
        /// selected shape.
        /// </summary>
        public void WriteTagsTo(TagType tagType, string tags)
        {
            var application = Globals.ThisAddIn.Application;

            switch (tagType)
            {
                case TagType.Slide:
                    var slideRange = application.GetSelectedSlideRange();
                    if (slideRange == null) return;
                    foreach (var slide in slideRange.Cast<Slide>())
                    {
                        slide.AddTagsToSlide(tags);
                    }
                    break;

                case TagType.Image:
                    var shape = application.ActiveWindow.Selection.CurrentPPShape();
                    if (shape != null)
                        shape.Name = shape.GetShapeName(tags);
                    break;
            }

            TagHolder.TagType = string.IsNullOrWhiteSpace(tags) ? TagType.None : tagType;
            TagHolder.Tags = string.IsNullOrWhiteSpace(tags) ? null : EngineComponents.ObjectShopper.Tags.Managers.TagParser.Parse(tags).ToList();
        }

        /// <summary>
        /// Runs once, after an update or revert: the slides are redrawn and the revert command
        /// follows the selection again.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            timer.Enabled = false;

            var application = Globals.ThisAddIn.Application;
            application.RefreshSlides();
            application.ReselectSlides();

            var slideRange = application.GetSelectedSlideRange();
            EnableRevert = slideRange != null && slideRange.HasAnyLinkToSourceTag();
        }

        /// <summary>
        /// The slides chosen in the pane go in after the selected slide (at the end when none is
        /// selected), in their order, linked or not and with their own formatting or not as the pane
        /// says.
        /// </summary>
        private void SlideNavigation_InsertSlides(object sender, SlideEventArgs eventArgs)
        {
            InsertSlides(eventArgs.SlidePairs, AfterSelectedSlide(), eventArgs.InsertType, eventArgs.KeepSourceFormated);
        }

        /// <summary>
        /// The slides chosen in the pane take the place of the selected slides; with no slide
        /// selected nothing is replaced.
        /// </summary>
        private void SlideNavigation_ReplaceSlides(object sender, SlideEventArgs eventArgs)
        {
            var application = Globals.ThisAddIn.Application;
            var slideRange = application.GetSelectedSlideRange();
            if (slideRange == null || slideRange.Count == 0) return;

            var selectedSlides = slideRange.Cast<Slide>().ToList();
            var destinationIndex = selectedSlides.Min(slide => slide.SlideIndex);
            InsertSlides(eventArgs.SlidePairs, destinationIndex, eventArgs.InsertType, eventArgs.KeepSourceFormated);
            foreach (var slide in selectedSlides)
                UpdateExtensions.DeleteSlide(application.ActivePresentation, slide);

            application.NavigateToSlide(new NavigationOptions { SlideIndex = destinationIndex });
        }

        /// <summary>
        /// Every slide of the presentation chosen in the tree goes in after the selected slide.
        /// </summary>
        private void SlideNavigation_CopyToActive(object sender, CopyEventArgs eventArgs)
        {
            var slidePairs = eventArgs.FilePath.GetSlideIdList()
                .Select((slideId, index) => new SlidePair(index + 1, eventArgs.FilePath.SlideChecksum(slideId), eventArgs.FilePath));
            InsertSlides(slidePairs, AfterSelectedSlide(), eventArgs.InsertType, eventArgs.KeepSourceFormatting);
        }

        /// <summary>
        /// The presentation chosen in the tree opens as a new, untitled presentation.
        /// </summary>
        private void SlideNavigation_CreateFromExisting(object sender, CreateEventArgs eventArgs)
        {
            Globals.ThisAddIn.Application.Presentations.Open(eventArgs.FilePath, MsoTriState.msoFalse, MsoTriState.msoTrue, MsoTriState.msoTrue);
        }

        private static int AfterSelectedSlide()
        {
            var application = Globals.ThisAddIn.Application;
            var slideRange = application.GetSelectedSlideRange();
            return slideRange != null && slideRange.Count > 0
                ? slideRange.Cast<Slide>().Max(slide => slide.SlideIndex) + 1
                : application.ActivePresentation.Slides.Count + 1;
        }

        /// <summary>
        /// The slides go in from the destination index on, in their order.
        /// </summary>
        private void InsertSlides(IEnumerable<SlidePair> slidePairs, int destinationIndex, InsertType insertType, bool keepSourceFormatting)
        {
            using (var slideAction = new SlideAction(Globals.ThisAddIn.Application.ActivePresentation))
            {
                foreach (var slidePair in slidePairs)
                {
                    var slide = slideAction.Insert(slidePair.Presentation, new ActionOptions
                    {
                        SourceIndex = slidePair.Index,
                        DestinationIndex = destinationIndex,
                        InsertType = insertType,
                        KeepSourceFormatting = keepSourceFormatting,
                        Checksum = slidePair.Checksum
                    });

                    if (slide == null) continue;
                    if (keepSourceFormatting)
                        slide.AddKeepSourceFormattingTag();
                    destinationIndex++;
                }
            }

            EnableUpdate = true;
        }
    }
}
