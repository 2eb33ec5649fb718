// Stand-in for the Oracle client's connection string builder. The stand-in connection keeps the string
// but connects to the MariaDB that the ORACLE_STANDIN setting names (see OracleConnection).
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string UserID { get => Get("User Id"); set => this["User Id"] = value; }
        public string Password { get => Get("Password"); set => this["Password"] = value; }
        public string DataSource { get => Get("Data Source"); set => this["Data Source"] = value; }
        public int ConnectionTimeout { get => int.Parse(Get("Connection Timeout") ?? "15"); set => this["Connection Timeout"] = value; }

        private string Get(string key) => TryGetValue(key, out var value) ? value?.ToString() : null;
    }
}
