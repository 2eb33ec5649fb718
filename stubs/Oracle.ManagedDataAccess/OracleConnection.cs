// Stand-in for the Oracle client's connection. Whatever the code's connection string names, it opens the
// MariaDB that the setting ORACLE_STANDIN (a MySqlConnector connection string) names, by default the local
// MariaDB's socket and its gls_eco database (see gls_eco.sql beside this file and the README).
using System;
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        public const string DefaultStandIn =
            "Server=/run/mysqld/mysqld.sock;Protocol=Unix;Database=gls_eco;User ID=gls_eco;Password=gls_eco";

        private OracleGlobalization session = new OracleGlobalization { DateFormat = "dd-mm-yyyy" };

        public OracleConnection() { }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>The MariaDB connection that does the work.</summary>
        internal MySqlConnection Inner { get; private set; }

        public override string ConnectionString { get; set; }
        public override string Database => Inner?.Database ?? "gls_eco";
        public override string DataSource => Inner?.DataSource ?? "";
        public override string ServerVersion => Inner?.ServerVersion ?? "";
        public override ConnectionState State => Inner?.State ?? ConnectionState.Closed;

        public override void Open()
        {
            var setting = Environment.GetEnvironmentVariable("ORACLE_STANDIN");
            // The session's date format is kept in a user variable (see SetSessionInfo).
            var builder = new MySqlConnectionStringBuilder(string.IsNullOrWhiteSpace(setting) ? DefaultStandIn : setting)
            {
                AllowUserVariables = true,
                AutoEnlist = false // the add-in uses no transactions; an ambient scope left on the thread is not its
            };
            Inner = new MySqlConnection(builder.ConnectionString);
            Inner.Open();
        }

        public override void Close() => Inner?.Close();

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        public OracleGlobalization GetSessionInfo() => new OracleGlobalization { DateFormat = session.DateFormat };

        /// <summary>Sets the session's date format; the gls_eco procedures read date text by @nls_date_format.</summary>
        public void SetSessionInfo(OracleGlobalization oracleGlobalization)
        {
            session = oracleGlobalization;
            using (var command = new MySqlCommand("SET @nls_date_format = @format", Inner))
            {
                command.Parameters.AddWithValue("@format", oracleGlobalization.ToMariaDbFormat());
                command.ExecuteNonQuery();
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner?.Dispose();
            base.Dispose(disposing);
        }
    }
}
