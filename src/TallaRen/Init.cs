/*
 * Keeps an XML-backed settings dataset of servers, databases, static views and dynamic views, and
 * uses sorted DataViews over its tables as lookup indexes. Each Find method looks up a key tuple
 * and returns the row's Id, or -1 if there is none. Each Add method calls Find first and inserts
 * only when nothing matches, so adding the same key again returns the existing id. Dynamic views
 * hang off a static view and a father dynamic view id, and AddDynamicView builds the whole chain
 * server, database, static view, dynamic view in that order. All changes stay in memory until Save
 * writes the dataset back to the file path set in the constructor.
 */
namespace TallaRen
{
    using System;
    using System.Data;
    using System.IO;

    /// ----------------------------------------------------------------------------------------------------
    /// <summary>
    /// Erstellt die benötigten DataViews, liest die SQL-Init liest </summary>
    /// <returns>Keine.</returns>
    /// <errorhandling>Keine.</errorhandling>
    /// ----------------------------------------------------------------------------------------------------
    public class Init
    {

        private const String Server_Col_0 = "Id";
        private const String Server_Col_1 = "Name";

        private const String Database_Col_0 = "Id";
        private const String Database_Col_1 = "Name";
        private const String Database_Col_2 = "ServerId";

        /// <summary>
        /// The static view sort covers columns 1 to 5 but not the Id, so FindStaticView must pass
        /// BMId, WBId, TblName, Type and DbId in exactly that order.
        /// </summary>
        private const String StaticView_Col_0 = "Id";
        private const String StaticView_Col_1 = "BMId";
        private const String StaticView_Col_2 = "WBId";
        private const String StaticView_Col_3 = "TblName";
        private const String StaticView_Col_4 = "Type";
        private const String StaticView_Col_5 = "DbId";

        /// <summary>
        /// ViewName is not part of the dynamic view sort, so two views that differ only in name
        /// count as the same key.
        /// </summary>
        private const String DynamicView_Col_0 = "Id";
        private const String DynamicView_Col_1 = "RowFilter";
        private const String DynamicView_Col_2 = "FatherViewStat";
        private const String DynamicView_Col_3 = "FatherViewDyn";
        private const String DynamicView_Col_4 = "ViewName";

        /// <summary>
        /// FileIdsToAdd gets no sort order, so the indexes passed to FileIdToAdd follow the view's
        /// default row order.
        /// </summary>
        private const String FileIdsToAdd_Col_0 = "Id";

        /// <summary>
        /// Every DataView below is a live view over a table of this dataset, so rows added later
        /// show up in Find without rebuilding the views.
        /// </summary>
        private SqlIni DsSqlIni;

        private DataView DVServer;
        private DataView DVDatabase;
        private DataView DVStaticView;
        private DataView DVDynamicView;
        private DataView DVFileIdsToAdd;
        private String IniName;

       
        /// <summary>
        /// Sort orders must match the key order that the Find calls pass, or Find looks up the
        /// wrong columns. If the XML file is missing, the settings start empty.
        /// </summary>
        public Init(String iniPath)
        {
            // Holds only the file name until it is joined with iniPath below.
            IniName = "DRAVARAIni.xml";
            DsSqlIni = new SqlIni();

            DVServer = new DataView(DsSqlIni.Server);
            DVServer.Sort = Server_Col_1;

            DVDatabase = new DataView(DsSqlIni.Database);
            DVDatabase.Sort = Database_Col_1 + ", " + Database_Col_2;

            DVStaticView = new DataView(DsSqlIni.StaticView);
            DVStaticView.Sort = StaticView_Col_1 + ", " + StaticView_Col_2 + ", " + StaticView_Col_3 + ", " + StaticView_Col_4 + ", " + StaticView_Col_5;

            DVDynamicView = new DataView(DsSqlIni.DynamicView);
            DVDynamicView.Sort = DynamicView_Col_1 + ", " + DynamicView_Col_2 + ", " + DynamicView_Col_3;

            DVFileIdsToAdd = new DataView(DsSqlIni.FileIdsToAdd);

            IniName = Path.Combine(iniPath, IniName);

            if (File.Exists(IniName))
            {
                // The views are already attached to these tables, so the rows loaded here are
                // indexed at once.
                DsSqlIni.ReadXml(IniName);
            }
        }

