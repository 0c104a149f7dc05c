/*
 * Loads the Context, SelectionList, Selection and ContextType columns of a Bestandsdienste meta
 * view and derives distinct lists from them for combo boxes. On first use, each getter builds its
 * helper DataTable by walking DtTable's DefaultView in sorted order. It copies every row that
 * differs from the last copied row in the relevant columns, then returns the helper table's
 * DefaultView filtered to the caller's values. Helper tables are filled only while they are empty,
 * so a later reload of DtTable does not change them. All getters share DtTable's DefaultView and
 * reset its filter and sort, so a view handed out by GetSelectionOfContextView changes after
 * another call.
 */
using System;
using System.Data;

namespace TallaRen
{
	/// <summary>
	/// Summary description for IrwBestDienstMeta.
	/// </summary>
	public class IrwBestDienstMeta : Table
	{
		#region enums
		// Context types for the Bestandsdienste in the 
		// BI_Logik-Umgebung. Each DatenabzugsEreignis can have a type and a context:
		// standard|kanzlei & j|ja   and / or the year of a BMJ
		public enum ContextType
		{
			unknown, 
			StandardJu,		// directly from TORDEREL, nur Jahr
			StandardJa,		// directly from TORDEREL, alle Jahre
			KanzleiJu,		// aus Kanzleibuch, nur Jahr
			KanzleiJa,		// aus Kanzleibuch, alle Jahre
			BMJ,			// BMJu with  at least one year
			BMJu,  			// BMJu without any years specifiedYear
			ProgtabNr,		// for the direct download via ProgtabNr
			Skr				// account charts for bookkeeping, balance sheets and calculations 
		}

		#endregion

		#region constants

		public const string Name = "v_irw_DzsView_Bestandsdienste_Meta";
		public const string ColContext = "Context";
		public const string ColSelection = "Selection";
		public const string ColSelectionList = "SelectionList";
		public const string ColContextType = "ContextType";
		public const string ColTableName = "TableName";
		public const string ColMdtId = "MdtId";
		public const string ColWj = "Wj";

		#endregion

		#region association lists

		/// <summary>
		/// Helper tables kept for the object's lifetime: distinct Context and ContextType pairs,
		/// distinct Context and SelectionList pairs, and distinct Context, SelectionList and
		/// Selection triples.
		/// </summary>
		DataTable TableContextTypes = new DataTable("ContextTypeTable");
		DataTable TableSelectionLists = new DataTable("SelectionListTable");
		DataTable TableContextSellistSelection = new DataTable("ContextSellistSelectionTable");

		#endregion
		
		#region constructor plus init
		
		public IrwBestDienstMeta(string conStr, string bestDienstMetaName, Statistics statInfo) 
			: base( conStr, bestDienstMetaName, String.Empty, statInfo )
		{
			// With an empty name, no statement is set, nothing is loaded and Filled stays false,
			// so the getters that check Filled throw InvalidOperationException.
			if ( TblName != string.Empty ) // non existing DLY_Meta tables are reported with "not available" in IrwDzsMeta
			{
				// This ordering only affects the loaded rows; each getter sorts its own view
				// again.
				SqlStmt = "SELECT "+ColContext+", "+ColSelectionList+", "+ColSelection+", "+ColContextType+ " " + 
						  "FROM "+bestDienstMetaName+" "+ 
						  "ORDER BY "+ColContext+", "+ColSelectionList;

				GetData(LastRefresh);
			}
		}
		
		#endregion

		#region access some or all contexts with detailed information for GUI combo boxes

