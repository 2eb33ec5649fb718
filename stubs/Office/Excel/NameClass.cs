// Stand-in for Excel's Name (the class behind the Name interface): a defined name of the workbook or of one
// sheet, referring to a block of a sheet (kept by sheet, so it follows renames and inserted rows) or to other
// formula text.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class NameClass : Name
    {
        private readonly Names owner;
        internal readonly string Text;
        internal Worksheet Sheet;
        internal int Row1, Col1, Row2, Col2;
        internal string OtherFormula;

        internal NameClass(Names owner, string text)
        {
            this.owner = owner;
            Text = text;
        }

        /// <summary>The name as Excel lists it ("Sheet1!x" for a sheet's own name).</summary>
        public string Name => NameLocal;

        public string NameLocal => owner.Scope == null ? Text : CellAddress.QuoteSheet(owner.Scope.Name) + "!" + Text;

        public bool Visible { get; set; } = true;

        public string RefersTo => Sheet == null ? OtherFormula
            : "=" + CellAddress.QuoteSheet(Sheet.Name) + "!" + CellAddress.Format(Row1, Col1, Row2, Col2);

        public string RefersToR1C1 => Sheet == null ? OtherFormula
            : "=" + CellAddress.QuoteSheet(Sheet.Name) + "!" + CellAddress.Format(Row1, Col1, Row2, Col2, style: XlReferenceStyle.xlR1C1);

        public Range RefersToRange => Sheet != null ? Sheet.Area(Row1, Col1, Row2, Col2)
            : throw Worksheet.Fail("The name " + Text + " refers to no range");

        public void Delete() => owner.List.Remove(this);

        internal NameClass CopyTo(Names names, Worksheet sheet) => new NameClass(names, Text)
        {
            Sheet = sheet, Row1 = Row1, Col1 = Col1, Row2 = Row2, Col2 = Col2, OtherFormula = OtherFormula, Visible = Visible
        };

        internal void ShiftRows(int at, int count)
        {
            if (Row1 >= at) Row1 += count;
            if (Row2 >= at) Row2 += count;
        }
    }
}
