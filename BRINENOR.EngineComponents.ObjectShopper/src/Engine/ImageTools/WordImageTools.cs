/*
 * Implements the Word image commands: fit, fill, crop, compress, round corners, insert, paste and
 * reset. Fit, Fill, Crop and Compress all go through ExecuteAction. ExecuteAction checks the
 * Office version and that the selection holds a picture, then runs the matching operation from the
 * base class. Paste and Reset build an ImageEventArgs and hand it to Insert. Insert places the
 * picture through an Application extension, then calls Fill and, when something was selected
 * beforehand, ToggleCrop. The Application passed to the constructor is used by every later call,
 * and its CommandBars go to the base class.
 */
using System;
using System.Drawing;
using System.IO;
using Microsoft.Office.Interop.Word;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions.WordExt;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using Language = BRINENOR.EngineComponents.Configurations.Application.Languages.Language;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.ImageTools
{
    internal class WordImageTools : ImageCommand, IImageTools
    {
        #region Fields

        /// <summary>
        /// Word instance whose active window selection every command reads and changes.
        /// </summary>
        private Application _application;
        private static Logger _logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Constructors

        public WordImageTools(Application application)
            : base(application.CommandBars)
        {
            _application = application;
        }

        #endregion Constructors

        #region IImageTools Members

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

        /// <summary>
        /// Inserts the picture described by eventArgs. With no argument, the picture dialog
        /// supplies it, opening in the configured BrowseForPictureDefaultDir and preset with the
        /// user's auto-crop setting.
        /// </summary>
        public void Insert(ImageEventArgs eventArgs = null)
        {
            if (eventArgs == null)
            {
                var defaultDir = Config.CurrentConfig<string>(ShopperType.Word, "BrowseForPictureDefaultDir");
                eventArgs = ImageToolsManager.GetImageDialogEventsArgs(UserSettings.Instance.AutoCropView, defaultDir);
            }

            // Null here means no picture was chosen, so nothing is inserted.
            if (eventArgs == null)
            {
                return;
            }

            bool insertAsInlineShape;
            // Computed before InsertImage changes the selection. It is true when the selection was
            // an inline shape, a floating shape or a table cell when the command started, and it
            // decides whether the new picture is cropped afterwards.
            var needToCropSelection = _application.ActiveWindow.Selection.CurrentInlineShape() != null ||
                      _application.ActiveWindow.Selection.CurrentWordShape() != null ||
                      _application.ActiveWindow.Selection.CurrentCell() != null;

            if (!needToCropSelection)
            {
                // The ShapeRange and InlineShapes checks are wrapped because these Word properties
                // can throw for some selections; a throw leaves the flag false and the next check
                // still runs.
                try
                {
                    needToCropSelection = _application.ActiveWindow.Selection.ShapeRange != null &&
                                          _application.ActiveWindow.Selection.ShapeRange.Count > 0;
                }
                catch
                {

                }
            }

            if (!needToCropSelection)
            {
                try
                {
                    needToCropSelection = _application.ActiveWindow.Selection.InlineShapes != null &&
                                          _application.ActiveWindow.Selection.InlineShapes.Count > 0;
                }
                catch
                {

                }
            }

            // InsertImage reports through insertAsInlineShape how the picture went in; when it
            // returns false nothing more happens.
            if (_application.InsertImage(eventArgs, out insertAsInlineShape))
            {
                // Fill goes through ExecuteAction, so it only acts if the inserted picture is now
                // selected.
                Fill();

                if (needToCropSelection)
                {
                    // ToggleCrop gets the auto-crop choice from the arguments and whether the
                    // picture was inserted inline.
                    ToggleCrop(eventArgs.IsAutoCrop, insertAsInlineShape);
                }
            }
        }

        /// <summary>
        /// Inserts the clipboard picture. GetPasteImageEventArgs also reports whether the picture
        /// came as a file, and that file is deleted once Insert returns.
        /// </summary>
        public void Paste()
        {

            var isFile = false;
            var eventsArg = ImageToolsManager.GetPasteImageEventArgs(
                UserSettings.Instance.AutoCropView, out isFile);

            // Null means the clipboard held nothing usable, so the user sees the clipboard-empty
            // warning.
            if (eventsArg == null)
            {
                ExceptionManager.ShowWarning(
                    Language.CurrentLanguage(ShopperType.Word, "CMDialogs_ClipboardEmpty"));
                return;
            }

            Insert(eventsArg);

            if (!isFile)
            {
                return;
            }

            // A failed delete is only logged, so the paste itself still stands.
            try
            {
                var file = new FileInfo(eventsArg.FilePath);
                file.Delete();
            }
            catch (Exception ex)
            {
                _logger.LogExceptionTrace(ex);
            }
        }

        public void Compress()
        {
            ExecuteAction(() => CompressImage());
        }

        /// <summary>
        /// Rounds the corners of the selected floating shape by roundSize. With no floating shape
        /// selected, the user gets the no-shape message and nothing changes.
        /// </summary>
        public void RoundCorners(int roundSize = 0)
        {
            var shape = _application.SelectedShape();
            if (shape == null)
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType.Word, "ISNoShape"));
                return;
            }
            shape.RoundCorners(roundSize);
        }

        /// <summary>
        /// Re-inserts the selected picture from its source file with the current user settings. The
        /// path comes from an inline shape's link, or from a floating shape: its alternative text
        /// when it is an AutoShape, otherwise its link. A picture in a table cell is reset by
        /// ResetCellImage instead, which ends the method when it succeeds.
        /// </summary>
        public void Reset()
        {
            var currentShape = _application.SelectedShape();
            var currentInlineShape = _application.SelectedInlineShape();

            if (currentShape == null && currentInlineShape == null)
            {
                ExceptionManager.ShowInformation(Language.CurrentLanguage(ShopperType.Word, "ISNoShape"));
                return;
            }

            var picFileName = string.Empty;
            if (currentInlineShape != null && currentInlineShape.LinkFormat != null)
            {
                picFileName = currentInlineShape.LinkFormat.SourceFullName;
                if (ResetCellImage(currentInlineShape))
                {
                    return;
                }
            }
            else if (currentInlineShape != null)
            {
                if (ResetCellImage(currentInlineShape))
                {
                    return;
                }
            }

            // The floating shape is only consulted when the inline shape gave no path.
            if (currentShape != null && string.IsNullOrEmpty(picFileName))
            {

                if (currentShape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape)
                {
                    picFileName = currentShape.AlternativeText;
                }
                else if (currentShape.LinkFormat != null)
                {
                    picFileName = currentShape.LinkFormat.SourceFullName;
                }
            }

            // A missing path or a missing file ends the reset silently, with no message.
            if (string.IsNullOrEmpty(picFileName) || !File.Exists(picFileName))
            {
                return;
            }

            try
            {
                // The file is opened only to read its resolution and pixel size. For logo.png,
                // Data becomes "logo " followed by what Comment() returns for the path.
                using (var image = Image.FromFile(picFileName))
                {
                    var imageEvArgs = new ImageEventArgs
                    {
                        FilePath = picFileName,
                        Data = Path.GetFileNameWithoutExtension(picFileName) + " " + picFileName.Comment(),
                        DPI = (int)image.HorizontalResolution,
                        Height = image.Height,
                        Width = image.Width,
                        InsertType = UserSettings.Instance.InsertType,
                        IsAutoCrop = UserSettings.Instance.AutoCropView
                    };

                    // Insert runs while the image is still open, inside the using block.
                    Insert(imageEvArgs);
                }
            }

            catch (Exception ex)
            {
                // Load and insert errors are logged, not shown to the user.
                _logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Resets a picture inside a table cell through the Selection extension. On success it
        /// fills the cell, toggles crop as a non-inline insert with the user's auto-crop setting,
        /// and returns true. Outside a table it returns false without trying.
        /// </summary>
        private bool ResetCellImage(InlineShape shape)
        {
            if (_application.ActiveWindow.Selection.IsInTable() &&
                _application.ActiveWindow.Selection.ResetCellImage(shape))
            {
                Fill();
                ToggleCrop(UserSettings.Instance.AutoCropView, false);
                return true;
            }

            return false;
        }
        #endregion IImageTools Members

        #region Internals

        /// <summary>
        /// Runs action only when CheckOfficeVersion passes and action is not null; otherwise it
        /// returns silently. With nothing selected, the user gets the no-shape message. When only
        /// an inline or only a floating shape is selected, that shape must be a picture; when both
        /// are, either one being a picture is enough. An invalid selection gets the shape-invalid
        /// message and the action is skipped.
        /// </summary>
        private void ExecuteAction(Action action)
        {
            if (CheckOfficeVersion() && action != null)
            {
                var currentShape = _application.SelectedShape();
                var currentInlineShape = _application.SelectedInlineShape();

                if (currentShape == null && currentInlineShape == null)
                {
                    ExceptionManager.ShowInformation(
                        Language.CurrentLanguage(ShopperType.Word, "ISNoShape"));
                    return;
                }


                if (currentInlineShape != null && currentShape == null)
                {
                    if (currentInlineShape.IsImageShape())
                    {
                        action();
                    }
                    else
                    {
                        ExceptionManager.ShowInformation(
                            Language.CurrentLanguage(ShopperType.Word, "ISShapeInvalid"));
                    }
                }
                else if (currentShape != null && currentInlineShape == null)
                {
                    if (currentShape.IsImageShape())
                    {
                        action();
                    }
                    else
                    {
                        ExceptionManager.ShowInformation(
                        Language.CurrentLanguage(ShopperType.Word, "ISShapeInvalid"));
                    }
                }
                else
                {
                    var isValid = currentInlineShape.IsImageShape() ||
                                  currentShape.IsImageShape();
                    if (!isValid)
                    {
                        ExceptionManager.ShowInformation(
                            Language.CurrentLanguage(ShopperType.Word, "ISShapeInvalid"));
                    }
                    else
                        action();
                }
            }
        }

        #endregion Internals
    }
}