		/// <summary>
		/// creates a temporary association list and retrieves a sorted list of selection lists
		/// for a given context 
		/// </summary>
		/// <param name="context">Jahresabschluss|Fibuabgleich|...</param>
		/// <returns></returns>
		public DataView GetSelectionListOfContextView(string context)
		{
			if ( Filled() == false )
				throw new System.InvalidOperationException("No data available!");

			// The table is built only on a call that finds the helper table empty. If DtTable has
			// no rows, the helper table stays empty and the scan repeats on every call.
			if ( TableSelectionLists.Rows.Count == 0 )
			{
				// The Contains checks stop a repeated build attempt from adding a column twice.
				if ( !TableSelectionLists.Columns.Contains(ColContext) )
					TableSelectionLists.Columns.Add(new 
						DataColumn(ColContext, Type.GetType("System.String")));
				if ( !TableSelectionLists.Columns.Contains(ColSelectionList) )
					TableSelectionLists.Columns.Add(new 
						DataColumn(ColSelectionList, Type.GetType("System.String")));


				DataView view = DtTable.DefaultView;
				view.RowFilter = ""; 
				// The sort reads Context, SelectionList ASC with both keys ascending, which makes
				// duplicates adjacent, so one comparison with the last copied pair removes them.
				view.Sort = ColContext + ", " + ColSelectionList + " ASC";

				string tmpContext = String.Empty;
				string tmpSelectionList = String.Empty;
 
				for (int i = 0; i < view.Count; ++i )
				{
					// Example: sorted rows (J, L1), (J, L1), (J, L2), (K, L1) copy (J, L1), (J,
					// L2) and (K, L1).
					if ( String.Compare( view[i][ColContext].ToString(), tmpContext ) != 0 || 
						String.Compare( view[i][ColSelectionList].ToString(), tmpSelectionList ) != 0  )
					{
						DataRow drow = TableSelectionLists.NewRow();
        
						drow[ColContext] = view[i][ColContext];
						drow[ColSelectionList] = view[i][ColSelectionList];

						TableSelectionLists.Rows.Add(drow);
						tmpContext = view[i][ColContext].ToString();
						tmpSelectionList = view[i][ColSelectionList].ToString();
					}
				}
			}

			DataView v = TableSelectionLists.DefaultView;
			// The context is inserted in quotes into the filter expression, so only that context's
			// selection lists remain, sorted by SelectionList.
			v.RowFilter = ColContext + " = '" + context + "'";
			v.Sort = ColSelectionList + " ASC ";

			return v;
		}

		/// <summary>
		/// Get a sorted list of all contexts  of a particular type or on data stird whereto from
		/// </summary>
		/// <param name="type">standard|kanzlei|BMJ|BMJu & j|ja</param>
		/// <returns></returns>
		public DataView GetContextsOfTypeView(ContextType type)
		{
			// Empty bounds mean no range test, so every context of the type is returned.
			return GetContextsOfTypeView(type, String.Empty, String.Empty );
		}

		/// <summary>
		/// Get a sorted list of all contexts  of a particular type or on data stird between contextFrom and and contextTo
		/// both inklusive
		/// </summary>
		/// <param name="type">standard|kanzlei|BMJ|BMJu & j|ja</param>
		/// <param name="contextFrom">minimum</param>
		/// <param name="contextTo">maximum</param>
		/// <returns></returns>
		public DataView GetContextsOfTypeView(ContextType type, string contextFrom, string contextTo)
		{
			if ( Filled() == false )
				throw new System.InvalidOperationException("No data available!");

			if ( TableContextTypes.Rows.Count == 0 )
			{
				if ( !TableContextTypes.Columns.Contains(ColContext) )
					TableContextTypes.Columns.Add(new 
						DataColumn(ColContext, Type.GetType("System.String")));
				if ( !TableContextTypes.Columns.Contains(ColContextType) )
					TableContextTypes.Columns.Add(new 
						DataColumn(ColContextType, Type.GetType("System.String")));


				DataView view = DtTable.DefaultView;
				view.RowFilter = ""; 
				view.Sort = ColContext + ", " + ColContextType + " ASC";

				string tmpContext = String.Empty;
				string tmpContextType = String.Empty;
 
				for (int i = 0; i < view.Count; ++i )
				{
					// Example: sorted rows (A, BMJ), (A, BMJ), (A, StandardJu) copy two pairs, one
					// per type.
					if ( String.Compare( view[i][ColContext].ToString(), tmpContext ) != 0 || 
						 String.Compare( view[i][ColContextType].ToString(), tmpContextType ) != 0 )
					{
						DataRow drow = TableContextTypes.NewRow();
        
						drow[ColContext] = view[i][ColContext];
						drow[ColContextType] = view[i][ColContextType];

						TableContextTypes.Rows.Add(drow);
						tmpContext = view[i][ColContext].ToString();
						tmpContextType = view[i][ColContextType].ToString();
					}
				}
			}

			DataView v = TableContextTypes.DefaultView;
			// type.ToString() gives the enum name, so stored ContextType values must equal the
			// names exactly, for example 'KanzleiJa'.
			string filter = ColContextType + " = '" + type.ToString() + "'";
			// Null or empty bounds are skipped. Both bounds compare as strings and are inclusive:
			// from 'A' to 'M' keeps 'A' and 'M' but drops 'Ma', which sorts after 'M'.
			if ( contextFrom != null && contextFrom.Length > 0 )
				filter += " AND " + ColContext + " >= '" + contextFrom + "'";
			if ( contextTo != null && contextTo.Length > 0 )
				filter += " AND " + ColContext + " <= '" + contextTo + "'";
			v.RowFilter = filter;
			v.Sort = ColContext + " ASC";

			return v;
		}

