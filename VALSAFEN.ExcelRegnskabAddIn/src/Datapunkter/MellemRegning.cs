using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Microsoft.Office.Interop.Excel;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// Represents the stored procedure Mellem regning, which is responsible for gathering Mellem regning
    /// </summary>
    internal class MellemRegning : IDatapunkt
    {
        /// <summary>
        /// Field that holds the system number of the "hotel"
        /// </summary>
        private readonly string _strSystemNummer;

        /// <summary>
        /// Constructor that takes a system number parameter
        /// </summary>
        /// <param name="strSystemNummer">System number for the "hotel"</param>
        public MellemRegning(string strSystemNummer)
        {
            _strSystemNummer = strSystemNummer;
        }

        /// <summary>
        /// Gets the data from the method GetMellemRegning, which makes a call to the database
        /// </summary>
        /// <returns>An enumerable list of details</returns>
        public IEnumerable<ICollection<object>> GetData()
        {
            // Header row of 15 captions, one per element built by Create and in the same order:
            // the three key columns, then BOGF_1 to BOGF_12.
            ICollection<object> row1 = new string[] { "Afdelingsnummer Selskab", "År", "Afdelingsnummer", "bogf_1", "bogf_2", "bogf_3", "bogf_4", "bogf_5", "bogf_6", "bogf_7", "bogf_8", "bogf_9", "bogf_10", "bogf_11", "bogf_12" };

            // Rows are not sorted here, so they arrive in the order the procedure returns them.
            // Nothing reaches the database until the caller enumerates the result.
            return new[] { row1 }.Concat(GetMellemRegning());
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
            // Moves the letter two columns right, onto the "Afdelingsnummer" column (index 2 of
            // each row). Data starting in column A gives a name over column C.
            startCellLetter += (char)2;
            StringBuilder strFormula = new StringBuilder();
            // Builds a formula such as ='Sheet'!$C$2:$C$40. The quotes let the sheet name contain
            // spaces, and the $ signs keep the reference fixed wherever the name is used.
            strFormula.Append("='");
            strFormula.Append(worksheetName);
            strFormula.Append("'!$");
            strFormula.Append(startCellLetter);
            strFormula.Append('$');
            strFormula.Append(startNumber);
            strFormula.Append(":$");
            strFormula.Append(startCellLetter);
            strFormula.Append('$');
            strFormula.Append(endNumber);
            
            // The name is added to the active workbook, so it has workbook scope. Type.Missing
            // fills the optional COM arguments that are not used.
            Globals.ThisAddIn.Application.ActiveWorkbook.Names.Add("rngMellemregningAfdelinger", strFormula.ToString(),
                Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            strFormula.Clear();

            // Always true, so the caller knows a named range was defined for this sheet.
            return true;
        }

        /// <summary>
        /// Method that constructs an oracle command with the stored procedure, parameters and returning parameter for Mellem regning
        /// </summary>
        /// <param name="oracleConnection">Open connection to the database</param>
        /// <returns>An oracle command</returns>
        private OracleCommand GetMellemRegningCommand(OracleConnection oracleConnection)
        {
            // ODP.NET binds parameters by position unless BindByName is set. Their order below
            // must therefore match the procedure's parameter list, not just their names.
            OracleCommand cmd = new OracleCommand();
            cmd.Connection = oracleConnection;
            cmd.CommandText = "gls_eco.getMellemRegning";
            cmd.CommandType = CommandType.StoredProcedure;

            // The result rows are read from this ref cursor.
            cmd.Parameters.Add(new OracleParameter("getMellemRegning_cur", OracleDbType.RefCursor)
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

            cmd.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input, Value = _strSystemNummer
            });

            // The year is taken from the local clock and is always the previous one: a clock in
            // year N sends N-1. The int is passed to a Varchar2 parameter.
            cmd.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input, Value = DateTime.Now.Year - 1
            });

            // This and the i_bogf_* inputs get no value. They are still added so the positional
            // binding lines up with the procedure's parameters.
            cmd.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_1", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_2", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_3", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_4", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_5", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_6", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_7", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_8", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_9", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_10", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_11", OracleDbType.Int32)
            {
                Direction = ParameterDirection.Input
            });

            cmd.Parameters.Add(new OracleParameter("i_bogf_12", OracleDbType.Int32)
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
        public static string[] Create(IDataRecord dataRecord)
        {
            // 15 slots: three key columns plus twelve BOGF columns. The order must match the
            // header row in GetData. DBNull values become empty strings through ToString.
            string[] stringArray = new string[15];
            int count = 0;

            stringArray[count] = dataRecord["AFD_NR_SELSK"].ToString();
            ++count;
            stringArray[count] = dataRecord["Year"].ToString();
            ++count;
            stringArray[count] = dataRecord["AFD_NR"].ToString();
            ++count;
            // Fills indices 3 to 14 from BOGF_1 to BOGF_12.
            for (int i = 1; i <= 12; i++)
            {
                stringArray[count] = dataRecord["BOGF_" + i].ToString();
                ++count;
            }
            return stringArray;
        }

        /// <summary>
        /// Gets the data from the database and puts them in a list
        /// </summary>
        /// <returns>An enumerable list of strings arrays</returns>
        private IEnumerable<string[]> GetMellemRegning()
        {
            // The connection opens on the first MoveNext and is disposed only when enumeration
            // ends or the enumerator is disposed. A caller that stops early must dispose it.
            using (OracleConnection oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var x in Database.GetData(oracleConnection, GetMellemRegningCommand, Create))
                {
                    yield return x;
                }
            }
        }
    }
}
