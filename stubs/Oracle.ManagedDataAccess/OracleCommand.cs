// Stand-in for the Oracle client's command. A stored procedure "package.name" becomes
// CALL package.name(...) of the MariaDB procedure of that name, with the command's input parameters in
// the order they were added (Oracle binds them by position); the ref cursor, o_status and o_text are
// left out, and the procedure's result set is what the ref cursor returns.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        /// <summary>
        /// Never read: text commands always bind by name and procedures by position, while ODP.NET
        /// binds by position unless this is true.
        /// </summary>
        public bool BindByName { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters => parameters;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (OracleConnection)value; }
        protected override DbParameterCollection DbParameterCollection => parameters;
        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Cancel does nothing here, so a running command is not stopped as it is with ODP.NET.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => new OracleParameter();

        public override int ExecuteNonQuery()
        {
            using (var command = ToMariaDb()) return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var command = ToMariaDb()) return command.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ToMariaDb().ExecuteReader(behavior);

        private MySqlCommand ToMariaDb()
        {
            if (Connection?.Inner == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("Connection must be open for this operation");
            var command = new MySqlCommand { Connection = Connection.Inner, CommandTimeout = CommandTimeout };
            if (CommandType != CommandType.StoredProcedure)
            {
                command.CommandText = CommandText;
                foreach (var p in parameters.Items)
                    command.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
                return command;
            }
            // Output parameters get no value back after the call, whereas ODP.NET fills them in.
            var inputs = parameters.Items
                .Where(p => p.OracleDbType != OracleDbType.RefCursor && p.Direction != ParameterDirection.Output
                            && p.Direction != ParameterDirection.ReturnValue)
                .ToList();
            var name = string.Join(".", CommandText.Split('.').Select(part => "`" + part.Replace("`", "``") + "`"));
            command.CommandText = "CALL " + name + "(" + string.Join(", ", inputs.Select((p, i) => "@p" + i)) + ")";
            for (int i = 0; i < inputs.Count; i++)
                command.Parameters.AddWithValue("@p" + i, inputs[i].Value ?? DBNull.Value);
            return command;
        }
    }
}
