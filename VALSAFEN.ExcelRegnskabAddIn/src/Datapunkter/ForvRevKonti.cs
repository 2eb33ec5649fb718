/*
 * Reads one account dataset from the gls_eco.getForvRevKonti stored procedure and turns it into a
 * worksheet-ready table with a fixed header row. GetForvRevKonti opens a connection and hands it,
 * together with the command builder and the Create row mapper, to Database.GetData. GetData
 * materialises those rows, sorts them and puts the header first. MapSpecialCase runs separately
 * and defines workbook names over the columns where that table was written, so it depends on the
 * column order produced by Create.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class ForvRevKonti : IDatapunkt
    {
        /// <summary>
        /// Company number and year supplied at construction; they are the only values bound into
        /// the procedure call.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        public ForvRevKonti(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// ODP.NET binds parameters by position unless BindByName is set, so the order of the Add
        /// calls below has to follow the procedure's parameter order. The ref cursor parameter is
        /// where the result rows come back.
        /// </summary>
        public OracleCommand GetForvRevKontiCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getForvRevKonti",
                CommandType = CommandType.StoredProcedure
            };
            oracleCommand.Parameters.Add(new OracleParameter("getForvRevKonti_cur", OracleDbType.RefCursor)
            {
                Direction = ParameterDirection.InputOutput
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input,
                Value = strSystemNummer
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input,
                Value = strYear
            });
            // From here on the inputs are added with a direction and type but no Value.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_konto", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_2", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            return oracleCommand;
        }

        /// <summary>
        /// Maps one cursor row to seven strings in the same order as the header in GetData. A
        /// database NULL becomes an empty string through DBNull.ToString, so no cell is ever null.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
           var row = new string[7];
            var col = 0;
            row[col] = dataRecord["AFD_NR"].ToString();
            col++;
            row[col] = dataRecord["KONTO"].ToString();
            col++;
            row[col] = dataRecord["REGN_2"].ToString();
            col++;
            row[col] = dataRecord["REGN_1"].ToString();
            col++;
            row[col] = dataRecord["REGN"].ToString();
            col++;
            row[col] = dataRecord["AFD_NR_SELSK"].ToString();
            col++;
            row[col] = dataRecord["Year"].ToString();
            col++;
            return row;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> header = new[]{"Afdelingsnummer", "Konto", "Regnskab -2", "Regnskab -1", "Regnskab",  "Afdelingsnummer selskab", "År"};
            var forvRevKontis = GetForvRevKonti().ToList();
            // Sorting uses the default string comparer, not numbers, so department "10" comes
            // before "9". Rows with the same department are then ordered by account, compared the
            // same way.
            var sortedForvRevKontis = forvRevKontis.OrderBy(x => x[0]).ThenBy(x => x[1]).ToList();
            return new[] { header }.Concat(
                sortedForvRevKontis);
        }

        /// <summary>
        /// Builds absolute range formulas one to four columns right of startCellLetter and
        /// registers them as workbook names. For example, sheet "Data", letter 'A', start "02", end
        /// "50" gives Konto = ='Data'!$B$2:$B$50. int.Parse drops the leading zero and throws on
        /// non-digits, while endNumber is inserted as given. The first column and the last two are
        /// not named. The method always returns true.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            var konto = "='"+worksheetName+"'!$"+ (char)(startCellLetter+1) + '$' + int.Parse(startNumber) + ":$" + (char)(startCellLetter+1) + '$'+endNumber;
            var regnskab_2 = "='" + worksheetName + "'!$" + (char)(startCellLetter + 2) + '$' + int.Parse(startNumber) + ":$" + (char)(startCellLetter + 2) + '$' + endNumber;
            var regnskab_1 = "='" + worksheetName + "'!$" + (char)(startCellLetter + 3) + '$' + int.Parse(startNumber) + ":$" + (char)(startCellLetter + 3) + '$' + endNumber;
            var regnskab = "='" + worksheetName + "'!$" + (char)(startCellLetter + 4) + '$' + int.Parse(startNumber) + ":$" + (char)(startCellLetter + 4) + '$' + endNumber;

            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("DataForvaltningsKonti_Konto", konto);
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("DataForvaltningsKonti_Regnskab_2", regnskab_2);
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("DataForvaltningsKonti_Regnskab_1", regnskab_1);
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("DataForvaltningsKonti_Regnskab", regnskab);
            return true;
        }

        public IEnumerable<string[]> GetForvRevKonti()
        {
            // Because this is an iterator, the connection opens only when enumeration starts and
            // is disposed when it ends. The ToList in GetData therefore closes it before sorting.
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                var forvRevKontis = Database.GetData(oracleConnection, GetForvRevKontiCommand, Create);

                foreach (var forvRevKonti in forvRevKontis)
                {
                    yield return forvRevKonti;
                }
            }
        }

    }
}
