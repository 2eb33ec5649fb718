/*
 * Inserts an image file into the active Word document, choosing a path from what is selected.
 * InsertImage starts from the Selected* helpers, which read the active window's selection and
 * return null when it is of another kind or the read throws. With nothing selected, the image goes
 * in at the cursor, sized to the table cell when there is one. A selected inline picture is
 * replaced at the same size. A selected freeform or autoshape is filled with the image, and any
 * other floating shape is swapped for a new picture that copies its geometry, wrapping, z-order
 * and name. ResetCellImage refits an existing inline picture to the cell that holds the selection.
 * Both methods set table autofit to fixed while resizing and put the earlier AllowAutoFit value
 * back afterwards.
 */
using System;
using System.Drawing;
using Microsoft.Office.Interop.Word;
using NLog;
using BRINENOR.EngineComponents.Common;
using BRINENOR.EngineComponents.CommonLibrary;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions.WordExt;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using Shape = Microsoft.Office.Interop.Word.Shape;
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions.WordExt
{
    public static partial class WordInsertExtensions
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Returns the first inline shape (the COM collection is 1-based) only when the selection
        /// type is an inline shape. Otherwise, or when a COM call throws, it logs and returns null.
        /// </summary>
        internal static InlineShape SelectedInlineShape(this Microsoft.Office.Interop.Word.Application application)
        {
            try
            {
                if (application.ActiveWindow.Selection.Type == WdSelectionType.wdSelectionInlineShape)
                    {
                    return application.ActiveWindow.Selection.InlineShapes[1];
                }
            }
            catch (Exception e)
            {
                e.LogExceptionTrace(logger);
            }
            return null;
        }

        /// <summary>
        /// Same pattern for floating shapes: ShapeRange[1] is the first shape of a possibly larger
        /// selection, and null means no floating shape is selected or the read failed.
        /// </summary>
        internal static Shape SelectedShape(this Microsoft.Office.Interop.Word.Application application)
        {
            try
            {
                if (application.ActiveWindow.Selection.Type == WdSelectionType.wdSelectionShape)
                {
                    return application.ActiveWindow.Selection.ShapeRange[1];
                }
            }
            catch (Exception e)
            {
                e.LogExceptionTrace(logger);
            }
            return null;
        }

        /// <summary>
        /// InsertImage uses a null result to mean the main document, so new floating pictures go
        /// into ActiveDocument.Shapes rather than the header or footer's shapes.
        /// </summary>
        internal static HeaderFooter SelectedHeaderFooter(this Microsoft.Office.Interop.Word.Application application)
        {
            try
            {
                return application.ActiveWindow.Selection.HeaderFooter;
            }
            catch (Exception e)
            {
                e.LogExceptionTrace(logger);
            }
            return null;
        }
        /// <summary>
        /// Resize, crop and centre image within a cell.
        /// </summary>
        public static bool ResetCellImage(this Selection selection, InlineShape shape)
        {
            // Set when the Crop object cannot be read, which switches the size calculation and the
            // final crop step to their percentage-based fallbacks.
            var isNoCrop = false;
            // Read only to test whether PictureFormat.Crop is usable; the value itself is never
            // used.
            float tester;
            try
            {
                tester = shape.PictureFormat.Crop.PictureWidth;
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
                isNoCrop = true;
            }

            // Maintain aspect ratio of image if distorted
            if (shape.ScaleHeight != shape.ScaleWidth)
            {
                // Makes the height scale match the width scale so the picture is undistorted
                // before its size is measured.
                shape.ScaleHeight = shape.ScaleWidth;
            }

            // Store perc crop
            var oldCropLeft = shape.PictureFormat.CropLeft;
            var oldCropTop = shape.PictureFormat.CropTop;
            var oldCropRight = shape.PictureFormat.CropRight;
            var oldCropBottom = shape.PictureFormat.CropBottom;

            float width;
            float height;
            if (isNoCrop)
            {
                // Rebuilds the uncropped size by adding the crop values, as percentages, back to
                // the visible size. Example: a 100-point-wide shape with CropLeft 10 and CropRight
                // 20 gives 100 + 10 + 20 = 130.
                width = shape.Width + (shape.PictureFormat.CropLeft / 100) * shape.Width + (shape.PictureFormat.CropRight / 100) * shape.Width;
                height = shape.Height + (shape.PictureFormat.CropBottom / 100) * shape.Height + (shape.PictureFormat.CropTop / 100) * shape.Height;
            }
            else
            {
                // When the Crop object works, it reports the full picture size directly.
                width = shape.PictureFormat.Crop.PictureWidth;
                height = shape.PictureFormat.Crop.PictureHeight;
            }
            // A null size is treated as the selection not being in a usable cell, and the method
            // returns false. The scale fix above has already been applied by then and is kept.
            var size = selection.GetCellSize(width, height);
            // Inside cell?
            if (size==null)
            {
                return false;
            }
            // Current cell
            var currentTable = selection.CurrentTable();

            // Turn off auto fit
            var autoFit = currentTable.AllowAutoFit;
            // Fixed autofit stops the table columns from resizing around the picture while it
            // changes size; autoFit holds the value that is restored later.
            currentTable.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitFixed);

            // Request to fit to cell
            var size2 = new Models.Size
            {
                Width = width,
                Height = height
            };

            // A zero scale factor skips the resize entirely, so the picture keeps its size and
            // only the crop step below runs.
            var nod = size2.GetScaleFactor(new Models.Size() { Width = size.Width, Height = size.Height });
            if (nod != 0)
            {
                // Sets the dimension whose ratio to the cell is smaller. Example: a 200x100 shape
                // in a 100x100 cell gives 2 > 1, so Height becomes 100.
                if ((shape.Width / size.Width) > (shape.Height / size.Height))
                {
                    shape.Height = size.Height;
                }
                else
                {
                    shape.Width = size.Width;
                }
            }

            // Without a Crop object, the crop values saved before resizing are written back.
            // Otherwise the visible frame is set to the cell size, and zero offsets centre the
            // picture in it.
            if (isNoCrop)
            {
                shape.PictureFormat.CropLeft = oldCropLeft;
                shape.PictureFormat.CropTop = oldCropTop;
                shape.PictureFormat.CropRight = oldCropRight;
                shape.PictureFormat.CropBottom = oldCropBottom;
            }
            else
            {
                shape.PictureFormat.Crop.ShapeHeight = size.Height;
                shape.PictureFormat.Crop.ShapeWidth = size.Width;
                shape.PictureFormat.Crop.PictureOffsetX = 0.00f;
                shape.PictureFormat.Crop.PictureOffsetY = 0.00f;
            }

            // Reset auto fit
            currentTable.AllowAutoFit = autoFit;
            // Locks the aspect ratio, then makes a floating copy, selects it and converts it back
            // to inline. InsertImage ends its inline paths with the same round trip.
            shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
            var tmpShape = shape.ConvertToShape();
            tmpShape.Select();
            tmpShape.ConvertToInlineShape();
            return true;
        }
        /// <summary>
        /// Returns true when an image was placed or a shape was filled, and false when
        /// InsertInlineShape yields null. fillFreeform is set to true only on the freeform-fill
        /// path.
        /// </summary>
        public static bool InsertImage(this Microsoft.Office.Interop.Word.Application application, ImageEventArgs imageArgs, out bool fillFreeform)
        {
            var selectedShape = application.SelectedShape();
            var selectedIShape = application.SelectedInlineShape();
            var shapeName = string.Empty;

            //Replace inline shape with a shape as its easier to maintain properties:
            if (selectedShape == null && selectedIShape != null)
            {
                selectedShape = selectedIShape.ConvertToShape();
                shapeName = selectedShape.Name;
                selectedIShape = selectedShape.ConvertToInlineShape();
                selectedShape = null;
            }
            var headerFooter = application.SelectedHeaderFooter();
            PlaceholderShape placeholder = null;
            ShapeConfig freeformConfig = new ShapeConfig();
            WordAutoShape autoShape = null;
            fillFreeform = false;
            // Taken from the user setting; it decides whether the image is linked to its file or
            // embedded.
            var isLinked = UserSettings.Instance.ImageInsertTypeLinked;
            if (selectedIShape == null && selectedShape == null)
            {

                // The image's pixel size is converted to points using its DPI, and the cell size
                // is computed for that image size.
                var currentCellSize = application.ActiveWindow.Selection.GetCellSize(imageArgs.Width.ToPoints(imageArgs.DPI),
                    imageArgs.Height.ToPoints(imageArgs.DPI));
                // Outside a table, or with no cell size, the picture is inserted at the cursor
                // without a placeholder, so it keeps its own size.
                if (!application.ActiveWindow.Selection.IsInTable() || currentCellSize == null)
                {
                    var resizedShape = application.ActiveDocument.InsertInlineShape(imageArgs.FilePath, application.ActiveWindow.Selection.Range, imageInsertTypeLinked: isLinked);

                    if (null == resizedShape)
                    {
                        logger.LogDebugX("InsertInlineShape failed: shape is null!");
                        return false;
                    }
                    resizedShape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                    var shape = resizedShape.ConvertToShape();
                    shape.Select();
                    shape.ConvertToInlineShape();
                    return true;
                }
                // Inside a cell, a placeholder with the cell's size is passed so the inserted
                // picture is sized to the cell.
                var currentTable = application.ActiveWindow.Selection.CurrentTable();
                // Turn off auto fit
                var autoFit = currentTable.AllowAutoFit;
                currentTable.AutoFitBehavior(WdAutoFitBehavior.wdAutoFitFixed);

                placeholder = new PlaceholderShape
                {
                    Width = currentCellSize.Width,
                    Height = currentCellSize.Height
                };

                var shape2 = application.ActiveDocument.InsertInlineShape(imageArgs.FilePath, application.ActiveWindow.Selection.Range, placeholder, isLinked);

                // Reset auto fit
                currentTable.AllowAutoFit = autoFit;
                if (null == shape2)
                {
                    logger.LogDebugX("InsertInlineShape failed: shape is null!");
                    return false;
                }
                shape2.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                var tmpShape2 = shape2.ConvertToShape();
                tmpShape2.Select();
                tmpShape2.ConvertToInlineShape();
                return true;
            }
            // The new picture is inserted at the old one's range with its width and height, and
            // the old one is deleted only after that succeeds. A failed delete is only logged.
            if (selectedIShape != null)
            {
                placeholder = new PlaceholderShape { Width = selectedIShape.Width, Height = selectedIShape.Height };
                var resizedShape = application.ActiveDocument.InsertInlineShape(imageArgs.FilePath, selectedIShape.Range, placeholder, isLinked);
                if (null == resizedShape)
                {
                    logger.LogDebugX("InsertInlineShape failed: shape is null!");
                    return false;
                }
                try
                {
                    selectedIShape.Delete();
                }
                catch (Exception ex)
                {
                    ex.LogExceptionTrace(logger);
                }

                resizedShape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                // Restores the name read at the top. If the round trip throws, the inserted
                // picture is just selected and the call still reports success.
                try
                {
                    var shape = resizedShape.ConvertToShape();
                    shape.Name = shapeName;
                    shape.Select();
                    shape.ConvertToInlineShape();
                }
                catch (Exception ex)
                {
                    ex.LogExceptionTrace(logger);
                    resizedShape.Select();
                }
                return true;
            }
            if (selectedShape != null)
            {
                autoShape = new WordAutoShape(selectedShape);
                // Freeforms keep their outline and are filled with the picture. The file path
                // becomes the shape name, and fillFreeform tells the caller this path was taken.
                if (autoShape.IsFreeformShape)
                {
                    selectedShape.Fill.UserPicture(imageArgs.FilePath);
                    selectedShape.Name = imageArgs.FilePath;
                    fillFreeform = true;
                    return true;
                }
                // Captures the old shape's geometry, z-position and name before it is deleted
                // further down.
                placeholder = new PlaceholderShape
                {
                    Width = selectedShape.Width,
                    Height = selectedShape.Height,
                    Left = selectedShape.Left,
                    Top = selectedShape.Top,
                    ZOrder = selectedShape.ZOrderPosition,
                    Name = selectedShape.Name
                };
                try
                {
                    // If reading Rotation or Type throws, the defaults (no rotation, picture) send
                    // the shape down the replacement path.
                    placeholder.Rotation = selectedShape.Rotation;
                    placeholder.ContainedType = selectedShape.Type;
                }
                catch (Exception ex)
                {
                    ex.LogExceptionTrace(logger);
                    placeholder.Rotation = 0f;
                    placeholder.ContainedType = Microsoft.Office.Core.MsoShapeType.msoPicture;
                }
                // Autoshapes are kept and filled with the picture: the outline is hidden and the
                // file path is stored as alternative text.
                if (placeholder.ContainedType == Microsoft.Office.Core.MsoShapeType.msoAutoShape)
                {
                    selectedShape.AlternativeText = imageArgs.FilePath;
                    selectedShape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
                    selectedShape.Fill.UserPicture(imageArgs.FilePath);
                }
                else
                {

                    Models.Size imgSizePoints = new Models.Size() { Width = imageArgs.Width.ToPoints(imageArgs.DPI), Height = imageArgs.Height.ToPoints(imageArgs.DPI) };

                    var shapes = (headerFooter == null
                        ? application.ActiveDocument.Shapes
                        : headerFooter.Shapes);

                    // Adds the picture at its native point size, anchored at the old shape's
                    // top-left, and saves it with the document even when linked. It goes into the
                    // header or footer's shapes when the selection is there.
                    var resizedImg = shapes.AddPicture(imageArgs.FilePath, isLinked, true, placeholder.Left,
                        placeholder.Top, imgSizePoints.Width, imgSizePoints.Height);

                    // Copies wrapping, anchoring and relative positioning so the new picture flows
                    // in the text like the old shape did.
                    resizedImg.WrapFormat.Type = selectedShape.WrapFormat.Type;
                    resizedImg.WrapFormat.AllowOverlap = selectedShape.WrapFormat.AllowOverlap;
                    resizedImg.WrapFormat.Side = selectedShape.WrapFormat.Side;
                    resizedImg.WrapFormat.DistanceBottom = selectedShape.WrapFormat.DistanceBottom;
                    resizedImg.WrapFormat.DistanceLeft = selectedShape.WrapFormat.DistanceLeft;
                    resizedImg.WrapFormat.DistanceRight = selectedShape.WrapFormat.DistanceRight;
                    resizedImg.WrapFormat.DistanceTop = selectedShape.WrapFormat.DistanceTop;
                    resizedImg.Left = selectedShape.Left;
                    resizedImg.Top = selectedShape.Top;
                    resizedImg.LockAnchor = selectedShape.LockAnchor;
                    resizedImg.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoTrue;
                    resizedImg.RelativeHorizontalPosition = selectedShape.RelativeHorizontalPosition;
                    resizedImg.RelativeHorizontalSize = selectedShape.RelativeHorizontalSize;
                    resizedImg.RelativeVerticalPosition = selectedShape.RelativeVerticalPosition;
                    resizedImg.RelativeVerticalSize = selectedShape.RelativeVerticalSize;

                    // Scales from native size towards the placeholder size. ScaleWidth with
                    // msoFalse scales relative to the current size, from the top-left corner, and
                    // a zero factor skips it.
                    var scaleFactor = imgSizePoints.GetScaleFactor(new Models.Size()
                        {
                            Width = placeholder.Width,
                            Height = placeholder.Height
                        });
                    if (scaleFactor != 0)
                    {
                        resizedImg.ScaleWidth(scaleFactor, Microsoft.Office.Core.MsoTriState.msoFalse,
                            Microsoft.Office.Core.MsoScaleFrom.msoScaleFromTopLeft);
                    }

                    //auto crop img
                    resizedImg.PictureFormat.Crop.ShapeHeight = placeholder.Height;
                    // With the crop frame set to the placeholder size, zero offsets centre the
                    // scaled picture and trim whatever overflows the frame.
                    resizedImg.PictureFormat.Crop.ShapeWidth = placeholder.Width;
                    resizedImg.PictureFormat.Crop.PictureOffsetX = 0.00f;
                    resizedImg.PictureFormat.Crop.PictureOffsetY = 0.00f;
                    //rotate
                    resizedImg.Rotation = placeholder.Rotation;
                    // Left and Top are set again after rotating and cropping so the picture sits
                    // at the placeholder's position.
                    resizedImg.Left = placeholder.Left;
                    resizedImg.Top = placeholder.Top;
                    try
                    {
                        // Copies the old shape's crop frame top when it can be read; if the read
                        // throws, the error is only logged.
                        resizedImg.PictureFormat.Crop.ShapeTop = selectedShape.PictureFormat.Crop.ShapeTop;
                    }
                    catch (Exception ex)
                    {
                        ex.LogExceptionTrace(logger);
                    }
                    try
                    {
                        // The old shape is deleted only after every property the new picture needs
                        // has been read from it.
                        selectedShape.Delete();
                    }
                    catch (Exception ex)
                    {
                        ex.LogExceptionTrace(logger);
                    }
                    // Moves the picture to the old z-position and selects it. It then applies the
                    // old autoshape outline, which does nothing for a default type, and restores
                    // the old name.
                    resizedImg.SetZOrder(placeholder.ZOrder);
                    resizedImg.Select(Microsoft.Office.Core.MsoTriState.msoTrue);
                    resizedImg.FormatToAutoShape(autoShape);
                    resizedImg.Name = placeholder.Name;
                }
                return true;
            }
            return false;
        }
    }
}
