/*
 * Reads distribution control points from the stored procedure gls_eco.getKontrolFordeling and maps
 * them to KontrolFordelingPunkt objects. It follows the same pattern as Kontrol, with the same
 * parameter list and columns. GetKontrolFordeling opens a connection from
 * Logik.Database.ConnectionString. It hands that connection, GetKontrolFordelingCommand and
 * KontrolFordelingPunkt.Create to Logik.Database.GetData and re-yields every item returned.
 * Execution is deferred: the connection is only opened once the caller begins enumerating, and it
 * is released when enumeration completes or is abandoned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    internal class KontrolFordeling
    {
        /// <summary>
        /// Prepares, but does not execute, the stored-procedure call on the connection it receives.
        /// Parameters are bound by position by default in ODP.NET, so the sequence of Add calls has
        /// to follow the procedure's declared argument order.
        /// </summary>
        public static OracleCommand GetKontrolFordelingCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getKontrolFordeling";
            oracleCommand.CommandType = CommandType.StoredProcedure;

            // The ref cursor, declared InputOutput, carries the result set back, and the two
            // Varchar2 outputs o_status and o_text follow it.
            oracleCommand.Parameters.Add(new OracleParameter("getKontrolFordeling_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput, });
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
        public class KontrolFordelingPunkt
        {
            /// <summary>
            /// Fills the four key strings with ToString, which turns a database null into the
            /// DBNull text instead of a null reference.
            /// </summary>
            private KontrolFordelingPunkt(IDataRecord dataRecord)
            {
                AfdelingsNummer = dataRecord["afd_nr"].ToString();
                Aar = dataRecord["year"].ToString();
                KontoDim1 = dataRecord["acc_dim_1"].ToString();
                KontoDim3 = dataRecord["acc_dim_3"].ToString();

                // The numeric columns are parsed as text with the current culture. A column that
                // does not parse, such as a null or a non-numeric string, leaves its property at
                // 0, so 0 may mean either zero or no usable value.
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
            /// Exposed so the constructor can stay private while GetKontrolFordeling still passes a
            /// mapping delegate from IDataRecord to GetData.
            /// </summary>
            public static KontrolFordelingPunkt Create(IDataRecord dataRecord)
            {
                return new KontrolFordelingPunkt(dataRecord);
            }
        }
        public static IEnumerable<KontrolFordelingPunkt> GetKontrolFordeling()
        {
            // Because this using sits in an iterator, disposal runs when enumeration ends,
            // including an early break by the caller, which closes the connection.
            using (var oracleConnection = new OracleConnection(Logik.Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (KontrolFordelingPunkt kontrolFordelingPunkt in Logik.Database.GetData(oracleConnection, GetKontrolFordelingCommand, KontrolFordelingPunkt.Create))
                {
                    yield return kontrolFordelingPunkt;
                }
            }
        }
    }
}
