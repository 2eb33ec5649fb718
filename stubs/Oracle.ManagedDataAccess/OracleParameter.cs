// Stand-in for the Oracle client's command parameter.
using System.Data;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameter : DbParameter
    {
        public OracleParameter() { }

        public OracleParameter(string parameterName, OracleDbType oracleDbType)
        {
            ParameterName = parameterName;
            OracleDbType = oracleDbType;
        }

        public OracleParameter(string parameterName, OracleDbType oracleDbType, ParameterDirection direction)
            : this(parameterName, oracleDbType)
        {
            Direction = direction;
        }

        public OracleDbType OracleDbType { get; set; }
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; } = true;
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        /// <summary>
        /// Setting Value leaves DbType and OracleDbType as they were, while ODP.NET infers the type
        /// from the value when none was set.
        /// </summary>
        public override object Value { get; set; }
        public override void ResetDbType() => DbType = DbType.String;
    }
}
