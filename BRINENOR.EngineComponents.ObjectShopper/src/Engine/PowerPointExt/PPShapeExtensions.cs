/*
 * Provides extension methods for PowerPoint shapes used when naming, classifying and reshaping
 * them. GetShapeName keeps a shape's first name in the "InitialShapeName" tag while a tag-based
 * name is shown, and hands it back once the tag text is empty. IsImageShape, CanCornersBeRounded
 * and GetRoundingFactor combine in RoundCorners, which toggles an image between plain and rounded
 * rectangle. Other methods classify placeholders, test whether a placeholder holds content, copy
 * an autoshape format, move a shape step by step in z-order and clear its text. Most COM reads
 * that may fail are wrapped in try blocks that log and fall back.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using NLog;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt
{
    public static class PPShapeExtensions
    {
        /// <summary>
        /// Shared by every method here that logs exceptions.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private const string DefaultTypeDescription = "Shape";

        /// <summary>
        /// Scales roundSize by 7.2 and divides by the shorter side. For example, roundSize 10 on a
        /// 144 by 72 shape gives 72 / 72 = 1.0, which RoundCorners writes to the first adjustment.
        /// </summary>
        public static float GetRoundingFactor(this Shape shape, int roundSize)
        {
            return roundSize * 7.2f / Math.Min(shape.Width, shape.Height);
        }

        /// <summary>
        /// With empty tags, a stored initial name wins and the tag is then set to empty; without
        /// one, the shape name is used unless it is blank or contains "#[", in which case the type
        /// description is used. With non-empty tags, the current name is saved as the initial name
        /// if none is stored yet, and the tags text is returned.
        /// </summary>
        public static string GetShapeName(this Shape shape, string tags)
        {
            string name;

            try
            {
                name = string.Empty;
                // A null shape yields an empty string, not DefaultTypeDescription; that value is
                // returned only when an exception is caught.
                if (shape == null) return name;

                name = shape.Name;
                string initialName = shape.Tags["InitialShapeName"];

                if (string.IsNullOrEmpty(tags))
                {
                    if (string.IsNullOrWhiteSpace(initialName))
                    {
                        name = (!string.IsNullOrWhiteSpace(name) && !name.Contains("#[")) ? name : shape.GetShapeTypeDescription();
                    }
                    else
                    {
                        name = initialName;
                        shape.Tags.Add("InitialShapeName", string.Empty);
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(initialName)) shape.Tags.Add("InitialShapeName", name);
                    name = tags;
                }

                return name;
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
                return DefaultTypeDescription;
            }
        }

        /// <summary>
        /// Null and any shape type other than placeholder or picture map to DefaultTypeDescription.
        /// </summary>
        public static string GetShapeTypeDescription(this Shape shape)
        {
            if (shape == null) return DefaultTypeDescription;

            string type = DefaultTypeDescription;
            switch (shape.Type)
            {
                case MsoShapeType.msoPlaceholder:
                    type = "Placeholder";
                    break;
                case MsoShapeType.msoPicture:
                case MsoShapeType.msoLinkedPicture:
                    type = "Picture";
                    break;
            }
            return type;
        }

        /// <summary>
        /// Every non-placeholder shape counts as special; a placeholder counts only when its kind
        /// is one of the content kinds listed below, such as chart, table or picture.
        /// </summary>
        public static bool IsSpecialShape(this Shape shape)
        {
            if (shape == null) return false;

            if (shape.Type != MsoShapeType.msoPlaceholder) return true;

            switch (shape.PlaceholderFormat.Type)
            {
                case PpPlaceholderType.ppPlaceholderMixed:
                case PpPlaceholderType.ppPlaceholderObject:
                case PpPlaceholderType.ppPlaceholderChart:
                case PpPlaceholderType.ppPlaceholderBitmap:
                case PpPlaceholderType.ppPlaceholderMediaClip:
                case PpPlaceholderType.ppPlaceholderOrgChart:
                case PpPlaceholderType.ppPlaceholderTable:
                case PpPlaceholderType.ppPlaceholderVerticalObject:
                case PpPlaceholderType.ppPlaceholderPicture:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Three checks are tried in order: the shape's own type, a picture or textured fill, and
        /// the type contained in a placeholder. Each of the last two has its own try block, so a
        /// failed fill read still lets the placeholder check run.
        /// </summary>
        public static bool IsImageShape(this Shape shape)
        {
            if (shape.Type == MsoShapeType.msoPicture || shape.Type == MsoShapeType.msoLinkedPicture)
            {
                return true;
            }
            try
            {
                FillFormat fill = null;
                fill = shape.Fill;
                if (fill != null && (fill.Type == MsoFillType.msoFillPicture || fill.Type == MsoFillType.msoFillTextured))
                {
                    return true;
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            try
            {
                if (shape.Type == MsoShapeType.msoPlaceholder)
                {
                    MsoShapeType innerType = shape.PlaceholderFormat.ContainedType;
                    if (innerType == MsoShapeType.msoPicture || innerType == MsoShapeType.msoLinkedPicture)
                    {
                        return true;
                    }
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return false;
        }

        /// <summary>
        /// innerType stays 0 for non-placeholders or when reading the contained type fails, which
        /// makes the final test return false.
        /// </summary>
        public static bool HasContent(this Shape shape)
        {
            if (shape == null) return false;

            MsoShapeType innerType = 0;

            try
            {
                if (shape.Type == MsoShapeType.msoPlaceholder)
                {
                    innerType = shape.PlaceholderFormat.ContainedType;
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }


            // A placeholder containing an autoshape has content only if its text frame holds text;
            // any error while reading TextFrame2 counts as no content.
            if (innerType == MsoShapeType.msoAutoShape)
            {
                if (shape.HasTextFrame == MsoTriState.msoTrue)
                {
                    try
                    {
                        if (shape.TextFrame2 != null && shape.TextFrame2.HasText == MsoTriState.msoTrue)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }

                return false;
            }
            return innerType != 0;
        }

        /// <summary>
        /// Returns without changes for a null format or an AutoShapeType of 0. The loop maps the
        /// 1-based Adjustments indexer onto the 0-based ElementAt of the stored list.
        /// </summary>
        public static void FormatToAutoShape(this Shape shape, PPAutoShape shapeFormat)
        {
            if (shapeFormat == null || shapeFormat.AutoShapeType == 0) return;

            shape.AutoShapeType = shapeFormat.AutoShapeType;
            for (var j = 1; j <= shapeFormat.Adjustments.Count; j++)
            {
                shape.Adjustments[j] = shapeFormat.Adjustments.ElementAt(j - 1);
            }
        }

        /// <summary>
        /// msoShapeNotPrimitive is accepted too, so RoundCorners can act on shapes that are not
        /// basic rectangles.
        /// </summary>
        private static bool CanCornersBeRounded(this Shape shape)
        {
            return shape.AutoShapeType == MsoAutoShapeType.msoShapeRectangle ||
                  shape.AutoShapeType == MsoAutoShapeType.msoShapeRoundedRectangle ||
                  shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive;
        }

        public static void RoundCorners(this Shape shape, int roundSize)
        {
            // Both guards must pass; any non-image shape or unsupported autoshape type is left
            // untouched.
            if (!IsImageShape(shape) || !CanCornersBeRounded(shape)) return;

            if (shape.AutoShapeType == MsoAutoShapeType.msoShapeRectangle)
            {
                shape.AutoShapeType = MsoAutoShapeType.msoShapeRoundedRectangle;
                // A roundSize of 0 is replaced by RoundCornersSize for ShopperType.RoundedImage
                // before the factor is computed.
                roundSize = roundSize == 0 ? ShopperType.RoundedImage.RoundCornersSize() : roundSize;
                shape.Adjustments[1] = shape.GetRoundingFactor(roundSize);
            }
            else
            {
                //we are rounding already rounded rectangles back to normal
                shape.AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
            }
        }

        /// <summary>
        /// Moves one z-order step per call because the move commands shift a single position. For
        /// example, position 5 with desired position 2 sends backward three times. The step count
        /// is computed once from the starting position.
        /// </summary>
        public static void SetZOrder(this Shape shape, int desiredPosition)
        {
            if (shape.ZOrderPosition > desiredPosition)
            {
                var step = shape.ZOrderPosition - desiredPosition;
                for (var j = 1; j <= step; j++)
                {
                    shape.ZOrder(MsoZOrderCmd.msoSendBackward);
                }
            }
            else if (shape.ZOrderPosition < desiredPosition)
            {
                var step = desiredPosition - shape.ZOrderPosition;
                for (var j = 1; j <= step; j++)
                {
                    shape.ZOrder(MsoZOrderCmd.msoBringForward);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the shape reports a text frame. Reading the frame and deleting its
        /// text are logged separately, so a null frame skips the delete.
        /// </summary>
        public static void DeleteText(this Shape shape)
        {
            TextFrame2 textFrame = null;
            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                try
                {
                    textFrame = shape.TextFrame2;
                }
                catch (Exception exc)
                {
                    exc.LogExceptionTrace(logger);
                }

                try
                {
                    if (textFrame != null)
                    {
                        textFrame.DeleteText();
                    }
                }
                catch (Exception exc)
                {
                    exc.LogExceptionTrace(logger);
                }
            }
        }
    }
}
