/*
 * Fetches a control report for one department, year and date from an Oracle stored procedure and
 * prepares it for a worksheet, then names a filter range over one of its columns. The constructor
 * normalises the date, GetVALSAFENKontrolMedDatoCommand binds the stored values to the procedure
 * call, and Create turns each record into sixteen strings in header order. GetData loads all rows
 * at once, sorts them and puts a header row in front. MapSpecialCase runs after the data is placed
 * and defines the workbook name rngFilter over the fifth data column.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using MSO = Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class VALSAFENKontrolMedDato : IDatapunkt
    {

        /// <summary>
        /// Captured at construction and read by the command builder when the query runs; only these
        /// three values go to the procedure.
        /// </summary>
        private readonly string _afdNr;
        private readonly string _year;
        private readonly string _dato;

        public VALSAFENKontrolMedDato(string afdNr,string year,string dato)
        {
            _afdNr = afdNr;
            _year = year;
            _dato = dato;

            double dblDate;
            // A date that parses as a number is treated as an Excel serial (OLE Automation date)
            // and rewritten as day.month.year text with two-digit day and month; any other string
            // is passed on unchanged.
            if(double.TryParse(dato, NumberStyles.Float, CultureInfo.CurrentCulture, out dblDate))
            {
                DateTime convertedDate = DateTime.FromOADate(dblDate);
                _dato = convertedDate.ToString("dd.MM.yyyy"); 
            }
            
        }

        /// <summary>
        /// An instance method, unlike the static builder in the sibling register class, because it
        /// reads the fields; it is passed as a method group to Database.GetData.
        /// </summary>
        public OracleCommand GetVALSAFENKontrolMedDatoCommand(OracleConnection oracleConnection)
        {
            OracleCommand command = new OracleCommand();
            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getVALSAFENKontrolMedDato";
            command.CommandType = System.Data.CommandType.StoredProcedure;
            command.Parameters.Add(new OracleParameter("getVALSAFENKontrolMedDato_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });
            command.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            // Sent as text; the session date format set in GetVALSAFENKontrolMedDatoRegister uses
            // the same day.month.year layout.
            command.Parameters.Add(new OracleParameter("i_dato", OracleDbType.Varchar2) { Value = _dato, Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Value = _afdNr, Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Value = _year, Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_acc_dim_4", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_stednavn", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_regn_m", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_disp_1", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_bud_0", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_bud_3", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_bud_2", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_bud_2s", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_regn_s", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            return command;
        }        

        /// <summary>
        /// Produces exactly sixteen strings whose positions match the sixteen header captions in
        /// GetData; adding a column means changing both, plus the array size.
        /// </summary>
        public static string[] Create(System.Data.IDataRecord dataRecord)
        {
            string[] items = new string[16];
            int index = 0;
            items[index] = dataRecord["DATO"].ToString();index++;
            items[index] = dataRecord["AFD_NR"].ToString();index++;
            items[index] = dataRecord["YEAR"].ToString();index++;
            var acc_dim_1 = dataRecord["ACC_DIM_1"].ToString();
            var acc_dim_3 = dataRecord["ACC_DIM_3"].ToString();
            // Left-pads ACC_DIM_3 with zeros to at least four characters; a value of four or more
            // characters gets no zeros.
            var acc_dim_4 = "";
            while (acc_dim_4.Length + acc_dim_3.Length < 4)
            {
                acc_dim_4 += "0";
            }
            // Example: ACC_DIM_1 "12" and ACC_DIM_3 "7" give "12" + "000" + "7" = "120007".
            items[index] = acc_dim_1 + acc_dim_4 + acc_dim_3;index++;
            // ACC_DIM_4 lands at index 4, which is the first sort key in GetData.
            items[index] = dataRecord["ACC_DIM_4"].ToString();index++;
            items[index] = dataRecord["STEDNAVN"].ToString();index++;
            items[index] = dataRecord["REGN_1"].ToString();index++;
            items[index] = dataRecord["REGN_M"].ToString();index++;
            items[index] = dataRecord["BUD_1"].ToString();index++;
            items[index] = dataRecord["REGN"].ToString();index++;
            items[index] = dataRecord["DISP_1"].ToString();index++;
            items[index] = dataRecord["BUD_0"].ToString();index++;
            items[index] = dataRecord["BUD_3"].ToString();index++;
            items[index] = dataRecord["BUD_2"].ToString();index++;
            items[index] = dataRecord["BUD_2S"].ToString();index++;
            items[index] = dataRecord["REGN_S"].ToString();index++;
            return items;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> headerRow = new string[] { "Dato", "Afdeling", "Årstal", "Konto", "Sted nr", "Stednavn", "Regnskab -1", "Månedens realiseret",
                "Budget", "Regnskab", "Disponeret", "Budget regnskabsåret version 0", "Budget regnskabsåret version 3",
                "Budget regnskabsåret version 2", "Budget sidste år version 2", "Regnskab til bestilte dato sidste regnskabsår"};
            // ToList runs the query immediately, so the connection is opened and closed inside
            // this call, not when the caller enumerates.
            var unsortedData = GetVALSAFENKontrolMedDatoRegister().ToList();
            // Sorts by place number, then by the combined account, both as strings, so "10" sorts
            // before "9".
            var sortedData = unsortedData.OrderBy<string[], string>(x => x[4]).ThenBy<string[], string>(x => x[3]).ToList();
            return new ICollection<object>[] { headerRow }.Concat(sortedData);
        }

        /// <summary>
        /// Builds a range formula for the column four letters right of startCellLetter, where the
        /// place number sits. Example: worksheetName "Data", 'A', "2", "50" gives
        /// "='Data'!$E$2:$E$50". The shift is plain character arithmetic, so startCellLetter must
        /// be 'V' or earlier to yield a single column letter.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            startCellLetter = (char)(startCellLetter+4);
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
            // Defines the name rngFilter on the active workbook, not necessarily the workbook that
            // holds worksheet.
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngFilter",sb.ToString());
            sb.Clear();
            return false;
        }

    

        /// <summary>
        /// Iterator: the connection lives while the caller enumerates and is disposed afterwards.
        /// </summary>
        public IEnumerable<string[]> GetVALSAFENKontrolMedDatoRegister()
        {
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                // Sets the session's default date format to day.month.year before the procedure is
                // called, so it applies to date conversions made in this session.
                OracleGlobalization cultureInfo = oracleConnection.GetSessionInfo();
                cultureInfo.DateFormat = "dd.mm.yyyy";
                oracleConnection.SetSessionInfo(cultureInfo);
                foreach (var punkt in Database.GetData(oracleConnection, GetVALSAFENKontrolMedDatoCommand, Create))
                {
                    yield return punkt;
                }
            }
        }
    }
}
