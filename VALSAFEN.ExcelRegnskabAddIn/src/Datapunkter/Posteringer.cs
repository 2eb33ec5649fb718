using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// Represents the stored procedure Posteringer, which is responsible for gathering posteringer
    /// </summary>
    internal class Posteringer : IDatapunkt
    {
        /// <summary>
        /// Field that holds the system number of the "hotel"
        /// </summary>
        private readonly string strSystemNummer;

        /// <summary>
        /// Field that holds the year
        /// </summary>
        private readonly string strYear;

        /// <summary>
        /// Constructor that takes system number and year parameters
        /// </summary>
        /// <param name="strSystemNummer">System number of the hotel</param>
        /// <param name="strYear">Year</param>
        public Posteringer(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Method that constructs an oracle command with the stored procedure, parameters and returning parameter for posteringer
        /// </summary>
        /// <param name="oracleConnection">Open connection to the database</param>
        /// <returns>An oracle command</returns>
        public OracleCommand GetPosteringerCommand(OracleConnection oracleConnection)
        {
            // Parameters bind by position, so this order must match the procedure's signature.
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getPosteringer";
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new OracleParameter("getPosteringer_cur", OracleDbType.RefCursor)
            {
                Direction = ParameterDirection.InputOutput
            });

            cmd.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Output
            });

            cmd.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Output
            });

            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input, Value = strSystemNummer
            });

            // The year is sent exactly as the caller gave it, with no checking.
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input, Value = strYear
            });

            // The remaining inputs get no value. They keep the positional binding aligned with the
            // procedure.
            cmd.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bud", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bur1", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bur2", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_regn_2", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            return cmd;
        }

        /// <summary>
        /// Method that creates a string array with data from a data record
        /// </summary>
        /// <param name="dataRecord">Datarecord from database</param>
        /// <returns>A string array</returns>
        private string[] Create(IDataRecord dataRecord)
        {
            // Eight columns: the account key, then seven amounts. The order must match the header
            // row in GetData, with REGN_2 under "Regnskab -2".
            string[] stringArray = new string[8];
            int count = 0;

            var dim1 = dataRecord["ACC_DIM_1"].ToString();
            var dim3 = dataRecord["ACC_DIM_3"].ToString();
            var dim3String = "";
            // Left-pads dim3 with zeros to at least four characters; longer values stay unchanged.
            // dim1 "12" and dim3 "7" give "120007". An empty dim3 becomes "0000".
            while (dim3String.Length + dim3.Length < 4)
            {
                dim3String += "0";
            }

            // The fixed-width suffix makes the text sort in GetData follow the dim3 number.
            // Without it "1210" would sort before "127".
            stringArray[count] = dim1 + dim3String + dim3;
            ++count;
            stringArray[count] = dataRecord["REGN_2"].ToString();
            ++count;
            stringArray[count] = dataRecord["REGN_1"].ToString();
            ++count;
            stringArray[count] = dataRecord["REGN"].ToString();
            ++count;
            stringArray[count] = dataRecord["BUD"].ToString();
            ++count;
            stringArray[count] = dataRecord["BUD_1"].ToString();
            ++count;
            stringArray[count] = dataRecord["BUR1"].ToString();
            ++count;
            stringArray[count] = dataRecord["BUR2"].ToString();
            ++count;

            return stringArray;
        }

        /// <summary>
        /// Gets the data from the method GetPosteringer, which makes a call to the database
        /// </summary>
        /// <returns>An enumerable list of details</returns>
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> row1 = new string[]
            {
                "Konto", "Regnskab -2", "Regnskab -1", "Regnskab", "Budget", "Budget +1",
                "Budget regnskabsåret version 1", "Budget regnskabsåret version 2"
            };

            // ToList reads every row first, so the connection is closed before sorting.
            var result = GetPosteringer().ToList();
            // Sorts on the account key as text with the default string comparer. OrderBy is
            // stable, so rows with equal keys keep database order.
            var sortedResult = result.OrderBy(x => x[0]).ToList();

            // The header is prepended after sorting so it stays on the first row.
            return new[] {row1}.Concat(sortedResult);
        }

        /// <summary>
        /// Method that maps data to the workbook
        /// </summary>
        /// <param name="worksheet">Worksheet where we want to make a special mapping</param>
        /// <param name="worksheetName">Name of the sheet</param>
        /// <param name="startCellLetter">Letter to start on</param>
        /// <param name="startNumber">Number to start on</param>
        /// <param name="endNumber">Number to end on</param>
        /// <returns>A bool depending on whether a special mapping was made or not</returns>
        public bool MapSpecialCase(Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber,
            string endNumber)
        {
            // This sheet needs no named range.
            return false;
        }

        /// <summary>
        /// Gets the data from the database and puts them in a list
        /// </summary>
        /// <returns>An enumerable list of strings arrays</returns>
        public IEnumerable<string[]> GetPosteringer()
        {
            // The connection lives only while the rows are enumerated. GetData's ToList enumerates
            // them fully, so it is always disposed there.
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var x in Database.GetData(oracleConnection, GetPosteringerCommand, Create))
                {
                    yield return x;
                }
            }
        }
    }
}
