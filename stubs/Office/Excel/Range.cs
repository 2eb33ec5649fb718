// Stand-in for Excel's Range: a rectangular block of one sheet of the in-memory workbook. Values read back
// as Excel gives them through COM (double, string, bool, DateTime; a block as a 1-based object[,]); text
// written to Value is entered as a user types it (a leading "=" makes a formula, numbers in the current
// culture become numbers), and formulas are computed when read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : IEnumerable
    {
        private readonly int countBy; // 0 cells, 1 rows, 2 columns

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2, int countBy = 0)
        {
            if (row1 < 1 || col1 < 1 || row2 > CellAddress.MaxRow || col2 > CellAddress.MaxColumn)
                throw Worksheet.Fail("Range outside the sheet");
            Sheet = sheet;
            Row1 = row1; Col1 = col1; Row2 = row2; Col2 = col2;
            this.countBy = countBy;
        }

        internal Worksheet Sheet { get; }
        internal int Row1 { get; }
        internal int Col1 { get; }
        internal int Row2 { get; }
        internal int Col2 { get; }
        private int RowCount => Row2 - Row1 + 1;
        private int ColumnCount => Col2 - Col1 + 1;

        public Worksheet Worksheet => Sheet;
        public Application Application => Sheet.Application;
        public int Row => Row1;
        public int Column => Col1;

        /// <summary>Position in points; the stand-in keeps Excel's default sizes (columns 48, rows 15 points).</summary>
        public double Left => (Col1 - 1) * 48.0;
        public double Top => (Row1 - 1) * 15.0;

        public dynamic Value { get => Read(false); set => Write(value, CultureInfo.CurrentCulture); }
        public dynamic Value2 { get => Read(true); set => Write(value, CultureInfo.CurrentCulture); }
        /// <summary>
        /// RangeValueDataType is ignored, so this always gives the plain values, whereas Excel
        /// returns other forms, such as XML, for the other data types.
        /// </summary>
        public dynamic get_Value(object RangeValueDataType = null) => Read(false);

        /// <summary>Formula text of formula cells; constants as Excel's formula language writes them.</summary>
        public dynamic Formula
        {
            get
            {
                if (RowCount == 1 && ColumnCount == 1) return FormulaOf(Row1, Col1);
                var result = Block();
                for (int r = 0; r < RowCount; r++)
                    for (int c = 0; c < ColumnCount; c++)
                        result.SetValue(FormulaOf(Row1 + r, Col1 + c), r + 1, c + 1);
                return result;
            }
            set => Write(value, CultureInfo.InvariantCulture);
        }

        public object Style
        {
            // Gives the first cell's style name as a string, or "Normal" when that cell is not
            // stored, where Excel gives a Style object instead.
            get => Sheet.GetCell(Row1, Col1, false)?.Style ?? "Normal";
            set { foreach (var (r, c) in Positions()) Sheet.GetCell(r, c, true).Style = value; }
        }

        public IndexedProperty<Range> Offset =>
            new IndexedProperty<Range>((rows, columns) => Sheet.Area(Row1 + ToInt(rows, 0), Col1 + ToInt(columns, 0),
                                                                      Row2 + ToInt(rows, 0), Col2 + ToInt(columns, 0)));

        public IndexedProperty<Range> Resize =>
            new IndexedProperty<Range>((rows, columns) => Sheet.Area(Row1, Col1, Row1 + ToInt(rows, RowCount) - 1,
                                                                      Col1 + ToInt(columns, ColumnCount) - 1));

        public Range Cells => new Range(Sheet, Row1, Col1, Row2, Col2);
        public Range Rows => new Range(Sheet, Row1, Col1, Row2, Col2, 1);
        public Range Columns => new Range(Sheet, Row1, Col1, Row2, Col2, 2);
        public Range EntireRow => new Range(Sheet, Row1, 1, Row2, CellAddress.MaxColumn, 1);
        public Range EntireColumn => new Range(Sheet, 1, Col1, CellAddress.MaxRow, Col2, 2);

        public int Count => countBy == 1 ? RowCount : countBy == 2 ? ColumnCount : RowCount * ColumnCount;

        /// <summary>rng[k] counts cells row by row (rows or columns for Rows/Columns); rng[r, c] is relative.</summary>
        [IndexerName("_Default")]
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int k = ToInt(RowIndex, 1);
                if (CellAddress.IsMissing(ColumnIndex))
                {
                    if (countBy == 1) return Sheet.Area(Row1 + k - 1, Col1, Row1 + k - 1, Col2);
                    if (countBy == 2) return Sheet.Area(Row1, Col1 + k - 1, Row2, Col1 + k - 1);
                    int row = Row1 + (k - 1) / ColumnCount, col = Col1 + (k - 1) % ColumnCount;
                    return Sheet.Area(row, col, row, col);
                }
                int c = ToInt(ColumnIndex, 1);
                return Sheet.Area(Row1 + k - 1, Col1 + c - 1, Row1 + k - 1, Col1 + c - 1);
            }
        }

        public AddressProperty Address => new AddressProperty(this);

        internal string GetAddress(bool rowAbsolute, bool columnAbsolute, XlReferenceStyle style, bool external)
        {
            var address = CellAddress.Format(Row1, Col1, Row2, Col2, rowAbsolute, columnAbsolute, style);
            return external ? "[" + Sheet.Parent.Name + "]" + CellAddress.QuoteSheet(Sheet.Name) + "!" + address : address;
        }

        /// <summary>Whole rows are inserted above the range; otherwise its cells shift down (or right).</summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            // When Shift is omitted, cells always shift down here unless whole rows are given,
            // whereas Excel picks the direction from the range's shape; CopyOrigin is ignored, so
            // no formatting is copied from the neighbouring cells.
            bool right = Shift is XlInsertShiftDirection d ? d == XlInsertShiftDirection.xlShiftToRight
                       : Shift is int i && i == (int)XlInsertShiftDirection.xlShiftToRight;
            if (Col1 == 1 && Col2 == CellAddress.MaxColumn) Sheet.InsertRows(Row1, RowCount);
            else if (right) Sheet.ShiftCells(Row1, Row2, Col1, CellAddress.MaxColumn, 0, ColumnCount);
            else Sheet.ShiftCells(Row1, CellAddress.MaxRow, Col1, Col2, RowCount, 0);
            return true;
        }

        public object ClearFormats()
        {
            foreach (var cell in Sheet.CellsIn(Row1, Col1, Row2, Col2)) cell.Value.Style = null;
            return true;
        }

        public object ClearContents()
        {
            foreach (var cell in Sheet.CellsIn(Row1, Col1, Row2, Col2)) { cell.Value.Constant = null; cell.Value.Formula = null; }
            return true;
        }

        /// <summary>Column widths are not kept by the stand-in: nothing to fit.</summary>
        public object AutoFit() => true;

        /// <summary>Replaces text in the cells' formulas and text constants, as Excel's Replace does.</summary>
        public bool Replace(object What, object Replacement, object LookAt = null, object SearchOrder = null,
            object MatchCase = null, object MatchByte = null, object SearchFormat = null, object ReplaceFormat = null)
        {
            // SearchOrder, MatchByte and the format arguments are ignored, and What is matched
            // literally, whereas Excel treats * and ? as wildcards; an omitted LookAt or MatchCase
            // means part and case-insensitive here rather than Excel's last used setting.
            string what = What?.ToString() ?? "", replacement = Replacement?.ToString() ?? "";
            bool whole = LookAt is XlLookAt l && l == XlLookAt.xlWhole || LookAt is int li && li == (int)XlLookAt.xlWhole;
            var comparison = MatchCase is bool m && m ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            if (what.Length == 0) return false;
            foreach (var entry in Sheet.CellsIn(Row1, Col1, Row2, Col2).ToList())
            {
                string text = entry.Value.Formula ?? entry.Value.Constant as string;
                if (text == null) continue;
                string result;
                if (whole) result = string.Equals(text, what, comparison) ? replacement : text;
                else
                {
                    result = text;
                    for (int at = result.IndexOf(what, comparison); at >= 0;
                         at = result.IndexOf(what, at + replacement.Length, comparison))
                        result = result.Substring(0, at) + replacement + result.Substring(at + what.Length);
                }
                if (result != text) Sheet.SetCell(entry.Key.Item1, entry.Key.Item2, result, CultureInfo.InvariantCulture);
            }
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            if (countBy == 1) for (int r = Row1; r <= Row2; r++) yield return Sheet.Area(r, Col1, r, Col2);
            else if (countBy == 2) for (int c = Col1; c <= Col2; c++) yield return Sheet.Area(Row1, c, Row2, c);
            else foreach (var (r, c) in Positions()) yield return Sheet.Area(r, c, r, c);
        }

        private IEnumerable<(int, int)> Positions()
        {
            for (int r = Row1; r <= Row2; r++)
                for (int c = Col1; c <= Col2; c++)
                    yield return (r, c);
        }

        private Array Block() => Array.CreateInstance(typeof(object), new[] { RowCount, ColumnCount }, new[] { 1, 1 });

        private object Read(bool value2)
        {
            if (RowCount == 1 && ColumnCount == 1) return Outward(Sheet.ValueOf(Row1, Col1), value2);
            var result = Block();
            for (int r = 0; r < RowCount; r++)
                for (int c = 0; c < ColumnCount; c++)
                    result.SetValue(Outward(Sheet.ValueOf(Row1 + r, Col1 + c), value2), r + 1, c + 1);
            return result;
        }

        private static object Outward(object value, bool value2)
        {
            // Error values come back as their text here, where Excel returns an Int32 error code
            // through COM.
            if (value is CellError e) return e.Text;
            if (value2 && value is DateTime d) return d.ToOADate();
            return value;
        }

        private object FormulaOf(int row, int column)
        {
            var cell = Sheet.GetCell(row, column, false);
            if (cell == null || cell.IsEmpty) return "";
            if (cell.Formula != null) return cell.Formula;
            switch (cell.Constant)
            {
                case double d: return d.ToString("R", CultureInfo.InvariantCulture);
                case bool b: return b ? "TRUE" : "FALSE";
                case CellError e: return e.Text;
                default: return cell.Constant;
            }
        }

        private void Write(object value, CultureInfo culture)
        {
            if (value is Range source) value = source.Read(false);
            if (value is Array array && array.Rank == 2)
            {
                int rowBase = array.GetLowerBound(0), colBase = array.GetLowerBound(1);
                foreach (var (r, c) in Positions())
                {
                    int i = r - Row1, j = c - Col1;
                    Sheet.SetCell(r, c, i < array.GetLength(0) && j < array.GetLength(1) ? array.GetValue(rowBase + i, colBase + j)
                                                                                          : CellError.NA, culture);
                }
            }
            else if (value is Array row && row.Rank == 1 && !(value is byte[]))
            {
                foreach (var (r, c) in Positions())
                    Sheet.SetCell(r, c, c - Col1 < row.Length ? row.GetValue(row.GetLowerBound(0) + c - Col1) : CellError.NA, culture);
            }
            else
            {
                foreach (var (r, c) in Positions()) Sheet.SetCell(r, c, value, culture);
            }
        }

        private static int ToInt(object value, int missing) =>
            CellAddress.IsMissing(value) ? missing : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }
}
