/*
 * Calls the gls_eco.getHenls stored procedure and yields each cursor row as a HenlPunkt object.
 * GetHenlCommand builds the command from a ref cursor, two outputs and a long list of typed
 * inputs. GetHenl opens a connection and passes that builder, plus HenlPunkt.Create as the
 * per-record mapper, to Database.GetData. It then re-yields the results, keeping the connection
 * open for as long as the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using VALSAFEN.ExcelRegnskabAddIn.Logik;
using VALSAFEN.ExcelRegnskabAddIn.Datapunkter;


namespace VALSAFEN.ExcelRegnskabAddIn.Datapunkter
{
    /// <summary>
    /// A static container with no instance state; it only groups the command builder, the row type
    /// and the reader.
    /// </summary>
    class Henl
    {
        /// <summary>
        /// Parameters are bound by position by default in ODP.NET, so the order of the Add calls
        /// must match the stored procedure's signature. Inserting, removing or reordering a
        /// parameter here shifts every later one. None of the inputs below is given a Value.
        /// </summary>
        public static OracleCommand GetHenlCommand(OracleConnection oracleConnection)
        {
            var oracleCommand = new OracleCommand
            {
                Connection = oracleConnection,
                CommandText = "gls_eco.getHenls",
                CommandType = CommandType.StoredProcedure
            };
            // The ref cursor comes first and is InputOutput; its returned cursor supplies the rows
            // that HenlPunkt.Create reads.
            oracleCommand.Parameters.Add(new OracleParameter("getHenl_cur", OracleDbType.RefCursor)
            {
                Direction = ParameterDirection.InputOutput
            });
            // The status and text outputs are declared so the call binds, but nothing in this
            // class reads them after execution.
            oracleCommand.Parameters.Add(new OracleParameter("o_status", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Output
            });
            oracleCommand.Parameters.Add(new OracleParameter("o_text", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Output
            });
            // The company number and year inputs appear here as they do in ForvRevKonti, but
            // unlike there nothing is assigned to them.
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr_selsk", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_year", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_nr", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_afd_navn", OracleDbType.Varchar2)
            {
                Direction = ParameterDirection.Input
            });
            // From here the decimal inputs fall into five blocks. Each block is one primo_40x
            // parameter, followed by two b1_/b2_ pairs and one r_ parameter. The blocks are for
            // 401, 402, 403, 404 and 405, in that order.
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_401", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_120", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_120", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_116", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_116", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_r_116", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_402", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_121", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_121", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_1172000", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_1172000", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_r_1172000", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_403", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_122_10", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_122_10", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_117_110", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_117_110", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_r_117_110", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_404", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_122_2000", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_122_2000", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_117_1120", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_117_1120", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_r_122_2000", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_405", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_123", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_123", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b1_129_130", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_b2_129_130", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_r_129_130", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            // After the five blocks come five single primo_ parameters with no b1_/b2_/r_
            // companions, ending with primo_406.
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_414", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_423", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_407", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_406_8007", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            oracleCommand.Parameters.Add(new OracleParameter("i_primo_406", OracleDbType.Decimal)
            {
                Direction = ParameterDirection.Input
            });
            return oracleCommand;
        }

    /// <summary>
    /// One row of the getHenls cursor, with four text columns and two numeric ones. The constructor
    /// is private, so instances come only from Create, which fits the mapper shape Database.GetData
    /// expects.
    /// </summary>
    public class HenlPunkt
        {
            /// <summary>
            /// Backing fields for the public properties below; the properties add no logic beyond
            /// get and set.
            /// </summary>
            string afdNrFf;
            string year;
            string afdelingsnr;
            string text;
            double regn_1;
            double regn;

            /// <summary>
            /// Reads columns by name, so the cursor must expose afd_nr_ff, year, afdelingsnr, text,
            /// regn_1 and regn. The text columns go through ToString, which turns a database NULL
            /// into an empty string.
            /// </summary>
            private HenlPunkt(IDataRecord dataRecord)
            {
                AfdelingsNummerFF = dataRecord["afd_nr_ff"].ToString();
                Aar = dataRecord["year"].ToString();
                AfdelingsNummer = dataRecord["afdelingsnr"].ToString();
                Tekst = dataRecord["text"].ToString();
                // A NULL amount becomes 0, so a missing value cannot be told apart from a real
                // zero. Otherwise the value is turned into a string and parsed back with the
                // current culture; under Danish settings 1234.5 becomes "1234,5" and parses back
                // to 1234.5. A non-numeric value throws FormatException.
                Regning1 = dataRecord["regn_1"] is DBNull ? 0 : Convert.ToDouble(dataRecord["regn_1"].ToString());
                Regning = dataRecord["regn"] is DBNull ? 0 : Convert.ToDouble(dataRecord["regn"].ToString());
            }

            public string AfdelingsNummerFF
            {
                get
                {
                    return afdNrFf;
                }
                set{
                    afdNrFf = value;
                }
            }
            public string Aar
            {
                get
                {
                    return year;
                }
                set
                {
                    year = value;
                }
            }
            public string AfdelingsNummer
            {
                get
                {
                    return afdelingsnr;
                }
                set
                {
                    afdelingsnr = value;
                }
            }

            public string Tekst
            {
                get
                {
                    return text;
                }
                set
                {
                    text = value;
                }
            }

            public double Regning1
            {
                get
                {
                    return regn_1;
                }
                set
                {
                    regn_1 = value;
                }
            }

            public double Regning
            {
                get
                {
                    return regn;
                }
                set
                {
                    regn = value;
                }
            }

            /// <summary>
            /// Static factory used as a method group by GetHenl, since the private constructor
            /// cannot be passed directly.
            /// </summary>
            public static HenlPunkt Create(IDataRecord dataRecord)
            {
                return new HenlPunkt(dataRecord);
            }

        }
        /// <summary>
        /// An iterator, so nothing runs until the caller enumerates. The connection then stays open
        /// until enumeration finishes or the enumerator is disposed. A caller that stops early
        /// still gets the connection closed through the using block, as long as its enumerator is
        /// disposed.
        /// </summary>
        public static IEnumerable<HenlPunkt> GetHenl()
        {
            using (var oracleConnection = new OracleConnection(Database.ConnectionString()))
            {
                oracleConnection.Open();
                var aftaltes = Database.GetData(oracleConnection, GetHenlCommand, HenlPunkt.Create);

                foreach (var aftalte in aftaltes)
                {
                    yield return aftalte;
                }
            }
        }
    }
}
