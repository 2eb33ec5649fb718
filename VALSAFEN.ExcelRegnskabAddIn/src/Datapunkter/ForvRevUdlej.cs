/*
 * Reads one row per department from an Oracle stored procedure for a given company number and
 * year, and turns the rows into a header plus sorted string rows for export. GetData drives the
 * flow: it enumerates GetForvRevUdlej, which opens a connection and hands Database.GetData the
 * command factory GetForvRevUdlejCommand and the row mapper Create. Each row is a 12-element
 * string array whose positions match the header array one to one. The two constructor arguments
 * are the only state, and they are read each time a command is built.
 */
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class ForvRevUdlej : IDatapunkt
    {
        /// <summary>
        /// Bound to the i_afd_nr_selsk and i_year procedure inputs on every command built by
        /// GetForvRevUdlejCommand.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        public ForvRevUdlej(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Builds the stored procedure call without executing it; its signature lets it be passed
        /// as a factory delegate to Database.GetData. ODP.NET binds parameters by position unless
        /// BindByName is set, so the order of the Add calls must follow the procedure's parameter
        /// list.
        /// </summary>
        public OracleCommand GetForvRevUdlejCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getForvRevUdlej";
            oracleCommand.CommandType = CommandType.StoredProcedure;
            // The ref cursor parameter is InputOutput and comes first, ahead of the status and
            // text outputs.
            oracleCommand.Parameters.Add(new OracleParameter("getForvRevUdlej_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });
            // These inputs are added with no Value; only the company number and year carry values.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_familie_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_aeldre_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ungdom_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_familie_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_aeldre_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ungdom_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_familie", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_aeldre", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_ungdom", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            return oracleCommand;
        }

        /// <summary>
        /// Maps one data record to a row by column name, so the cursor's column order does not
        /// matter, but the names must match exactly. The array length of 12 must equal the number
        /// of assignments below; adding a column without enlarging it throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            var result = new string[12];
            var counter = 0;
            // Index 0 holds the department number, which GetData uses as the sort key.
            result[counter] = dataRecord["AFD_NR"].ToString();
            counter++;
            result[counter] = dataRecord["FAMILIE_2"].ToString();
            counter++;
            result[counter] = dataRecord["AELDRE_2"].ToString();
            counter++;
            result[counter] = dataRecord["UNGDOM_2"].ToString();
            counter++;
            result[counter] = dataRecord["FAMILIE_1"].ToString();
            counter++;
            result[counter] = dataRecord["AELDRE_1"].ToString();
            counter++;
            result[counter] = dataRecord["UNGDOM_1"].ToString();
            counter++;
            result[counter] = dataRecord["FAMILIE"].ToString();
            counter++;
            result[counter] = dataRecord["AELDRE"].ToString();
            counter++;
            result[counter] = dataRecord["UNGDOM"].ToString();
            counter++;
            result[counter] = dataRecord["AFD_NR_SELSK"].ToString();
            counter++;
            result[counter] = dataRecord["Year"].ToString();
            counter++;
            return result;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // Header labels sit at the same 12 positions that Create fills, so column k of each
            // row lines up under header[k].
            ICollection<object> header = new string[] { "Afdelingsnummer", "Familie - 2", "Ældre - 2", "Ungdom - 2", "Familie - 1", "Ældre - 1", "Ungdom - 1", "Familie", "Ældre", "Ungdom", "Afdelingsnummer selskab", "År" };
            var forvRevUdlej = GetForvRevUdlej().ToList();
            // Sorts by the department number as a string, not as a number: "10" comes before "9"
            // because '1' sorts before '9'.
            var forvRevUdlejOrdered = forvRevUdlej.OrderBy(x => x[0]).ToList();
            // A string[] converts to ICollection<object> by array covariance, which lets the
            // header and the data rows share one sequence.
            return new ICollection<object>[] { header }.Concat(forvRevUdlejOrdered);
        }

        /// <summary>
        /// Returns true and does not touch the worksheet or use any of its arguments.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return true;
        }

        public IEnumerable<string[]> GetForvRevUdlej()
        {
            // As an iterator, this method opens the connection only when enumeration starts and
            // disposes it when enumeration ends or the enumerator is disposed; GetData calls
            // ToList, so the connection is closed before GetData returns.
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var item in Database.GetData(oracleConnection, GetForvRevUdlejCommand, Create))
                {
                    yield return item;
                }
            }
        }
    }
}
