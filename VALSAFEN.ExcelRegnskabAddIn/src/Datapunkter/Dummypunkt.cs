/*
 * Returns a hard-coded sample table, transposed. Three rows of four strings become a leading row
 * of three empty strings followed by four rows, one per original column. MapSpecialCase always
 * reports false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public class Dummypunkt : IDatapunkt
    {
        public IEnumerable<ICollection<object>> GetData()
        {
            string[] headerRow = { "AFD_NR", "YEAR", "AFD_NAVN_FF", "ADR_FF" };
            string[] secondRow = { "afd2", "YEAR2", "AFD_NAVN_FF2", "ADR_FF2" };
            string[] thirdRow = { "afd3", "YEAR3", "AFD_NAVN_FF3", "ADR_FF3" };

            Collection<string[]> rows = new Collection<string[]>() { secondRow, thirdRow };

            IEnumerable<string[]> collection = new[] { headerRow }.Concat(rows);
            string[][] table = collection.ToArray();

            // one is the output row count (the column count plus the blank first row) and two is
            // the output width. Here they are 5 and 3, so ret[1] becomes {"AFD_NR","afd2","afd3"}.
            int one = table[0].Length + 1;
            int two = table.Count();

            string[][] ret = new string[one][];

            ret[0] = new string[two];
            for (int j = 0; j < two; j++)
            {
                ret[0][j] = "";
                for (int i = 0; i < one - 1; i++)
                {
                    // Output rows are allocated only on the first pass (j == 0), so every later
                    // input row must have at least as many columns as the header.
                    if (j == 0) ret[i + 1] = new string[two];
                    ret[i + 1][j] = table[j][i];
                }
            }

            // A string[] is also an object[], so through array covariance each row of the jagged
            // array can be returned as an ICollection<object>.
            return ret;

        }
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }
    }
}
