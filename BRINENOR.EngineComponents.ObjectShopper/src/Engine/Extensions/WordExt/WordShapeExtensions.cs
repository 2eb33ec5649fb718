/*
 * Helpers for Word floating and inline shapes. One pair tells whether a shape shows an image,
 * either by its type or by a picture or texture fill. Another toggles image rectangles between
 * square and rounded corners. The rest step a shape to a given z-order position and copy an
 * autoshape type and its adjustments onto a shape. InsertImage uses the last two to give a
 * replacement picture the stacking and outline of the shape it replaces.
 */
using System;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using Shape = Microsoft.Office.Interop.Word.Shape;
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions.WordExt
{
    public static class WordShapeExtensions
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Turns a corner size into an adjustment relative to the shorter side. Example: size 5 on
        /// a 72x144 shape gives 5 * 7.2 / 72 = 0.5.
        /// </summary>
        private static float GetRoundingFactor(this Shape shape, int roundSize)
        {
            return (roundSize * 7.2f / Math.Min(shape.Width, shape.Height));
        }
        public static bool IsImageShape(this Shape shape)
        {
            // If reading Fill throws, fill stays null and only the shape type decides.
            FillFormat fill = null;
            try
            {
                fill = shape.Fill;
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
            return (shape.Type == MsoShapeType.msoPicture || shape.Type == MsoShapeType.msoLinkedPicture) ||
                   (fill != null
                    && (fill.Type == MsoFillType.msoFillPicture ||
                        fill.Type == MsoFillType.msoFillTextured));
        }

        public static bool IsImageShape(this InlineShape shape)
        {
            FillFormat fill = null;
            try
            {
                fill = shape.Fill;
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
            return (shape.Type == WdInlineShapeType.wdInlineShapeLinkedPicture || shape.Type == WdInlineShapeType.wdInlineShapePicture) ||
                   (fill != null
                    && (fill.Type == MsoFillType.msoFillPicture ||
                        fill.Type == MsoFillType.msoFillTextured));
        }

        public static void RoundCorners(this Shape shape, int roundSize = 0)
        {
            // Acts only on image shapes whose type is an autoshape. A rectangle becomes a rounded
            // rectangle, with the configured default size used when roundSize is 0; rounded,
            // non-primitive and mixed shapes become plain rectangles.
            if (shape.IsImageShape()
                && (shape.AutoShapeType == MsoAutoShapeType.msoShapeRectangle
                    || shape.AutoShapeType == MsoAutoShapeType.msoShapeRoundedRectangle
                    || shape.AutoShapeType == MsoAutoShapeType.msoShapeNotPrimitive
                    || shape.AutoShapeType == MsoAutoShapeType.msoShapeMixed)
                   )
            {
                {
                    if (shape.Type != MsoShapeType.msoAutoShape)
                        return;
                    if (shape.AutoShapeType == MsoAutoShapeType.msoShapeRectangle)
                    {
                        shape.AutoShapeType = MsoAutoShapeType.msoShapeRoundedRectangle;
                        roundSize = (roundSize == 0) ? ShopperType.Word.RoundCornersSize() : roundSize;
                        shape.Adjustments[1] = shape.GetRoundingFactor(roundSize);
                    }
                    else
                    {
                        shape.AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
                    }
                }
            }
        }

        /// <summary>
        /// Moves one level per step, as many times as the positions differ. Example: from 5 to 3 it
        /// sends the shape backward twice.
        /// </summary>
        public static void SetZOrder(this Shape shape, int desiredPosition)
        {
            // Equal positions leave the shape where it is; each loop pass moves it by a single
            // level.
            var position = shape.ZOrderPosition;
            if (position > desiredPosition)
            {
                for (int i = 0; i < position - desiredPosition; i++)
                {
                    shape.ZOrder(MsoZOrderCmd.msoSendBackward);
                }
            }
            else if (position < desiredPosition)
            {
                for (int i = 0; i < desiredPosition - position; i++)
                {
                    shape.ZOrder(MsoZOrderCmd.msoBringForward);
                }
            }
        }

        /// <summary>
        /// Does nothing for null or the default type. Otherwise copies the adjustments in stored
        /// order (Adjustments is 1-based on the COM side, 0-based in the list).
        /// </summary>
        public static void FormatToAutoShape(this Shape shape, WordAutoShape shapeFormat)
        {
            if (shapeFormat == null || shapeFormat.AutoShapeType == default(MsoAutoShapeType))
                return;
            shape.AutoShapeType = shapeFormat.AutoShapeType;
            for (int i = 0; i < shapeFormat.Adjustments.Count; i++)
            {
                shape.Adjustments[i + 1] = shapeFormat.Adjustments.ElementAt(i);
            }
        }
    }
}
