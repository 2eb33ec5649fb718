/*
 * Fetches budget and accounting figures for one department number and year from an Oracle stored
 * procedure and turns them into a table of string rows for an Excel sheet. GetData is the entry
 * point. It calls GetBudget, which opens a connection and, depending on the fordeling flag, passes
 * either GetBudgetCommand or GetBudgetFordelingCommand to Database.GetData together with the
 * Create row mapper. Each record becomes six strings, the first of which is a zero-padded account
 * key. The rows are then sorted by that key and put after a fixed header row.
 */
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// Implements IDatapunkt through GetData and MapSpecialCase; the three fields are set once in
    /// the constructor and read by both command builders.
    /// </summary>
    class Budget : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;
        /// <summary>
        /// Selects the stored procedure in GetBudget; the default false uses getBudget.
        /// </summary>
        private readonly bool fordeling;

        public Budget(string strSystemNummer, string strYear, bool fordeling = false)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
            this.fordeling = fordeling;
        }

        /// <summary>
        /// Builds but does not run the gls_eco.getBudget command on the caller's connection; only
        /// i_afd_nr and i_year get values, and every other input is added with no Value.
        /// </summary>
        public OracleCommand GetBudgetCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getBudget";
            cmd.CommandType = CommandType.StoredProcedure;

            // ODP.NET binds parameters by position unless BindByName is set, so the order of these
            // Add calls has to match the procedure's signature; the ref cursor comes first and
            // carries the result rows.
            cmd.Parameters.Add(new OracleParameter("getBudget_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.NVarchar2) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.NVarchar2) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input, Value = strYear });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_2", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_nu", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_bud_par_nu", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_bud_par_1", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });

            return cmd;
        }

        /// <summary>
        /// Same shape as GetBudgetCommand but for gls_eco.getBudgetFordeling: it has no
        /// i_bud_par_nu or i_bud_par_1 parameters and declares the i_regn_* and i_bud_1 inputs as
        /// Char rather than NVarchar2.
        /// </summary>
        public OracleCommand GetBudgetFordelingCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getBudgetFordeling";
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new OracleParameter("getBudgetFordeling_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.NVarchar2) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.NVarchar2) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input, Value = strYear });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_2", OracleDbType.Char) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Char) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Char) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Char) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_nu", OracleDbType.Char) { Direction = ParameterDirection.Input });

            return cmd;
        }

        /// <summary>
        /// Maps one cursor record to a six-element row whose column order matches the header in
        /// GetData; values go through ToString, so a DBNull column becomes an empty string.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            var list = new string[6];

            var idx = 0;

            var konto = dataRecord["ACC_DIM_1"].ToString();
            var drift = dataRecord["ACC_DIM_3"].ToString();

            // Left-pads ACC_DIM_3 with zeros to at least four characters: account "1234" and drift
            // "7" give "12340007", a drift of "12345" gets no padding, and an empty drift gives
            // "1234" + "0000".
            var space = "";
            while (space.Length + drift.Length < 4)
                space += "0";

            var accountDrift = konto + space + drift;
            list[idx] = accountDrift;
            ++idx;

            list[idx] = dataRecord["REGN_2"].ToString();
            ++idx;

            list[idx] = dataRecord["REGN_1"].ToString();
            ++idx;

            list[idx] = dataRecord["REGN"].ToString();
            ++idx;

            list[idx] = dataRecord["BUD_1"].ToString();
            ++idx;

            // idx ends at 6, the array length, so adding a column means enlarging the array and
            // the header row together.
            list[idx] = dataRecord["REGN_NU"].ToString();
            ++idx;
            return list;
        }

        /// <summary>
        /// Returns the header row followed by every data row; the connection is opened and closed
        /// within this call.
        /// </summary>
        public IEnumerable<ICollection<object>> GetData()
        {
            var firstRow = new[]
            {
                "Konto",
                "Regnskab -2",
                "Regnskab -1",
                "Regnskab",
                "Budget",
                "Realiseret"
            };

            // ToList reads GetBudget to the end, which also disposes its connection.
            var budgetRows = GetBudget().ToList();
            // OrderBy compares the padded account keys as strings, not numbers, and is stable, so
            // rows with equal keys keep their database order.
            var orderByAccountRows = budgetRows.OrderBy(x => x[0]).ToList();

            // The header is concatenated rather than sorted, so it stays first whatever the
            // account keys are.
            return new[] { firstRow }.Concat(orderByAccountRows);
        }

        /// <summary>
        /// Always returns false without touching the worksheet.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// An iterator: nothing runs, not even opening the connection, until the result is
        /// enumerated. The connection is disposed when enumeration finishes or the enumerator is
        /// disposed early.
        /// </summary>
        public IEnumerable<string[]> GetBudget()
        {
            using (var cmd = new OracleConnection(Database.ConnectionString()))
            {
                cmd.Open();

                // Create reads the same column names in both branches, so either cursor must
                // provide ACC_DIM_1, ACC_DIM_3, REGN_2, REGN_1, REGN, BUD_1 and REGN_NU.
                if (fordeling)
                    foreach (var row in Database.GetData(cmd, GetBudgetFordelingCommand, Create))
                        yield return row;
                else
                    foreach (var row in Database.GetData(cmd, GetBudgetCommand, Create))
                        yield return row;
            }
        }
    }
}
