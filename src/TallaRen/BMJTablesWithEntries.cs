/*
 * For every table named in both the TORDEREL metadata view and the Bestandsdienste meta view,
 * builds one row per row of v_irw_DzsView_VerwaltBmj, then checks on demand whether the table
 * holds data for one BerNr, MandNr and WjBeg. The constructor loads everything once, with
 * HasValues set to -1 to mean not yet checked. GetFilledTablesForView narrows DtTable's
 * DefaultView to one combination and calls FillTableHasEntryInView if any row there is still -1.
 * That method asks BuildSqlStringForDataRowView for a probe query per row and writes 0 or 1 back.
 * Checked rows stay in DtTable, so a combination that is already checked is not queried again.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;

namespace TallaRen
{
	/// <summary>
	/// Summary description for BMJTablesWithEntries.
	/// </summary>
	public class BMJTablesWithEntries : Table
	{
		public const string ColBerNr = "BerNr";
		public const string ColMNr = "MandNr";
		public const string ColWjBeg = "WjBeg";
		public const string ColAliasName = "AliasName";
		public const string ColTableName = "TableName";
		public const string ColContextType = "ContextType";
		public const string ColContext = "Context";
		public const string ColHasMdtId = "HasMdtId";
		public const string ColHasWjId = "HasWjId";
		public const string ColHasWj = "HasWj";
		public const string ColHasValues = "HasValues";
		public const string ColMdtId = "MdtId";
		public const string ColWj = "WJ";
		public const string ColWjId = "WjId";

		public BMJTablesWithEntries(string conStr, Statistics statInfo) : base(conStr, string.Empty, string.Empty, statInfo)
		{
			// The inner query pivots MIN(FieldPosition) of the columns Wj, MdtId and WjId per
			// table and context, so HasWj, HasMdtId and HasWjId hold that column's field position,
			// or 0 when the table lacks it. The CROSS JOIN then pairs every such table with every
			// VerwaltBmj row; for example, 20 tables and 50 rows give 1000 rows.
			SqlStmt = "SELECT vi.BerNr, vi.MandNr, vi.WjBeg, " +
								"tn.AliasName, tn.TableName, tn.ContextType, tn.Context, tn.HasMdtId, tn.HasWjId, tn.HasWj, vi.MdtId, vi.Wj, vi.WjId, convert(smallint, -1) AS HasValues " +
					  "FROM " + 
							"( " +
							"SELECT pvt.AliasName, pvt.TableName, pvt.ContextType, pvt.Context, IsNull(pvt.Wj, 0) AS HasWj, IsNull(pvt.MdtId, 0) AS HasMdtId, IsNull(pvt.WjId, 0) AS HasWjId " +
							"FROM " + 
									"( " +
									"SELECT mt.AliasName, mt.TableName, mt.ColumnName, mt.FieldPosition, bm.ContextType, bm.Context " +
									"FROM " + Utils.FormatTblNameWithOwner("v_dly_Metadata_TableInfo", "TORDEREL") + " AS mt WITH (NOLOCK) " +
										"JOIN " + Utils.FormatTblNameWithOwner("v_irw_DzsView_Bestandsdienste_Meta", "TORDEREL") + " AS bm WITH (NOLOCK) " +
										"ON mt.AliasName = bm. Selection OR mt.TableName = bm. Selection " +
									"GROUP BY mt.AliasName, mt.TableName, mt.ColumnName, mt.FieldPosition, bm.ContextType, bm.Context" +
								    ") AS p " +
							"PIVOT ( MIN( p.FieldPosition) FOR p.ColumnName IN ([Wj] , [MdtId] , [WjId]) ) AS pvt " +
							") AS tn " +
							"CROSS JOIN ( SELECT * FROM " + Utils.FormatTblNameWithOwner( "v_irw_DzsView_VerwaltBmj" , "TORDEREL") + " WITH (NOLOCK) ) AS vi " +
					  "ORDER BY vi.BerNr, vi.MandNr, vi.WjBeg, tn.ContextType, tn.Context, tn.AliasName";

			// LastRefresh is still unset here, and GetData loads whenever nothing is filled yet.
			GetData(LastRefresh);
			// Made writable so that FillTableHasEntryInView can replace the -1 placeholder with 0
			// or 1.
			DtTable.Columns[ColHasValues].ReadOnly = false;
		}

		/// <summary>
		/// creates an SQL-query string to check whether a certain table has an entry for
		/// special values of member, client and year dimensions
		/// </summary>
		/// <param name="drv">data row view of the DataView of which this table is part</param>
		/// <param name="parameters">receives the values the query compares with</param>
		private string BuildSqlStringForDataRowView(DataRowView drv, SqlParameterCollection parameters)
		{
			string where = " WHERE ";
			StringBuilder stb = new StringBuilder();
			
			stb.Append("SELECT TOP 1 * FROM " );
			stb.Append(Utils.FormatTblNameWithOwner(drv[ColTableName].ToString(), "TORDEREL"));

			// A nonzero flag means the table has that column, so the probe filters on the row's
			// value, passed as a parameter. Example: HasMdtId 2, HasWj 0 and HasWjId 5 give WHERE
			// MdtId = @MdtId AND WjId = @WjId. With all three flags at 0 there is no WHERE, and
			// any row in the table counts.
			if ( Convert.ToInt32( drv[ColHasMdtId] ) != 0 )
			{
				stb.Append( where );
				where = " AND ";
				stb.Append(ColMdtId);
				stb.Append(" = ");
				stb.Append("@" + ColMdtId);
				parameters.AddWithValue("@" + ColMdtId, drv[ColMdtId]);
			}

			if ( Convert.ToInt32( drv[ColHasWj] ) != 0 )
			{
				stb.Append( where );
				where = " AND ";
				stb.Append(ColWj);
				stb.Append(" = ");
				stb.Append("@" + ColWj);
				parameters.AddWithValue("@" + ColWj, drv[ColWj]);
			}

			if ( Convert.ToInt32( drv[ColHasWjId] ) != 0 )
			{
				stb.Append( where );
				where = " AND ";
				stb.Append(ColWjId);
				stb.Append(" = ");
				stb.Append("@" + ColWjId);
				parameters.AddWithValue("@" + ColWjId, drv[ColWjId]);
			}

			// If this a virtual datadef table we can not request
			// the count of rows since the statement (if not directly
			// SELECT based) could take several hours.
			if ( String.Compare( drv[ColTableName].ToString(), 0, "v_t_", 0, 4, true ) == 0 ) 
			{
				// The case-insensitive prefix test matches v_t_ names; the always-false 1 = 0
				// makes the probe return no row, so such tables end with HasValues 0.
				stb.Append( where );
				stb.Append("1 = 0");
				where = " AND ";
			}

			return stb.ToString();
		}

		/// <summary>
		/// Fill the view column HasValues.
		/// To fill this column we need a connection to our database and execute
		/// our sql statement for every row in the view.
		/// </summary>
		private void FillTableHasEntryInView(DataView view)
		{
			string sqlStmt = string.Empty;

			// One connection serves every row of the view. Each row gets its own command, whose
			// parameter collection is filled by BuildSqlStringForDataRowView before the text is
			// set.
			using ( SqlConnection sqlConn = new SqlConnection(ConStr) )
			{
				sqlConn.Open();

				foreach (DataRowView drv in view)
				{
					SqlCommand cmd = new SqlCommand(string.Empty, sqlConn);
					sqlStmt = BuildSqlStringForDataRowView( drv, cmd.Parameters );
					cmd.CommandText = sqlStmt;

					using ( cmd )
					{
						// A timeout after 60 seconds arrives as SqlException and is recorded like
						// an empty table.
						cmd.CommandTimeout = 60;
						try 
						{
							using ( SqlDataReader reader = cmd.ExecuteReader() )
							{
								if ( reader != null )
								{
									if ( reader.Read() )
										drv[ColHasValues] = 1;
									else
										drv[ColHasValues] = 0;
								}

								reader.Close();
							}
						}
						catch ( SqlException )
						{
							// Any SqlException records 0, so the loop goes on with the next table
							// and the row counts as checked.
							drv[ColHasValues] = 0;
						}
					}
				}

				sqlConn.Close();
			}
		}

		/// <summary>
		/// Get a DataView of all tables with entries for the special indicies
		/// </summary>
		/// <param name="member">member nr</param>
		/// <param name="client">client nr</param>
		/// <param name="ey">bi year begin</param>
		/// <param name="type">BMJu|BMJ|StandardJu/KanzleiJa/KanzleiJu/StandardJa</param>
		/// <param name="context">only BMJ's </param>
		/// <returns>DataView with aliases of all tables with entries for the special indicies</returns>
		public DataView GetFilledTablesForView( long member, long client, long ey, 
			IrwBestDienstMeta.ContextType type, string context )
		{
			if ( Filled() == false )
				throw new System.InvalidOperationException("No data available!");

			// This is DtTable's shared DefaultView, so the view returned below changes whenever a
			// later call here or in GetPossibleContextsOfTypeView sets its filter or sort.
			DataView view = DtTable.DefaultView;
			view.RowFilter = "";
			view.Sort = "AliasName ASC";

			string strView = string.Empty;
			// All values are compared as quoted strings; type.ToString() yields the enum name, so
			// ContextType.BMJ becomes 'BMJ'.
			strView = ColBerNr + " = '" + Convert.ToString(member) + "' AND " +
				ColMNr + " = '" + Convert.ToString(client) + "' AND " +
				ColWjBeg + " = '" + Convert.ToString(ey) + "' AND " +
				ColContextType + " = '" + type.ToString() + "' AND " +
				ColContext + " = '" + context + "'";

			// check for entries previously not being filled
			view.RowFilter = strView + " AND " + ColHasValues + " = -1";
			// If some row of this combination is unchecked, the filter is widened to the whole
			// combination before filling. Writing HasValues while the filter still tested for -1
			// would remove rows from the view in the middle of the loop. Rows that were already
			// checked are probed again too.
			if ( view.Count > 0 )
			{
				view.RowFilter = strView;
				FillTableHasEntryInView( view );
			}

			// Only tables whose probe found a row remain, sorted by AliasName.
			view.RowFilter = strView + " AND " + ColHasValues + " = 1";
			return view;
		}

		/// <summary>
		/// Get a list of all atcarite Bestandsdienste of one type
		/// </summary>
		/// <param name="type">BMJu|BMJ|StandardJu/KanzleiJa/KanzleiJu/StandardJa</param>
		/// <returns>List of all atcarite Bestandsdienste of one type</returns>
		public System.Collections.ArrayList GetPossibleContextsOfTypeView(IrwBestDienstMeta.ContextType type)
		{
			if ( Filled() == false )
				throw new System.InvalidOperationException("No data available!");

			DataView view = DtTable.DefaultView;

			view.Sort = "Context ASC";
            // The Context sort makes equal contexts adjacent, so comparing each row with the last
            // added context drops duplicates; "g" formats the enum as its name.
            view.RowFilter = "ContextType = '" + type.ToString("g") + "'";

			string lastUsedContext = string.Empty;
			System.Collections.ArrayList possibleContexts = new System.Collections.ArrayList();
			// Example: sorted contexts A, A, B, C, C yield the list A, B, C.
			for ( int i = 0; i < view.Count; ++i )
			{
				if ( string.Compare( lastUsedContext, view[i][ColContext].ToString() ) != 0 )
				{
					possibleContexts.Add( view[i][ColContext] );
					lastUsedContext = view[i][ColContext].ToString();
				}
			}

			return possibleContexts;
		}
	}
}
