/*
 * Fetches housing-social postings for one department and year through a stored procedure, and
 * reshapes each database record into six spreadsheet rows, one per fiscal-year offset. Create maps
 * a record to a 22-field array: ten descriptive fields, then six booked/budget pairs. The
 * descriptive fields include a composed account code, an expense/income label and a case-number
 * interval. GetBoligSocialePosteringer fans each array out into 13-column rows. GetData then
 * prepends the matching header and sorts the rows by company and year.
 */
using Excel = Microsoft.Office.Interop.Excel;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Oracle.ManagedDataAccess.Client;

using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class BoligSocialePosteringer : IDatapunkt
    {
        private readonly string strSystemNummer;
        private readonly string strYear;

        public BoligSocialePosteringer(string strSystemNummer, string strYear)
        {
            this.strSystemNummer = strSystemNummer;
            this.strYear = strYear;
        }
     
        private OracleCommand GetBoligSocialePosteringerCommand(OracleConnection oracleConnection)
        {
            var command = new OracleCommand();
            command.CommandTimeout = 120;
            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getBoligsocialePosteringer";
            command.CommandType = CommandType.StoredProcedure;
            // OracleCommand binds by position by default, so this list must keep the procedure's
            // parameter order.
            command.Parameters.Add(
              new OracleParameter("getBoligsocialePos_cur", OracleDbType.RefCursor)
              { Direction = ParameterDirection.InputOutput });
            command.Parameters.Add(
              new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            command.Parameters.Add(
              new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = ParameterDirection.Output });
            command.Parameters.Add(
              new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_year", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strYear });
            // Of the inputs, only i_year and i_afd_nr carry values. i_afd_nr receives the
            // constructor's system number; the rest, including i_afd_nr_selsk, are sent without a
            // value.
            command.Parameters.Add(
              new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = ParameterDirection.Input, Value = strSystemNummer });
            command.Parameters.Add(
              new OracleParameter("i_afd_navn", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_acc_dim_1", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_acc_dim_3", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_acc_dim_5", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_bogf", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_bud", OracleDbType.Decimal) { Direction = ParameterDirection.Input });            
          
            command.Parameters.Add(
                new OracleParameter("i_bogf_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bud_1", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bogf_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bud_2", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bogf_3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bud_3", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bogf_4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
                new OracleParameter("i_bud_4", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add( 
                new OracleParameter("i_bogf_5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });
            command.Parameters.Add( 
                new OracleParameter("i_bud_5", OracleDbType.Decimal) { Direction = ParameterDirection.Input });

            command.Parameters.Add(
              new OracleParameter("i_kontonavn", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            command.Parameters.Add(
              new OracleParameter("i_sagsnavn", OracleDbType.Varchar2) { Direction = ParameterDirection.Input });
            return command;
        }

        private IEnumerable<string[]> GetBoligSocialePosteringer()
        {
            using (var conn = new OracleConnection(Database.ConnectionString()))
            {
                conn.Open();
                // Rows are collected into a list and returned inside the using block. Unlike an
                // iterator, the whole result is therefore built, and the connection disposed,
                // before the caller enumerates.
                var tmplist = new List<string[]>();
                foreach (var res in Database.GetData<string[]>(
                  conn, GetBoligSocialePosteringerCommand, Create))
                {
                    var res_tmp = res;
                    // Expands one 22-field record into six 13-field rows, one per booked/budget
                    // pair.
                    for (int i = 0; i < 6; i++)
                    {
                        var resNew = new string[13];
                        // Copies the ten descriptive fields (indexes 0 to 9) unchanged into each
                        // row.
                        for (int j = 0; j < 10; j++)
                        {                       
                            resNew[j] = res_tmp[j];                         
                        }
                        // Regnskabsår is the record's year plus the offset, so for year "2020" and
                        // i = 2 this writes "2022". A non-numeric year makes int.Parse throw.
                        resNew[10] = (int.Parse(res_tmp[1]) + i).ToString();
                        // Pair i sits at indexes 10 + 2i and 11 + 2i, so i = 2 reads Bogført from
                        // index 14 and Budget from index 15.
                        resNew[11] = res_tmp[10 + i*2];
                        resNew[12] = res_tmp[11 + i*2];
                        tmplist.Add(resNew);
                    }
                }
                return tmplist;
            }
        }

        private string[] Create(IDataRecord dataRecord)
        {
            // The array has 22 slots: ten descriptive fields at 0 to 9, and six BOGF/BUD pairs at
            // 10 to 21. GetBoligSocialePosteringer relies on this layout when it splits rows.
            var created = new string[22];

            var i = 0;

            created[i] = dataRecord["AFD_NR_SELSK"].ToString();
            i++;

            created[i] = dataRecord["Year"].ToString();
            i++;

            created[i] = dataRecord["AFD_NR"].ToString();
            i++;

            created[i] = dataRecord["AFD_NAVN"].ToString();
            i++;

            var accDim1 = dataRecord["ACC_DIM_1"].ToString();
            var accDim3 = dataRecord["ACC_DIM_3"].ToString();
            // Left-pads ACC_DIM_3 with zeros to four characters before appending it to ACC_DIM_1.
            // For example, "115" and "12" give "1150012". A part of four or more characters gets
            // no padding.
            var pad = "";
            while (pad.Length + accDim3.Length < 4)
            {
                pad += "0";
            }
            var konto = accDim1 + pad + accDim3;
            created[i] = konto;
            i++;

            created[i] = dataRecord["KONTONAVN"].ToString();
            i++;

            // Accounts whose ACC_DIM_1 starts with "1" are expenses. Everything else, including an
            // empty value, is income.
            if (dataRecord["ACC_DIM_1"].ToString().StartsWith("1"))
                created[i] = "Udgifter";
            else
                created[i] = "Indtægter";
            i++;

            // Først en string med alle sagsnumre i intervallerne
            var tmpSagsnummer = dataRecord["ACC_DIM_5"].ToString();
            // Blank or whitespace-only case numbers get their own label, which also keeps
            // long.Parse from receiving empty text. Non-numeric text would still make it throw.
            if (string.IsNullOrWhiteSpace(tmpSagsnummer))
                created[i] = "Intet sagsnummer";
            else
            {
                var sagsnummer = long.Parse(tmpSagsnummer);
                // Buckets by upper bound: 2750 gives "2000-2799", 2850 gives "2800-2899" and 2950
                // gives "2900-".
                if (sagsnummer < 2800)
                    created[i] = "2000-2799";
                else if (sagsnummer < 2900)
                    created[i] = "2800-2899";
                else
                    created[i] = "2900-";
            }
            i++;

            // Derefter rå sagsnumre som kolonne for pivot
            created[i] = dataRecord["ACC_DIM_5"].ToString();
            i++;

            created[i] = dataRecord["SAGSNAVN"].ToString();
            i++;

            // Column names are BOGF and BUD for j = 0 and gain a suffix after that, so j = 3 reads
            // BOGF_3 and BUD_3. Each pair lands at indexes 10 + 2j and 11 + 2j.
            for (int j = 0; j < 6; j++)
            {
                var bfName = "BOGF";
                var budName = "BUD";
                if (j != 0)
                {
                    bfName += "_" + j;
                    budName += "_" + j;
                }
                if (dataRecord[bfName] != null)
                    created[i] = dataRecord[bfName].ToString();
                else
                    created[i] = "0";
                i++;

                if (dataRecord[budName] != null)
                    created[i] = dataRecord[budName].ToString();
                else
                    created[i] = "0";
                i++;
            }

            return created;
        }

        public IEnumerable<ICollection<object>> GetData()
        {
            // The 13 captions match the row layout built in GetBoligSocialePosteringer, with
            // Regnskabsår, Bogført and Budget as the last three.
            ICollection<object> header = new[] {
                "Selskab", "Årstal", "AfdelingNummer", "AfdelingNavn", "Konto", "Kontonavn",
                "Kontotype", "Sagsinterval", "Sagsnummer", "Sagsnavn", "Regnskabsår",
                "Bogført", "Budget"
            };

            var result = GetBoligSocialePosteringer().ToList();
            // OrderBy is stable, so the six rows fanned out from one record keep their Regnskabsår
            // order within the same Selskab and Årstal. Both keys compare as strings.
            var resultSorted = result.OrderBy(x => x[0]).ThenBy(x => x[1]).ToList();

            return new[] { header }.Concat(resultSorted);
        }

        public bool MapSpecialCase(Excel.Worksheet worksheet, string worksheetName,
            char startCellLetter, string startNumber, string endNumber)
        {
            return false;
        }
    }
}
