/*
 * Provides helpers for Word selections inside tables. They describe the selection type, detect
 * whether the selection is in a table, and fetch the first selected cell or table, returning null
 * on failure. GetCellSize builds on IsInTable and CurrentCell to size an image so it fits the
 * current cell under that cell's height rule. DeleteCellFields removes every field from a cell's
 * range.
 */
using System;
using Microsoft.Office.Interop.Word;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using WD = Microsoft.Office.Interop.Word;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    public static class TableExtensions
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Produces a readable label; any type not listed, such as a shape selection, yields
        /// "(unknown)".
        /// </summary>
        public static string ShowSelectionType(this Selection selection)
        {
            switch (selection.Type)
            {
                case WdSelectionType.wdSelectionBlock:
                    return "block";
                case WdSelectionType.wdSelectionColumn:
                    return "column";
                case WdSelectionType.wdSelectionFrame:
                    return "frame";
                case WdSelectionType.wdSelectionInlineShape:
                    return "inline shape";
                case WdSelectionType.wdSelectionIP:
                    return "insertion point";
                case WdSelectionType.wdSelectionNormal:
                    return "normal text";
                case WdSelectionType.wdNoSelection:
                    return "no selection";
                case WdSelectionType.wdSelectionRow:
                    return "row";
                default:
                    return "(unknown)";
            }
        }

        public static bool IsInTable(this Selection selection)
        {
            // Reads Word's wdWithInTable information flag for the selection.
            return selection.Information[WdInformation.wdWithInTable] == true;
        }

        public static Cell CurrentCell(this Selection selection)
        {
            try
            {
                // Checks table membership first so Cells is not read for selections outside
                // tables, then requires at least one cell before reading index 1.
                if (selection.IsInTable() && selection.Cells.Count > 0)
                {
                    return selection.Cells[1];
                }
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }
            return null;
        }

        public static WD.Table CurrentTable(this WD.Selection selection)
        {
            try
            {
                // Unlike CurrentCell, relies only on the Tables count and does not check
                // IsInTable.
                if (selection.Tables.Count > 0)
                    return selection.Tables[1];
            }
            catch (Exception exc)
            {
                exc.LogExceptionTrace(logger);
            }
            return null;
        }
        
        /// <summary>
        /// Returns null outside a table or when no cell is found; otherwise width is the cell width
        /// minus left and right padding. Height scales the image to the full cell width, not the
        /// padded width: an image of 200 by 100 in a 150-wide cell gives 75.
        /// </summary>
        public static Size GetCellSize(this Selection selection, float imageWidth, float imageHeight)
        {
            if (!selection.IsInTable()) return null;
            var cell = selection.CurrentCell();
            if (cell == null) return null;

            var ret = new Size();

            ret.Width = cell.Width - cell.LeftPadding - cell.RightPadding;

            // Only the three listed height rules assign Height; for any other rule it keeps
            // whatever Size starts with before the padding is subtracted.
            switch (cell.HeightRule)
            {
                case WdRowHeightRule.wdRowHeightAuto:
                    // The arithmetic is float, so an imageWidth of zero gives an infinite or NaN
                    // height rather than an exception.
                    ret.Height = imageHeight*cell.Width/imageWidth;
                    break;
                case WdRowHeightRule.wdRowHeightAtLeast:
                    var calcH = imageHeight*cell.Width/imageWidth;
                    // When the cell's range counts exactly one word, the larger of the scaled
                    // height and the current cell height wins; otherwise the scaled height is used
                    // even if smaller.
                    ret.Height = cell.Range.Words.Count == 1 ? (calcH > cell.Height ? calcH : cell.Height) : calcH;
                    break;
                case WdRowHeightRule.wdRowHeightExactly:
                    ret.Height = cell.Height;
                    break;
            }

            // Vertical padding is subtracted under every rule, including the fixed height of
            // wdRowHeightExactly.
            ret.Height -= cell.TopPadding + cell.BottomPadding;
            return ret;
        }

        /// <summary>
        /// A null cell is ignored. The range is wrapped by WithComCleanup inside a using block so
        /// the wrapper is disposed once all fields have been deleted.
        /// </summary>
        public static void DeleteCellFields(this Cell cell)
        {
            if (cell == null) return;

            using (var cellRange = cell.Range.WithComCleanup())
            {
                foreach (Field field in cellRange.Resource.Fields.ComLinq<Field>())
                {
                    field.Delete();
                }
            }
        }
    }
}
