// Stand-in for Excel's Names: the defined names of a workbook, or of one sheet (Worksheet.Names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Names : IEnumerable
    {
        private readonly Workbook workbook;
        internal readonly List<NameClass> List = new List<NameClass>();

        internal Names(Workbook workbook, Worksheet scope)
        {
            this.workbook = workbook;
            Scope = scope;
        }

        /// <summary>The sheet whose own names these are; null for the workbook's.</summary>
        internal Worksheet Scope { get; }

        public int Count => List.Count;

        /// <summary>Adds (or replaces) a name referring to a Range, to "=Sheet!$A$1:$B$2" (A1) or to RefersToR1C1 text.</summary>
        public global::Microsoft.Office.Interop.Excel.Name Add(object Name = null, object RefersTo = null, object Visible = null,
            object MacroType = null, object ShortcutKey = null, object Category = null, object NameLocal = null,
            object RefersToLocal = null, object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            // MacroType, ShortcutKey, Category and CategoryLocal are ignored here, though Excel
            // stores them with the name.
            string text = (Name ?? NameLocal)?.ToString();
            // Only a blank name is rejected here; Excel also refuses invalid names, such as ones
            // with spaces or ones that look like a cell address, and throws.
            if (string.IsNullOrWhiteSpace(text)) throw Worksheet.Fail("A name is needed");
            object target = !CellAddress.IsMissing(RefersTo) ? RefersTo : !CellAddress.IsMissing(RefersToR1C1) ? RefersToR1C1 : RefersToLocal;
            var name = new NameClass(this, text) { Visible = !(Visible is bool v) || v };
            if (target is Range range)
            {
                name.Sheet = range.Sheet;
                name.Row1 = range.Row1; name.Col1 = range.Col1; name.Row2 = range.Row2; name.Col2 = range.Col2;
            }
            else
            {
                string formula = target?.ToString() ?? "";
                if (CellAddress.TryParse(formula, out var sheetName, out var r1, out var c1, out var r2, out var c2)
                    && (sheetName == null ? (Scope ?? workbook.Active) : workbook.FindSheet(sheetName)) is Worksheet sheet)
                {
                    name.Sheet = sheet;
                    name.Row1 = r1; name.Col1 = c1; name.Row2 = r2; name.Col2 = c2;
                }
                else name.OtherFormula = formula.StartsWith("=") ? formula : "=\"" + formula + "\"";
            }
            var old = Find(text);
            if (old != null) List.Remove(old);
            List.Add(name);
            return name;
        }

        public global::Microsoft.Office.Interop.Excel.Name Item(object Index = null, object IndexLocal = null, object RefersTo = null)
        {
            var key = CellAddress.IsMissing(Index) ? IndexLocal : Index;
            if (key is int i) return List[i - 1];
            return Find(key?.ToString()) ?? throw Worksheet.Fail("No name " + key);
        }

        [IndexerName("_Default")]
        public global::Microsoft.Office.Interop.Excel.Name this[object Index] => Item(Index);

        internal NameClass Find(string text) =>
            List.FirstOrDefault(n => string.Equals(n.Text, text, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }
}
