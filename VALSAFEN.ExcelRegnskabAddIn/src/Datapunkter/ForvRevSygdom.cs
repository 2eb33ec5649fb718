/*
 * Fetches sick-leave figures for one department and year from an Oracle stored procedure and
 * returns them to the Excel add-in as a column-oriented string table. GetForvRevSygdom opens a
 * connection and passes GetForvRevSygdomCommand and Create to Database.GetData, yielding
 * 11-element string arrays. GetData puts a header first, sorts the records by department number
 * and transposes them into columns, and MapSpecialCase names the sheet's used range.
 */
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using Microsoft.Office.Interop.Excel;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class ForvRevSygdom : IDatapunkt
    {
        private readonly string strSystemNummer;

        readonly string strYear;

        public ForvRevSygdom(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Parameters bind by position, so their order must follow the procedure's signature. The
        /// dage/lang/kort grouping here differs from the column order in Create, which does not
        /// matter because the cursor is read by column name.
        /// </summary>
        public OracleCommand GetForvRevSygdomCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getForvRevSygdom",
                CommandType = CommandType.StoredProcedure,
            };

            oracleCommand.Parameters.Add(new OracleParameter("getForvRevSygdom_cur", OracleDbType.RefCursor, ParameterDirection.InputOutput));
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2, ParameterDirection.Output));
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2, ParameterDirection.Output));
            // Only department number and year have values; the nine decimal inputs are declared
            // without one.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2, ParameterDirection.Input) { Value = strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2, ParameterDirection.Input) { Value = strYear });
            oracleCommand.Parameters.Add(new OracleParameter("i_dage_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_dage_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_dage", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_lang_syg_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_lang_syg_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_lang_syg", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_kort_syg_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_kort_syg_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_kort_syg", OracleDbType.Decimal, ParameterDirection.Input));

            return oracleCommand;
        }

        /// <summary>
        /// Produces 11 slots in the header's order: department, year, then long-term sick,
        /// short-term sick and sick days for the _2, _1 and unsuffixed periods. A NULL column
        /// becomes an empty string through DBNull.ToString.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {

            var recordArray = new string[11];

            int outputCounter = 0;

            recordArray[outputCounter] = dataRecord["AFD_NR_SELSK"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["Year"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["LANG_SYG_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["KORT_SYG_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["DAGE_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["LANG_SYG_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["KORT_SYG_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["DAGE_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["LANG_SYG"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["KORT_SYG"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["DAGE"].ToString();
            outputCounter++;
            return recordArray;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // Overskrift til tabellen.
            string[] outputTuple =  { "Afdelingsnummer selskab", "År", "Langtidssyg -2", "Korttidssyg -2", "Sygedage -2", "Langtidssyg -1", "Korttidssyg -1", "Sygedage -1", "Langtidssyg", "Korttidssyg", "Sygedage"};
            // ToList forces the full read, closing the connection, before sorting by the
            // department number as text.
            var sygedageList = GetForvRevSygdom().ToList();
            var ordered = sygedageList.OrderBy(x => x[0]);
            // With 2 records, array is 3 rows of 11 entries, and the transpose below gives 11
            // column arrays of length 3 with the header text at index 0.
            var output = new[] { outputTuple }.Concat(ordered);
            string[][] array = output.ToArray();
            int colCount = array[0].Length;
            int rowCount = array.Count();
            string[][] retVal = new string[colCount][];
            retVal[0] = new string[rowCount];
            for (int col = 0; col < rowCount; col++)
            {
                for (int row = 0; row < colCount; row++)
                {
                    if (col == 0) // Arrays are initialised to null when first created
                    {
                        retVal[row] = new string[rowCount];
                    }
                    // Source row col goes to position col of every column array; retVal[4][1]
                    // becomes DAGE_2 of the first sorted record.
                    retVal[row][col] = array[col][row];
                }
            }

            return retVal;
        }

        /// <summary>
        /// Names the used range rngDataSygdomme for the whole workbook, so it has to run after the
        /// data is on the sheet.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            // Definer navn på regnerrække med navntildeling. Bruges til mapning af np regnearksark med resultat tab. Se .w2 filen.
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngDataSygdomme", worksheet.UsedRange);
            return true;
        }

        //ForvRevSygdom

        public IEnumerable<string[]> GetForvRevSygdom()
        {
            // Deferred until enumeration starts; disposing the enumerator early also closes the
            // connection.
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                
                oracleConnection.Open();
                
                foreach (var item in Database.GetData(oracleConnection, GetForvRevSygdomCommand, Create))
                {
                    yield return item;
                }
            }
        }


    }
}
