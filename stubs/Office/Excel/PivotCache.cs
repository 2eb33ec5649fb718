// Stand-in for Excel's PivotCache: the records of a pivot table's source range. Refresh reads them again
// from the sheet (pivot tables themselves are not drawn by the stand-in).
using System;

namespace Microsoft.Office.Interop.Excel
{
    public class PivotCache
    {
        private readonly Workbook workbook;

        internal PivotCache(Workbook workbook, XlPivotTableSourceType sourceType, string sourceData)
        {
            this.workbook = workbook;
            SourceType = sourceType;
            SourceData = sourceData;
        }

        public XlPivotTableSourceType SourceType { get; }

        /// <summary>The source range: "Sheet!A1:C20" (A1 or R1C1) or a defined name.</summary>
        public dynamic SourceData { get; set; }

        /// <summary>The source rows below its header row, as last read.</summary>
        public int RecordCount { get; internal set; }
        public DateTime RefreshDate { get; private set; }
        public object[,] Records { get; private set; }

        public object Refresh()
        {
            string source = (SourceData ?? "").ToString();
            Range range;
            if (CellAddress.TryParse(source, out var sheetName, out var r1, out var c1, out var r2, out var c2))
            {
                var sheet = sheetName == null ? workbook.Active : workbook.FindSheet(sheetName)
                            ?? throw Worksheet.Fail("Reference isn't valid: " + source);
                var used = sheet.UsedRange;
                range = sheet.Area(r1, c1, Math.Min(r2, Math.Max(r1, used.Row2)), Math.Min(c2, Math.Max(c1, used.Col2)));
            }
            else range = (workbook.Names.Find(source.TrimStart('=')) ?? throw Worksheet.Fail("Reference isn't valid: " + source)).RefersToRange;
            var value = range.Value;
            Records = value as object[,] ?? new object[,] { { value } };
            RecordCount = Records.GetLength(0) - 1;
            RefreshDate = DateTime.Now;
            return true;
        }
    }
}
