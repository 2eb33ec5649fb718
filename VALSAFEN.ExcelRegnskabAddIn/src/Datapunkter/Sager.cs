/*
 * Loads case rows for one department number and year from the gls_eco.getSager stored procedure
 * and returns them as a header row followed by sorted string rows. GetData reads all rows through
 * GetSager. GetSager opens an Oracle connection and passes GetSagerCommand and Create to
 * Database.GetData, and Create turns each record into ten strings in header order. Only the two
 * constructor values are given to the procedure as input values.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class Sager : IDatapunkt
    {
        // procedure getSager(
        //    o_status out varchar2, 
        //    o_text out varchar2,
        //    i_afd_nr in varchar2, 
        //    i_year in varchar2, 
        //    i_acc_dim_5 in varchar2, 
        //    i_txt in varchar2, 
        //    i_acc_dim_1 in varchar2, 
        //    i_acc_dim_3 in varchar2, 
        //    i_kontotxt in varchar2,
        //    i_primo in number, 
        //    i_tilgang in number, 
        //    i_ultimo in number,
        //    getSager_cur out sys_refcursor);

        readonly string strSystemNummer;
        readonly string strYear;

        public Sager(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Builds the procedure call on a connection the caller opens. Only the department number
        /// and year get values, and the other inputs are added without one. ODP.NET binds by
        /// position unless BindByName is set, so the order of these Add calls decides which value
        /// reaches which procedure argument.
        /// </summary>
        public OracleCommand GetSagerCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getSager";
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new OracleParameter("getSager_cur", OracleDbType.RefCursor, ParameterDirection.InputOutput));
            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2, ParameterDirection.Output));
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2, ParameterDirection.Output));
            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2, ParameterDirection.Input) { Value = strSystemNummer });
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2, ParameterDirection.Input) { Value = strYear });
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_5", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_txt", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_kontotxt", OracleDbType.Varchar2, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_primo", OracleDbType.Decimal, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_tilgang", OracleDbType.Decimal, ParameterDirection.Input));
            cmd.Parameters.Add(new OracleParameter("i_ultimo", OracleDbType.Decimal, ParameterDirection.Input));
            return cmd;
        }

        /// <summary>
        /// Maps one cursor row to ten strings matching the headers in GetData. The account key is
        /// blok followed by konto, with konto left-padded with zeros to four characters. The first
        /// four characters of that key fill the Blok column. Example: blok "12" and konto "7" give
        /// the key "120007" and Blok "1200". A konto of "12345" gets no padding.
        /// </summary>
        static string[] Create(IDataRecord dataRecord)
        {
            const int NumberOfValues = 10;
            var values = new string[NumberOfValues];

            int i = 0;
            values[i++] = dataRecord["AFD_NR"].ToString();
            values[i++] = dataRecord["Year"].ToString();
            var blok = dataRecord["ACC_DIM_1"].ToString();
            var konto = dataRecord["ACC_DIM_3"].ToString();
            var inserted = "";
            while(inserted.Length + konto.Length < 4)
            {
                inserted += "0";
            }
            // The padded konto alone has at least four characters, so the key does too and
            // Remove(4) cannot throw. When the key has exactly four characters, Remove(4) returns
            // it whole.
            var kontoKey = blok + inserted + konto;
            values[i++] = kontoKey.Remove(4);
            values[i++] = kontoKey;
            values[i++] = dataRecord["KONTOTXT"].ToString();
            values[i++] = dataRecord["ACC_DIM_5"].ToString();
            values[i++] = dataRecord["TXT"].ToString();
            values[i++] = dataRecord["PRIMO"].ToString();
            values[i++] = dataRecord["TILGANG"].ToString();
            values[i++] = dataRecord["ULTIMO"].ToString();

            return values;
        }

        /// <summary>
        /// ToList reads every row first, which runs the query and lets GetSager close its
        /// connection. The rows are then ordered as strings by Blok (index 2) and then Sagsnummer
        /// (index 5). The header row is added after sorting, so it stays first.
        /// </summary>
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> CreateHeaders() =>
                new[] { "Afdeling", "Årstal", "Blok", "Konto", "Kontotekst", "Sagsnummer", "Tekst", "Primo", "Tilgang", "Ultimo" };
            var data = GetSager().ToList();
            var unsorted = data.OrderBy(x => x[2]).ThenBy(x => x[5]).ToList();
            return new[] { CreateHeaders() }.Concat(unsorted);
        }

        /// <summary>
        /// Always returns false and leaves the worksheet untouched.
        /// </summary>
        public bool MapSpecialCase(Worksheet worksheet,string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// This is an iterator, so the connection opens only when enumeration starts. It is
        /// disposed when the loop ends or when the enumerator is disposed early.
        /// </summary>
        public IEnumerable<string[]> GetSager()
        {
            using (var connection = new OracleConnection(Database.ConnectionString()))
            {
                connection.Open();

                foreach (var dataRecordResult in Database.GetData(connection, GetSagerCommand, Create))
                {
                    yield return dataRecordResult;
                }
            }
        }
    }
}
