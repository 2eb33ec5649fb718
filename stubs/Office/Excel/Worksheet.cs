// Stand-in for Excel's Worksheet: one sheet of an in-memory workbook, its cells (constants and formulas),
// its sheet-level names, print area and visibility. Formulas are computed when read (FormulaEvaluator),
// so the sheet is always calculated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet : _Worksheet
    {
        private readonly Dictionary<(int, int), Cell> cells = new Dictionary<(int, int), Cell>();
        private string name;

        internal Worksheet(Workbook parent, string name)
        {
            Parent = parent;
            this.name = name;
            Names = new Names(parent, this);
            PageSetup = new PageSetup(this);
        }

        public Workbook Parent { get; }
        public Application Application => Parent.Application;

        public string Name
        {
            get => name;
            set
            {
                Parent.CheckSheetName(this, value);
                name = value;
            }
        }

        public int Index => Parent.SheetList.IndexOf(this) + 1;
        /// <summary>
        /// Nothing stops the last visible sheet from being hidden, unlike Excel, which raises an
        /// error then.
        /// </summary>
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public Names Names { get; }
        public PageSetup PageSetup { get; }
        public Shapes Shapes { get; } = new Shapes();
        internal readonly List<ChartObject> ChartObjectList = new List<ChartObject>();

        /// <summary>The sheet's charts, or one of them by position or name.</summary>
        public dynamic ChartObjects(object Index = null) => Index == null ? new ChartObjects(this) : (object)new ChartObjects(this)[Index];

        /// <summary>Range[address or name] or Range[cell1, cell2] (the block spanning both).</summary>
        public IndexedProperty<Range> Range => new IndexedProperty<Range>(GetRange);

        public Range Cells => Area(1, 1, CellAddress.MaxRow, CellAddress.MaxColumn);
        public Range Rows => new Range(this, 1, 1, CellAddress.MaxRow, CellAddress.MaxColumn, 1);
        public Range Columns => new Range(this, 1, 1, CellAddress.MaxRow, CellAddress.MaxColumn, 2);

        /// <summary>The block from the first to the last cell that holds something (A1 on an empty sheet).</summary>
        public Range UsedRange
        {
            get
            {
                var used = cells.Where(c => !c.Value.IsEmpty).Select(c => c.Key).ToList();
                if (used.Count == 0) return Area(1, 1, 1, 1);
                return Area(used.Min(k => k.Item1), used.Min(k => k.Item2), used.Max(k => k.Item1), used.Max(k => k.Item2));
            }
        }

        public void Activate() => Parent.Active = this;
        /// <summary>
        /// Replace is ignored and only one sheet is active at a time, whereas in Excel a false
        /// Replace adds the sheet to the current selection.
        /// </summary>
        public void Select(object Replace = null) => Activate();

        /// <summary>Formulas are computed when read, so there is nothing left to calculate.</summary>
        public void Calculate() { }

        /// <summary>Copies the sheet, its cells, print area and names (workbook names on it become the copy's own).</summary>
        public void Copy(object Before = null, object After = null)
        {
            if (CellAddress.IsMissing(Before) && CellAddress.IsMissing(After))
                throw new NotSupportedException("Copying a sheet into a new workbook is not supported by the stand-in");
            string copyName;
            int n = 2;
            do copyName = (Name.Length > 26 ? Name.Remove(26) : Name) + " (" + n++ + ")";
            while (Parent.FindSheet(copyName) != null);
            var copy = new Worksheet(Parent, copyName) { Visible = Visible };
            // Charts and shapes are not copied, unlike Excel, where the copy carries them.
            foreach (var cell in cells) copy.cells[cell.Key] = cell.Value.Clone();
            copy.PageSetup.CopyFrom(PageSetup);
            foreach (var n1 in Names.List.Concat(Parent.Names.List.Where(x => x.Sheet == this)))
                copy.Names.List.Add(n1.CopyTo(copy.Names, n1.Sheet == this ? copy : n1.Sheet));
            Parent.Place(copy, Before, After);
            Parent.Active = copy;
        }

        public void Move(object Before = null, object After = null)
        {
            // With neither Before nor After the sheet goes last in this workbook, unlike Excel,
            // which moves it into a new workbook.
            Parent.SheetList.Remove(this);
            Parent.Place(this, Before, After);
        }

        internal Range Area(int row1, int col1, int row2, int col2) => new Range(this, row1, col1, row2, col2);

        private Range GetRange(object cell1, object cell2)
        {
            var first = Resolve(cell1);
            if (CellAddress.IsMissing(cell2)) return first;
            var second = Resolve(cell2);
            return Area(Math.Min(first.Row1, second.Row1), Math.Min(first.Col1, second.Col1),
                        Math.Max(first.Row2, second.Row2), Math.Max(first.Col2, second.Col2));
        }

        private Range Resolve(object cell)
        {
            if (cell is Range range)
            {
                if (range.Sheet != this) throw Fail("The range is on another sheet");
                return range;
            }
            string text = cell?.ToString() ?? "";
            if (CellAddress.TryParse(text, out var sheet, out var r1, out var c1, out var r2, out var c2))
            {
                if (sheet != null && !string.Equals(sheet, Name, StringComparison.OrdinalIgnoreCase))
                    throw Fail("The range " + text + " is on another sheet");
                return Area(r1, c1, r2, c2);
            }
            var found = Names.Find(text) ?? Parent.Names.Find(text);
            if (found?.Sheet == this) return found.RefersToRange;
            throw Fail("No range " + text + " on sheet " + Name);
        }

        internal static COMException Fail(string message) => new COMException(message, unchecked((int)0x800A03EC));

        internal Cell GetCell(int row, int column, bool create)
        {
            if (!cells.TryGetValue((row, column), out var cell) && create) cells[(row, column)] = cell = new Cell();
            return cell;
        }

        internal IEnumerable<KeyValuePair<(int, int), Cell>> CellsIn(int row1, int col1, int row2, int col2) =>
            cells.Where(c => c.Key.Item1 >= row1 && c.Key.Item1 <= row2 && c.Key.Item2 >= col1 && c.Key.Item2 <= col2);

        internal IEnumerable<KeyValuePair<(int, int), Cell>> AllCells => cells;

        /// <summary>The cell's value; a formula is computed now.</summary>
        internal object ValueOf(int row, int column)
        {
            var cell = GetCell(row, column, false);
            if (cell?.Formula != null) return FormulaEvaluator.Evaluate(this, row, column, cell.Formula);
            return cell?.Constant;
        }

        /// <summary>Enters a value as Excel does: "=..." is a formula, "'..." text, number text a number.</summary>
        internal void SetCell(int row, int column, object value, CultureInfo culture)
        {
            var cell = GetCell(row, column, true);
            cell.Formula = null;
            cell.Constant = null;
            switch (value)
            {
                case null:
                case System.Reflection.Missing _:
                    break;
                case string s when s.Length > 1 && s[0] == '=':
                    cell.Formula = s;
                    break;
                case string s when s.StartsWith("'"):
                    cell.Constant = s.Substring(1);
                    break;
                case string s when s.Length == 0:
                    break;
                // Only numbers, and TRUE or FALSE in the invariant culture, are recognised; text
                // that Excel would enter as a date, time or percentage stays text here.
                case string s:
                    if (double.TryParse(s, NumberStyles.Float, culture, out var number)) cell.Constant = number;
                    else if (culture.Equals(CultureInfo.InvariantCulture) && (s == "TRUE" || s == "FALSE")) cell.Constant = s == "TRUE";
                    else cell.Constant = s;
                    break;
                case bool _:
                case DateTime _:
                case CellError _:
                    cell.Constant = value;
                    break;
                case double _: case float _: case decimal _: case int _: case long _: case short _: case byte _:
                    cell.Constant = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    cell.Constant = value.ToString();
                    break;
            }
        }

        /// <summary>Inserts whole rows at a row: cells, names and the print area below it move down.</summary>
        internal void InsertRows(int at, int count)
        {
            // Formulas keep their text, so references to the moved cells are not adjusted the way
            // Excel adjusts them.
            ShiftCells(at, CellAddress.MaxRow, 1, CellAddress.MaxColumn, count, 0);
            foreach (var n in Parent.AllNames().Where(x => x.Sheet == this)) n.ShiftRows(at, count);
            PageSetup.ShiftRows(at, count);
        }

        internal void ShiftCells(int row1, int row2, int col1, int col2, int rows, int columns)
        {
            var moving = CellsIn(row1, col1, row2, col2).ToList();
            foreach (var cell in moving) cells.Remove(cell.Key);
            foreach (var cell in moving)
            {
                int r = cell.Key.Item1 + rows, c = cell.Key.Item2 + columns;
                // A cell pushed past the last row or column is dropped, whereas Excel refuses an
                // insert that would push a non-empty cell off the sheet.
                if (r <= CellAddress.MaxRow && c <= CellAddress.MaxColumn) cells[(r, c)] = cell.Value;
            }
        }
    }
}
