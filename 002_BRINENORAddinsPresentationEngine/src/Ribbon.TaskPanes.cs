using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Tools;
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
using BRINENOR.EngineComponents.UserInterface;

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
            var application = Globals.ThisAddIn.Application;
            var presentation = application.ActivePresentation;
            var slideRange = application.GetSelectedSlideRange();
            var destinationIndex = slideRange != null && slideRange.Count > 0
                ? slideRange.Cast<Slide>().Max(slide => slide.SlideIndex) + 1
                : presentation.Slides.Count + 1;

            using (var slideAction = new SlideAction(presentation))
            {
                foreach (var slidePair in eventArgs.SlidePairs)
                {
                    var slide = slideAction.Insert(slidePair.Presentation, new ActionOptions
                    {
                        SourceIndex = slidePair.Index,
                        DestinationIndex = destinationIndex,
                        InsertType = eventArgs.InsertType,
                        KeepSourceFormatting = eventArgs.KeepSourceFormated,
                        Checksum = slidePair.Checksum
                    });

                    if (slide == null) continue;
                    if (eventArgs.KeepSourceFormated)
                        slide.AddKeepSourceFormattingTag();
                    destinationIndex++;
                }
            }

            EnableUpdate = true;
        }
    }
}
