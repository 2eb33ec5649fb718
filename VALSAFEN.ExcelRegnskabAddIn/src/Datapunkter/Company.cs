/*
 * Builds the command for the gls_eco.getCompany stored procedure and reads its result set as
 * GetCompanyPunkt objects. GetCompany opens a connection from Database.ConnectionString. It then
 * passes the GetCompanyCommand builder and the GetCompanyPunkt.Create mapper to Database.GetData
 * and yields the rows that call returns. All members of Company are static, so callers need no
 * instance of it.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class Company
    {
        /// <summary>
        /// Creates but does not run the command on the caller's connection; none of the i_* inputs
        /// is given a Value here.
        /// </summary>
        public static OracleCommand GetCompanyCommand(OracleConnection oracleConnection)
        {
            var cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getCompany";
            cmd.CommandType = CommandType.StoredProcedure;

            // ODP.NET binds parameters by position unless BindByName is set, so this order must
            // match the getCompany signature; the ref cursor is first and carries the rows.
            cmd.Parameters.Add(new OracleParameter("getCompany_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.NVarchar2) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.NVarchar2) { Direction = ParameterDirection.Output });
            cmd.Parameters.Add(new OracleParameter("i_company", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_name", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_street", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_addr_2", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_addr_3", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_zip", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_city", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_country", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_phone", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_fax", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_user_name", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_dt_reg", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_dt_upd", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_currency", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_exch_rate", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_program", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_vat_no", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });
            cmd.Parameters.Add(new OracleParameter("i_e_mail", OracleDbType.NVarchar2) { Direction = ParameterDirection.Input });

            return cmd;
        }

        public class GetCompanyPunkt
        {
            private GetCompanyPunkt(IDataRecord dataRecord)
            {
                
            }

            public int id { get; set; }

            /// <summary>
            /// Static factory matching the record-to-row mapper shape that Database.GetData is
            /// given, which lets that call reach the private constructor.
            /// </summary>
            public static GetCompanyPunkt Create(IDataRecord dataRecord)
            {
                return new GetCompanyPunkt(dataRecord);
            }
        }

        /// <summary>
        /// Lazy iterator: the connection opens only when the result is first enumerated. It is
        /// disposed when enumeration ends or the enumerator is disposed, so callers should
        /// enumerate fully or dispose the result.
        /// </summary>
        public static IEnumerable<GetCompanyPunkt> GetCompany()
        {
            using (var cmd = new OracleConnection(Database.ConnectionString()))
            {
                cmd.Open();

                foreach (var row in Database.GetData(cmd, GetCompanyCommand, GetCompanyPunkt.Create))
                    yield return row;
            }
        }
    }
}
