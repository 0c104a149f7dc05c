/*
 * Wraps the loading-times and trace tables of a SqlStatistics dataset in Table subclasses that
 * append rows and return each new row's LfdNr key. Statistics creates one dataset and passes each
 * typed DataTable to its wrapper, so both wrappers write into the same dataset. StatisticTable
 * computes a rows-per-second figure when it adds a row, and can later build a German text summary
 * of one row. TraceTable exposes its private AddRow only through a delegate field.
 */
using System;

namespace TallaRen
{
  /// <summary>
  /// Stored as its int value in the Operation column and turned back into a name when the summary
  /// is built.
  /// </summary>
  public enum DbOp
  {
    NoOp = 0,
    Load,
    Refresh
  }

  public class Statistics
  {
    private SqlStatistics DsStatistic;
    public StatisticTable StatisticTbl;
    public TraceTable TraceTbl;

    public Statistics()
    {
      DsStatistic = new SqlStatistics();
      StatisticTbl = new StatisticTable(DsStatistic.LoadingTimes);
      TraceTbl = new TraceTable(DsStatistic.Trace);
    }
  }

  public class StatisticTable : Table
  {
    public const string ColLfdNr = "LfdNr";
    public const string ColOp = "Operation";
    public const string ColTblName = "Tabellenname";
    public const string ColBMId_Irw = "MdtId";
    public const string ColWBId_Irw = "WJ";
    public const string ColLoadTime = "Ladedauer";
    public const string ColRowCount = "Anzahl Datensätze";
    public const string ColRowsPerSec = "Datensätze pro Sekunde";
    public const string ColTimeStamp = "Timestamp";

    public StatisticTable(SqlStatistics.LoadingTimesDataTable dtTable)
    {
      DtTable = dtTable;
    }

    public int AddRow(LoadTimeStat loadStat, string tableName, int bmId, int wbId)
    {
      // Gives 0 when no rows were loaded; for example, 500 rows in 2 seconds gives 250.
      UInt32 rowsPerSec = (UInt32)((loadStat.RowsLoaded > 0)?Math.Round(loadStat.RowsLoaded / loadStat.LoadingTime.TotalSeconds):0);

      // DtTable is cast back to the typed table passed to the constructor to reach the generated
      // add method.
      SqlStatistics.LoadingTimesRow row = ((SqlStatistics.LoadingTimesDataTable)DtTable).AddLoadingTimesRow((int)loadStat.Operation, tableName, bmId, wbId, loadStat.LoadingTime, loadStat.RowsLoaded, rowsPerSec, loadStat.TimeStamp);
      return row.LfdNr;
    }

    public string GetLoadingTimesInfo(int lfdNr)
    {
      string sInfo = string.Empty;
      // lfdNr must name an existing row, because the next lines read statsRow without a null
      // check.
      SqlStatistics.LoadingTimesRow statsRow = ((SqlStatistics.LoadingTimesDataTable)DtTable).FindByLfdNr(lfdNr);

      sInfo += "Letzter Datenbankzugriff: ";
      // Enum.GetName returns null for an int outside DbOp, which concatenates as empty text.
      sInfo += System.Enum.GetName(typeof(DbOp), statsRow.Operation) + "\t(" + statsRow.Timestamp.ToString("G") + ")\r\n";
      sInfo +=  "\r\n\tDauer: " + statsRow.Ladedauer.ToString() + " für " + statsRow.Anzahl_Datensätze + " Datensätze\r\n";
      // The rate is recomputed from the stored duration and count instead of read from the stored
      // rate column.
      sInfo +=  "\t\t(" + Math.Round(statsRow.Anzahl_Datensätze / statsRow.Ladedauer.TotalSeconds) + " Datensätze pro Sekunde)";


      return sInfo;
    }

  }

  public enum PruefEnum
  {
    Errors = 0,
    Overview = 1
  }

  public class TraceTable : Table
  {
    public delegate int Callback_AddTraceRow(string statement, int errorNr, string message, DateTime timeStamp);
    public const string ColLfdNr = "LfdNr";
    public const string ColStmt = "Statement";
    public const string ColErrNr = "ErrorNr";
    public const string ColMsg = "Message ";
    public const string ColTimestamp = "Timestamp";
    public Callback_AddTraceRow CbAddTraceRow;

    public TraceTable(SqlStatistics.TraceDataTable dtTable)
    {
      DtTable = dtTable;
      // Binding the private AddRow here makes the delegate the only way for outside code to add
      // trace rows.
      CbAddTraceRow = this.AddRow;
    }

    private int AddRow(string statement, int errorNr, string message, DateTime timeStamp)
    {
      SqlStatistics.TraceRow traceRow = ((SqlStatistics.TraceDataTable)DtTable).AddTraceRow(statement, errorNr, message, timeStamp);
      return traceRow.LfdNr;
    }

  }
}
