/*
 * Loads rows from the Oracle stored procedure gls_eco.getBoligorg15ePunkt for one system number
 * and year, and turns them into a header plus sorted string rows for a worksheet. GetData calls
 * GetBoligOrg15epunkter, which opens a connection and passes the command factory and the Create
 * row mapper to Logik.Database.GetData. Each record becomes a six-string array whose slot order
 * matches the header. The two constructor values are the only inputs the command fills in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class BoligOrg15epunkter : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        public BoligOrg15epunkter(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }
        /// <summary>
        /// ODP.NET binds parameters by position unless BindByName is set, so the order of these Add
        /// calls has to follow the procedure's parameter list. Only i_afd_nr_selsk and i_year
        /// receive values.
        /// </summary>
        public OracleCommand GetBoligOrg15epunkterCommand(OracleConnection oracleConnection)
        {
            OracleCommand oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getBoligorg15ePunkt";
            oracleCommand.CommandType = System.Data.CommandType.StoredProcedure;
            oracleCommand.Parameters.Add(new OracleParameter("getBoligorg15ePunkt_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strYear });
            oracleCommand.Parameters.Add(new OracleParameter("i_afdelingsnr", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });

            return oracleCommand;
        }

        /// <summary>
        /// The slot order here is shared with the header in GetData and with the sort key at index
        /// 2. A null column becomes an empty string, because the record returns DBNull and DBNull
        /// prints as empty text.
        /// </summary>
        private static string[] Create(System.Data.IDataRecord dataRecord)
        {
            string[] oracleResults = new string[6];

            var i = 0;

            oracleResults[i] = dataRecord["AFD_NR_SELSK"].ToString();
            i++;
            oracleResults[i] = dataRecord["Year"].ToString();
            i++;
            oracleResults[i] = dataRecord["Afdelingsnr"].ToString();
            i++;
            oracleResults[i] = dataRecord["Text"].ToString();
            i++;
            oracleResults[i] = dataRecord["REGN"].ToString();
            i++;
            oracleResults[i] = dataRecord["REGN1"].ToString();
            i++;

            return oracleResults;
        }
        public IEnumerable<ICollection<object>> GetData()
        {
            // The header is a string array seen as ICollection<object> through array covariance,
            // so storing a non-string into it would throw.
            ICollection<Object> headerArray = new string[] { "Afdeling", "Årstal", "Afdelingsnummer", "Tekst", "Regnskab", "RegnskabPlus1" };

            // ToList drains the iterator, so the connection is already closed before sorting and
            // before the caller sees any row.
            var allData = GetBoligOrg15epunkter().ToList();
            // The sort compares the Afdelingsnr strings as text, not numbers, so "10" comes before
            // "9".
            var sortedData = allData.OrderBy(x => x[2]).ToList();

            return (new[] { headerArray }).Concat(sortedData);
        }
        /// <summary>
        /// Always returns false and touches nothing, unlike DiversePosterAfdeling, which defines a
        /// workbook name.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// This is a deferred iterator. The connection opens on the first MoveNext and is disposed
        /// when enumeration finishes or the enumerator is disposed early.
        /// </summary>
        public IEnumerable<string[]> GetBoligOrg15epunkter()
        {
            using (var oracleConnection = new OracleConnection(Logik.Database.ConnectionString()))
            {
                oracleConnection.Open();

                foreach (var result in VALSAFEN.ExcelRegnskabAddIn.Logik.Database.GetData(oracleConnection, GetBoligOrg15epunkterCommand, Create))
                    yield return result;
            }
        }
    }
}
