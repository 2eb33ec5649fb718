/*
 * Fetches per-department figures for a company number and year from an Oracle stored procedure,
 * and shapes them into a header row followed by data rows ordered by department number. GetData
 * starts the chain: it fully enumerates GetForvRevVente, which opens a connection and passes
 * Database.GetData both GetForvRevVenteCommand, which builds the call, and Create, which maps each
 * record. Each data row is a 17-element string array whose positions match the 17 header labels.
 * The company number and year given to the constructor are the only state and feed the procedure's
 * two valued inputs.
 */
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class ForvRevVente : IDatapunkt
    {
        /// <summary>
        /// Read each time GetForvRevVenteCommand builds a command, supplying i_afd_nr_selsk and
        /// i_year.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        public ForvRevVente(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Creates a new command on the given connection for each call, without executing it, in
        /// the shape Database.GetData accepts as a factory. ODP.NET binds by position unless
        /// BindByName is set, so reordering these Add calls would pair values with the wrong
        /// procedure parameters.
        /// </summary>
        public OracleCommand GetForvRevVenteCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand();
            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getForvRevVente";
            oracleCommand.CommandType = CommandType.StoredProcedure;
            // The ref cursor is declared InputOutput and is the first parameter, followed by the
            // o_status and o_text outputs.
            oracleCommand.Parameters.Add(new OracleParameter("getForvRevVente_cur", OracleDbType.RefCursor) { Direction = ParameterDirection.InputOutput });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });
            // From here on, every input is added without a Value; only the company number and year
            // above are given values.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_udlej_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vente_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fortrin_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_flex_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_bytte_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_anden_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_kommune_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_udlej", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_vente", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_fortrin", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_flex", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_bytte", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_anden", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            oracleCommand.Parameters.Add(new OracleParameter("i_kommune", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            return oracleCommand;
        }

        /// <summary>
        /// Copies one record into a row by column name, so the cursor may return columns in any
        /// order, but each name must exist in the result set. The array has 17 slots for the 17
        /// assignments; adding a column without growing the array throws IndexOutOfRangeException
        /// at the last write.
        /// </summary>
        private string[] Create(IDataRecord dataRecord)
        {
            var result = new string[17];
            var counter = 0;
            // Position 0 is the department number and doubles as the sort key in GetData.
            result[counter] = dataRecord["AFD_NR"].ToString();
            counter++;
            // Positions 1 to 7 take the columns ending in _1, and positions 8 to 14 take the same
            // seven names without the suffix, in the same order as the header.
            result[counter] = dataRecord["UDLEJ_1"].ToString();
            counter++;
            result[counter] = dataRecord["VENTE_1"].ToString();
            counter++;
            result[counter] = dataRecord["FORTRIN_1"].ToString();
            counter++;
            result[counter] = dataRecord["FLEX_1"].ToString();
            counter++;
            result[counter] = dataRecord["BYTTE_1"].ToString();
            counter++;
            result[counter] = dataRecord["ANDEN_1"].ToString();
            counter++;
            result[counter] = dataRecord["KOMMUNE_1"].ToString();
            counter++;
            result[counter] = dataRecord["UDLEJ"].ToString();
            counter++;
            result[counter] = dataRecord["VENTE"].ToString();
            counter++;
            result[counter] = dataRecord["FORTRIN"].ToString();
            counter++;
            result[counter] = dataRecord["FLEX"].ToString();
            counter++;
            result[counter] = dataRecord["BYTTE"].ToString();
            counter++;
            result[counter] = dataRecord["ANDEN"].ToString();
            counter++;
            result[counter] = dataRecord["KOMMUNE"].ToString();
            counter++;
            // The company number and year close the row at positions 15 and 16, after all the
            // figures.
            result[counter] = dataRecord["AFD_NR_SELSK"].ToString();
            counter++;
            result[counter] = dataRecord["Year"].ToString();
            counter++;
            return result;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // These 17 labels follow the positions Create fills, so editing one list without the
            // other shifts data under the wrong heading.
            ICollection<object> header = new string[] {"Afdelingsnummer", "Udlejning -1", "Vente -1", "Fortrin -1", "Flex -1", "Bytte -1", "Anden -1", "Kommune -1", "Udlejning", "Vente", "Fortrin", "Flex", "Bytte", "Anden", "Kommune", "Afdelingsnummer selskab", "År" };
            var getForvRevVente = GetForvRevVente().ToList();
            // The sort uses the department number's string form, so "100" comes before "20"
            // because '1' sorts before '2'; rows with equal keys keep their database order, since
            // OrderBy is stable.
            var getForvRevVenteOrdered = getForvRevVente.OrderBy(x => x[0]).ToList();
            // The header array is placed first; the string[] rows fit ICollection<object> through
            // array covariance, so both can be concatenated.
            return new ICollection<object>[] { header }.Concat(getForvRevVenteOrdered);
        }

        /// <summary>
        /// Reports true without reading or writing the worksheet, whatever the arguments.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return true;
        }

        public IEnumerable<string[]> GetForvRevVente()
        {
            // The using block sits inside an iterator, so the connection opens on the first
            // MoveNext and is disposed once the loop finishes or the caller disposes the
            // enumerator; since GetData materialises the rows with ToList, no connection stays
            // open after it returns.
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var item in Database.GetData(oracleConnection, GetForvRevVenteCommand, Create))
                {
                    yield return item;
                }
            }
        }
    }
}
