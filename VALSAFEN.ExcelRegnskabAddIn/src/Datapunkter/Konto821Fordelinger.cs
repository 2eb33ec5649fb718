/*
 * Fetches rows from the stored procedure gls_eco.getKonto821Posteringer for one company department
 * number and year, and returns them as a header plus rows sorted by department number.
 * GetKonto821Fordelinger opens the connection and passes GetKonto821FordelingerCommand and Create
 * to Database.GetData. GetData collects the resulting six-column string arrays, sorts them and
 * puts the header first. Both constructor values are read each time the command is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class Konto821Fordelinger : IDatapunkt
    {
        /// <summary>
        /// Sent to the procedure as i_afd_nr_selsk.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        /// <summary>
        /// Only stores the values. No query runs until enumeration.
        /// </summary>
        public Konto821Fordelinger(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Binding is by position, so the order of the Add calls must match the procedure's
        /// parameter list exactly.
        /// </summary>
        public OracleCommand GetKonto821FordelingerCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getKonto821Posteringer",
                CommandType = CommandType.StoredProcedure
            };

            // The ref cursor supplies the records that Create reads.
            oracleCommand.Parameters.Add(
                new OracleParameter("getKonto821Posteringer_cur", OracleDbType.RefCursor)
                {
                    Direction = ParameterDirection.InputOutput
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("o_status", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Output
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("o_text", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Output
                });

            // Værdierne herunder overføres til proceduren
            oracleCommand.Parameters.Add(
                new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input,
                    Value = strSystemNummer
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_year", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input,
                    Value = strYear
                });

            // Værdierne herunder "returneres" fra proceduren
            oracleCommand.Parameters.Add(
                new OracleParameter("i_afdelingsnr", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_text", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn_1", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            
            return oracleCommand;
        }

        private static string[] Create(IDataRecord dataRecord)
        {
            // Six slots, in the same order as the header in GetData. A column name the cursor does
            // not return makes the indexer throw.
            var res = new string[6];

            int idx = 0;
            
            // ToString turns a DBNull column into an empty string, so null values come out as "".
            res[idx] = dataRecord["AFD_NR_SELSK"].ToString();
            idx++;

            res[idx] = dataRecord["Year"].ToString();
            idx++;

            res[idx] = dataRecord["Afdelingsnr"].ToString();
            idx++;

            res[idx] = dataRecord["Text"].ToString();
            idx++;

            res[idx] = dataRecord["REGN_1"].ToString();
            idx++;

            res[idx] = dataRecord["REGN"].ToString();
            idx++;

            return res;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> header = new[] { "Afdeling", "Årstal", "Afdelingsnummer", "Tekst",
                "RegnskabMinus1", "Regnskab" };
            
            // ToList reads every row and closes the connection before sorting.
            List<string[]> data = GetKonto821Fordelinger().ToList();
            // Sorts by Afdelingsnr (index 2) compared as text, so "10" comes before "9". Rows with
            // equal numbers keep the procedure's order.
            var list = data.OrderBy(x => x[2]).ToList();
            
            var datalist = list.Select(x => (ICollection<object>)x);

            // The header row leads even when no data rows come back.
            return new[] { header }.Concat(datalist);
        }

        /// <summary>
        /// Returns false without reading the worksheet or any argument.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        public IEnumerable<string[]> GetKonto821Fordelinger()
        {
            // The connection lives only while the iterator is being enumerated. It is disposed on
            // completion or early disposal.
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var record in Database.GetData(oracleConnection, GetKonto821FordelingerCommand, Create))
                {
                    yield return record;
                }
            }
        }
    }
}
