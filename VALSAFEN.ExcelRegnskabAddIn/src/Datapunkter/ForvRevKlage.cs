/*
 * Fetches complaint figures for one department and year from an Oracle stored procedure and
 * returns them as a column-oriented string table for the Excel add-in. GetForvRevKlage opens a
 * connection and hands GetForvRevKlageCommand and Create to Database.GetData, yielding one
 * 32-element string array per record. GetData adds a header row, sorts the records and transposes
 * everything so each inner array is one column. MapSpecialCase then names the sheet's used range
 * so other sheets can refer to the written data.
 */
using System.Collections.Generic;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using Microsoft.Office.Interop.Excel;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// Implements IDatapunkt through GetData and MapSpecialCase; the department number and year
    /// given to the constructor select which rows the procedure returns.
    /// </summary>
    class ForvRevKlage : IDatapunkt
    {
        /// <summary>
        /// Sent to the procedure as i_afd_nr_selsk; it is the only department filter this class
        /// applies.
        /// </summary>
        private readonly string strSystemNummer;

        /// <summary>
        /// Sent as i_year; kept as a string because the parameter is declared Varchar2.
        /// </summary>
        readonly string strYear;

        public ForvRevKlage(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Builds the command that Database.GetData runs on the connection it was given; the caller
        /// owns that connection and opens it first. BindByName is not set, so ODP.NET binds by
        /// position and the order of the Parameters.Add calls must match the procedure's signature.
        /// </summary>
        public OracleCommand GetForvRevKlageCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getForvRevKlage",
                CommandType = CommandType.StoredProcedure,
            };

            // The ref cursor carries the result set that Create reads one record at a time.
            oracleCommand.Parameters.Add(new OracleParameter("getForvRevKlage_cur", OracleDbType.RefCursor, ParameterDirection.InputOutput));
            // Status and text outputs are declared to fill their positions in the signature;
            // nothing in this class reads them back.
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2, ParameterDirection.Output));
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2, ParameterDirection.Output));
            // Only the department number and year carry values; every parameter after these is
            // declared without a Value.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2, ParameterDirection.Input) { Value = strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2, ParameterDirection.Input) { Value = strYear });
            // The figures follow a fixed pattern: the suffix _2, then _1, then no suffix, each
            // with the same category pairs (ialt, forbrugsregnskaber, fraflytning, husorden,
            // andet) and a matching "tabte" entry.
            oracleCommand.Parameters.Add(new OracleParameter("i_ialt_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ialt_tabte_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_forbrugsregnskaber_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_forbrugsregnskaber_tabte_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fraflytning_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fraflytning_tabte_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_husorden_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_husorden_tabte_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_andet_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_andet_tabte_2", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ialt_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ialt_tabte_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_forbrugsregnskaber_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_forbrugsregnskaber_tabte_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fraflytning_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fraflytning_tabte_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_husorden_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_husorden_tabte_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_andet_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_andet_tabte_1", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ialt", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_ialt_tabte", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_forbrugsregnskaber", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_forbrugsregnskaber_tabte", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fraflytning", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_fraflytning_tabte", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_husorden", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_husorden_tabte", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_andet", OracleDbType.Decimal, ParameterDirection.Input));
            oracleCommand.Parameters.Add(new OracleParameter("i_andet_tabte", OracleDbType.Decimal, ParameterDirection.Input));


            return oracleCommand;
        }

        /// <summary>
        /// Turns one cursor record into a fixed 32-slot string array in the same order as the
        /// header in GetData. The transpose there reads slot n of every row as column n, so a
        /// column added here must also be added to the header at the same position. A NULL column
        /// gives DBNull, whose ToString is an empty string.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {

            // 32 slots: department number, year, then three groups of 10 figures.
            var recordArray = new string[32];

            int outputCounter = 0;

            recordArray[outputCounter] = dataRecord["AFD_NR_SELSK"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["Year"].ToString();
            outputCounter++;
            // Slots 2 to 11 hold the _2 columns, slots 12 to 21 the _1 columns and slots 22 to 31
            // the unsuffixed ones, matching the "-2", "-1" and plain headers.
            recordArray[outputCounter] = dataRecord["IALT_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["IALT_TABTE_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FORBRUGSREGNSKABER_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FORBRUGSREGNSKABER_TABTE_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FRAFLYTNING_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FRAFLYTNING_TABTE_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["HUSORDEN_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["HUSORDEN_TABTE_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["ANDET_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["ANDET_TABTE_2"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["IALT_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["IALT_TABTE_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FORBRUGSREGNSKABER_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FORBRUGSREGNSKABER_TABTE_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FRAFLYTNING_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FRAFLYTNING_TABTE_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["HUSORDEN_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["HUSORDEN_TABTE_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["ANDET_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["ANDET_TABTE_1"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["IALT"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["IALT_TABTE"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FORBRUGSREGNSKABER"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FORBRUGSREGNSKABER_TABTE"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FRAFLYTNING"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["FRAFLYTNING_TABTE"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["HUSORDEN"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["HUSORDEN_TABTE"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["ANDET"].ToString();
            outputCounter++;
            recordArray[outputCounter] = dataRecord["ANDET_TABTE"].ToString();
            outputCounter++;
            return recordArray;
        }

        /// <summary>
        /// Returns the table as columns rather than rows: header plus records are built row by row,
        /// then transposed so retVal[c] holds column c, with the header text at index 0 and one
        /// value per sorted record after it.
        /// </summary>
        public IEnumerable<ICollection<object>> GetData()
        {
            // Overskrift til tabellen.
            string[] outputTuple =  { "Afdelingsnummer selskab", "År", "Ialt -2", "Ialt tabte -2", "Forbrugsregnskaber -2"
            ,"Forbrugsregnskaber tabte -2", "Fraflytning -2", "Fraflytning tabte -2", "Husorden -2", "Husorden tabte -2", "Andet -2", "Andet tabte -2"
            ,"Ialt -1", "Ialt tabte -1", "Forbrugsregnskaber -1", "Forbrugsregnskaber tabte -1", "Fraflytning -1", "Fraflytning tabte -1", "Husorden -1", "Husorden tabte -1"
            , "Andet -1", "Andet tabte -1", "Ialt", "Ialt tabte", "Forbrugsregnskaber", "Forbrugsregnskaber tabte", "Fraflytning", "Fraflytning tabte", "Husorden", "Husorden tabte", "Andet" , "Andet tabte"};
            // ToList reads the whole cursor before sorting, which also ends the enumeration and so
            // disposes the connection in GetForvRevKlage.
            var forvRevKlageList = GetForvRevKlage().ToList();
            // Sorts by slot 0, the department number, as text: "10" sorts before "9". The header
            // is added afterwards so it stays first.
            var ordered = forvRevKlageList.OrderBy(x => x[0]);
            var output = new[] { outputTuple }.Concat(ordered);
            string[][] array = output.ToArray();
            // colCount comes from the header (32) and rowCount includes the header; with 3 records
            // rowCount is 4.
            int colCount = array[0].Length;
            int rowCount = array.Count();
            // One inner array per column; with 3 records this gives 32 arrays of length 4.
            string[][] retVal = new string[colCount][];
            retVal[0] = new string[rowCount];
            // The outer index walks rows of the source and the inner one walks columns, so
            // retVal[row][col] = array[col][row] writes source row col into position col of each
            // column array. For example retVal[5][2] becomes slot 5 (FORBRUGSREGNSKABER_TABTE_2)
            // of the second sorted record.
            for (int col = 0; col < rowCount; col++)
            {
                for (int row = 0; row < colCount; row++)
                {
                    // Each column array is created on the first source row, before any value is
                    // written into it.
                    if (col == 0) // Arrays are initialised to null when first created
                    {
                        retVal[row] = new string[rowCount];
                    }
                    retVal[row][col] = array[col][row];
                }
            }

            return retVal;
        }

        /// <summary>
        /// Adds the workbook-level name rngDataKlager over the sheet's UsedRange, so it covers
        /// whatever GetData's output filled on that sheet; it must run after the data is written or
        /// the range will be too small.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            //Definer navn på regnerrække med navntildeling. Bruges til mapning af regnearksark med resultat tab. Se .w2 filen.
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngDataKlager", worksheet.UsedRange);
            // Always reports the special case as handled.
            return true;
        }

        //ForvRevKlage
        public IEnumerable<string[]> GetForvRevKlage()
        {
            // An iterator: the connection is only created and opened when enumeration starts, and
            // the using block disposes it when enumeration finishes or the enumerator is disposed
            // early.
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                
                oracleConnection.Open();
                
                // GetForvRevKlageCommand and Create are passed as callbacks, so this method
                // controls only the connection's lifetime.
                foreach (var item in Database.GetData(oracleConnection, GetForvRevKlageCommand, Create))
                {
                    yield return item;
                }
            }
        }
    }
}
