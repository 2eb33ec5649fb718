/*
 * Reads an IT register from an Oracle stored procedure and shapes it into rows for a worksheet,
 * with a fixed header row first. GetData puts the header in front of a lazy query over
 * GetITRegister, which opens a connection and hands GetITRegisterCommand and
 * ITRegisterPunkt.Create to Database.GetData, re-yielding each record as a typed point. Nothing
 * touches the database until the caller enumerates past the header row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class ITRegister : IDatapunkt
    {
        /// <summary>
        /// One register row, filled from a data record by column name; numeric and date columns
        /// that fail to parse keep their defaults (0 and DateTime.MinValue) rather than throwing.
        /// </summary>
        class ITRegisterPunkt
        {
            private ITRegisterPunkt(System.Data.IDataRecord dataRecord)
            {
                // Text columns go through ToString, so a DBNull value becomes an empty string, not
                // null.
                AfdelingsNummer = dataRecord["afd_nr"].ToString();
                ReferenceAnsat = dataRecord["ref_emp"].ToString();
                Nummer = dataRecord["nummer"].ToString();
                Betegnelse = dataRecord["betegnelse"].ToString();
                DateTime dt;
                if(DateTime.TryParse(dataRecord["indkob"].ToString(),out dt))
                {
                    Indkob = dt;
                }
                double pris;
                if(double.TryParse(dataRecord["pris"].ToString(),out pris))
                {
                    Pris = pris;
                }
                // The same pris variable is reused here; AfsaetningProcent is set only when this
                // parse succeeds, otherwise it stays 0.
                if(double.TryParse(dataRecord["afs_pct"].ToString(),out pris))
                {
                    AfsaetningProcent = pris;
                }
                // Start and end dates are passed through ToLocalTime, while Indkob is kept exactly
                // as parsed, so the three date columns may differ in Kind and offset.
                if(DateTime.TryParse(dataRecord["dt_start"].ToString(),out dt))
                {
                    DatoStart = dt.ToLocalTime();
                }
                if (DateTime.TryParse(dataRecord["dt_finish"].ToString(), out dt))
                {
                    DatoSlut = dt.ToLocalTime();
                }
                Note = dataRecord["note"].ToString();
            }
            public string AfdelingsNummer { get; set; }
            public string ReferenceAnsat { get; set; }
            public string Nummer { get; set; }
            public string Betegnelse { get; set; }
            public DateTime Indkob { get; set; }
            public double Pris { get; set; }
            public double AfsaetningProcent { get; set; }
            public DateTime DatoStart { get; set; }
            public DateTime DatoSlut { get; set; }
            public string Note { get; set; }

            /// <summary>
            /// Exposed as a static factory so it can be passed as a method group to
            /// Database.GetData while the constructor stays private.
            /// </summary>
            public static ITRegisterPunkt Create(System.Data.IDataRecord dataRecord)
            {
                return new ITRegisterPunkt(dataRecord);
            }

        }
        public IEnumerable<ICollection<object>> GetData()
        {
            // Column order here must match the order of values in each data row below, or headings
            // and cells will not line up.
            ICollection<object> headerRow = new string[] {"Afdelingsnummer", "Reference Ansat", "Nummer", "Betegnelse", "Indkøb", 
                "Pris", "Afsætningsprocent", "Start Dato", "Slut Dato", "Note" };
            // Deferred query: no connection is opened until the sequence is enumerated, and each
            // enumeration runs the procedure again.
            var data = from punkt in GetITRegister()
                       select new object[] { punkt.AfdelingsNummer, punkt.ReferenceAnsat, punkt.Nummer,
                            punkt.Betegnelse, punkt.Indkob, punkt.Pris, punkt.AfsaetningProcent, punkt.DatoStart, punkt.DatoSlut, punkt.Note
                       };
            return new ICollection<object>[]{headerRow}.Concat(data);
        }

        public bool MapSpecialCase(Microsoft.Office.Interop.Excel.Worksheet worksheet, string worksheetName, char startCellLetter, string startNumber, string endNumber)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Builds the call to the stored procedure gls_eco.getITregister on the given open
        /// connection; the ref cursor is the result set the caller reads, and o_status and o_text
        /// are outputs.
        /// </summary>
        static OracleCommand GetITRegisterCommand(OracleConnection oracleConnection)
        {
            OracleCommand command = new OracleCommand();
            command.Connection = oracleConnection;
            command.CommandText = "gls_eco.getITregister";
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // Declared InputOutput as a RefCursor so the procedure can return its open cursor
            // through it.
            command.Parameters.Add(new OracleParameter("getITregister_cur", OracleDbType.RefCursor) { Direction = System.Data.ParameterDirection.InputOutput });
            command.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            command.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Output });
            // The input parameters from here on are added without a Value.
            command.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_ref_emp", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_nummer", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_betegnelse", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_indkob", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_pris", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_afs_pct", OracleDbType.Decimal) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_dt_start", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_dt_finish", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });
            command.Parameters.Add(new OracleParameter("i_note", OracleDbType.Varchar2) { Direction = System.Data.ParameterDirection.Input });

            return command;
        }

        /// <summary>
        /// Iterator method: the connection is opened on first MoveNext and disposed when
        /// enumeration finishes or the enumerator is disposed, so it stays open while the caller
        /// consumes rows.
        /// </summary>
        static IEnumerable<ITRegisterPunkt> GetITRegister()
        {
            using (OracleConnection oracleConntection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConntection.Open();
                foreach (var punkt in Database.GetData(oracleConntection, GetITRegisterCommand, ITRegisterPunkt.Create))
                {
                    yield return punkt;
                }
            }
        }
    }
}
