/*
 * Static helpers for owner-qualified table names, for filling DataTables from SQL Server and for
 * splitting a count into index ranges. GetDataTable opens the connection and clears or creates the
 * target table. FillDataTable then runs and times the query, the statement goes to an optional
 * trace callback, and the connection is closed whether or not the fill succeeded. GetSplitList
 * returns SplitEntry objects holding inclusive from and to indexes.
 */
namespace TallaRen
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.SqlClient;

    /// ----------------------------------------------------------------------------------------------------
    /// <summary>
    /// Utility-Klasse. </summary>
    /// <errorhandling>Keine.</errorhandling>
    /// ----------------------------------------------------------------------------------------------------
    public class Utils
    {

        #region SplitHelper

        /// <summary>
        /// An inclusive range of indexes; From equals To for a single entry.
        /// </summary>
        public class SplitEntry
        {
            private int From_ = 0;
            private int To_ = 0;

            public SplitEntry(int from, int to)
            {
                From_ = from;
                To_ = to;
            }

            public int From
            {
                get { return From_; }
            }

            public int To
            {
                get { return To_; }
            }
        }


        #endregion

        public static String FormatTblNameWithOwner(String tblName, String tblOwner)
        {
            // Example: tblName "u_irw_Konsoprot" with owner "TORDEREL" gives
            // "[TORDEREL].[u_irw_Konsoprot]".
            return "[" + tblOwner + "].[" + tblName + "]";
        }

        protected static TimeSpan FillDataTable(SqlConnection dbCon, String sqlStmt, DataTable dtTable)
        {
            // A null table returns zero without running the query.
            if (dtTable != null)
            {
                DateTime te = DateTime.Now;
                SqlCommand dbCmnd = new SqlCommand(sqlStmt, dbCon);
                // Timeout in seconds; a longer query raises a SqlException, which GetDataTable
                // reports with its number.
                dbCmnd.CommandTimeout = 60; // SEK

                SqlDataAdapter da = new SqlDataAdapter(dbCmnd);

                // Add creates any columns the table lacks from the result schema, so a new empty
                // DataTable gets its columns on the first fill.
                da.MissingSchemaAction = MissingSchemaAction.Add;

                da.Fill(dtTable);
                // Elapsed wall-clock time of the fill, measured with DateTime.Now.
                return DateTime.Now.Subtract(te);
            }
            return TimeSpan.Zero;
        }

        ///// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Holt sich eine DataTable mit den entsprechenden Daten aus SQL.
        /// </summary>
        /// <param name="dbCon">Der SQL-Server.</param>
        /// <param name="dtTable">Die DataTable, die die Zeilen aufnehmen soll.</param>
        /// ----------------------------------------------------------------------------------------------------
        public static void GetDataTable(SqlConnection dbCon,
                                        String sqlStmt,
                                        ref DataTable dtTable,
                                        TraceTable.Callback_AddTraceRow cbAddTraceRow,
                                        ref TimeSpan timeToLoad)
        {
            int dbError = 0;
            // Opened outside the try, so a failure to open reaches the caller and the trace
            // callback is not called.
            dbCon.Open();

            try
            {
                if (dtTable == null)
                {
                    dtTable = new DataTable();
                }
                else
                {
                    // Only rows are cleared; existing columns stay, and the fill adds any new
                    // ones.
                    dtTable.Rows.Clear();
                }



                timeToLoad = FillDataTable(dbCon, sqlStmt, dtTable);


                // On success the trace gets error 0 and an empty message.
                if (cbAddTraceRow != null)
                {
                    cbAddTraceRow(sqlStmt, dbError, "", System.DateTime.Now);
                    Console.WriteLine(sqlStmt);
                }
            }
            catch (Exception ex)
            {
                // Without a callback the exception is not passed on. An exact SqlException gives
                // its server error number, any other exception gives -1, and timeToLoad is left
                // unchanged.
                if (cbAddTraceRow != null)
                {
                    if (typeof(SqlException).Equals(ex.GetType()))
                    {
                        dbError = ((SqlException)ex).Number;
                    }
                    else
                    {
                        dbError = -1;
                    }
                    cbAddTraceRow(sqlStmt, dbError, ex.Message, System.DateTime.Now);
                }
            }
            finally
            {
                dbCon.Close();
            }
        }

        // ----------------------------------------------------------------------------------------------------
        // V2
        // ----------------------------------------------------------------------------------------------------
        public static ArrayList GetSplitList(int countOverall, int maxNumberOfGroups, int minEntriesPerGroup)
        {
            ArrayList splitList = new ArrayList();
            // When there are no more entries than groups, one range covers all of them; for
            // countOverall 0 that range is 0 to -1.
            if (countOverall <= maxNumberOfGroups)
            {
                splitList.Add(new SplitEntry(0, countOverall - 1));
                return splitList;
            }

            int entriesPerGroup = countOverall / maxNumberOfGroups;
            int addGroups = countOverall % maxNumberOfGroups;

            int addGrpExp = 1;

            // Raises the group size to the smallest power of minEntriesPerGroup (exponent at least
            // 1) that reaches countOverall / maxNumberOfGroups. Example: 100 entries, 10 groups,
            // minimum 3: the quotient is 10, and the powers 3, 9, 27 give a size of 27.
            for (addGrpExp = 1; Math.Pow(minEntriesPerGroup, addGrpExp) < entriesPerGroup; addGrpExp++) ;

            // The first countOverall % maxNumberOfGroups groups get one extra entry only when the
            // quotient is itself that power; otherwise none do. In the example above, 10 is not
            // 27, so no group gets an extra entry.
            addGroups = (entriesPerGroup == Math.Pow(minEntriesPerGroup, addGrpExp)) ? countOverall % (maxNumberOfGroups) : 0;
            entriesPerGroup = Convert.ToInt32(Math.Pow(minEntriesPerGroup, addGrpExp));
            int from = 0;
            int to = entriesPerGroup - 1;
            if (--addGroups >= 0)
            {
                to++;
            }
            if (to >= countOverall)
            {
                to = countOverall - 1;
            }

            // Steps forward by the group size and cuts the last range back to countOverall - 1.
            // Example: 100 entries at size 27 give 0-26, 27-53, 54-80 and 81-99.
            while (to < countOverall)
            {
                splitList.Add(new SplitEntry(from, to));
                from = to + 1;
                to += entriesPerGroup;
                if (--addGroups >= 0)
                {
                    to++;
                }
                if (to >= countOverall && from < countOverall)
                {
                    to = countOverall - 1;
                }
            }
            return splitList;
        }
    }
}