		/// <summary>
		/// Returns the distinct Selection values of one context and selection list, from a helper
		/// table built once like the others.
		/// </summary>
		public DataView GetSelectionsOfSelectionListView(string context, string selectionlist)
		{
			if ( Filled() == false )
				throw new System.InvalidOperationException("No data available!");

			if ( TableContextSellistSelection.Rows.Count == 0 )
			{
				if ( !TableContextSellistSelection.Columns.Contains(ColContext) )
					TableContextSellistSelection.Columns.Add(new 
						DataColumn(ColContext, Type.GetType("System.String")));
				if ( !TableContextSellistSelection.Columns.Contains(ColSelectionList) )
					TableContextSellistSelection.Columns.Add(new 
						DataColumn(ColSelectionList, Type.GetType("System.String")));
				if ( !TableContextSellistSelection.Columns.Contains(ColSelection) )
					TableContextSellistSelection.Columns.Add(new 
						DataColumn(ColSelection, Type.GetType("System.String")));

				DataView view = DtTable.DefaultView;
				view.RowFilter = ""; 
				view.Sort = ColContext + ", " + ColSelectionList + "," + ColSelection + " ASC";

				string tmpContext = String.Empty;
				string tmpSelectionList = String.Empty;
				string tmpSelection = String.Empty;
 
				for (int i = 0; i < view.Count; ++i )
				{
					// A row is copied when any of the three columns differs from the last copied
					// row; the three-key sort makes exact duplicates adjacent.
					if ( String.Compare( view[i][ColContext].ToString(), tmpContext ) != 0 || 
						 String.Compare( view[i][ColSelectionList].ToString(), tmpSelectionList ) != 0 ||
						 String.Compare( view[i][ColSelection].ToString(), tmpSelection ) != 0 ) 
					{
						DataRow drow = TableContextSellistSelection.NewRow();
        
						drow[ColContext] = view[i][ColContext];
						drow[ColSelectionList] = view[i][ColSelectionList];
						drow[ColSelection] = view[i][ColSelection];

						TableContextSellistSelection.Rows.Add(drow);
						tmpContext = view[i][ColContext].ToString();
						tmpSelectionList = view[i][ColSelectionList].ToString();
						tmpSelection = view[i][ColSelection].ToString();
					}
				}
			}

			DataView v = TableContextSellistSelection.DefaultView;
			v.RowFilter = ColContext + " = '" + context + "' AND " +
				ColSelectionList + " = '" + selectionlist + "'";
			// With context and list fixed by the filter, this ordering comes down to Selection
			// ascending.
			v.Sort = ColContext + ", " + ColSelectionList + "," + ColSelection + " ASC";

			return v;
		}

		/// <summary>
		/// Filters DtTable itself rather than a helper table, so repeated Context, SelectionList
		/// and Selection rows all appear, ordered by SelectionList and then Selection.
		/// </summary>
		public DataView GetSelectionOfContextView(string context)
		{
			DataView v = DtTable.DefaultView;
			v.RowFilter = ColContext + " = '" + context + "'"; 
			v.Sort = ColContext + ", " + ColSelectionList + ", " + ColSelection + " ASC";

			return v;
		}
		#endregion
	}
}
