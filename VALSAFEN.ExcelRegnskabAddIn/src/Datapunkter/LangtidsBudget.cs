/*
 * Fetches a long-term budget for one department as single-column rows, with no header row. The
 * constructor shifts a numeric year forward by two. GetLangtidsBudgetCommand binds that year and
 * the department to the procedure call, and Create keeps only the DATA column of each record.
 * GetData hands back the lazy sequence from GetLangtidsBudget without sorting or collecting it.
 * MapSpecialCase answers true for every worksheet.
 */
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Data;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class LangtidsBudget : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        /// <summary>
        /// If strYear parses as an int, the stored year is two higher, so "100" becomes "102". Any
        /// other text is stored unchanged.
        /// </summary>
        public LangtidsBudget(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;

            this.strYear = strYear;
            if (int.TryParse(strYear, out int numYear))
            {
                numYear += 2;
                this.strYear = numYear.ToString();
            }
        }

        public OracleCommand GetLangtidsBudgetCommand(OracleConnection oracleConnection)
        {
            OracleCommand command = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getLangtidsbudget",
                CommandType = CommandType.StoredProcedure
            };

            // The parameters are bound by position, so this order must follow the procedure's
            // signature.
            command.Parameters.Add(new OracleParameter("getLangtidsbudget_cur", OracleDbType.RefCursor)
            { Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2)
            { Direction = ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2)
            { Direction = ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
            { Value = this.strSystemNummer, Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_aar", OracleDbType.Varchar2)
            { Value = this.strYear, Direction = ParameterDirection.Input });

            return command;
        }

        /// <summary>
        /// Each row holds one cell, the DATA column as text. A DBNull column gives an empty string.
        /// </summary>
        private static string[] Create(IDataRecord dataRecord)
        {
            return new string[] { dataRecord["DATA"].ToString() };
        }

        /// <summary>
        /// Unlike the other data points, the rows are not read into a list here. The database
        /// connection stays open until the caller finishes enumerating.
        /// </summary>
        public IEnumerable<ICollection<object>> GetData()
        {
            return GetLangtidsBudget();
        }

        /// <summary>
        /// Always returns true, whatever the worksheet or range.
        /// </summary>
        public bool MapSpecialCase(Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return true;
        }

        public IEnumerable<string[]> GetLangtidsBudget()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                // The explicit type argument matches the string[] rows built by Create.
                foreach (string[] row in Database.GetData<string[]>(oracleConnection, GetLangtidsBudgetCommand, Create))
                    yield return row;
            }
        }
    }
}
