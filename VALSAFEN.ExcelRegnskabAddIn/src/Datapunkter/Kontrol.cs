/*
 * Reads control points from the stored procedure gls_eco.getKontrol and turns them into
 * KontrolPunkt objects. GetKontrol opens a connection built from Logik.Database.ConnectionString.
 * It passes that connection to Logik.Database.GetData, together with GetKontrolCommand as the
 * command factory and KontrolPunkt.Create as the row mapper, and yields each item that call
 * returns. Because GetKontrol is an iterator, no connection is opened until enumeration starts,
 * and it stays open until enumeration ends or the enumerator is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class Kontrol
    {
        /// <summary>
        /// Builds the call to gls_eco.getKontrol on the given connection without running it.
        /// ODP.NET binds parameters by position unless BindByName is set, so the order of these Add
        /// calls must match the procedure's parameter list; moving one would hand values to the
        /// wrong arguments.
        /// </summary>
        public static OracleCommand GetKontrolCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getKontrol";
            oracleCommand.CommandType = CommandType.StoredProcedure;

            // The ref cursor comes first and is InputOutput; the result set comes back through it,
            // while o_status and o_text are output-only strings.
            oracleCommand.Parameters.Add(new OracleParameter("getKontrol_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput, });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output, });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output, });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Decimal) { Direction = ParameterDirection.Input, });
            oracleCommand.Parameters.Add(new OracleParameter("i_disp_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input, });

            return oracleCommand;
        }
        public class KontrolPunkt
        {
            /// <summary>
            /// Copies one record into the properties. The text columns go through ToString, so a
            /// database null gives the DBNull text rather than a null string.
            /// </summary>
            private KontrolPunkt(IDataRecord dataRecord)
            {
                AfdelingsNummer = dataRecord["afd_nr"].ToString();
                Aar = dataRecord["year"].ToString();
                KontoDim1 = dataRecord["acc_dim_1"].ToString();
                KontoDim3 = dataRecord["acc_dim_3"].ToString();

                // Each numeric column is parsed from its text using the current culture. When
                // parsing fails, for example on a null column or on text such as "abc", the
                // property keeps its default 0, so a stored 0 cannot be told apart from an
                // unparseable value.
                double parsedDoubleValue;

                if (Double.TryParse(dataRecord["regn_1"].ToString(), out parsedDoubleValue))
                {
                    Regning1 = parsedDoubleValue;
                }

                if (Double.TryParse(dataRecord["bud_1"].ToString(), out parsedDoubleValue))
                {
                    Bud1 = parsedDoubleValue;
                }

                if (Double.TryParse(dataRecord["regn"].ToString(), out parsedDoubleValue))
                {
                    Regning = parsedDoubleValue;
                }

                if (Double.TryParse(dataRecord["disp_1"].ToString(), out parsedDoubleValue))
                {
                    Disposition1 = parsedDoubleValue;
                }
            }
            public string AfdelingsNummer { get; set; }
            public string Aar { get; set; }
            public string KontoDim1 { get; set; }
            public string KontoDim3 { get; set; }
            public double Regning1 { get; set; }
            public double Bud1 { get; set; }
            public double Regning { get; set; }
            public double Disposition1 { get; set; }
            /// <summary>
            /// Its signature fits a delegate from IDataRecord to KontrolPunkt, so GetKontrol can
            /// pass KontrolPunkt.Create as a method group while the constructor stays private.
            /// </summary>
            public static KontrolPunkt Create(IDataRecord dataRecord)
            {
                return new KontrolPunkt(dataRecord);
            }
        }
        public static IEnumerable<KontrolPunkt> GetKontrol()
        {
            // The using block inside the iterator closes the connection when the foreach finishes.
            // It also does so when a caller stops early and disposes the enumerator.
            using (var oracleConnection = new OracleConnection(Logik.Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (KontrolPunkt kontrolPunkt in Logik.Database.GetData(oracleConnection, GetKontrolCommand, KontrolPunkt.Create))
                {
                    yield return kontrolPunkt;
                }
            }
        }
    }
}
