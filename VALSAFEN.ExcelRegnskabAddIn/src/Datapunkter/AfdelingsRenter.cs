/*
 * Fetches departmental interest postings for one company number and year from an Oracle stored
 * procedure, and returns them as a header row followed by sorted string rows. GetData drives the
 * flow. It enumerates GetAfdelingsRenter, which opens a connection and passes the command builder
 * and the record mapper Create to Database.GetData. GetData then sorts the mapped rows by
 * department and account.
 */
using Excel = Microsoft.Office.Interop.Excel;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Oracle.ManagedDataAccess.Client;

using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public class AfdelingsRenter : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        public AfdelingsRenter(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        public IEnumerable<ICollection<Object>> GetData()
        {
            ICollection<object> header = new[] {
                "Selskab", "Årstal", "Afdeling", "Konto", "Bogført"
            };
          
            // ToList runs the whole iterator, so the connection opened in GetAfdelingsRenter is
            // disposed before sorting and before the caller sees any row.
            var afdelingsRenter_List = GetAfdelingsRenter().ToList();
            // Sorts by Afdeling (index 2) and then by Konto (index 3). Both are compared as
            // strings, not numbers, so department "10" comes before "9".
            var afdelingsRenter_List_Sorted = afdelingsRenter_List.OrderBy(x => x[2]).ThenBy(x => x[3]).ToList();

            // The header is prepended so that it becomes the first row; its five captions follow
            // the column order that Create writes.
            return new[] { header }.Concat(afdelingsRenter_List_Sorted);
        }

        public bool MapSpecialCase(
          Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// Maps one record to five strings in header order. A database null becomes an empty string
        /// through DBNull.ToString.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            var created = new string[5];

            var i = 0;
           
            created[i] = dataRecord["AFD_NR_SELSK"].ToString();
            i++;

            created[i] = dataRecord["Year"].ToString();
            i++;

            created[i] = dataRecord["AFD_NR"].ToString();
            i++;

            created[i] = dataRecord["KONTO"].ToString();
            i++;

            created[i] = dataRecord["BOGF"].ToString();
            i++;

            return created;
        }

        private OracleCommand GetAfdelingsRenterCommand(OracleConnection oracleConnection)
        {
            var command = new OracleCommand();

            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getAfdelingsRenter";
            command.CommandType = CommandType.StoredProcedure;
            // Parameters are added in the procedure's positional order, because OracleCommand
            // binds by position unless BindByName is set. Reordering them would bind values to the
            // wrong parameters.
            command.Parameters.Add(
              new OracleParameter("getAfdelingsRenter_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(
              new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            command.Parameters.Add(
              new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            command.Parameters.Add(
              new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            command.Parameters.Add(
              new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });
            // Only the company number and year carry values; the remaining inputs are added
            // without one.
            command.Parameters.Add(
              new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_konto", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_bogf", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            return command;
        }

        private IEnumerable<string[]> GetAfdelingsRenter()
        {
            // Because this is an iterator, the connection is opened only when enumeration starts
            // and is disposed when enumeration ends or is abandoned.
            using (var conn = new OracleConnection(Database.ConnectionString()))
            {
                conn.Open();

                foreach (var row in Database.GetData<string[]>(conn, GetAfdelingsRenterCommand, Create))
                {
                    yield return row;
                }
            }
        }
    }
}
