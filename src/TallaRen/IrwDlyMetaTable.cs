/*
 * Loads one row per alias, table and table type from a Dly_Meta metadata table joined to
 * INFORMATION_SCHEMA.TABLES, with the names of its MdtId and year columns worked out in SQL.
 * Lookups by alias go through GetColFromAlias, which sorts DtTable's DefaultView on AliasName and
 * uses Find. An empty table name leaves the statement empty, which Exists reports as false.
 */
using System;
using System.Data;

namespace TallaRen
{
	/// <summary>
	/// Summary description for IrwDlyMetaTable.
	/// </summary>
	public class IrwDlyMetaTable : Table
	{
		#region columns
		public const string Name = "v_dly_Metadata_TableInfo";
		public const string ColAlias = "AliasName";
		public const string ColTableName = "TableName";
		public const string ColMdt = "ColMdt";
		public const string ColWj = "ColWj";
		public const string ColColumnName = "ColumnName";
		public const string ColFieldPosition = "FieldPosition";
		#endregion

		#region enums
		public enum TableType
		{
			None = 0,			// either because table cannot be determined
								// or the determination has not yet been done
			Client_Year,		// table has MdtId and WJ columns 
			Client_NonYear,		// table only has MdtId
			NonClient_Year,		// table only has WJ
			NonClient_NonYear	// table has neither MdtId nor WJ 
		}
		#endregion
		
		#region constructor plus init
		
		public IrwDlyMetaTable(string conStr, string dlyMetaTableName, Statistics statInfo) 
			: base( conStr, dlyMetaTableName, String.Empty, statInfo )
		{
			if ( TblName != string.Empty ) // non existing DLY_Meta tables are reported with "not available" in IrwDzsMeta
			{
				// The inner query counts how many metadata rows per alias, table and table type
				// name MdtId, WJ and WJId. The outer CASE turns a count of exactly 1 into the
				// column name and prefers WJ over WjId. For example, counts 1, 1, 1 give ColMdt
				// 'MdtId' and ColWj 'WJ', while counts 0, 0, 1 give '' and 'WjId'. The inner join
				// drops entries whose table is missing from INFORMATION_SCHEMA.TABLES.
				SqlStmt = "SELECT A." + ColAlias + ", A." + ColTableName + ", " +
						  "CASE WHEN A.HasMdtId = 1 THEN 'MdtId' ELSE '' END AS " + ColMdt + ", " +
						  "CASE WHEN A.HasWJ = 1 THEN 'WJ' WHEN A.HasWJId = 1 THEN 'WjId' ELSE   '' END AS " + ColWj + ", " +
						  "A.TABLE_TYPE " +
						  "FROM " + 
						  "( " +
						  "SELECT dlyMeta." + ColAlias + ", dlyMeta." + ColTableName + ", " +
						  "SUM(CASE ColumnName WHEN 'MdtId' THEN 1 ELSE 0 END) AS HasMdtId, " +
						  "SUM(CASE ColumnName WHEN 'WJ' THEN 1 ELSE 0 END) AS HasWJ, " +
						  "SUM(CASE ColumnName WHEN 'WJId' THEN 1 ELSE 0 END) AS HasWJId, " + 
						  "infSchema.TABLE_TYPE " +
						  "FROM " + dlyMetaTableName + " dlyMeta WITH (NOLOCK) JOIN INFORMATION_SCHEMA.TABLES infSchema WITH (NOLOCK) ON dlyMeta.TableName = infSchema.TABLE_NAME " +
						  "GROUP BY dlyMeta." + ColAlias + ", dlyMeta." + ColTableName + ", infSchema.TABLE_TYPE" +
						  ") " +
						  "AS A";

				GetData(LastRefresh);
			}
		}
		#endregion

		#region misc stuff
		public bool Exists()
		{
			return SqlStmt != string.Empty;
		}

		public int Count
		{
			get
			{
				// The count goes through the DefaultView, so it honours whatever row filter the
				// last call left in place; both lookup paths below clear that filter.
				return DtTable.DefaultView.Count;
			}
		}

		/// <summary>
		/// returns a view of the first Dly_Meta table sorted by AliasName.
		/// This view can be used to iterate over the table getting alias names
		/// </summary>
		/// <returns></returns>
		public DataView GetAllTablesAliasView()
		{
			DataView v = DtTable.DefaultView;
			v.RowFilter = "";
			v.Sort = ColAlias + " ASC";
			
			return v;
		}

		/// <summary>
		/// get a column from a dltmeta-alias-row
		/// </summary>
		/// <param name="tableAlias">alias name of a record</param>
		/// <param name="colName">name of a column</param>
		/// <returns>column value</returns>
		private string GetColFromAlias(string tableAlias, string colName)
		{
			if ( Filled() )
			{
				DataView v = DtTable.DefaultView;
				v.RowFilter = string.Empty;
				// Find searches the sort key, so the AliasName sort must be set first; it returns
				// the index of the first matching row, or -1.
				v.Sort = ColAlias + " ASC";

				int index = v.Find(tableAlias);

				if ( index >= 0 )
				{
					// Only the three derived columns are accepted, and any other name throws
					// ArgumentException. That happens only for an existing alias, because an
					// unknown alias or an unfilled table already leads to the empty string.
					switch ( colName )
					{
						case ColTableName :
						case ColMdt : 
						case ColWj : return v[index][colName].ToString();

						default : throw new System.ArgumentException();
					}
				}
			}
			
			return string.Empty;
		}

		/// <summary>
		/// returns the table name of a dlyMeta-alias-Column
		/// </summary>
		/// <param name="tableAlias">pysical column name</param>
		/// <returns>pysical column name</returns>
		public string GetTableNameFromAlias(string tableAlias)
		{
			return GetColFromAlias(tableAlias, ColTableName);
		}

		public string GetNameOfMdtColumnFromAlias(string tableAlias)
		{
			return GetColFromAlias(tableAlias, ColMdt);
		}

		public string GetNameOfWjColumnFromAlias(string tableAlias)
		{
			return GetColFromAlias(tableAlias, ColWj);
		}
		#endregion
		
	}
}
