/*
 * Loads a BerNr, MandNr and Wj view, optionally narrowed by caller-given WHERE text, and offers
 * distinct BerNr values, BerNr and MandNr pairs, and BerNr, MandNr and Wj triples for combo boxes.
 * GetViewFor builds the matching helper table once from DtTable's sorted DefaultView and returns
 * its DefaultView, which the public getters narrow with inclusive numeric ranges. Because these
 * are shared DefaultViews, a view returned earlier changes when the same getter runs again.
 */
using System;
using System.Data;

namespace TallaRen
{
	/// <summary>
	/// Summary description for IrwVerwaltiView.
	/// </summary>
	public class IrwVerwaltiView : Table
	{
		public const string Name = "v_irw_DzsView_VerwaltBmj";
		public const string ColBNr = "BerNr";
		public const string ColMNr = "MandNr";
		public const string ColWj = "Wj";
		public const string ColWjBeg = "WjBeg";
		public const string ColMdtId = "MdtId";
		public const string ColWjId = "WjId";

		// helper tables for better view performance:
		System.Data.DataTable TableMemberNrs = new System.Data.DataTable();
		/// <summary>
		/// Helper tables start without columns. GetViewFor adds their Int64 columns and rows on
		/// first use and does not rebuild them, so a reload of DtTable is not reflected.
		/// </summary>
		System.Data.DataTable TableMemberClients = new System.Data.DataTable();
		System.Data.DataTable TableMemberClientYears = new System.Data.DataTable();

		#region constructor plus init/loading
		
		public IrwVerwaltiView(string conStr, string verwaltIname, Statistics statInfo, string whereClause) 
			: base( conStr, verwaltIname, String.Empty, statInfo)
		{
			if ( TblName != string.Empty ) // non existing BM tables are reported with "not available" in IrwDzsMeta
			{
				// whereClause is appended verbatim after WHERE, and an empty string loads all
				// rows.
				SqlStmt = "SELECT * FROM " + TblName + " WITH (NOLOCK)" + ( whereClause != String.Empty ? "WHERE " + whereClause : "" );
				GetData(LastRefresh);
			}
		}
		#endregion

		#region misc stuff
		public bool Exists()
		{
			return SqlStmt != string.Empty;
		}

		public System.Data.DataRow GetDataRow(int index)
		{
			// Returns null instead of throwing for an index outside the loaded rows.
			if ( index < 0 || index >= DtTable.Rows.Count ) 
				return null;

			return DtTable.Rows[index];
		}
		#endregion
		#region read some or all contexts with detailed information for GUI combo boxes
		private enum DesiredView 
		{ 
			ClientView = 0,				// memberNr as criteria
			ClientMemberView = 1,				// memberNr and clientNr as criteria, no WJ
			ClientMemberYearView = 2			// memberNr, clientNr and WJ as criteria 
		}
		
