using System.Collections.Generic;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
    public partial class Funcs
    {
        /// <summary>
        /// Puts the picture file "path" on the sheet "sheetname", in its own size, with its top left
        /// corner on the cell "range". All three keys are required.
        /// </summary>
        private static void InsertPicture(Dictionary<string, string> parameters)
        {
            Excel.Worksheet worksheet = Globals.ThisAddIn.Application.Worksheets[parameters["sheetname"]];
            Excel.Range cell = worksheet.Range[parameters["range"]];
            worksheet.Shapes.AddPicture(parameters["path"], MsoTriState.msoFalse, MsoTriState.msoTrue,
                (float)cell.Left, (float)cell.Top, -1, -1);
        }
    }
}
