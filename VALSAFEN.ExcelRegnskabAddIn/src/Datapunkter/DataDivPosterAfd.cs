/*
 * Turns the rows of the gls_eco.getDataDivPosterAfd stored procedure into a table. GetData yields
 * a fixed header row and then one five-value row per cursor record. GetDataDivPosterAfd opens a
 * connection and passes Database.GetData two things: the command factory
 * GetDataDivPosterAfdCommand and the row mapper DataDivPosterAfdPunkt.Create. Everything is
 * deferred, so no database work happens until the caller enumerates past the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;


namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class DataDivPosterAfd : IDatapunkt
    {
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> headers = new[]
            {
                "Afdelingsnummerselskab"
            ,
        "År"
            ,
        "Afdelingsnummer"
            , "Konto", "Bogføring"
            };

            IEnumerable<ICollection<object>> handleData;

            // Each object array lists the five values in the same order as the headers above;
            // changing one list without the other puts values under the wrong heading.
            handleData = GetDataDivPosterAfd().Select(punkt => new object[]
            {
                punkt.AfdelingsNummerSelskab, punkt.Aar, punkt.AfdelingsNummer, punkt.Konto, punkt.Bogfoering});

            // Concat is deferred, so the connection in GetDataDivPosterAfd opens only when
            // enumeration reaches the first data row.
            return new[] { headers }.Concat(handleData);
        }
        /// <summary>
        /// This data point has no special mapping; any caller that invokes it gets
        /// NotSupportedException.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ODP.NET binds parameters by position unless BindByName is set, so the order of the Add
        /// calls must follow the procedure's parameter list rather than rely on the names.
        /// </summary>
        private static OracleCommand GetDataDivPosterAfdCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getDataDivPosterAfd";
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            //Output parameter for the data fromquery
            cmd.Parameters.Add(new OracleParameter("getDataDivPosterAfd_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });

            cmd.Parameters.Add(new OracleParameter("o_status",OracleDbType.Varchar2){Direction=System.Data.ParameterDirection.Output});
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });

            cmd.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_konto", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_bogf", OracleDbType.Double) { Direction = System.Data.ParameterDirection.Input });
            return cmd;
        }
        private class DataDivPosterAfdPunkt
        {

            /// <summary>
            /// The constructor is private, so rows are only built through Create, the method handed
            /// to Database.GetData.
            /// </summary>
            private DataDivPosterAfdPunkt(System.Data.IDataRecord dataRecord)
            {
                // Columns are read by name, so cursor column order does not matter; a database
                // NULL comes back as DBNull, whose ToString gives an empty string.
                AfdelingsNummerSelskab = dataRecord["afd_nr_selsk"].ToString();
                Aar = dataRecord["year"].ToString();
                AfdelingsNummer = dataRecord["afd_nr"].ToString();
                Konto = dataRecord["konto"].ToString();
                
                // TryParse uses the current culture's number format. If bogf is NULL or not a
                // number, the parse fails and Bogfoering keeps its default 0, so a missing amount
                // and a real zero look the same.
                var bogforing = 0.0;
                if (double.TryParse(dataRecord["bogf"].ToString(), out bogforing))
                {
                    Bogfoering = bogforing;
                }
                
            }

            public string AfdelingsNummerSelskab { get; set; }
            public string Aar { get; set; }
            public string AfdelingsNummer { get; set; }
            public string Konto { get; set; }
            public double Bogfoering { get; set; }
            
            public static DataDivPosterAfdPunkt Create(System.Data.IDataRecord dataRecord)
            {
                return new DataDivPosterAfdPunkt(dataRecord);
            }
        }
        
        private static IEnumerable<DataDivPosterAfdPunkt> GetDataDivPosterAfd()
        {

            // The variable holds the connection. It stays open for the whole enumeration and is
            // disposed when enumeration ends or the enumerator is disposed, which foreach also
            // does on early exit.
            using (var cmd = new OracleConnection(Database.ConnectionString()))
            {
                cmd.Open();
                foreach (var punkt in Database.GetData(cmd, GetDataDivPosterAfdCommand, DataDivPosterAfdPunkt.Create))
                {
                    yield return punkt;
                }
            }

        }

    }
}
