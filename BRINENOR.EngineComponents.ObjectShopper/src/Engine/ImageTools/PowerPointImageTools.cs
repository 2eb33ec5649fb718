/*
 * PowerPoint version of the image tools, built on ImageCommand. Fit, Fill, Crop and Compress go
 * through ExecuteAction, which runs the command only when an Office version is available and an
 * image shape is selected. Otherwise it shows a localized message. Insert takes its arguments from
 * the caller or a file dialog, places the image with the InsertImage extension, then runs Fill
 * and, when a shape had been selected, ToggleCrop. Paste and Reset build arguments from the
 * clipboard or a path tag on the shape and send them to Insert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Debug = System.Diagnostics.Debug;
using Language = BRINENOR.EngineComponents.Configurations.Application.Languages.Language;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.ImageTools
{
    internal class PowerPointImageTools : ImageCommand, IImageTools
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private Application currentApplication;

        /// <summary>
        /// Passes the application's CommandBars to the base class, so the built-in commands act on
        /// this PowerPoint instance.
        /// </summary>
        public PowerPointImageTools(Application application)  : base(application.CommandBars) 
        {
            currentApplication = application;
        }

        public void Fit()
        {
            ExecuteAction(() => FitImage());
        }

        public void Fill()
        {
            ExecuteAction(() => FillImage());
        }

        public void Crop()
        {
            ExecuteAction(() => CropImage());
        }

        public void Insert(ImageEventArgs eventArgs = null)
        {
            if (eventArgs == null)
            {
                // With no arguments, a picture dialog opens in the configured default folder; a
                // null result ends the call.
                var browseDir = Config.CurrentConfig<string>(ShopperType.PowerPoint, "BrowseForPictureDefaultDir");
                eventArgs = ImageToolsManager.GetImageDialogEventsArgs(
                    UserSettings.Instance.AutoCropView, browseDir);
            }
            if (eventArgs == null)
                return;

            bool fillFreeForm;
            // Read before InsertImage runs, so it reflects what the user had selected rather than
            // the inserted picture.
            var shapeSelected = (currentApplication.ActiveWindow.Selection.CurrentPPShape() != null);

            if (currentApplication.InsertImage(eventArgs, out fillFreeForm))
            {
                // Fill goes through ExecuteAction, so it only runs when the selection after
                // insertion is an image shape.
                Fill();
                //needed to resize freeform shapes correctly
                if (shapeSelected)
                {
                    base.ToggleCrop(eventArgs.IsAutoCrop, fillFreeForm);
                }
            }
        }

        public void Paste()
        {
            bool isPasted = false;

            // When isPasted is set, the file at FilePath is deleted after Insert; a failed delete
            // is only logged.
            var imageArgs = ImageToolsManager.GetPasteImageEventArgs(
                    UserSettings.Instance.AutoCropView, out isPasted);

            if (imageArgs == null)
            {
                ExceptionManager.ShowWarning(Language.CurrentLanguage(ShopperType.PowerPoint, "CMDialogs_ClipboardEmpty"));
                return;
            }
            Insert(imageArgs);
            if (!isPasted)
                return;
            try
            {
                var fileDelete = new FileInfo(imageArgs.FilePath);
                fileDelete.Delete();
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
        }

        public void Compress()
        {
            ExecuteAction(() => CompressImage());
        }

        public void RoundCorners(int roundSize = 0)
        {
            // A null result means the selection is not shapes or could not be read. Shapes that do
            // not qualify are left unchanged by RoundCorners.
            var shapes = GetSelectedShapes();
            if (shapes == null)
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType.PowerPoint, "ISNoShape"));
                return;
            }
            foreach (var shape in shapes)
            {
                shape.RoundCorners(roundSize);
            }
        }

        public void Reset()
        {
            var shape = currentApplication.ActiveWindow.Selection.CurrentPPShape();
            if (shape == null)
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType.PowerPoint, "ISNoShape"));
                return;
            }

            // Re-inserts the image whose path is stored in the ContainedImagePath tag, reading its
            // size and horizontal DPI from the file. With no tag nothing happens, and load or
            // insert errors are only logged.
            if (shape.Tags.Count > 0 && !string.IsNullOrEmpty(shape.Tags["ContainedImagePath"]))
            {
                try
                {
                    var imgPath = shape.Tags["ContainedImagePath"];
                    using (var img = System.Drawing.Image.FromFile(imgPath))
                    {
                        var imgEventArgs = new ImageEventArgs()
                        {
                            FilePath = imgPath,
                            DPI = (int)img.HorizontalResolution,
                            Height = img.Height,
                            Width = img.Width,
                            InsertType = UserSettings.Instance.InsertType,
                            IsAutoCrop = UserSettings.Instance.AutoCropView
                        };
                        Insert(imgEventArgs);
                    }
                }
                catch (Exception ex)
                {
                    ex.LogExceptionTrace(logger);
                }
            }
        }

        private void ExecuteAction(Action action)
        {
            // Returns without a message when the version is unavailable or action is null; a
            // missing or non-image shape shows a message instead.
            if (!CheckOfficeVersion() || (action == null))
                return;
            var shape = currentApplication.ActiveWindow.Selection.CurrentPPShape();
            if (shape == null)
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType.PowerPoint, "ISNoShape"));
            }
            else if (!shape.IsImageShape())
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType.PowerPoint, "ISShapeInvalid"));
            }
            else action();
        }

        private IEnumerable<Shape> GetSelectedShapes()
        {
            try
            {
                if (currentApplication.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes)
                {
                    // Cast is lazy, so the shapes are read in the caller's foreach, outside this
                    // try block.
                    return currentApplication.ActiveWindow.Selection.ShapeRange.Cast<Shape>();
                }
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
            return null;
        }
    }
}
