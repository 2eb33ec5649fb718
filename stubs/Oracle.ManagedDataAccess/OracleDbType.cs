// Stand-in for the Oracle client's parameter types (the ones 016 names). MariaDB takes every value as given.
namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Char = 104,
        Decimal = 107,
        Double = 108,
        Int32 = 112,
        NVarchar2 = 119,
        RefCursor = 121,
        Varchar2 = 126
    }
}
