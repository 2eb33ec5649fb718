/*
 * Gathers the distinct non-blank values of a named range on a named worksheet, as strings in
 * first-seen order.
 */
using Excel = Microsoft.Office.Interop.Excel;

using System.Collections.Generic;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        private static string[] UniqueValuesInRange(string sheetName, string rangeName)
        {
            Excel.Range rng = ((Excel.Worksheet)Globals.ThisAddIn.Application.Worksheets[sheetName]).Range[rangeName, rangeName];
            HashSet<string> uniques = new HashSet<string>();
            List<string> returnValues = new List<string>();
            foreach (Excel.Range cell in rng.Cells)
            {
                // Empty cells have a null Value, so that check comes before ToString;
                // whitespace-only text is skipped too.
                if (cell.Value != null && !string.IsNullOrWhiteSpace(cell.Value.ToString()))
                {
                    var cellvalue = cell.Value.ToString();
                    // The set gives a quick duplicate check and the list keeps order, so cells
                    // "A", "B", "A" yield ["A", "B"].
                    if (!uniques.Contains(cellvalue))
                    {
                        uniques.Add(cellvalue);
                        returnValues.Add(cellvalue);
                    }
                }
            }
            return returnValues.ToArray();
        }
    }
}
