/*
 * Inserts an image file into the active PowerPoint slide, either replacing the selected shape or
 * laid out against the whole slide, and returns the selected slide range on request. InsertImage
 * sizes the picture through ShapeConfig.GetFillSize, which yields a scale factor, a position and
 * crop amounts, then adjusts the crops so that one side of the picture matches the target frame.
 * Empty special placeholders are recorded and deleted by GetAndDeletePlaceholders before the
 * picture is added. AddPlaceholders recreates them afterwards with their saved type, geometry,
 * rotation and z-order, so the two calls are used as a pair around each insertion.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt
{
    public static class PPInsertExtensions
    {
        /// <summary>
        /// Returns the selection's slide range when the active window has one, otherwise null; any
        /// COM error while reading the selection is logged and also yields null, so callers only
        /// need a null check.
        /// </summary>
        public static SlideRange GetSelectedSlideRange(this Application application)
        {
            try
            {
                if (application.ActiveWindow.Selection.HasSlideRange())
                    return application.ActiveWindow.Selection.SlideRange;
            }
            catch (Exception ex)
            { logger.LogExceptionTrace(ex); }

            return null;
        }

        /// <summary>
        /// Returns false only when no slide is current, after telling the user; otherwise it
        /// returns true. fillFreeform is true only when the selected shape was a freeform, which is
        /// then filled with the picture rather than replaced. For any other selected shape, the
        /// picture takes over its position, rotation, z-order and name.
        /// </summary>
        public static bool InsertImage(this Application application, ImageEventArgs imageArgs, out bool fillFreeform)
        {
            Slide currentSlide = null;
            Shape selectedShape = null;
            PlaceholderShape selectedPHShape = null;
            ShapeConfig config = null;
            PPAutoShape selectedPPAutoShape = null;
            List<PlaceholderShape> placeholders = null;
            float diff = 0;
            bool widthGreater = false;
            fillFreeform = false;

            currentSlide = application.ActiveWindow.Selection.CurrentSlideNoCheck();
            if (currentSlide == null)
            {
                ExceptionManager.ShowInformation("Please select a slide!");
                return false;
            }

            selectedShape = application.ActiveWindow.Selection.CurrentPPShape();

            Shape insertedShape = null;
            BRINENOR.EngineComponents.Configurations.Models.ImageSize shapeSize;

            config = new ShapeConfig();

            if (selectedShape != null)
            {
                config.HasShapeSelected = true;
                // The original shape is tagged as well, so a freeform filled below keeps the image
                // path.
                selectedShape.Tags.Add("ContainedImagePath", imageArgs.FilePath);
                selectedPPAutoShape = new PPAutoShape(selectedShape);

                if (selectedPPAutoShape.IsFreeformShape)
                {
                    selectedShape.Fill.UserPicture(imageArgs.FilePath);
                    fillFreeform = true;
                }
                else
                {
                    var name = selectedShape.Name;
                    // The name and InitialShapeName tag are read now because the original shape
                    // may be deleted before the picture is renamed.
                    var initialShapename = selectedShape.Tags["InitialShapeName"];

                    // Snapshot of the original geometry, taken before any deletion; the
                    // placeholder Type is read only for real placeholders, since PlaceholderFormat
                    // is only valid on placeholder shapes.
                    selectedPHShape = new PlaceholderShape()
                    {
                        Width = selectedShape.Width,
                        Height = selectedShape.Height,
                        Left = selectedShape.Left,
                        Top = selectedShape.Top,
                        Rotation = selectedShape.Rotation,
                        Id = selectedShape.Id,
                        ContainedType = selectedShape.Type,
                        Type = selectedShape.Type == MsoShapeType.msoPlaceholder ? selectedShape.PlaceholderFormat.Type : default(PpPlaceholderType),
                        ZOrder = selectedShape.ZOrderPosition
                    };

                    // Removes every other empty special placeholder; the selected id is passed so
                    // the selected shape is neither recorded nor deleted here.
                    placeholders = currentSlide.GetAndDeletePlaceholders(selectedPHShape.Id);

                    // An empty special selected shape is deleted now; it is not in the
                    // placeholders list, so it is not recreated.
                    if (selectedShape.IsSpecialShape() && !selectedShape.HasContent())
                    {
                        selectedShape.Delete();
                    }

                    // A width and height of -1 add the picture at its own size, placed at the
                    // original shape's top-left corner.
                    insertedShape = currentSlide.Shapes.AddPicture(imageArgs.FilePath,
                        MsoTriState.msoFalse, MsoTriState.msoTrue,
                        selectedPHShape.Left, selectedPHShape.Top,
                        -1, -1);

                    insertedShape.Tags.Add("ContainedImagePath", imageArgs.FilePath);
                    insertedShape.Select(MsoTriState.msoTrue);
                    // The aspect ratio is locked so that ScaleWidth below scales the height along
                    // with the width.
                    insertedShape.LockAspectRatio = MsoTriState.msoTrue;

                    config.ImageShapeSize = new Models.Size()
                    {
                        Width = insertedShape.Width,
                        Height = insertedShape.Height
                    };

                    // OriginalImageSize converts the pixel width and height to points through the
                    // image DPI, while ImageShapeSize is the size PowerPoint chose on insert.
                    config.OriginalImageSize = new Models.Size()
                    {
                        Width = imageArgs.Width.ToPoints(imageArgs.DPI),
                        Height = imageArgs.Height.ToPoints(imageArgs.DPI)
                    };

                    config.ShapeSize = new Models.Size()
                    {
                        Width = selectedPHShape.Width,
                        Height = selectedPHShape.Height
                    };

                    config.SlideSize = new Models.Size()
                    {
                        Width = application.ActivePresentation.PageSetup.SlideWidth,
                        Height = application.ActivePresentation.PageSetup.SlideHeight
                    };

                    config.ShapeLocation = new Models.Location()
                    {
                        Left = selectedPHShape.Left,
                        Top = selectedPHShape.Top
                    };

                    shapeSize = config.GetFillSize();

                    // A Factor of 0 skips scaling; otherwise the width is scaled relative to the
                    // current size from the top-left corner, and the locked ratio carries the
                    // height along.
                    if (shapeSize.Factor != 0)
                    {
                        insertedShape.ScaleWidth(shapeSize.Factor, MsoTriState.msoFalse, MsoScaleFrom.msoScaleFromTopLeft);
                    }
                    insertedShape.Left = shapeSize.Left;
                    insertedShape.Top = shapeSize.Top;
                    insertedShape.LockAspectRatio = MsoTriState.msoFalse;

                    insertedShape.PictureFormat.CropLeft = shapeSize.CropLeft;
                    insertedShape.PictureFormat.CropRight = shapeSize.CropRight;
                    insertedShape.PictureFormat.CropTop = shapeSize.CropTop;
                    insertedShape.PictureFormat.CropBottom = shapeSize.CropBottom;

                    // A positive CropTop means the fit crops vertically, so heights are compared;
                    // otherwise widths are compared. diff is the absolute gap between picture and
                    // frame in that dimension, and widthGreater is true when the picture is the
                    // larger one, heights included.
                    diff = shapeSize.CropTop > 0 ?
                        (insertedShape.Height > selectedPHShape.Height ? insertedShape.Height - selectedPHShape.Height : selectedPHShape.Height - insertedShape.Height) :
                        (insertedShape.Width > selectedPHShape.Width ? insertedShape.Width - selectedPHShape.Width : selectedPHShape.Width - insertedShape.Width);
                    widthGreater = shapeSize.CropTop > 0 ? insertedShape.Height > selectedPHShape.Height : insertedShape.Width > selectedPHShape.Width;
                    // A Factor of 0 means no scaling was applied, so the picture keeps a scale of 1.
                    var cropFactor = shapeSize.Factor != 0 ? shapeSize.Factor : 1;

                    // The gap is added to both opposite crops when the picture is larger and
                    // removed when it is smaller. It is divided by the scale because picture crops
                    // are measured against the unscaled picture. Example: widths 300 and 240 with
                    // Factor 0.5 give a diff of 60, so CropLeft and CropRight each grow by 120;
                    // the width and left are then forced to the frame's values.
                    if (shapeSize.CropTop > 0)
                    {
                        if (widthGreater)
                        {
                            insertedShape.PictureFormat.CropTop += diff / cropFactor;
                            insertedShape.PictureFormat.CropBottom += diff / cropFactor;
                        }
                        else
                        {
                            insertedShape.PictureFormat.CropTop -= diff / cropFactor;
                            insertedShape.PictureFormat.CropBottom -= diff / cropFactor;
                        }
                        insertedShape.Height = selectedPHShape.Height;
                        insertedShape.Top = selectedPHShape.Top;
                    }
                    else
                    {
                        if (widthGreater)
                        {
                            insertedShape.PictureFormat.CropLeft += diff / cropFactor;
                            insertedShape.PictureFormat.CropRight += diff / cropFactor;
                        }
                        else
                        {
                            insertedShape.PictureFormat.CropLeft -= diff / cropFactor;
                            insertedShape.PictureFormat.CropRight -= diff / cropFactor;
                        }
                        insertedShape.Width = selectedPHShape.Width;
                        insertedShape.Left = selectedPHShape.Left;
                    }

                    insertedShape.Rotation = selectedPHShape.Rotation;

                    // Failures while removing a non-placeholder original are only logged, so the
                    // inserted picture is still finished.
                    try
                    {
                        if (selectedShape.Type != MsoShapeType.msoPlaceholder)
                        {

                            selectedShape.DeleteText();
                            selectedShape.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.LogExceptionTrace(ex);
                    }

                    // Restores the original stacking position, then recreates the removed
                    // placeholders; the selected id is excluded here as well.
                    insertedShape.SetZOrder(selectedPHShape.ZOrder);
                    currentSlide.AddPlaceholders(placeholders, selectedPHShape.Id);

                    insertedShape.LockAspectRatio = MsoTriState.msoTrue;
                    insertedShape.Select(MsoTriState.msoTrue);
                    // FormatToAutoShape receives the wrapper built from the original shape before
                    // it was removed; the picture then takes the original name and
                    // InitialShapeName tag.
                    insertedShape.FormatToAutoShape(selectedPPAutoShape);
                    insertedShape.Name = name;
                    insertedShape.Tags.Add("InitialShapeName", initialShapename);
                }
            }
            else
            {
                // With nothing selected, -1 matches no shape id, so every empty special
                // placeholder on the slide is recorded and removed.
                placeholders = currentSlide.GetAndDeletePlaceholders(-1);

                insertedShape = currentSlide.Shapes.AddPicture(imageArgs.FilePath,
                    MsoTriState.msoFalse, MsoTriState.msoTrue,
                    0, 0,
                    -1, -1);
                insertedShape.Select(MsoTriState.msoTrue);
                insertedShape.LockAspectRatio = MsoTriState.msoTrue;
                insertedShape.Tags.Add("ContainedImagePath", imageArgs.FilePath);

                config.ImageShapeSize = new Models.Size()
                {
                    Width = insertedShape.Width,
                    Height = insertedShape.Height
                };

                config.OriginalImageSize = new Models.Size()
                {
                    Width = imageArgs.Width.ToPoints(imageArgs.DPI),
                    Height = imageArgs.Height.ToPoints(imageArgs.DPI)
                };

                // The whole slide, anchored at 0,0, is the target frame here, and only the
                // position and crops from GetFillSize are applied; Factor is not used in this
                // branch.
                config.ShapeSize = new Models.Size()
                {
                    Width = application.ActivePresentation.PageSetup.SlideWidth,
                    Height = application.ActivePresentation.PageSetup.SlideHeight
                };

                config.ShapeLocation = new Models.Location()
                {
                    Left = 0,
                    Top = 0
                };

                shapeSize = config.GetFillSize();

                insertedShape.Left = shapeSize.Left;
                insertedShape.Top = shapeSize.Top;
                insertedShape.LockAspectRatio = MsoTriState.msoFalse;

                insertedShape.PictureFormat.CropLeft = shapeSize.CropLeft;
                insertedShape.PictureFormat.CropRight = shapeSize.CropRight;
                insertedShape.PictureFormat.CropTop = shapeSize.CropTop;
                insertedShape.PictureFormat.CropBottom = shapeSize.CropBottom;
                // All recorded placeholders come back, and the picture is then moved in front of
                // them.
                currentSlide.AddPlaceholders(placeholders);
                insertedShape.ZOrder(MsoZOrderCmd.msoBringToFront);

                insertedShape.LockAspectRatio = MsoTriState.msoTrue;
                insertedShape.Select(MsoTriState.msoTrue);
            }

            return true;
        }

        /// <summary>
        /// Recreates each recorded placeholder whose id is not in exceptIds, using its saved type,
        /// position, size, rotation and z-order. A null slide does nothing; the list comes from
        /// GetAndDeletePlaceholders, which never returns null.
        /// </summary>
        private static void AddPlaceholders(this Slide slide, List<PlaceholderShape> placeholders, params int[] exceptIds)
        {
            if (slide == null) return;

            Shape placeholderShape;
            foreach (var placeholder in placeholders)
            {
                if (exceptIds.Contains(placeholder.Id))
                    continue;

                placeholderShape = slide.Shapes.AddPlaceholder(placeholder.Type, placeholder.Left, placeholder.Top, placeholder.Width, placeholder.Height);
                placeholderShape.Rotation = placeholder.Rotation;
                placeholderShape.SetZOrder(placeholder.ZOrder);
            }
        }

        /// <summary>
        /// Collects the placeholders on the slide that are special, have no content and do not have
        /// shapeId, saves their geometry, types and z-order, and deletes them. A null slide gives
        /// an empty list.
        /// </summary>
        private static List<PlaceholderShape> GetAndDeletePlaceholders(this Slide slide, int shapeId)
        {
            var placeholders = new List<PlaceholderShape>();
            if (slide == null) return placeholders;

            var shapes = new List<Shape>();
            foreach (Shape shape in slide.Shapes)
            {
                if (shape.Type == MsoShapeType.msoPlaceholder)
                {
                    if (shape.IsSpecialShape() && !shape.HasContent() && shape.Id != shapeId)
                    {
                        placeholders.Add(
                            new PlaceholderShape()
                            {
                                Width = shape.Width,
                                Height = shape.Height,
                                Left = shape.Left,
                                Top = shape.Top,
                                Rotation = shape.Rotation,
                                Id = shape.Id,
                                ContainedType = shape.PlaceholderFormat.ContainedType,
                                Type = shape.PlaceholderFormat.Type,
                                ZOrder = shape.ZOrderPosition
                            });

                        shapes.Add(shape);
                    }
                }
            }

            // Deletion waits until the foreach over slide.Shapes has finished, so the COM
            // collection is not changed while it is being enumerated; the list is then walked from
            // its last entry.
            for (int i = shapes.Count; i > 0; i--)
            {
                shapes.ElementAt(i - 1).Delete();
            }

            return placeholders;
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
