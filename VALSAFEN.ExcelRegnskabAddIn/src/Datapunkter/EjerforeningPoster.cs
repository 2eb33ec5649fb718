/*
 * Reads one department's postings for one year from a stored procedure and turns them into rows of
 * text for Excel. GetData puts a fixed header row first. GetEjerforeningPoster then opens a
 * connection and passes the command builder and row mapper to Database.GetData.
 * GetEjerforeningPosterCommand binds the department and year held from the constructor, and Create
 * maps each record to an 8-cell row. The static TrySort is also used by KontiMedMoms to order
 * account numbers.
 */
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public class EjerforeningPoster : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        public EjerforeningPoster(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// ToList reads every row and closes the connection before returning. The rows keep the
        /// order the procedure returns them in, after the header. A string[] is accepted as
        /// ICollection&lt;object&gt; through array covariance.
        /// </summary>
        public IEnumerable<ICollection<object>> GetData()
        {
            var headers = new string[] { "Afdeling", "Årstal", "Konto", "Dato", "Tekst", "Bogført", "Kontonavn", "Moms" };
            ICollection<object> headerRow = headers;

            List<string[]> kontiMedEjerforeningPoster = GetEjerforeningPoster().ToList();

            List<string[]> orderedData = kontiMedEjerforeningPoster;

            return (new ICollection<object>[] { headerRow }).Concat(orderedData);
        }

        /// <summary>
        /// Numeric strings sort by their value, and all other strings sort by length near
        /// int.MinValue. For example, "1200" gives 1200, "A1" gives int.MinValue + 2 and "" gives
        /// int.MinValue, so text keys come before the numbers.
        /// </summary>
        public static int TrySort(string s)
        {
            int result;
            if (int.TryParse(s, out result))
                return result;
            else
                return int.MinValue + s.Length;
        }

        /// <summary>
        /// Always returns false and ignores all of its arguments.
        /// </summary>
        public bool MapSpecialCase(Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// Fills cells in the same order as the headers in GetData, so both lists must change
        /// together. A DBNull column becomes an empty string.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            string[] data = new string[8];

            int index = 0;
            data[index++] = dataRecord["afd_nr"].ToString();
            data[index++] = dataRecord["Year"].ToString();
            data[index++] = dataRecord["konto"].ToString();
            data[index++] = dataRecord["dt_book"].ToString();
            data[index++] = dataRecord["txt"].ToString();
            data[index++] = dataRecord["BOGF"].ToString();
            data[index++] = dataRecord["kontonavn"].ToString();
            data[index++] = dataRecord["indiv_moms"].ToString();

            return data;
        }

        /// <summary>
        /// BindByName is not set, so ODP.NET binds these by position. The order of the Add calls
        /// must match the procedure's parameter list.
        /// </summary>
        private OracleCommand GetEjerforeningPosterCommand(OracleConnection oracleConnection)
        {
            var command = new OracleCommand();

            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getEjerforeningPoster";
            command.CommandType = CommandType.StoredProcedure;

            command.Parameters.Add(new OracleParameter("getEjerforeningPoster_cur", OracleDbType.RefCursor)
            { Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2)
            { Direction = ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2)
            { Direction = ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
            { Value = strSystemNummer, Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2)
            { Value = strYear, Direction = ParameterDirection.Input });
            // These five inputs are bound without a Value.
            command.Parameters.Add(new OracleParameter("i_konto", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_dt_book", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_txt", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_bogf", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_kontonavn", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });

            return command;
        }

        /// <summary>
        /// As an iterator, it opens the connection only when enumeration starts. It disposes the
        /// connection when enumeration ends or the enumerator is disposed.
        /// </summary>
        private IEnumerable<string[]> GetEjerforeningPoster()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (string[] row in Database.GetData(oracleConnection, GetEjerforeningPosterCommand, Create))
                    yield return row;
            }
        }
    }
}
