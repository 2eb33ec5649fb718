/*
 * Fetches rows for one department number and year from gls_eco.getKonto723Posteringer and returns
 * them sorted by department number, with a header row first. GetData enumerates
 * GetKonto723Fordelinger, which opens an Oracle connection and passes
 * GetKonto723FordelingerCommand and Create to Database.GetData. REGN_1 comes before REGN in the
 * parameters, in the row layout and in the header. MapSpecialCase returns false and does nothing
 * else.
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
    /// The two constructor strings are passed to the procedure unchanged as its only valued inputs.
    /// </summary>
    class Konto723Fordelinger : IDatapunkt 
    {
        private readonly string strSystemNummer;
        private readonly string strYear;
        public Konto723Fordelinger(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }
        /// <summary>
        /// Builds the stored procedure call without running it; the connection comes from
        /// Database.GetData. Parameters are bound by position, so the Add order, including REGN_1
        /// before REGN, must match the procedure's signature. The company input here is named
        /// i_afd_nr_ff. The four inputs after the year get no Value.
        /// </summary>
        public OracleCommand GetKonto723FordelingerCommand(OracleConnection oracleConnection)
        {
            var getKonto723FordelingerCmd = new OracleCommand { Connection = oracleConnection };
            getKonto723FordelingerCmd.CommandText = "gls_eco.getKonto723Posteringer";
            getKonto723FordelingerCmd.CommandType = CommandType.StoredProcedure;

            // REF CURSOR RÆKKER
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("getKonto723Posteringer_cur", OracleDbType.RefCursor)
                { Direction = ParameterDirection.InputOutput });
            // STATUS
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("o_status", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Output });
            // TEXT
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("o_text", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Output });
            // INPUT
            // Afdeling nummmer
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("i_afd_nr_ff", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input, Value = strSystemNummer });
            // Aktuelle Årstal
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("i_year", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input, Value = strYear});
            // AFD NR
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("i_afdelingsnr", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // TEXT
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("i_text", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // REGN_1
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("i_regn_1", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            // REGN
            getKonto723FordelingerCmd.Parameters.Add(
                new OracleParameter("i_regn", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            return getKonto723FordelingerCmd;
        }

        /// <summary>
        /// Maps one cursor row to six strings in header order, with REGN_1 ahead of REGN. A NULL
        /// column becomes an empty string, and a renamed column makes the indexer throw. Changing
        /// the order here requires the same change to the header in GetData.
        /// </summary>
        private static string[] Create(IDataRecord dataRecord)
        {
            var datarow = new[]  
                    {
                        dataRecord["afd_nr_ff"].ToString(),
                        dataRecord["Year"].ToString(),
                        dataRecord["Afdelingsnr"].ToString(),
                        dataRecord["Text"].ToString(),
                        dataRecord["REGN_1"].ToString(),
                        dataRecord["REGN"].ToString()
                     };
            return datarow;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // The header entries "RegnskabMinus1" and "Regnskab" line up with REGN_1 and REGN from
            // Create.
            ICollection<object> boligOrg13punkterHeader = new[] { "Afdeling", "Årstal", "Afdelingsnummer", "Tekst", "RegnskabMinus1", "Regnskab" };

            // ToList pulls every row, which ends the iterator and disposes its connection.
            var boligOrg13punkter = GetKonto723Fordelinger().ToList();
            // Text ordering on index 2 puts "10" before "9". Ties keep the procedure's order
            // because OrderBy is stable.
            var sortedBoligOrg13punkter = boligOrg13punkter.OrderBy(x => x[2]).ToList();

            // The header is always first, even with zero data rows.
            return new[] { boligOrg13punkterHeader }.Concat(sortedBoligOrg13punkter);
        }

        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// The connection is scoped to the enumeration: it opens on the first MoveNext and is
        /// disposed after the last row or when the enumerator is disposed.
        /// </summary>
        public IEnumerable<string[]> GetKonto723Fordelinger()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                // Because this runs lazily, a failure to open surfaces inside the caller's ToList
                // in GetData.
                oracleConnection.Open();

                foreach (var dataCollection in Database.GetData(oracleConnection, GetKonto723FordelingerCommand, Create))
                {
                    yield return dataCollection;
                }
            }
        }
    }
}
