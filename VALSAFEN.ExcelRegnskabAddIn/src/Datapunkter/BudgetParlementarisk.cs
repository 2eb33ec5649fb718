/*
 * Reads budget rows for one department number and year from the Oracle stored procedure
 * gls_eco.getBudget and turns them into a header row plus sorted string rows.
 * GetBudgetParlementarisk opens a connection and passes the command builder
 * GetBudgetParlementariskCommand and the row mapper Create to Database.GetData, yielding one
 * seven-element string array per record. GetData collects those arrays, orders them by the
 * composed account key and puts a fixed header row in front. The two constructor values are the
 * only state, and they are read each time the command is built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class BudgetParlementarisk : IDatapunkt
    {
        /// <summary>
        /// Sent to the procedure as i_afd_nr. It is stored as given, with no check for null or
        /// format.
        /// </summary>
        private readonly string strSystemNummer;
        private readonly string strYear;

        /// <summary>
        /// Only stores the values. Nothing touches the database until GetData or
        /// GetBudgetParlementarisk is enumerated.
        /// </summary>
        public BudgetParlementarisk(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }

        /// <summary>
        /// Parameters are added in the order the procedure declares them, because the command
        /// leaves BindByName at its default and so binds by position. Inserting or reordering an
        /// Add shifts every later value to the wrong slot.
        /// </summary>
        public OracleCommand GetBudgetParlementariskCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getBudget",
                CommandType = CommandType.StoredProcedure
            };

            // The ref cursor carries the result rows that Create maps.
            oracleCommand.Parameters.Add(
                new OracleParameter("getBudget_cur", OracleDbType.RefCursor)
                {
                    Direction = ParameterDirection.InputOutput
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("o_status", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Output
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("o_text", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Output
                });

            // Værdierne herunder overføres til proceduren
            oracleCommand.Parameters.Add(
                new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input,
                    Value = strSystemNummer
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_year", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input,
                    Value = strYear
                });

            // These inputs are added with no Value, so only their position and type reach the
            // procedure.
            oracleCommand.Parameters.Add(
                new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2)
                {
                    Direction = ParameterDirection.Input
                });

            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn_2", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn_1", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_bud_1", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_regn_nu", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_bud_par_nu", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            oracleCommand.Parameters.Add(
                new OracleParameter("i_bud_par_1", OracleDbType.Decimal)
                {
                    Direction = ParameterDirection.Input
                });
            
            return oracleCommand;
        }

        private static string[] Create(IDataRecord dataRecord)
        {
            // Seven slots, one for each header column in GetData, in the same order.
            var res = new string[7];

            int idx = 0;

            string areal_dim_3 = dataRecord["ACC_DIM_1"].ToString();
            string art_dim_3 = dataRecord["ACC_DIM_3"].ToString();

            // Left-pads ACC_DIM_3 with zeros to four characters before appending it to ACC_DIM_1.
            // For example, "12" and "5" give "12" + "000" + "5" = "120005". A value of four or
            // more characters gets no padding, and an empty one becomes "0000".
            string zeroString = "";
            while (zeroString.Length + art_dim_3.Length < 4)
            {
                zeroString += "0";
            }

            string output = areal_dim_3 + zeroString + art_dim_3;

            res[idx] = output;
            idx++;

            res[idx] = dataRecord["REGN_2"].ToString();
            idx++;

            res[idx] = dataRecord["REGN_1"].ToString();
            idx++;

            res[idx] = dataRecord["REGN"].ToString();
            idx++;

            // Columns 4 to 6 take BUD_PAR_NU, BUD_PAR_1 and REGN_NU in that order, which matches
            // the header "Budget", "Budget -1", "Realiseret" but not the order of the parameters
            // in the command.
            res[idx] = dataRecord["BUD_PAR_NU"].ToString();
            idx++;

            res[idx] = dataRecord["BUD_PAR_1"].ToString();
            idx++;

            res[idx] = dataRecord["REGN_NU"].ToString();
            idx++;

            return res;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            ICollection<object> header = new[] { "Konto", "Regnskab -2", "Regnskab -1", "Regnskab", 
                "Budget", "Budget -1", "Realiseret"};
            
            // ToList runs the whole query, so the connection is already closed when sorting
            // starts.
            List<string[]> data = GetBudgetParlementarisk().ToList();
            // The key is compared as a string, not as a number, so "120005" sorts before "20001".
            var list = data.OrderBy(x => x[0]).ToList();
            
            // The cast works because a string[] is also an object[], which implements
            // ICollection<object>.
            var datalist = list.Select(x => (ICollection<object>)x);

            // The header is always the first row, even when the procedure returns no records.
            return new[] { header }.Concat(datalist);
        }

        /// <summary>
        /// Returns false without reading the worksheet or any argument.
        /// </summary>
        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }

        public IEnumerable<string[]> GetBudgetParlementarisk()
        {
            // Because this is an iterator, the connection opens only when enumeration starts. It
            // is disposed when enumeration finishes or when the enumerator is disposed early.
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var record in Database.GetData(oracleConnection, GetBudgetParlementariskCommand, Create))
                {
                    yield return record;
                }
            }
        }
    }
}
