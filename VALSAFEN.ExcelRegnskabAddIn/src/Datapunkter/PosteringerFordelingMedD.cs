/*
 * Reads monthly posting figures from the Oracle procedure gls_eco.getPosteringerFordelingMedD and
 * exposes each row as a typed object. The static command builder declares the cursor, status and
 * input parameters but gives none of the inputs a value. GetPosteringerFordelingMedD opens a
 * connection and passes that builder and PosteringerFordelingMedDPunkt.Create to Database.GetData.
 * It then yields each mapped row as it comes. The nested row type copies three identifying columns
 * as text and fills twelve monthly properties by reflection.
 */
using System.Collections.Generic;
using System.Data;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using Oracle.ManagedDataAccess.Client;

namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    class PosteringerFordelingMedD
    {
        public static OracleCommand GetPosteringerFordelingMedDCommand(OracleConnection oracleConnection)
        {
            // Parameters are added in the order the procedure must receive them. OracleCommand
            // binds by position unless BindByName is set, so reordering these calls changes which
            // value goes where.
            var oracleCommand = new OracleCommand();

            oracleCommand.Connection = oracleConnection;
            oracleCommand.CommandText = "gls_eco.getPosteringerFordelingMedD";
            oracleCommand.CommandType = CommandType.StoredProcedure;
            // The ref cursor is the result set the rows come from, while o_status and o_text
            // receive the procedure's status output.
            oracleCommand.Parameters.Add(new OracleParameter("getPosteringerFordelingMedD_", OracleDbType.RefCursor)
            {
                Direction = System.Data.ParameterDirection.InputOutput
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.NVarchar2)
            {
                Direction = ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_dato", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_1", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_acc_dim_3", OracleDbType.NVarchar2)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_1", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_bud_1", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_regn_nu", OracleDbType.Int32)
            {
                Direction = System.Data.ParameterDirection.Input
            });
            return oracleCommand;
        }

        public class PosteringerFordelingMedDPunkt
        {

            /// <summary>
            /// Private, so rows are built only through the static Create, whose signature fits the
            /// row-mapper argument of Database.GetData.
            /// </summary>
            private PosteringerFordelingMedDPunkt(IDataRecord dataRecord)
            {
                // Identifying columns are copied as text, and a database null becomes an empty
                // string.
                AfdelingsNummerSelskab = dataRecord["afd_nr_selsk"].ToString();
                Aar = dataRecord["year"].ToString();
                AfdelingsNummer = dataRecord["afd_nr"].ToString();

                // The column names run in step with the properties Bogf_1 to Bogf_12, matched by
                // position in this array.
                var month = new[]
                {
                    "bogf_1",
                    "bogf_2",
                    "bogf_3",
                    "bogf_4",
                    "bogf_5",
                    "bogf_6",
                    "bogf_7",
                    "bogf_8",
                    "bogf_9",
                    "bogf_10",
                    "bogf_11",
                    "bogf_12"
                };
                var i = 0;
                var index = 3;

                foreach (var column in month)
                {
                    double val;
                    // A null or non-numeric cell fails TryParse, which uses the current culture,
                    // and leaves the property at its default 0. A missing value therefore looks
                    // the same as a real zero.
                    if (double.TryParse(dataRecord[column].ToString(), out val))
                    {
                        // Builds the property name from the loop counter; for example, the third
                        // column "bogf_3" has i = 2 and sets "Bogf_3". If a property is renamed,
                        // GetProperty returns null and SetValue throws a NullReferenceException.
                        GetType().GetProperty("Bogf_" + (i + 1)).SetValue(this, val, null);
                    }
                    index++;
                    i++;

                }

            }


            public string AfdelingsNummerSelskab { get; set; }
            public string Aar { get; set; }
            public string AfdelingsNummer { get; set; }
            public double Bogf_1 { get; set; }
            public double Bogf_2 { get; set; }
            public double Bogf_3 { get; set; }
            public double Bogf_4 { get; set; }
            public double Bogf_5 { get; set; }
            public double Bogf_6 { get; set; }
            public double Bogf_7 { get; set; }
            public double Bogf_8 { get; set; }
            public double Bogf_9 { get; set; }
            public double Bogf_10 { get; set; }
            public double Bogf_11 { get; set; }
            public double Bogf_12 { get; set; }

            /// <summary>
            /// Static factory used as a method group by GetPosteringerFordelingMedD.
            /// </summary>
            public static PosteringerFordelingMedDPunkt Create(IDataRecord dataRecord)
            {
                return new PosteringerFordelingMedDPunkt(dataRecord);
            }
        }

        /// <summary>
        /// Lazy iterator: nothing touches the database until enumeration starts. The connection is
        /// disposed once enumeration ends or the caller stops early and disposes the enumerator.
        /// </summary>
        public static IEnumerable<PosteringerFordelingMedDPunkt> GetPosteringerFordelingMedD()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                foreach (var posteringerFordelingMedDPunkt in Database.GetData(oracleConnection, GetPosteringerFordelingMedDCommand, PosteringerFordelingMedDPunkt.Create))
                {
                    yield return posteringerFordelingMedDPunkt;
                }
            }



        }
    }
}
