/*
 * Fetches the TOM_MDR figures per AFD_NR for the AFD_NR_SELSK and year given to the constructor,
 * using the Oracle procedure gls_eco.getForvRevTomg, and hands them on as worksheet rows. GetData
 * drains GetForvRevTomg, which opens a connection and streams rows from Database.GetData.
 * Database.GetData is handed GetForvRevTomgCommand to build the call and Create to map each record
 * to six strings. The records are sorted by AFD_NR and follow a header row, one record per row
 * with no transposing. MapSpecialCase only returns true.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class ForvRevTomg : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        public ForvRevTomg(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;

            this.strYear = strYear;
        }

        /// <summary>
        /// Parameters bind by position, because BindByName stays at its default. The order below
        /// must therefore match the procedure's signature, with the ref cursor first.
        /// </summary>
        public OracleCommand GetForvRevTomgCommand(OracleConnection oracleConnection)
        {
            OracleCommand getForvRevTomgCommmand = new OracleCommand();

            getForvRevTomgCommmand.Connection = oracleConnection;

            getForvRevTomgCommmand.CommandText = "gls_eco.getForvRevTomg";

            getForvRevTomgCommmand.CommandType = CommandType.StoredProcedure;

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("getForvRevTomg_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });

            // i_afd_nr and the three Decimal TOM_MDR inputs are declared without a Value here.
            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("i_tom_mdr_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("i_tom_mdr_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            getForvRevTomgCommmand.Parameters.Add(new OracleParameter("i_tom_mdr", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            return getForvRevTomgCommmand;
        }

        /// <summary>
        /// AFD_NR is placed first, unlike its position among the procedure inputs, so that GetData
        /// sorts by it. The order of the six slots matches the header labels.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            string[] createdString = new string[6];

            var i = 0;

            createdString[i] = dataRecord["AFD_NR"].ToString();
            i++;
            createdString[i] = dataRecord["TOM_MDR_2"].ToString();
            i++;
            createdString[i] = dataRecord["TOM_MDR_1"].ToString();
            i++;
            createdString[i] = dataRecord["TOM_MDR"].ToString();
            i++;
            createdString[i] = dataRecord["AFD_NR_SELSK"].ToString();
            i++;
            createdString[i] = dataRecord["Year"].ToString();
            i++;

            return createdString;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // A string[] can be stored as ICollection<object> through array covariance, which lets
            // the header sit in the same sequence as the record rows.
            ICollection<object> headerString = new string[] { "Afdelingsnummer", "Tomme måneder -2", "Tomme måneder -1", "Tomme måneder", "Afdelingsnummer selskab", "År" };

            var list = GetForvRevTomg().ToList();

            // This is an ordinal-by-culture string sort on AFD_NR, so "10" comes before "9". The
            // header is excluded because it is concatenated afterwards.
            var orderedList = list.OrderBy(x => x[0]).ToList();

            // Concat is lazy, but both sources are already in memory, so enumerating the result
            // makes no further database calls.
            return new ICollection<object>[] { headerString }.Concat(orderedList);
        }

        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return true;
        }

        /// <summary>
        /// This iterator opens the connection only when enumeration begins and disposes it once the
        /// records are exhausted or enumeration stops.
        /// </summary>
        public IEnumerable<string[]> GetForvRevTomg()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();

                foreach (string[] currentString in Database.GetData(oracleConnection,
                    GetForvRevTomgCommand, Create))
                {
                    yield return currentString;
                }
            }
        }
    }
}
