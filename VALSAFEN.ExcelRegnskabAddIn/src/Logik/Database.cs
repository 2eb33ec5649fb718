/*
 * Builds Oracle connection strings and turns query results into lazily built sequences. GetData
 * runs a command from a caller-supplied factory on a connection the caller has opened, and passes
 * each record through a create function. The command and its reader stay alive until that
 * enumeration ends.
 */
using System;
using System.Collections.Generic;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace VALSAFEN.ExcelRegnskabAddIn.Logik
{
  public static class Database
  {
    private static IEnumerable<T> DataReaderToEnumerable<T>(DbDataReader dataReader, Func<IDataRecord, T> create)
    {
      if (dataReader == null)
      {
        throw new ArgumentNullException("dataReader");
      }
      if (dataReader.IsClosed)
      {
        throw new ArgumentException("dataReader is closed", "dataReader");
      }
      if (!dataReader.HasRows)
      {
        throw new ArgumentException("dataReader has no rows", "dataReader");
      }
      // Select is lazy, so create runs for each record only while the reader is open. GetData
      // consumes the sequence inside the reader's using block.
      return dataReader.Cast<IDataRecord>().Select(create);
    }

    public static string ConnectionString()
    {
      return new OracleConnectionStringBuilder
      {
        UserID = "<user-id>",
        Password = "<password>",
        DataSource = "(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=oracle-prod.example)(PORT=1527))(CONNECT_DATA=(SERVICE_NAME=PROD)))",
        ConnectionTimeout = 999
      }.ToString();
    }
    public static IEnumerable<T> GetData<T>(OracleConnection oracleConnection, Func<OracleConnection, OracleCommand> getOracleCommand, Func<IDataRecord, T> create)
    {
      if (oracleConnection == null)
      {
        throw new ArgumentNullException("oracleConnection");
      }
      if (getOracleCommand == null)
      {
        throw new ArgumentNullException("getOracleCommand");
      }
      using (var oracleCommand = getOracleCommand(oracleConnection))
      {
        // The connection passed in is assigned whatever the factory set, so the command always
        // runs on it.
        oracleCommand.Connection = oracleConnection;
        using (var oracleDataReader = oracleCommand.ExecuteReader())
        {
          foreach (var row in DataReaderToEnumerable(oracleDataReader, create))
          {
            yield return row;
          }
        }
      }
    }
  }
}
