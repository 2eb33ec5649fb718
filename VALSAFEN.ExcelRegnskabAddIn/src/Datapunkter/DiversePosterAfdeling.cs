/*
 * Reads posting rows per department from gls_eco.getDataDivPosterAfd for one system number and
 * year, and returns them under a header sorted by department. It can also register a workbook name
 * over the written data. Create adds a composite department_account key beside the posted amount,
 * and MapSpecialCase points the name rngDiversePosterAfdelingLookup at exactly those two columns.
 * The slot order in Create and the column offsets in MapSpecialCase must therefore stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class DiversePosterAfdeling : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        public DiversePosterAfdeling(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;

        }

        /// <summary>
        /// Binding is positional here too. Only i_afd_nr_selsk and i_year carry values, and the Add
        /// order must follow the procedure's parameters.
        /// </summary>
        public OracleCommand GetDiversePosterAfdelingCommand(OracleConnection oracleConnection)
        {
            OracleCommand oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getDataDivPosterAfd";
            oracleCommand.CommandType = System.Data.CommandType.StoredProcedure;
            oracleCommand.Parameters.Add(new OracleParameter("getDataDivPosterAfd_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strYear });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_konto", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_bogf", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });

            return oracleCommand;
        }

        private static string[] Create(System.Data.IDataRecord dataRecord)
        {
            string[] oracleResults = new string[6];

            var i = 0;

            oracleResults[i] = dataRecord["AFD_NR_SELSK"].ToString();
            i++;
            oracleResults[i] = dataRecord["Year"].ToString();
            i++;
            oracleResults[i] = dataRecord["AFD_NR"].ToString();
            i++;
            oracleResults[i] = dataRecord["KONTO"].ToString();
            i++;
            // Builds the key in slot 4 from the raw values, so AFD_NR "7" and KONTO "110" give
            // "7_110". A null column contributes an empty string, because DBNull converts to empty
            // text.
            oracleResults[i] = dataRecord["AFD_NR"] + "_" + dataRecord["KONTO"];
            i++;
            oracleResults[i] = dataRecord["BOGF"].ToString();
            i++;

            return oracleResults;
        }
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<Object> headerArray = new string[] { "Afdelingsnummer Selskab", "Årstal", "Afdelingsnummer", "Konto", "Afdelingsnummer_konto", "Regnskab" };

            var allData = GetDiversePosterAfdeling().ToList();
            // Orders by AFD_NR as text, so department "10" precedes "9".
            var sortedData = allData.OrderBy(x => x[2]).ToList();

            return (new[] { headerArray }).Concat(sortedData);
        }

        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            // Builds an absolute reference over the fifth and sixth data columns, the key and the
            // amount. For example, sheet Data, start letter A and rows 2 to 40 give
            // ='Data'!$E$2:$F$40. The arithmetic works on a single char, so the start column must
            // be U or earlier, or the end letter leaves A–Z.
            string strRng = "='" + worksheetName + "'!$" +
                (char)(startCellLetter + 4)
                + "$" + startNumber + ":$" +
                (char)(startCellLetter + 5) +
                "$" + endNumber;

            // The name lands in whichever workbook is active, which need not be the one holding
            // the worksheet argument. The Type.Missing values fill the remaining optional COM
            // arguments. Returning true reports that the special case was handled.
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngDiversePosterAfdelingLookup", strRng, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            return true;
        }

        /// <summary>
        /// This is a deferred iterator that opens the connection on first use and disposes it when
        /// enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<string[]> GetDiversePosterAfdeling()
        {
            using (var oracleConnection = new OracleConnection(Logik.Database.ConnectionString()))
            {
                oracleConnection.Open();

                foreach (var result in VALSAFEN.ExcelRegnskabAddIn.Logik.Database.GetData(oracleConnection, GetDiversePosterAfdelingCommand, Create))
                    yield return result;
            }
        }
    }
}
