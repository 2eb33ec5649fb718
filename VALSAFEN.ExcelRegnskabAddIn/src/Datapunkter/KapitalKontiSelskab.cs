/*
 * Fetches account rows for one company and the previous calendar year from
 * gls_eco.getKapitalKontiSelskab and returns them as a table of strings with a header first.
 * GetData enumerates GetKapitalKontiSelskab, which opens an Oracle connection and passes
 * GetKapitalKontiSelskabCommand and Create to Database.GetData. GetData then orders the rows by
 * department and then by account. MapSpecialCase also defines a workbook name, rngFilter, covering
 * one column of the mapped range in the named sheet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// Only the company number is fixed at construction; the year is read from the clock each time
    /// the command is built.
    /// </summary>
    class KapitalKontiSelskab : IDatapunkt
    {
        private readonly string _strSystemNummer;
        public KapitalKontiSelskab(string strSystemNummer)
        {
            _strSystemNummer = strSystemNummer;
        }
        public IEnumerable<ICollection<object>> GetData()
        {
            // Nine headers to line up with the nine strings from Create. "Årstal" appears twice
            // because both the Year and the AAR columns are kept.
            ICollection<object> kapitalKontiSelskabHeader = new[] { "Selskab", "Årstal", "Afdeling", "Årstal", "Konto", "Kontotekst", "Regnskab", "Budget", "Budget +1" };

            // ToList reads every row and closes the connection before sorting.
            var kapitalKontiSelskab = GetKapitalKontiSelskab().ToList();
            // Sorts by the department string at index 2, then by the account string at index 4.
            // Both comparisons are textual, so account "100" sorts before "20".
            var sortedKapitalKontiSelskab = kapitalKontiSelskab.OrderBy(x => x[2]).ThenBy(x => x[4]).ToList();

            // The header stays first even when there are no data rows.
            return new[] { kapitalKontiSelskabHeader }.Concat(sortedKapitalKontiSelskab);
        }
        /// <summary>
        /// Defines rngFilter as an absolute one-column reference two columns to the right of
        /// startCellLetter, covering rows startNumber to endNumber. For example, worksheetName
        /// "Data", 'A', "5" and "40" give ='Data'!$C$5:$C$40. The name is added to the active
        /// workbook.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            var sb = new StringBuilder();
            // Plain char arithmetic moves the column by two. The result is a column letter only
            // for 'A' through 'X'; 'Y' + 2 is '[', and two-letter columns cannot be produced this
            // way.
            startCellLetter = (char) (startCellLetter + 2);
            // The sheet name goes inside single quotes so that names containing spaces still form
            // a valid reference.
            sb.Append("='");
            sb.Append(worksheetName);
            sb.Append("'!$");
            sb.Append(startCellLetter);
            sb.Append('$');
            sb.Append(startNumber);
            sb.Append(":$");
            sb.Append(startCellLetter);
            sb.Append('$');
            sb.Append(endNumber);
            // Missing.Value fills each optional COM argument of Names.Add, leaving Excel to apply
            // its defaults.
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngFilter", sb.ToString(), Missing.Value, Missing.Value, Missing.Value,
                                Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            sb.Clear();
            // The result is false whether or not the name was defined.
            return false;
        }

        /// <summary>
        /// Builds the procedure call without running it; parameters are bound by position because
        /// BindByName is not set, so the Add order must match the procedure. Only the company
        /// number and year carry values; the six inputs after them are added without one.
        /// </summary>
        private OracleCommand GetKapitalKontiSelskabCommand(OracleConnection oracleConnection)
        {
            var getKapitalKontiSelskabCmd = new OracleCommand {Connection = oracleConnection};
            getKapitalKontiSelskabCmd.CommandText = "gls_eco.getKapitalKontiSelskab";
            // The i_year value below is the current local year minus one, computed each time this
            // runs. A run in year Y asks for year Y − 1. The value is an int placed into a
            // Varchar2 parameter.
            getKapitalKontiSelskabCmd.CommandType = CommandType.StoredProcedure;

            // REF CURSOR RÆKKER
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("getKapitalKontiSelskab_cur", OracleDbType.RefCursor)
                { Direction = ParameterDirection.InputOutput });
            // STATUS
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("o_status", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Output });
            // TEXT
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("o_text", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Output });
            // INPUT
            // Afdeling nummmer
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input, Value = _strSystemNummer });
            // Aktuelle Årstal
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_year", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input, Value = DateTime.Now.Year - 1});
            // AFD NR
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // AAR
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_aar", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // KONTO
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_konto", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            // KONTOTEKST
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_kontotekst", OracleDbType.Varchar2)
                { Direction = ParameterDirection.Input });
            // BOGF
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_bogf", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            // BUD
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_bud", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            // BUD_1
            getKapitalKontiSelskabCmd.Parameters.Add(
                new OracleParameter("i_bud_1", OracleDbType.Decimal)
                { Direction = ParameterDirection.Input });
            return getKapitalKontiSelskabCmd;
        }

        /// <summary>
        /// Maps one cursor row to nine strings in header order. A NULL column becomes an empty
        /// string, and a missing column name makes the indexer throw.
        /// </summary>
        public static string[] Create(IDataRecord dataRecord)
        {
            var datarow = new string[]
                        {
                            dataRecord["AFD_NR_SELSK"].ToString(),
                            dataRecord["Year"].ToString(),
                            dataRecord["AFD_NR"].ToString(),
                            dataRecord["AAR"].ToString(),
                            dataRecord["KONTO"].ToString(),
                            dataRecord["KONTOTEKST"].ToString(),
                            dataRecord["BOGF"].ToString(),
                            dataRecord["BUD"].ToString(),
                            dataRecord["BUD_1"].ToString()
                        };
            return datarow;
        }

        /// <summary>
        /// Because this is an iterator, the connection opens on the first MoveNext and is disposed
        /// after the last row or when the enumerator is disposed.
        /// </summary>
        private IEnumerable<string[]> GetKapitalKontiSelskab()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();

                foreach (var dataCollection in Database.GetData(oracleConnection, GetKapitalKontiSelskabCommand, Create))
                {
                    yield return dataCollection;
                }
            }
        }
    }
}
