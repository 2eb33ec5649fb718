/*
 * Fetches discount-rate periods for one department and year, and returns them as a header plus
 * rows whose dates are Excel serial numbers. GetData enumerates GetDiskontoSats, which runs the
 * stored procedure through Database.GetData with Create as the record mapper. GetData then
 * overwrites the first row's start date and the last row's end date with the dates given to the
 * constructor.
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
    public class DiskontoSats : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;
        private readonly string strStartdate;
        private readonly string strEnddate;

        public DiskontoSats(string strSystemNummer, string strYear, string strStartdate, string strEnddate)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
            this.strStartdate = strStartdate;
            this.strEnddate = strEnddate;
        }

        public IEnumerable<ICollection<Object>> GetData()
        {
            ICollection<object> header = new[] {
                "Afdeling", "Årstal", "Startdato", "Slutdato", "Rentesats"
            };
           
            // ToList runs the iterator to completion, so the connection is disposed, and the first
            // and last rows are known, before they are edited.
            var diskontoSats_List = GetDiskontoSats().ToList();

            // An empty result skips the edits; with a single row, both dates are replaced on that
            // same row. The replacements are written as passed in rather than converted to serial
            // numbers, and rows keep the order the procedure returned them in.
            if (diskontoSats_List.Count > 0)
            {
                diskontoSats_List.First()[2] = strStartdate;
                diskontoSats_List.Last()[3] = strEnddate;
            }

            return new[] { header }.Concat(diskontoSats_List);
        }

        public bool MapSpecialCase(
          Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        private string[] Create(IDataRecord dataRecord)
        {
            var created = new string[5];

            var i = 0;

            created[i] = dataRecord["AFD_NR"].ToString();
            i++;

            created[i] = dataRecord["Year"].ToString();
            i++;
           
            // Joining a single string returns it unchanged, so start is just the column's text,
            // expected as day.month.year. For example, "15.03.2021" splits into 15, 03 and 2021
            // and becomes 15 March 2021.
            var start = string.Join(".", dataRecord["START_DATO"].ToString());
            var num = start.Split('.');
            var date = new DateTime(int.Parse(num[2]), int.Parse(num[1]), int.Parse(num[0]));
            // ToOADate gives the Excel serial day count, so 15 March 2021 is written as "44270".
            created[i] = date.ToOADate().ToString();
            i++;

            // The end date is parsed the same way. Text without three dot-separated numeric parts
            // makes the indexing or int.Parse throw.
            var end = string.Join(".", dataRecord["SLUT_DATO"].ToString());
            var num2 = end.Split('.');
            var date2 = new DateTime(int.Parse(num2[2]), int.Parse(num2[1]), int.Parse(num2[0]));
            created[i] = date2.ToOADate().ToString();
            i++;

            created[i] = dataRecord["RENTE_SATS"].ToString();
            i++;

            return created;
        }

        private OracleCommand GetDiskontoSatsCommand(OracleConnection oracleConnection)
        {
            var command = new OracleCommand();

            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getDiskonto";
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.Add(
              new OracleParameter("getDiskonto_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(
              new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            command.Parameters.Add(
              new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            // Parameters bind by position, so their order must match the procedure's. Only
            // i_afd_nr and i_year carry values.
            command.Parameters.Add(
              new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            command.Parameters.Add(
              new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });
            command.Parameters.Add(
              new OracleParameter("i_start_dato", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_slut_dato", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_rente_sats", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            return command;
        }

        private IEnumerable<string[]> GetDiskontoSats()
        {
            // The iterator opens the connection only when enumeration starts and disposes it when
            // enumeration ends.
            using (var conn = new OracleConnection(Database.ConnectionString()))
            {
                conn.Open();

                foreach (var row in Database.GetData<string[]>(conn, GetDiskontoSatsCommand, Create))
                {
                    yield return row;
                }
            }
        }
    }
}
