/*
 * Reads case rows for one department number and year from the stored procedure
 * gls_eco.getKontrolSager, and returns a header plus rows sorted by case number. GetKontrolSag
 * opens a connection and passes GetKontrolSagCommand and Create to Database.GetData, yielding one
 * nine-element string array per record. GetData materializes the arrays, sorts them and places the
 * header first. The constructor values are the only state, and they feed the first two input
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class KontrolSag : IDatapunkt
    {
        /// <summary>
        /// Sent to the procedure as i_afd_nr.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        /// <summary>
        /// Only stores the values. The database is contacted when GetData or GetKontrolSag is
        /// enumerated.
        /// </summary>
        public KontrolSag(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Parameters bind by position, so every Add must follow the procedure's own parameter
        /// order.
        /// </summary>
        public OracleCommand GetKontrolSagCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getKontrolSager",
                CommandType = CommandType.StoredProcedure
            };

            // The ref cursor returns the rows that Create maps.
            oracleCommand.Parameters.Add(
                new OracleParameter("getKontrolSager_cur", OracleDbType.RefCursor)
                {
                    Direction = ParameterDirection.InputOutput
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("o_status", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Output
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("o_text", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Output
                });

            // Værdierne herunder overføres til proceduren
            oracleCommand.Parameters.Add(
                new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input,
                    Value = strSystemNummer
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_year", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input,
                    Value = strYear
                });

            // This input, and every one after it, is added with no Value.
            oracleCommand.Parameters.Add(
                new OracleParameter("i_acc_dim_5", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });

            // Værdierne herunder "returneres" fra proceduren

            oracleCommand.Parameters.Add(
                new OracleParameter("i_txt", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_sagstype", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn_1", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_bud", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_bud_1", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });

            return oracleCommand;
        }

        private static string[] Create(IDataRecord dataRecord)
        {
            // Nine slots, matching the nine header columns in GetData in order.
            var res = new string[9];

            int idx = 0;
            
            res[idx] = dataRecord["AFD_NR"].ToString();
            idx++;

            res[idx] = dataRecord["Year"].ToString();
            idx++;

            // ACC_DIM_5 fills the "Sagsnummer" column and is also the sort key used in GetData.
            res[idx] = dataRecord["ACC_DIM_5"].ToString();
            idx++;

            res[idx] = dataRecord["TXT"].ToString();
            idx++;

            // Builds the "Konto" value with the same zero padding as in BudgetParlementarisk.
            // ACC_DIM_3 is padded to four characters and appended to ACC_DIM_1, so "7" and "42"
            // give "7" + "00" + "42" = "70042".
            string areal_dim_3 = dataRecord["ACC_DIM_1"].ToString();
            string art_dim_3 = dataRecord["ACC_DIM_3"].ToString();

            string zeroString = "";
            while (zeroString.Length + art_dim_3.Length < 4)
            {
                zeroString += "0";
            }

            string output = areal_dim_3 + zeroString + art_dim_3;

            res[idx] = output;
            idx++;

            // The last four columns follow the header order "Regnskab", "Regnskab -1", "Budget",
            // "Budget +1".
            res[idx] = dataRecord["REGN"].ToString();
            idx++;

            res[idx] = dataRecord["REGN_1"].ToString();
            idx++;

            res[idx] = dataRecord["BUD"].ToString();
            idx++;

            res[idx] = dataRecord["BUD_1"].ToString();
            idx++;

            return res;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> header = new[] { "Afdeling", "Årstal", "Sagsnummer", "Tekst", "Konto",
                "Regnskab", "Regnskab -1", "Budget", "Budget +1"};
            
            // ToList reads all rows and releases the connection before sorting.
            List<string[]> data = GetKontrolSag().ToList();
            // Case numbers are compared as text, so "100" sorts before "99". OrderBy is stable, so
            // rows with the same case number keep the procedure's order.
            var list = data.OrderBy(x => x[2]).ToList();
            
            // The cast relies on string[] being an object[], which implements ICollection<object>.
            var datalist = list.Select(x => (ICollection<object>)x);

            // The header is always the first row, even with no data.
            return new[] { header }.Concat(datalist);
        }

        /// <summary>
        /// Returns true without reading the worksheet or any argument, unlike the other two data
        /// point classes, which return false.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return true;
        }

        public IEnumerable<string[]> GetKontrolSag()
        {
            // The connection opens when enumeration begins. It is disposed when the loop ends or
            // the enumerator is disposed early.
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var record in Database.GetData(oracleConnection, GetKontrolSagCommand, Create))
                {
                    yield return record;
                }
            }
        }
    }
}
