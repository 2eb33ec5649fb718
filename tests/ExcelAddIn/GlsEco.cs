using System;
using MySqlConnector;
using Oracle.ManagedDataAccess.Client;

namespace Tests.ExcelAddIn
{
    /// <summary>
    /// The test's own rows in the gls_eco tables behind the Oracle stand-in (see README). The first use
    /// takes the database's lock gls_eco_tests for the rest of the test run, so that runs beside this one
    /// (and .ci/run's schema load) wait for it.
    /// </summary>
    internal static class GlsEco
    {
        static MySqlConnection holder;

        static MySqlConnection Open()
        {
            if (holder == null)
            {
                holder = Connect();
                using (var command = new MySqlCommand("SELECT GET_LOCK('gls_eco_tests', 600)", holder))
                    command.ExecuteScalar();
            }
            return Connect();
        }

        static MySqlConnection Connect()
        {
            var setting = Environment.GetEnvironmentVariable("ORACLE_STANDIN");
            var builder = new MySqlConnectionStringBuilder(string.IsNullOrWhiteSpace(setting) ? OracleConnection.DefaultStandIn : setting) { AutoEnlist = false };
            var connection = new MySqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        public static void Empty(params string[] tables)
        {
            using (var connection = Open())
                foreach (var table in tables)
                    using (var command = new MySqlCommand("DELETE FROM `" + table + "`", connection))
                        command.ExecuteNonQuery();
        }

        /// <summary>Inserts one row: the anonymous object's properties are the columns.</summary>
        public static void Insert(string table, object row)
        {
            var properties = row.GetType().GetProperties();
            using (var connection = Open())
            using (var command = new MySqlCommand { Connection = connection })
            {
                var columns = new string[properties.Length];
                var values = new string[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                {
                    columns[i] = "`" + properties[i].Name + "`";
                    values[i] = "@p" + i;
                    command.Parameters.AddWithValue("@p" + i, properties[i].GetValue(row));
                }
                command.CommandText = "INSERT INTO `" + table + "` (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", values) + ")";
                command.ExecuteNonQuery();
            }
        }
    }
}
