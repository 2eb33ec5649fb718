/*
 * Fills a chart's embedded data sheet from delimited text: HandleData opens the chart's data
 * workbook, and ParseString turns the text into a grid of strings that is passed to WriteArray for
 * the first worksheet.
 */
using ChartsCommon.Classes;
using System.IO;
using Microsoft.VisualBasic.FileIO;
using System.Linq;
using System.Collections.Generic;

namespace ChartsCommon.ChartSystem.Helpers
{
    public static partial class ChartData
    {
        public static void HandleData(dynamic chart, string dataString)
        {
            chart.ChartData.Activate();
            dynamic wb = chart.ChartData.Workbook;
            dynamic ws = wb.Worksheets[1];
            WriteArray(ParseString(dataString), ws);
        }

        private static object[,] ParseString(string s)
        {
            using (var reader = new StringReader(s))
            {
                TextFieldParser csv = new TextFieldParser(reader);
                csv.TextFieldType = FieldType.Delimited;

                // The delimiter is whichever of comma or semicolon occurs more often in the whole
                // text, quoted fields included, and a tie (including none of either) picks
                // semicolon; for example "a;b;c,d" has one comma and two semicolons, so ';' is
                // used.
                int commaCount = s.ToCharArray().Where(x => x == ',').Count();
                int semicolonCount = s.ToCharArray().Where(x => x == ';').Count();

                if (commaCount > semicolonCount) csv.SetDelimiters(",");
                else csv.SetDelimiters(";");

                var rows = new List<string[]>();

                while (!csv.EndOfData)
                {
                    rows.Add(csv.ReadFields());
                }
                csv.Close();
                // The column count comes from the widest row, so empty text has no rows and
                // throws here.
                object[,] array = new object[rows.Count, rows.Max(row => row.Length)];
                // Rows shorter than the widest one leave their remaining cells null.
                for (int i = 0; i < rows.Count; i++)
                    for (int j = 0; j < rows[i].Count(); j++)
                        array[i, j] = rows[i][j];

                return array;
            }
        }
    }
}
