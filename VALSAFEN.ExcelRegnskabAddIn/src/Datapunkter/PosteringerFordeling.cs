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
    /// Represents the stored procedure Posteringer fordeling, which is responsible for gathering posteringer fordeling
    /// </summary>
    internal class PosteringerFordeling : IDatapunkt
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
        public PosteringerFordeling(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Method that constructs an oracle command with the stored procedure, parameters and returning parameter for posteringer fordeling
        /// </summary>
        /// <param name="oracleConnection">Open connection to the database</param>
        /// <returns>An oracle command</returns>
        public OracleCommand GetPosteringerFordelingCommand(OracleConnection oracleConnection)
        {
            // Parameters bind by position, so this order must match the procedure's signature.
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getPosteringerFordeling";
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new OracleParameter("getPosteringerFordeling_cur", OracleDbType.RefCursor)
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

            // The year is sent as given.
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input, Value = strYear
            });

            // The remaining inputs get no value but keep the positional binding aligned.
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

            return cmd;
        }

        /// <summary>
        /// Method that creates a string array with data from a data record
        /// </summary>
        /// <param name="dataRecord">Datarecord from database</param>
        /// <returns>A string array</returns>
        private string[] Create(IDataRecord dataRecord)
        {
            // Five columns: the account key and four amounts, in the same order as the header row
            // in GetData.
            string[] stringArray = new string[5];
            int count = 0;

            var dim1 = dataRecord["ACC_DIM_1"].ToString();
            var dim3 = dataRecord["ACC_DIM_3"].ToString();
            var dim3String = "";
            // Pads dim3 with leading zeros to four characters: dim3 "45" becomes "0045". Longer
            // values are left as they are, and an empty one becomes "0000".
            while (dim3String.Length + dim3.Length < 4)
            {
                dim3String += "0";
            }

            // The fixed-width dim3 part keeps the text sort in numeric order: "120007" sorts
            // before "120010".
            stringArray[count] = dim1 + dim3String + dim3;
            ++count;
            stringArray[count] = dataRecord["REGN_1"].ToString();
            ++count;
            stringArray[count] = dataRecord["REGN"].ToString();
            ++count;
            stringArray[count] = dataRecord["BUD"].ToString();
            ++count;
            stringArray[count] = dataRecord["BUD_1"].ToString();
            ++count;

            return stringArray;
        }

        /// <summary>
        /// Gets the data from the method GetPosteringerFordeling, which makes a call to the database
        /// </summary>
        /// <returns>An enumerable list of details</returns>
        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> row1 = new string[]
                {"Konto", "Regnskab -1", "Regnskab", "Budget", "Budget +1"};

            // All rows are read, and the connection closed, before sorting.
            var result = GetPosteringerFordeling().ToList();
            // Text sort on the account key with the default comparer. Equal keys keep database
            // order because OrderBy is stable.
            var sortedResult = result.OrderBy(x => x[0]).ToList();

            // The header is added after sorting so it stays first.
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
            // No named range is defined for this sheet.
            return false;
        }

        /// <summary>
        /// Gets the data from the database and puts them in a list
        /// </summary>
        /// <returns>An enumerable list of string arrays</returns>
        public IEnumerable<string[]> GetPosteringerFordeling()
        {
            // The connection is disposed when enumeration finishes, which ToList in GetData always
            // does.
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var x in Database.GetData(oracleConnection, GetPosteringerFordelingCommand, Create))
                {
                    yield return x;
                }
            }
        }
    }
}
