/*
 * Loads average and closing balances per account from gls_eco.getSelskabetsGnstSaldi for one
 * department, year and date range, and yields them as string rows after a header row. The
 * constructor normalizes the two dates. GetSelskabetsGnstSaldi opens the connection, sets the
 * session date format, and passes the command builder and Create to Database.GetData. GetData puts
 * the headers in front without sorting, and nothing is read until its result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public class SelskabetsGnstSaldi : IDatapunkt
    {
        // procedure getSelskabetsGnstSaldi(
        //    o_status out varchar2, 
        //    o_text out varchar2, 
        //    i_fra_dato in date, 
        //    i_til_dato in date, 
        //    i_afd_nr in varchar2, 
        //    i_year in varchar2, 
        //    i_acc_dim_1 in varchar2, 
        //    i_acc_dim_3 in varchar2, 
        //    i_gns_saldo in number, 
        //    i_ult_saldo in number, 
        //    getSelskabetsGnstSaldi_cur out sys_refcursor);

        readonly string _strSystemNummer;
        readonly string _strYear;
        readonly string _strStartDato;
        readonly string _strSlutDato;

        /// <summary>
        /// Dates may arrive as Excel serial numbers (OLE Automation dates) or as text. A string
        /// that parses as a number in the current culture is converted and rewritten as dd.MM.yyyy,
        /// and any time fraction is dropped. Anything else is kept as given. A number outside the
        /// OLE date range makes FromOADate throw.
        /// </summary>
        public SelskabetsGnstSaldi(string strSystemNummer, string strYear, string strStartDato, string strSlutDato)
        {
            _strSystemNummer = strSystemNummer;
            _strYear = strYear;
            _strStartDato = strStartDato;
            _strSlutDato = strSlutDato;

            if (Double.TryParse(_strStartDato, NumberStyles.Float, CultureInfo.CurrentCulture, out double fraDato))
            {
                var dt = DateTime.FromOADate(fraDato);
                _strStartDato = dt.ToString("dd.MM.yyyy");
            }
            if (Double.TryParse(_strSlutDato, NumberStyles.Float, CultureInfo.CurrentCulture, out double tilDato))
            {
                var dt = DateTime.FromOADate(tilDato);
                _strSlutDato = dt.ToString("dd.MM.yyyy");
            }
        }
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> CreateHeaders() =>
                new[] { "Afdeling", "Årstal", "Konto", "Gennemsnitssaldo", "Ultimosaldo" };

            // Concat is lazy, so the database is queried only when enumeration reaches the rows
            // after the header. The rows keep the cursor's order.
            return new[] { CreateHeaders() }.Concat(GetSelskabetsGnstSaldi());
        }

        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// Maps one cursor row to five strings in header order. Konto is blok plus konto, with
        /// konto left-padded with zeros to four characters. For example, blok "3" and konto "42"
        /// give "30042". A konto of four or more characters is used as is.
        /// </summary>
        public static string[] Create(IDataRecord dataRecord)
        {
            const int NumberOfValues = 5;
            var values = new string[NumberOfValues];

            int i = 0;
            values[i++] = dataRecord["AFD_NR"].ToString();
            values[i++] = dataRecord["Year"].ToString();
            var blok = dataRecord["ACC_DIM_1"].ToString();
            var konto = dataRecord["ACC_DIM_3"].ToString();
            var inserted = "";
            while (inserted.Length + konto.Length < 4)
            {
                inserted += "0";
            }
            var kontoKey = blok + inserted + konto;
            values[i++] = kontoKey;
            values[i++] = dataRecord["GNS_SALDO"].ToString();
            values[i++] = dataRecord["ULT_SALDO"].ToString();

            return values;
        }

        /// <summary>
        /// Both dates are sent as Varchar2 text in dd.MM.yyyy form, which matches the session date
        /// format set in GetSelskabetsGnstSaldi. Only the dates, department number and year get
        /// values. ODP.NET binds by position unless BindByName is set, so the Add order matters.
        /// </summary>
        private OracleCommand GetSelskabetsGnstSaldiCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getSelskabetsGnstSaldi";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new OracleParameter("getSelskabetsGnstSaldi_cur", OracleDbType.RefCursor, ParameterDirection.InputOutput));
            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2, ParameterDirection.Output));
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2, ParameterDirection.Output));
            cmd.Parameters.Add(new OracleParameter("i_fra_dato", OracleDbType.Varchar2, ParameterDirection.Input) { Value = _strStartDato });
            cmd.Parameters.Add(new OracleParameter("i_til_dato", OracleDbType.Varchar2, ParameterDirection.Input) { Value = _strSlutDato });
            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2, ParameterDirection.Input) { Value = _strSystemNummer });
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2, ParameterDirection.Input) { Value = _strYear });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_gns_saldo", OracleDbType.Decimal, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_ult_saldo", OracleDbType.Decimal, ParameterDirection.Input));
            return cmd;
        }

        private IEnumerable<string[]> GetSelskabetsGnstSaldi()
        {
            using (var connection = new OracleConnection(Database.ConnectionString()))
            {
                
                connection.Open();

                // Set after Open and before the command runs, so the dd.mm.yyyy session format
                // (where Oracle's mm means month) matches the date strings built in the
                // constructor.
                var sessionInfo = connection.GetSessionInfo();
                sessionInfo.DateFormat = "dd.mm.yyyy";
                connection.SetSessionInfo(sessionInfo);

                // Yielding inside the using block keeps the connection open until enumeration ends
                // or the enumerator is disposed.
                foreach (var dataRecordResult in Database.GetData(connection, GetSelskabetsGnstSaldiCommand, Create))
                {
                    yield return dataRecordResult;
                }
            }
        }
    }
}
