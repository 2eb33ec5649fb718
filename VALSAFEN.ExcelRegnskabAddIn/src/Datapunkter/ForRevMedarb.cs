/*
 * Fetches the MEDARBEJDERE, FRATRAADTE and NYANSATTE figures in three variants (suffix _2, _1 and
 * none) for the AFD_NR_SELSK and year given to the constructor, using the Oracle procedure
 * gls_eco.getForvRevOmst, and shapes them into a grid for a worksheet. GetData drains
 * GetForRevMedarb, which opens a connection and streams rows from Database.GetData.
 * Database.GetData is handed GetForRevMedarbCommand to build the call and Create to map each
 * record to eleven strings. The rows are sorted, placed after a header row and transposed so that
 * each field becomes one sheet row. MapSpecialCase then names the sheet's used range in the
 * workbook.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class ForRevMedarb : IDatapunkt
    {
        /// <summary>
        /// Both values go unchanged into the i_afd_nr_selsk and i_year parameters as Varchar2.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        public ForRevMedarb(string strSystemNummer, string strYear)
        {

            this.strSystemNummer = strSystemNummer;

            this.strYear = strYear;

        }

        /// <summary>
        /// The command is built on the connection passed in, which GetForRevMedarb has already
        /// opened. BindByName is left at its default, so ODP.NET binds the parameters by position,
        /// and the order in which they are added must match the procedure's parameter list.
        /// </summary>
        public OracleCommand GetForRevMedarbCommand(OracleConnection oracleConnection)
        {
            OracleCommand getForvRevOmstCommand = new OracleCommand();

            getForvRevOmstCommand.Connection = oracleConnection;

            getForvRevOmstCommand.CommandText = "gls_eco.getForvRevOmst";

            getForvRevOmstCommand.CommandType = CommandType.StoredProcedure;

            // The ref cursor goes first, ahead of the status and text outputs, to keep the
            // positional binding aligned.
            getForvRevOmstCommand.Parameters.Add(new OracleParameter("getForvRevOmst_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });

            // The nine Decimal inputs are declared without a Value here.
            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_medarbejdere_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_fratraadte_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_nyansatte_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_medarbejdere_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_fratraadte_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_nyansatte_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_medarbejdere", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_fratraadte", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevOmstCommand.Parameters.Add(new OracleParameter("i_nyansatte", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            return getForvRevOmstCommand;
        }

        /// <summary>
        /// Each of the eleven slots lines up with the header in GetData at the same index. Slot 0,
        /// AFD_NR_SELSK, is the sort key there.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            string[] createdString = new string[11];

            var i = 0;

            createdString[i] = dataRecord["AFD_NR_SELSK"].ToString();
            i++;
            createdString[i] = dataRecord["Year"].ToString();
            i++;
            createdString[i] = dataRecord["MEDARBEJDERE_2"].ToString();
            i++;
            createdString[i] = dataRecord["FRATRAADTE_2"].ToString();
            i++;
            createdString[i] = dataRecord["NYANSATTE_2"].ToString();
            i++;
            createdString[i] = dataRecord["MEDARBEJDERE_1"].ToString();
            i++;
            createdString[i] = dataRecord["FRATRAADTE_1"].ToString();
            i++;
            createdString[i] = dataRecord["NYANSATTE_1"].ToString();
            i++;
            createdString[i] = dataRecord["MEDARBEJDERE"].ToString();
            i++;
            createdString[i] = dataRecord["FRATRAADTE"].ToString();
            i++;
            createdString[i] = dataRecord["NYANSATTE"].ToString();
            i++;

            return createdString;
        }

        /// <summary>
        /// The result has one row per field rather than one per record. Output row k holds the
        /// label headerString[k], followed by field k of each record in sorted order.
        /// </summary>
        public IEnumerable<ICollection<object>> GetData()
        {
            string[] headerString = {"Afdelingsnummer selskab", "År", "Medarbejdere -2", "Fratrådte -2", "Nyansatte -2",
                "Medarbejdere -1", "Fratrådte -1", "Nyansatte -1", "Medarbejdere", "Fratrådte", "Nyansatte"};

            // ToList drains the iterator, so the connection is disposed before sorting begins.
            var list = GetForRevMedarb().ToList();

            // The sort uses string comparison, so "10" comes before "9". Only the records are
            // sorted, because the header is added afterwards.
            var orderedByRowKey = list.OrderBy(x => x[0]);

            var outGoingList = new string[][] {headerString}.Concat(orderedByRowKey).ToArray();

            // Each record has as many entries as the header, which is 11. That number becomes the
            // output row count, and the record count plus one becomes the column count.
            var rows = outGoingList[0].Length;
            var columns = outGoingList.Count();
            string[][] stringArray = new string[rows][];

            stringArray[0] = new string[columns];

            for (int i = 0; i < columns; i++)
            {
                for (int j = 0; j < rows; j++)
                {
                    // On the first pass, which is the header column, each output row is allocated.
                    // Later passes fill the row's remaining cells.
                    if(i == 0)
                        stringArray[j] = new string[columns];

                    // With two records, columns is 3, and stringArray[2] ends up as {"Medarbejdere
                    // -2", rec1[2], rec2[2]}. With no records, each row holds only its label.
                    stringArray[j][i] = outGoingList[i][j];
                }
            }

            return stringArray;
        }

        /// <summary>
        /// Adds a workbook-level name, rngDataMedarbejdere, that covers the cells in use on the
        /// given sheet, and always reports true.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngDataMedarbejdere", worksheet.UsedRange);

            return true;
        }

        /// <summary>
        /// This is an iterator, so the connection opens only when enumeration starts. It is
        /// disposed when enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<string[]> GetForRevMedarb()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();

                foreach (string[] currentString in Database.GetData(oracleConnection, GetForRevMedarbCommand, Create))
                {
                    yield return currentString;
                }
            }
        }
    }
}
