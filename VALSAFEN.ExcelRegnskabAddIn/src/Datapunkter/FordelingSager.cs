/*
 * Fetches rows from the gls_eco.getFordelingSager stored procedure for each case number in a list,
 * all for one year, and joins them under one header row. GetData chains one deferred sequence per
 * case. When first enumerated, each sequence stores its case in _currentsag, opens its own
 * connection and passes Database.GetData the command factory GetFordelingSagerCommand and the
 * mapper Create. The factory reads _currentsag and strYear into the parameters, and Create turns
 * each record into eleven strings. Because the case number travels through that shared field, the
 * sequences must be enumerated one after another, as Concat does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;


namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class FordelingSager : IDatapunkt
    {
        private readonly string[] fordelingssager;
        private readonly string strYear;
        /// <summary>
        /// Holds the case number for the query now running. GetFordelingSager writes it and
        /// GetFordelingSagerCommand reads it, so it is only meaningful while one sequence is being
        /// enumerated.
        /// </summary>
        private string _currentsag;

        public FordelingSager(string[] fordelingssager, string strYear)
        {
            this.fordelingssager = fordelingssager;
            this.strYear = strYear;
        }

        /// <summary>
        /// Parameters are bound by position under ODP.NET's default, so the Add order must follow
        /// the procedure's parameter list. Only i_afd_nr and i_year carry values, read from the
        /// fields at the moment the command is built.
        /// </summary>
        private OracleCommand GetFordelingSagerCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getFordelingSager";
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            //Output parameter for the data from query
            cmd.Parameters.Add(new OracleParameter("getFordelingSager_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });

            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });

            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = _currentsag });
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input, Value = strYear });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_5", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_txt", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_2", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_disp_1", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_regn_nu", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });

            return cmd;
        }

        /// <summary>
        /// Columns are looked up by name, so cursor column order does not matter. The array size
        /// must equal the number of values set, or the last assignment throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static string[] Create(System.Data.IDataRecord dataRecord)
        {
            // Slot 0 is always the empty string and sits under the "Konto" header, ACC_DIM_5 lands
            // under "Sagsnummer" and AFD_NR under "Afdeling". NULL columns become empty strings
            // through DBNull.ToString.
            var idx = 0;
            string[] aparplus = new string[11];

            aparplus[idx] = string.Empty;
            idx++;
            aparplus[idx] = dataRecord["ACC_DIM_5"].ToString();
            idx++;
            aparplus[idx] = dataRecord["AFD_NR"].ToString();
            idx++;
            aparplus[idx] = dataRecord["Year"].ToString();
            idx++;
            aparplus[idx] = dataRecord["TXT"].ToString();
            idx++;
            aparplus[idx] = dataRecord["REGN_2"].ToString();
            idx++;
            aparplus[idx] = dataRecord["REGN_1"].ToString();
            idx++;
            aparplus[idx] = dataRecord["REGN"].ToString();
            idx++;
            aparplus[idx] = dataRecord["BUD_1"].ToString();
            idx++;
            aparplus[idx] = dataRecord["DISP_1"].ToString();
            idx++;
            aparplus[idx] = dataRecord["REGN_NU"].ToString();
            idx++;
         
            return aparplus;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // These eleven headings match the eleven slots Create fills, in the same order.
            ICollection<object> headers = new[] {
                "Konto",
                "Sagsnummer",
                "Afdeling",
                "Årstal",
                "Tekst",
                "Regnskab -2",
                "Regnskab -1",
                "Regnskab",
                "Budget +1",
                "Disponeret",
                "Realiseret"
            };

            IEnumerable<ICollection<object>> handledata = new[] { headers };
            string s;
            // This loop runs as soon as GetData is called, because GetData is not an iterator. A
            // null array throws NullReferenceException here, and an empty one yields only the
            // header row. Each pass only appends a deferred sequence, so no query runs yet.
            foreach (string fordelingssag in fordelingssager)
            {
                // s is passed by value when GetFordelingSager is called, so the next loop pass
                // does not change the case an earlier sequence will query.
                s = fordelingssag;
                handledata = handledata.Concat(GetFordelingSager(s));
            }

            return handledata;
        }

        /// <summary>
        /// Returns true without reading any of its arguments.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return true;
        }

        private IEnumerable<string[]> GetFordelingSager(string afd_nr)
        {
            // This line runs on the sequence's first MoveNext, not when GetFordelingSager is
            // called. The field therefore holds this case just before the connection opens and
            // Database.GetData receives the command factory.
            this._currentsag = afd_nr;
            // Each case gets its own connection, disposed when its sequence ends or its enumerator
            // is disposed.
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (string[] dataPunkt1 in Database.GetData<string[]>(oracleConnection, GetFordelingSagerCommand, FordelingSager.Create))
                    yield return dataPunkt1;
            }
        }
        
    }
}
