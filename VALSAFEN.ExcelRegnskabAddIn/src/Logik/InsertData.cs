using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    /// <summary>
    /// Writes a data source's rows into its data sheet.
    /// </summary>
    public static class InsertData
    {
        /// <summary>
        /// Gives the new data sheet its name; the callers look it up by that name afterwards.
        /// </summary>
        public static void SetupSheet(Worksheet worksheet, string name)
        {
            worksheet.Name = name;
        }

        /// <summary>
        /// Writes the rows from startCell down, one row a line, in one block. Rows may differ in
        /// length; the cells a short row leaves are empty. Without header the first row is left out.
        /// </summary>
        public static void InsertInSheet(Worksheet worksheet, string startCell, ICollection<object>[] rows, bool header)
        {
            var lines = (header ? rows : rows.Skip(1)).ToArray();
            int width = lines.Select(row => row.Count).DefaultIfEmpty(0).Max();
            if (lines.Length == 0 || width == 0)
            {
                return;
            }
            var block = new object[lines.Length, width];
            for (int i = 0; i < lines.Length; i++)
            {
                int j = 0;
                foreach (var value in lines[i])
                {
                    block[i, j++] = value;
                }
            }
            worksheet.Range[startCell].Resize[lines.Length, width].Value2 = block;
        }
    }
}