        /// <summary>
        /// Write errors are ignored on purpose as far as callers see, so the settings may silently
        /// stay unsaved.
        /// </summary>
        public void Save()
        {
            try
            {
                DsSqlIni.WriteXml(IniName);
            }
            catch
            {
            }
        }

        public DataView Server
        {
            get { return DVServer; }
        }

        public String ColServerName
        {
            get { return Server_Col_1; }
        }

        public int FindServer(String serverName)
        {
            // With a single sort column, Find takes the name alone and returns the row's position
            // in the sorted view, not its Id.
            int idx = DVServer.Find(serverName);

            if (idx >= 0)
            {
                // The view position is turned into the stored Id through the typed row.
                return ((SqlIni.ServerRow)DVServer[idx].Row).Id;
            }

            return -1;
        }

        public int AddServer(String serverName)
        {
            int id = FindServer(serverName);

            if (id < 0)
            {
                // The returned id is taken from the row just added.
                SqlIni.ServerRow rowServer = DsSqlIni.Server.AddServerRow(serverName);
                id = rowServer.Id;
            }

            return id;
        }

        public int FindDatabase(String dbName, int serverId)
        {
            // The key is name then server id, so the same database name on two servers gives two
            // separate rows.
            int idx = DVDatabase.Find(new Object[] { dbName, serverId });

            if (idx >= 0)
            {
                return ((SqlIni.DatabaseRow)DVDatabase[idx].Row).Id;
            }

            return -1;
        }

        public int AddDatabase(String dbName, int serverId)
        {
            int id = FindDatabase(dbName, serverId);

            if (id < 0)
            {
                SqlIni.DatabaseRow rowDB = DsSqlIni.Database.AddDatabaseRow(dbName, serverId);
                id = rowDB.Id;
            }

            return id;
        }

        public int FindStaticView(int bmId, int wbId, String tblName, byte type, int dbId)
        {
            // For example, (3, 1, "Kunden", 0, 2) matches only a row whose five key columns hold
            // exactly these values.
            int idx = DVStaticView.Find(new Object[] { bmId, wbId, tblName, type, dbId });
            if (idx >= 0)
            {
                return ((SqlIni.StaticViewRow)DVStaticView[idx].Row).Id;
            }

            return -1;
        }

        public int AddStaticView(int bmId, int wbId, String tblName, byte type, int dbId)
        {
            int id = FindStaticView(bmId, wbId, tblName, type, dbId);

            if (id < 0)
            {
                SqlIni.StaticViewRow rowStatView = DsSqlIni.StaticView.AddStaticViewRow(bmId, wbId, tblName, type, dbId);
                id = rowStatView.Id;
            }

            return id;
        }

        public int FindDynamicView(String rowFilter, int fatherStatViewId, int fatherDynViewId)
        {
            int idx = DVDynamicView.Find(new Object[] { rowFilter, fatherStatViewId, fatherDynViewId });
            if (idx >= 0)
            {
                return ((SqlIni.DynamicViewRow)DVDynamicView[idx].Row).Id;
            }

            return -1;
        }

