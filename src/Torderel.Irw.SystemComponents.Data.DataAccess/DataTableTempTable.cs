/*
 * Temporary table whose rows come from a DataTable, read through a data reader created over it.
 * The create statement, the primary key statement and the separate-key flag each throw
 * NotSupportedException whenever they are reached.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using System.Data;
using System.Data.SqlClient;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  /// <summary>
  /// creates a temp table based on a datatable
  /// </summary>
  sealed class DataTableTempTable : TempTableBase
  {
    private readonly Context context;
    private readonly DataTable source;
    private readonly ITableData metaData;

    internal DataTableTempTable(Context context, SqlConnection connection, DataTable source, ITableData metaData,
      string name, bool makeGlobal)
      : base(connection, name, makeGlobal)
    {
      this.context = context;
      this.source = source;
      this.metaData = metaData;
    }


    protected override IDataReader GetDataReaderFromSource()
    {
      // Each call returns a new DataTableReader over the source table.
      return source.CreateDataReader();
    }

    protected override string GetCreateStatement()
    {
      // do not use this class
      throw new System.NotSupportedException();
    }

    protected override string GetPrimaryKeyStatement()
    {
      throw new System.NotSupportedException();
    }

    protected override bool CreatePrimaryKeySeparate { get { throw new System.NotSupportedException(); } }
  }
}
