// Stand-in for Excel's PageSetup: the sheet's print area (Excel keeps it as the sheet's _xlnm.Print_Area name).
namespace Microsoft.Office.Interop.Excel
{
    public class PageSetup
    {
        private readonly Worksheet sheet;
        private int row1, col1, row2, col2;

        internal PageSetup(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        /// <summary>The print area as an absolute A1 address ("$A$1:$D$20"), or "" when none is set.</summary>
        public string PrintArea
        {
            get => row1 == 0 ? "" : CellAddress.Format(row1, col1, row2, col2);
            set
            {
                if (string.IsNullOrEmpty(value)) { row1 = 0; return; }
                if (!CellAddress.TryParse(value, out _, out row1, out col1, out row2, out col2))
                    throw Worksheet.Fail("Not a print area: " + value);
            }
        }

        internal void CopyFrom(PageSetup other)
        {
            row1 = other.row1; col1 = other.col1; row2 = other.row2; col2 = other.col2;
        }

        internal void ShiftRows(int at, int count)
        {
            if (row1 == 0) return;
            if (row1 >= at) row1 += count;
            if (row2 >= at) row2 += count;
        }
    }
}
