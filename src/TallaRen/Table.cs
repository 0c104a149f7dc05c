/*
 * Holds a connection string, table name and SQL statement, loads the statement's result into
 * DtTable through Utils.GetDataTable, and records load statistics when a Statistics object was
 * given. Subclasses set SqlStmt in their constructor and then call GetData. GetData reloads only
 * when nothing is loaded yet or when the timestamp passed differs from LastRefresh. Filled, the
 * indexer and TableRowsCount read DtTable afterwards.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace TallaRen
{
	/// <summary>
	/// Summary description for Table.
	/// </summary>
	public class Table : IComparable
	{
		protected string ConStr = string.Empty;
		protected string TblName = string.Empty;
		protected string SqlStmt = string.Empty;
		protected DataTable DtTable = null;
		protected DateTime LastRefresh;
		/// <summary>
		/// This is the row number returned by the statistics table for the last recorded load; it
		/// stays -1 until a load is recorded.
		/// </summary>
		protected int StatNr;
		protected Statistics StatisticInfo = null;

		public Table()
		{
			ConStr = string.Empty;
			TblName = string.Empty;
			SqlStmt = string.Empty;
			DtTable = null;
			StatisticInfo = null;
			StatNr = -1;
		}

		public Table( string conStr, string tblName, string sqlStmt ) : this()
		{
			this.ConStr = conStr;
			this.TblName = tblName;
			this.SqlStmt = sqlStmt;
		}

		public Table( string conStr, string tblName, string sqlStmt, Statistics statInfo ) : this(conStr, tblName, sqlStmt)
		{
			StatisticInfo = statInfo;
		}

		/// <summary>
		/// punblic virtual function meant to be overwritten
		/// fills the table by executing the SqlStatement in 'SqlStmt' as a data table
		/// cf. 'Utils.GetDataTable'
		/// </summary>
		public virtual void GetData(DateTime userWantReread)
		{
			LoadTimeStat stat = new LoadTimeStat();

			if ( SqlStmt != string.Empty )
			{
				// Passing LastRefresh itself loads only the first time, while a different
				// timestamp such as DateTime.Now forces a reload. DtTable is passed by ref, so
				// Utils.GetDataTable can assign it.
				if ( Filled() == false || LastRefresh.CompareTo( userWantReread ) != 0 )
				{
					SqlConnection conn = new SqlConnection( ConStr );
					Utils.GetDataTable( conn, SqlStmt, ref DtTable, GetTracer(), ref stat.LoadingTime );

					stat.Operation = DbOp.Load;
					stat.RowsLoaded = DtTable.Rows.Count;
					LastRefresh = userWantReread;
				}
			}
			// Called on every path; ActualizeStat records a row only when Operation is something
			// other than DbOp.NoOp, as the load branch sets it.
			ActualizeStat( stat, -1, -1 );
		}

		protected void ActualizeStat(LoadTimeStat loadStat, int bmId, int wbId)
		{
			if ( StatisticInfo != null && loadStat.Operation != DbOp.NoOp )
				StatNr = StatisticInfo.StatisticTbl.AddRow(loadStat, TblName, bmId, wbId);
		}

		/// <summary>
		/// Implementation interface <see cref="IComparable">Comparer</see>
		/// </summary>
		/// <param name="obj">The object to compare</param>
		/// <returns>
		///  -1 if obj is 'greater' than the object being used compared to
		///  0  if obj is 'equals' to
		///  1  if obj is 'smaller' than
		/// </returns>
		int IComparable.CompareTo(object obj)
		{
			// The comparison is case-insensitive on TblName, so 'Abc' and 'ABC' are equal; an
			// argument that is not a Table throws InvalidCastException.
			return string.Compare( TblName, ((Table)obj).TblName, true );
		}

		/// <summary>
		/// virtual function meant to be overwritten
		/// since GetData is called rather often, this is the function
		/// which is called for tables where a DataView is needed
		/// This function is meant to create that view.
		/// It checks whether the view exists and the data table inside hasn't changed so far
		/// and creates a new view if needed.
		/// </summary>
		/// <param name="existingView">any DataView </param>
		public virtual void GetDataView( ref DataView existingView )
		{
			// DataTable does not override Equals, so this is an identity test: a view is created
			// only when none exists or when a reload replaced DtTable.
			if ( existingView == null || existingView.Table.Equals( DtTable ) == false )
				existingView = new DataView( DtTable );
		}

		/// <summary>
		/// returns a string containing the last loading and refreshing time of the 
		/// table
		/// </summary>
		/// <returns>a string containing the last loading and refreshing time of the 
		/// table</returns>
		public virtual string GetLastLoadingOrRefreshTimeInfo()
		{
			if ( StatisticInfo == null )
				return "";

			// StatNr is -1 until a load has been recorded, and that value is passed on as is.
			return StatisticInfo.StatisticTbl.GetLoadingTimesInfo( StatNr );
		}

		#region access functions
		public virtual DataRow this[int index]
		{
			get
			{
				if ( index < 0 || index >= DtTable.Rows.Count ) 
					return null;

				return DtTable.Rows[index];
			}
		}

		public virtual int TableRowsCount
		{
			get
			{
				if ( Filled() == false )
					return 0;

				return DtTable.Rows.Count;
			}
		}

		public string TableName
		{
			get { return TblName; }
		}

		public string SQLStmt
		{
			get { return SqlStmt; }
		}
		#endregion

		protected TraceTable.Callback_AddTraceRow GetTracer()
		{
			// Without statistics, no trace callback is handed to the loader.
			if ( StatisticInfo == null ) 
				return null;

			return new TraceTable.Callback_AddTraceRow(StatisticInfo.TraceTbl.CbAddTraceRow);
		}

		public virtual bool Filled()
		{
			// A loaded result with zero rows still counts as filled, because its columns exist.
			return DtTable != null && DtTable.Columns.Count > 0;
		}

		public virtual DataColumnCollection TableColumns
		{
			get 
			{
				if ( Filled() == false )
					return null;

				return DtTable.Columns; 
			}
		}
	}
}
