/*
 * Produces a two-column table of account numbers and their VAT values from a stored procedure that
 * takes no set inputs. GetData fetches every row through GetKontiMedMoms, then sorts the rows by
 * account with EjerforeningPoster.TrySort and puts a header row first. GetKontiMedMomsCommand
 * builds the call, and Create maps each record to its two cells.
 */
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    public class KontiMedMoms : IDatapunkt
    {
        public KontiMedMoms()
        { }

        public IEnumerable<ICollection<object>> GetData()
        {
            var headers = new string[] { "Konto", "Moms" };
            ICollection<object> headerRow = headers;

            List<string[]> kontiMedMomsData = GetKontiMedMoms().ToList();
            // Sorts by the first cell. Rows with accounts "2000", "1000" and "abc" come out as
            // "abc" (int.MinValue + 3), then 1000, then 2000. OrderBy is stable, so rows with
            // equal keys keep the procedure's order.
            List<string[]> orderedData = kontiMedMomsData.OrderBy(x => EjerforeningPoster.TrySort(x[0])).ToList();

            return (new ICollection<object>[] { headerRow }).Concat(orderedData);
        }

        /// <summary>
        /// Always returns false and ignores all of its arguments.
        /// </summary>
        public bool MapSpecialCase(Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        /// <summary>
        /// The cell order must match the two headers in GetData.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            string[] data = new string[2];

            int index = 0;
            data[index++] = dataRecord["konto"].ToString();
            data[index++] = dataRecord["indiv_moms"].ToString();

            return data;
        }

        private OracleCommand GetKontiMedMomsCommand(OracleConnection oracleConnection)
        {
            var command = new OracleCommand();

            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getKontiMedMoms";
            command.CommandType = CommandType.StoredProcedure;

            // The parameters are bound by position in this order. The two inputs after the outputs
            // are sent without a Value.
            command.Parameters.Add(new OracleParameter("getKontiMedMoms_cur", OracleDbType.RefCursor)
            { Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2)
            { Direction = ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2)
            { Direction = ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("i_konto", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_indiv_moms", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });

            return command;
        }

        /// <summary>
        /// The connection lives only while the iterator is enumerated. ToList in GetData runs it to
        /// the end.
        /// </summary>
        private IEnumerable<string[]> GetKontiMedMoms()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (string[] row in Database.GetData(oracleConnection, GetKontiMedMomsCommand, Create))
                    yield return row;
            }
        }
    }
}
