/*
 * Reads budget and accounting control figures from the Oracle procedure
 * gls_eco.getKontrolFordelingMedDato for one department number, year and date, and turns them into
 * a table for a worksheet. The constructor fixes the three inputs, turning an Excel serial date
 * into day.month.year text. GetData calls the iterator GetKontrolFordelingerMedDato, which opens a
 * connection and hands Database.GetData the command builder and the row mapper Create. Each row
 * becomes a string array whose first cell is a padded account key. GetData then sorts the rows by
 * that key and puts a fixed header row in front.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;


namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class KontrolFordelingerMedDato : IDatapunkt
    {

        readonly string strSystemNummer;
        readonly string strYear;
        /// <summary>
        /// Holds either the caller's text unchanged or, if that text was numeric, its reformatted
        /// date; the value is sent as the i_dato parameter.
        /// </summary>
        readonly string strDato;



        public KontrolFordelingerMedDato(string strSystemNummer, string strYear, string strDato)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
            this.strDato = strDato;

            // A numeric string is treated as an Excel/OLE Automation serial date; a non-numeric
            // string such as "01.02.2020" fails the parse and is kept as given. Parsing uses the
            // current culture, so the decimal separator must match the user's locale.
            double dDate;
            if (double.TryParse(strDato, NumberStyles.Float, CultureInfo.CurrentCulture, out dDate))
            {
                // Only day, month and year are kept, so a serial such as 45000.75 loses its
                // time-of-day fraction. A number outside the OLE date range makes FromOADate
                // throw, so construction fails.
                DateTime conv = DateTime.FromOADate(dDate);
                this.strDato = conv.ToString("dd.MM.yyyy");
            }
        }

        public OracleCommand GetKontrolFordelingerMedDatoCommand(OracleConnection oracleConnection)
        {
            // Passed to Database.GetData as a factory taking the open connection. OracleCommand
            // binds parameters by position unless BindByName is set, so the order of the Add calls
            // below must match the procedure's parameter list.
            var oracleCommand = new OracleCommand();

            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getKontrolFordelingMedDato";
            oracleCommand.CommandType = CommandType.StoredProcedure;
            // The ref cursor parameter carries the result set the rows are read from; o_status and
            // o_text are filled by the procedure.
            oracleCommand.Parameters.Add(new OracleParameter("getKontrolFordelingMedDato_cur", OracleDbType.RefCursor)
            {
                Direction = System.Data.ParameterDirection.InputOutput
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_dato", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input,
                Value = strDato
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input,
                Value = strSystemNummer
            });

            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input,
                Value = strYear
            });
            // From here on, the parameters are declared as inputs but get no Value in this method.
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_disp_1", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_0", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_2", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_2s", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_s", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            return oracleCommand;
        }

        static string[] Create(IDataRecord dataRecord)
        {
            // Index 0 gets the account key and indices 1 to 8 get the figure columns, in the same
            // order as the header names in GetData.
            var ret = new string[10];
            var count = 0;

            // A database null turns into an empty string here, and the loop below then pads it to
            // "0000".
            var str1 = dataRecord["ACC_DIM_1"].ToString();
            var str2 = dataRecord["ACC_DIM_3"].ToString();
            var str = "";

            // Left-pads the ACC_DIM_3 part with zeros to at least four characters. For example,
            // ACC_DIM_1 "123" and ACC_DIM_3 "7" give "123" + "000" + "7" = "1230007". A part that
            // is already four or more characters is not changed.
            while (str.Length + str2.Length < 4)
            {
                str = str + "0";
            }

            var konto = str1 + str + str2;
            ret[count] = konto;

            count++;

            // Figures are kept as the provider's text form of each value, so their format follows
            // the current culture and they are not parsed into numbers.
            ret[count] = dataRecord["REGN_1"].ToString();
            count++;
            ret[count] = dataRecord["BUD_1"].ToString();
            count++;
            ret[count] = dataRecord["REGN"].ToString();
            count++;
            ret[count] = dataRecord["DISP_1"].ToString();
            count++;
            ret[count] = dataRecord["BUD_0"].ToString();
            count++;
            ret[count] = dataRecord["BUD_2"].ToString();
            count++;
            ret[count] = dataRecord["BUD_2S"].ToString();
            count++;
            ret[count] = dataRecord["REGN_S"].ToString();
            count++;


            return ret;
        }

        public IEnumerable<System.Collections.Generic.ICollection<object>> GetData()
        {
            var headers = new string[]
            {
                "Konto",
                "Regnskab",
                "Budget",
                "Regnskab -1",
                "Disponeret",
                "Budget regnskabsåret version 0",
                "Budget regnskabsåret version 2",
                "Budget sidste år version 2",
                "Regnskab til bestilte dato sidste regnskabsår"
            };
            // Array covariance lets the string array serve as an ICollection<object>. It stays
            // fixed-size, so adding to it would throw.
            ICollection<object> header = headers;

            // ToList drains the iterator fully. The Oracle connection is therefore opened and
            // disposed before sorting begins, and none is left open when GetData returns.
            var tableContainingMaybeNullValues = GetKontrolFordelingerMedDato().ToList();
            // Sorts by the account key as text with the default culture-aware comparer, not as a
            // number; for example, "9000010" sorts after "12300007".
            var tableOrderedByFirstValue = tableContainingMaybeNullValues.OrderBy(x => x[0]).ToList();

            return new[] { header }.Concat<ICollection<object>>(tableOrderedByFirstValue);
        }
        /// <summary>
        /// Returns false, so this data point requests no special worksheet handling.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// Lazy iterator: the connection is created only when enumeration starts. The using block
        /// disposes it when enumeration finishes or the enumerator is disposed early.
        /// </summary>
        public IEnumerable<string[]> GetKontrolFordelingerMedDato()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var kontrolFordelingerMedDato in Database.GetData(oracleConnection, GetKontrolFordelingerMedDatoCommand, Create))
                {
                    yield return kontrolFordelingerMedDato;
                }
            }
        }
    }
}
