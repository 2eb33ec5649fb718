/*
 * Fetches rows for one company number and year from the Oracle procedure
 * gls_eco.getBoligorg13Punkt and returns them as a table of strings with a header row first.
 * GetData enumerates GetBoligOrg13punkter, which opens a connection and hands
 * GetBoligOrg13punkterCommand (the command factory) and Create (the row mapper) to
 * Database.GetData. GetData then sorts the rows by the department-number column and puts a fixed
 * header in front. MapSpecialCase does nothing and returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// The two constructor strings are the only values this class sends to the procedure, and they
    /// are passed on unchecked, so a null or malformed value reaches the database as given.
    /// </summary>
    class BoligOrg13punkter : IDatapunkt 
    {
        private readonly string strSystemNummer;
        private readonly string strYear;
        public BoligOrg13punkter(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }
        /// <summary>
        /// Builds the procedure call without running it; Database.GetData receives this method as a
        /// delegate and supplies the connection. ODP.NET binds parameters by position unless
        /// BindByName is set, and it is not set here, so the order of the Add calls must match the
        /// procedure's parameter list. The ref cursor carries the result rows back. Only the
        /// company number and year get a Value; the four inputs after them are added without one.
        /// </summary>
        public OracleCommand GetBoligOrg13punkterCommand(OracleConnection oracleConnection)
        {
            var getBoligOrg13punkterCmd = new OracleCommand { Connection = oracleConnection };
            getBoligOrg13punkterCmd.CommandText = "gls_eco.getBoligorg13Punkt";
            getBoligOrg13punkterCmd.CommandType = CommandType.StoredProcedure;

            // REF CURSOR RÆKKER
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("getBoligorg13Punkt_cur", OracleDbType.RefCursor)
                { Direction = ParameterDirection.InputOutput });
            // STATUS
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("o_status", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Output });
            // TEXT
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("o_text", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Output });
            // INPUT
            // Afdeling nummmer
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input, Value = strSystemNummer });
            // Aktuelle Årstal
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("i_year", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input, Value = strYear});
            // AFD NR
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("i_afdelingsnr", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // TEXT
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("i_text", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // REGN
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("i_regn", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            // REGN1
            getBoligOrg13punkterCmd.Parameters.Add(
                new OracleParameter("i_regn1", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            return getBoligOrg13punkterCmd;
        }

        /// <summary>
        /// Maps one cursor row to six strings in the same order as the header in GetData. A NULL
        /// column becomes an empty string, because DBNull.ToString returns one. If the procedure
        /// renames a column, the indexer throws for that row.
        /// </summary>
        private static string[] Create(IDataRecord dataRecord)
        {
            var datarow = new string[] 
                { 
                    dataRecord["AFD_NR_SELSK"].ToString(), 
                    dataRecord["Year"].ToString(), 
                    dataRecord["Afdelingsnr"].ToString(), 
                    dataRecord["Text"].ToString(),
                    dataRecord["REGN"].ToString(), 
                    dataRecord["REGN1"].ToString()
                };
            return datarow;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // A string[] can be stored as ICollection<object> through array covariance, which is
            // why the header and the string[] data rows can share one sequence type.
            ICollection<object> boligOrg13punkterHeader = new[] { "Afdeling", "Årstal", "Afdelingsnummer", "Tekst", "Regnskab", "RegnskabPlus1" };

            // ToList drains the lazy iterator, so the connection is closed before sorting starts.
            var boligOrg13punkter = GetBoligOrg13punkter().ToList();
            // Sorts by the department-number string at index 2, using a text comparison rather
            // than a numeric one, so "10" comes before "9". OrderBy is stable, so rows with equal
            // numbers keep the procedure's order.
            var sortedBoligOrg13punkter = boligOrg13punkter.OrderBy(x => x[2]).ToList();

            // The header is the first element even when the procedure returns no rows.
            return new[] { boligOrg13punkterHeader }.Concat(sortedBoligOrg13punkter);
        }

        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }
        
        /// <summary>
        /// The using block sits inside an iterator. The connection opens only when enumeration
        /// begins and is disposed when it ends or the enumerator is disposed. A connection failure
        /// therefore surfaces in the caller's ToList, not when this method is called.
        /// </summary>
        public IEnumerable<string[]> GetBoligOrg13punkter()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();

                foreach (var dataCollection in Database.GetData(oracleConnection, GetBoligOrg13punkterCommand, Create))
                {
                    yield return dataCollection;
                }
            }
        }
    }
}
