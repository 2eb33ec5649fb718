/*
 * Provides extension methods that pull the first slide, shape, inline shape, cell-free field or
 * other selected object out of a PowerPoint or Word selection, returning null instead of throwing.
 * Each getter checks the selection type or a collection count before reading the first item, since
 * Office collections are 1-based. Most getters log any COM exception through the shared class
 * logger before returning null. The Word field lookup works in two stages: CurrentField tries the
 * selection's own Fields and falls back to IsInField, which scans every field of the active
 * document.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using PP = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    public static class SelectionExtensions
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True only for a slide selection that holds at least one slide, so SlideRange[1] can be
        /// read afterwards.
        /// </summary>
        public static bool HasSlideRange(this Selection selection)
        {
            return selection.Type == PpSelectionType.ppSelectionSlides && selection.SlideRange.Count > 0;
        }

        /// <summary>
        /// Also accepts an empty selection (ppSelectionNone), which CurrentSlideOrNoSelection
        /// relies on to still try SlideRange in that state.
        /// </summary>
        public static bool HasSlideRangeOr(this Selection selection)
        {
            return selection.HasSlideRange() || selection.Type == PpSelectionType.ppSelectionNone;
        }

        /// <summary>
        /// Reads the first slide of the selection without checking its type, and swallows any
        /// failure silently with no logging.
        /// </summary>
        public static Slide CurrentSlideNoCheck(this Selection selection)
        {
            try
            {
                return selection.SlideRange[1];
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Has the same body as CurrentSlideNoCheck, so no selection check or logging takes place
        /// here either.
        /// </summary>
        public static Slide CurrentSlide(this Selection selection)
        {
            try
            {
                return selection.SlideRange[1];
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Unlike the two methods above, only reads SlideRange when HasSlideRangeOr passes, and
        /// logs the exception if reading it still fails.
        /// </summary>
        public static Slide CurrentSlideOrNoSelection(this Selection selection)
        {
            try
            {
                if (selection.HasSlideRangeOr())
                {
                    return selection.SlideRange[1];
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return null;
        }

        /// <summary>
        /// Text selections are accepted as well as shape selections, so selecting text inside a
        /// shape returns that shape.
        /// </summary>
        public static Shape CurrentPPShape(this Selection selection)
        {
            try
            {
                if (selection.Type == PpSelectionType.ppSelectionShapes ||
                    selection.Type == PpSelectionType.ppSelectionText)
                {
                    return selection.ShapeRange[1];
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return null;
        }

        /// <summary>
        /// Both the selection type and a non-zero count must hold before index 1 is read.
        /// </summary>
        public static Word.InlineShape CurrentInlineShape(this Word.Selection selection)
        {
            try
            {
                if (selection.Type == Word.WdSelectionType.wdSelectionInlineShape && selection.InlineShapes.Count > 0)
                {
                    return selection.InlineShapes[1];
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return null;
        }

        public static Word.Shape CurrentWordShape(this Word.Selection selection)
        {
            try
            {
                if (selection.Type == Word.WdSelectionType.wdSelectionShape && selection.ShapeRange.Count > 0)
                {
                    return selection.ShapeRange[1];
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return null;
        }

        /// <summary>
        /// When the selection holds no field, or reading Fields throws, the result comes from
        /// IsInField rather than null.
        /// </summary>
        public static Word.Field CurrentField(this Word.Selection selection)
        {
            try
            {
                if (selection.Fields.Count > 0)
                {
                    return selection.Fields[1];
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return selection.IsInField();
        }

        public static Word.Field IsInField(this Word.Selection selection)
        {
            try
            {
                // Matches the first document field whose code range contains the selection, or
                // whose code starts one character after the selection start (for example, a caret
                // at position 10 and field code starting at 11); returns null when none match or
                // the scan throws.
                return selection.Application.ActiveDocument.Fields.Cast<Word.Field>()
                        .FirstOrDefault(field => selection.InRange(field.Code) || field.Code.Start == selection.Start + 1);
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }

            return null;
        }
    }
}
