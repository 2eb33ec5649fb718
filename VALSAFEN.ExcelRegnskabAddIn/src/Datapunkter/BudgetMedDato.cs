/*
 * Fetches account rows from gls_eco.getBudgetMedDato for one system number, year and cutoff date,
 * and shapes them into a header and sorted rows of six strings for a worksheet. The constructor
 * first normalises the date text. The command factory then passes the three stored values to the
 * procedure, and Create merges the two account dimensions into one account code before copying
 * five amount columns. GetData materialises all rows through GetBudgetMedDato and orders them by
 * that code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class BudgetMedDato : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;
        private readonly string strDato;

        public BudgetMedDato(string strSystemNummer, string strYear, string strDato)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
            this.strDato = strDato;

            // If the date text parses as a number in the current culture, it is read as an OLE
            // Automation serial, the form Excel uses for date cells, and rewritten as dd.MM.yyyy
            // text. Any other text reaches the procedure unchanged. A number outside the OLE date
            // range makes FromOADate throw, so construction fails.
            Double d;
            if (Double.TryParse(strDato, NumberStyles.Float, CultureInfo.CurrentCulture, out d))

            {
                DateTime date = DateTime.FromOADate(d);

                this.strDato = date.ToString("dd.MM.yyyy");
            }
        }

        /// <summary>
        /// Here i_dato is bound first, ahead of i_afd_nr and i_year, and with positional binding
        /// this order must match the procedure's signature. The amount inputs after i_year are
        /// added without values.
        /// </summary>
        public OracleCommand GetBudgetMedDatoCommand(OracleConnection oracleConnection)
        {
            OracleCommand oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getBudgetMedDato";
            oracleCommand.CommandType = System.Data.CommandType.StoredProcedure;
            oracleCommand.Parameters.Add(new OracleParameter("getBudgetMedDato_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("i_dato", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strDato });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = this.strYear });
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_2", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_nu", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_par_nu", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_par_1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input});

            return oracleCommand;
        }

        /// <summary>
        /// Only REGN_2, REGN_1, REGN, BUD_1 and REGN_NU are read. Their slots line up with the
        /// header labels, with REGN_NU landing under Realiseret.
        /// </summary>
        private static string[] Create(System.Data.IDataRecord dataRecord)
        {
            string[] oracleResults = new string[6];

            var i = 0;
            var firstHalf = dataRecord["ACC_DIM_1"].ToString();
            var secondHalf = dataRecord["ACC_DIM_3"].ToString();
            string middle = "";

            // Pads ACC_DIM_3 with leading zeros to four characters. For example, ACC_DIM_1 "12"
            // and ACC_DIM_3 "5" give middle "000" and account "120005". A third dimension of four
            // or more characters gets no zeros.
            while (middle.Length + secondHalf.Length < 4)
            {
                middle += "0";
            }

            var kontoAltsaaDerSkalVaereAarsag = firstHalf + middle + secondHalf;

            oracleResults[i] = kontoAltsaaDerSkalVaereAarsag;
            i++;
            oracleResults[i] = dataRecord["REGN_2"].ToString();
            i++;
            oracleResults[i] = dataRecord["REGN_1"].ToString();
            i++;
            oracleResults[i] = dataRecord["REGN"].ToString();
            i++;
            oracleResults[i] = dataRecord["BUD_1"].ToString();
            i++;
            oracleResults[i] = dataRecord["REGN_NU"].ToString();
            i++;

            return oracleResults;
        }
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<Object> headerArray = new string[] { "Konto", "Regnskab -2", "Regnskab -1", "Regnskab", "Budget", "Realiseret" };

            var allData = GetBudgetMedDato().ToList();
            // The sort uses the combined account string, so rows group by the ACC_DIM_1 text first
            // and compare as text rather than numerically.
            var sortedData = allData.OrderBy(x => x[0]).ToList();

            return (new[] { headerArray }).Concat(sortedData);
        }

        /// <summary>
        /// Returns false without creating any named range.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// Nothing runs until enumeration starts. The connection stays open while rows are yielded
        /// and is disposed when the loop ends or the enumerator is abandoned.
        /// </summary>
        public IEnumerable<string[]> GetBudgetMedDato()
        {
            using (var oracleConnection = new OracleConnection(Logik.Database.ConnectionString()))
            {

                oracleConnection.Open();

                foreach (var result in VALSAFEN.ExcelRegnskabAddIn.Logik.Database.GetData(oracleConnection, GetBudgetMedDatoCommand, Create))
                    yield return result;

            }
        }
    }
}