		/// <summary>
		/// returns an unsorted and unfiltered view of the helper table for the desired view
		/// </summary>
		/// <returns>view of the helper table</returns>
		private DataView GetViewFor(DesiredView desiredView)
		{
			System.Data.DataTable helpTable = null;

			switch ( desiredView ) 
			{ 
				case DesiredView.ClientView : helpTable = TableMemberNrs; break;
				case DesiredView.ClientMemberView : helpTable = TableMemberClients; break;
				case DesiredView.ClientMemberYearView : helpTable = TableMemberClientYears; break;
				default : throw new System.InvalidOperationException("Unknown data!");
			}

			// The table is built only while the helper table is empty, and only the columns its
			// view needs are added; the BerNr table, for example, gets just BerNr.
			if ( helpTable.Rows.Count == 0 )
			{
				if ( !helpTable.Columns.Contains(ColBNr) )
					helpTable.Columns.Add(new DataColumn(ColBNr, Type.GetType("System.Int64")));
				if ( ( DesiredView.ClientMemberView == desiredView || DesiredView.ClientMemberYearView == desiredView ) && !helpTable.Columns.Contains(ColMNr) )
					helpTable.Columns.Add(new DataColumn(ColMNr, Type.GetType("System.Int64")));
				if ( DesiredView.ClientMemberYearView == desiredView && !helpTable.Columns.Contains(ColWj) )
					helpTable.Columns.Add(new DataColumn(ColWj, Type.GetType("System.Int64")));

				DataView view = DtTable.DefaultView;
				view.RowFilter = "";
				// Sorting on all three keys makes equal rows adjacent, so comparing with the last
				// copied row removes duplicates.
				view.Sort = ColBNr + ", " + ColMNr + ", " + ColWj + " ASC";

				// -1 stands for nothing copied yet. All three columns must be non-null, because
				// Convert.ToInt64 throws InvalidCastException on DBNull.
				long tmpBerNr = -1, tmpMNr = -1, tmpWj = -1;

				for ( int i = 0; i < view.Count; ++i )
				{
					// && binds tighter than ||, so a row is copied when BerNr changes, when MandNr
					// changes in the two views that keep it, or when Wj changes in the year view.
					// Example: sorted rows (1,10,2020), (1,10,2021), (1,11,2020) give BerNr 1 in
					// the member view, (1,10) and (1,11) in the client view, and all three rows in
					// the year view.
					if ( Convert.ToInt64(view[i][ColBNr]) != tmpBerNr ||
						( Convert.ToInt64(view[i][ColMNr]) != tmpMNr &&
						  ( DesiredView.ClientMemberView == desiredView || DesiredView.ClientMemberYearView == desiredView ) ||
						  Convert.ToInt64(view[i][ColWj]) != tmpWj && DesiredView.ClientMemberYearView == desiredView )
					   )
					{
						DataRow drow = helpTable.NewRow();

						drow[ColBNr] = view[i][ColBNr];
						if ( DesiredView.ClientMemberView == desiredView || DesiredView.ClientMemberYearView == desiredView )
						{
							drow[ColMNr] = view[i][ColMNr];
							if ( DesiredView.ClientMemberYearView == desiredView )
								drow[ColWj] = view[i][ColWj];
						}


						helpTable.Rows.Add(drow);
						// All three values are remembered whatever the view; the test above
						// ignores the ones that view does not keep.
						tmpBerNr = Convert.ToInt64(view[i][ColBNr]);
						tmpMNr = Convert.ToInt64(view[i][ColMNr]);
						tmpWj = Convert.ToInt64(view[i][ColWj]);
					}
				}
			}

			DataView v = helpTable.DefaultView;
			v.RowFilter = "";
			// Filter and sort are cleared because each public caller sets its own.
			v.Sort = "";
			return v;
		}

		public DataView GetMemberView()
		{
			// The full long range puts no bound on BerNr.
			return GetMemberView(long.MinValue, long.MaxValue);
		}

		public DataView GetMemberView(long memberFrom, long memberTo)
		{
			DataView v = GetViewFor(DesiredView.ClientView);

			// Bounds are numeric and inclusive, so 100 to 200 keeps both 100 and 200.
			v.RowFilter = ColBNr + " >= " + memberFrom.ToString() + " AND " +
				ColBNr + " <= " + memberTo;
			v.Sort = ColBNr + " ASC";

			return v;
		}

		public DataView GetClientsOfMemberView(long member)
		{
			return GetClientsOfMemberView(member, long.MinValue, long.MaxValue);
		}

		public DataView GetClientsOfMemberView(long member, long clientFrom, long clientTo)
		{
			DataView v = GetViewFor(DesiredView.ClientMemberView);

			v.RowFilter = ColBNr + " = " + member.ToString() + " AND " +
				ColMNr + " >= " + clientFrom + " AND " +
				ColMNr + " <= " + clientTo;
			v.Sort = ColBNr + ", " + ColMNr + " ASC";

			return v;
		}

		public DataView GetYearsOfClientView(long member, long client)
		{
			return GetYearsOfClientView(member, client, long.MinValue, long.MaxValue);
		}

		public DataView GetYearsOfClientView(long member, long client, long wjFrom, long wjTo)
		{
			DataView v = GetViewFor(DesiredView.ClientMemberYearView);
			
			v.RowFilter = ColBNr + " = " + member.ToString() + " AND " +
				ColMNr + " = " + client.ToString() + " AND " +
				ColWj + " >= " + wjFrom + " AND " +
				ColWj + " <= " + wjTo;
			v.Sort = ColBNr + ", " + ColMNr + ", " + ColWj + " ASC";

			return v;
		}

		public long GetMdtIdForClient(long member, long client)
		{
			// Uses DtTable's DefaultView, which GetViewFor also resets. The MdtId of the row with
			// the earliest WjBeg is returned, or -1 when the BerNr and MandNr pair has no row.
			DataView view = DtTable.DefaultView;
			view.RowFilter = ColBNr + " = " + member + " AND " + ColMNr + " = " + client;
			view.Sort = ColWjBeg + " ASC";

			// since the mdtId is the same for a client everywhere
			// we can take the first one
			if ( view.Count > 0 )
				return Convert.ToInt64(view[0][ColMdtId]);

			return -1;
		}
		#endregion
	}
}
