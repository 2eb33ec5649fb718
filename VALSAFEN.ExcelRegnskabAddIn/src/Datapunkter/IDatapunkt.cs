using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// A data source for a data sheet (DataHandling.DataSheet): its rows, header row first, and the
    /// names it adds to the workbook itself.
    /// </summary>
    public interface IDatapunkt
    {
        IEnumerable<ICollection<object>> GetData();

        /// <summary>
        /// Adds the sheet's names when this source has its own; true means DataHandling adds none.
        /// </summary>
        bool MapSpecialCase(Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber);
    }
}
