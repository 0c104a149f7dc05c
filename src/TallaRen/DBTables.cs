/*
 * Loads the rows of all base tables and views from INFORMATION_SCHEMA.TABLES once, in the
 * constructor, without a statistics object, and reports how many rows came back.
 */
using System;

namespace TallaRen
{
	/// <summary>
	/// Summary description for DBTables.
	/// </summary>
	public class DBTables : Table
	{
		public const string Name = "INFORMATION_SCHEMA.TABLES";
		public const string FldTblName = "TABLE_NAME";
		public const string FldTblOwner = "TABLE_SCHEMA";
		public const string FldTblType = "TABLE_TYPE";

		public DBTables( string conStr )  : base ( conStr, "DbTables", String.Empty)
		{
			SqlStmt = "SELECT * "+
				      "FROM INFORMATION_SCHEMA.TABLES "+
					  "WHERE TABLE_TYPE='BASE TABLE' OR TABLE_TYPE='VIEW'";

			// - no try catch here, since we are not able to report this error to the user anyway

			GetData(DateTime.Now);
			Filled();
		}

		public int GetTableCount()
		{
			// Returns 0 when nothing was loaded.
			if ( DtTable == null ) 
				return 0;

			return DtTable.Rows.Count;
		}
	}
}