        /// <summary>
        /// Creates any missing server, database and static view first, so the dynamic view always
        /// refers to existing parent ids. An identical existing view is reused, and its name stays
        /// as it was.
        /// </summary>
        public int AddDynamicView(String serverName, String dbName, int bmId, int wbId, String tblName, byte type, String rowFilter, String viewName, int fatherDynViewId)
        {
            int serverId = AddServer(serverName);
            int dbId = AddDatabase(dbName, serverId);
            int statViewId = AddStaticView(bmId, wbId, tblName, type, dbId);
            // The key includes the static view id, so the same row filter under two different
            // static views gives two dynamic views.
            int dynViewId = FindDynamicView(rowFilter, statViewId, fatherDynViewId);

            if (dynViewId < 0)
            {
                SqlIni.DynamicViewRow rowDynView = DsSqlIni.DynamicView.AddDynamicViewRow(rowFilter, statViewId, fatherDynViewId, viewName);
                dynViewId = rowDynView.Id;
            }

            return dynViewId;
        }

        public void UpdateDynamicView(int id, String newRowFilter, String newViewName)
        {
            // An unknown id is ignored silently, with nothing changed and nothing reported.
            SqlIni.DynamicViewRow rowDynView = DsSqlIni.DynamicView.FindById(id);

            if (rowDynView != null)
            {
                // RowFilter is part of the lookup key, so after this change a later AddDynamicView
                // with the new filter and the same parents finds this row.
                rowDynView.RowFilter = newRowFilter;
                rowDynView.ViewName = newViewName;
            }
        }

        /// <summary>
        /// Removes direct children only; deeper descendants keep a dangling father id.
        /// </summary>
        public void RemoveDynamicView(int id)
        {
            SqlIni.DynamicViewRow rowDynView = DsSqlIni.DynamicView.FindById(id);

            if (rowDynView != null)
            {
                DataView childView = new DataView(DsSqlIni.DynamicView);
                // For id 7 the filter reads "FatherViewDyn = 7" and selects the direct children of
                // this view only.
                childView.RowFilter = DsSqlIni.DynamicView.FatherViewDynColumn.ColumnName + " = " + rowDynView.Id;

                // The index loop runs backwards over a live filtered view, which shrinks as rows are
                // removed from it.
                for (int i = childView.Count - 1; i >= 0; i--)
                {
                    SqlIni.DynamicViewRow rowChildDynView = (SqlIni.DynamicViewRow)childView[i].Row;
                    DsSqlIni.DynamicView.RemoveDynamicViewRow(rowChildDynView);
                }

                // The parent row is removed after its children, once the filter over its id is no
                // longer needed.
                DsSqlIni.DynamicView.RemoveDynamicViewRow(rowDynView);
            }
        }

        public SqlIni.DynamicViewRow[] GetDynamicChildView(String serverName, String dbName, int bmId, int wbId, String tblName, byte type, int fatherDynViewId)
        {
            // Uses the Find methods instead of the Add methods, so asking for children never
            // creates servers, databases or static views.
            int serverId = FindServer(serverName);

            if (serverId > -1)
            {
                int dbId = FindDatabase(dbName, serverId);

                if (dbId > -1)
                {
                    int statViewId = FindStaticView(bmId, wbId, tblName, type, dbId);

                    if (statViewId > -1)
                    {
                        // Returns null if any parent is unknown, and an empty array if the parents
                        // exist but there are no matching views.
                        return (SqlIni.DynamicViewRow[])DsSqlIni.DynamicView.Select("FatherViewStat = " + statViewId + " AND FatherViewDyn = " + fatherDynViewId);
                    }
                }
            }

            return null;
        }

        public int FileIdToAdd(int idx)
        {
            // An index outside the view returns -1, the same value the Find methods use for a
            // missed lookup.
            if (idx >= 0 && idx < DVFileIdsToAdd.Count)
            {
                // The cast expects the Id column to hold an int and throws if the stored value is
                // of another type.
                return (int)DVFileIdsToAdd[idx][FileIdsToAdd_Col_0];
            }

            return -1;
        }

        public int FileIdToAddCount
        {
            // Counts the rows the view currently shows, which is the valid index range for
            // FileIdToAdd.
            get { return DVFileIdsToAdd.Count; }
        }
    }
}
