/*
 * Builds the table objects and SELECT statements through which the program reads management views
 * and business tables from SQL Server. The constructor stores the connection string, creates one
 * Statistics object and hands it to each metadata object it creates at once; TraceTable later
 * reads from that shared instance. GetBusinessTable and its variants resolve a table alias through
 * the metadata view into a real table name plus the names of its client and fiscal-year columns.
 * They then build a SELECT and hand it, with the connection string, to a new BusinessTable. The
 * progress values get fixed start values and are not changed here.
 */
namespace TallaRen
{
    using System;
    using System.Data.SqlClient;
    using System.Text;

    /// ----------------------------------------------------------------------------------------------------
    /// <summary>
    /// Datenmanager. Klasse zum Laden der Daten aus der Datenbank.</summary>
    /// <returns>Keine.</returns>
    /// <errorhandling>Keine.</errorhandling>
    /// ----------------------------------------------------------------------------------------------------
    public class DataManager
    {
        /// <summary>
        /// Shared by all objects created in GetManagementTables, so it must exist before that call;
        /// the constructor creates it first.
        /// </summary>
        private Statistics StatisticInfo = null;
        private int ProgrMax;
        private int ProgrRel;
        private String ConStr;

        private IrwVerwaltiView VerwaltI_;
        private IrwDlyMetaTable DlyMeta_;                   // Metainformation also von welchen Tabellen-Quellen
                                                            // sich die Sichten speisen
        private IrwBestDienstMeta BestDienstMeta_;          // Metainformation bezogen auf die Bestandsdienste
        private BMJTablesWithEntries BMJTabEntries_;
        ///// ------------------------------------------------------------------------------------------------
        public int ProgressMax
        {
            get { return ProgrMax; }
        }
        ///// ------------------------------------------------------------------------------------------------
        public int ProgressRel
        {
            get { return ProgrRel; }
        }

        public TraceTable TraceTable
        {
            get { return StatisticInfo.TraceTbl; }
        }

        #region Konstruktor *****************************************************************************
        public DataManager(string conStr, long bnr, long mnr, long wj)
        {
            ConStr = conStr;
            StatisticInfo = new Statistics();
            SqlConnection conn = new SqlConnection(ConStr);
            // The metadata objects are created during construction, so the numbers passed here fix
            // the filter for the whole lifetime of the manager.
            GetManagementTables(bnr, mnr, wj);
            // Fixed progress scale: ProgressMax reports 1000, and ProgressRel starts at 0.
            ProgrMax = 1000;
            ProgrRel = 0;
        }

        /// <summary>
        /// Builds a condition fragment without the WHERE keyword, and each negative number drops
        /// its condition. Example: berNr 5, mdtNr -1, wjBer 2023 give "BerNr = 5 AND Wj = 2023";
        /// all three negative give an empty string.
        /// </summary>
        protected void GetManagementTables(long berNr, long mdtNr, long wjBer)
        {
            String sqlStmt = String.Empty;
            if (berNr >= 0)
            {
                sqlStmt += "BerNr = " + berNr;
            }
            if (mdtNr >= 0)
            {
                // The AND is added only after an earlier condition, so the fragment never starts
                // with AND.
                if (sqlStmt != String.Empty)
                {
                    sqlStmt += " AND ";
                }
                sqlStmt += "MandNr = " + mdtNr;
            }
            if (wjBer >= 0)
            {
                if (sqlStmt != String.Empty)
                {
                    sqlStmt += " AND ";
                }
                sqlStmt += "Wj = " + wjBer;
            }

            // Only this view receives the filter; the other metadata objects get no condition from
            // here.
            VerwaltI_ = new IrwVerwaltiView(ConStr,
                                            Utils.FormatTblNameWithOwner("v_irw_DzsView_VerwaltBmj", "TORDEREL"),
                                            StatisticInfo,
                                            sqlStmt);

            DlyMeta_ = new IrwDlyMetaTable(ConStr,
                                           Utils.FormatTblNameWithOwner("v_dly_Metadata_TableInfo", "TORDEREL"),
                                           StatisticInfo);

            BestDienstMeta_ = new IrwBestDienstMeta(ConStr,
                                                    Utils.FormatTblNameWithOwner("v_irw_DzsView_Bestandsdienste_Meta", "TORDEREL"),

                                                    StatisticInfo);

            BMJTabEntries_ = new BMJTablesWithEntries(ConStr, StatisticInfo);
        }



        /// <summary>
        /// Chooses how the table name is found: by alias through the metadata view, or one of two
        /// fixed protocol tables.
        /// </summary>
        public enum TableToGet
        {
            StandardTable = 0,
            KonsoProt_Irw = 1,
            KonsoProt_Krw = 2
        }
        #endregion
        #region Methoden zum Abruf von Informationen *****************************************************

        /// <summary>
        /// v_irw_DzsView_VerwaltBmj abrufen.
        /// </summary>
        /// <returns>Anzahl der von v_irw_DzsView_VerwaltBmj geladenen Einträge. </returns>
        /// ----------------------------------------------------------------------------------------------------
        public int GetVerwaltiCnt()
        {
            // Reads the row count of the object created in GetManagementTables.
            return VerwaltI_.TableRowsCount;
        }

        public IrwVerwaltiView VerwaltI
        {
            get { return VerwaltI_; }
        }

        public IrwDlyMetaTable DlyMeta
        {
            get { return DlyMeta_; }
        }

        /// <summary>
        /// v_dly_Metadata_TableInfo abrufen.
        /// </summary>
        /// <returns>Anzahl der von v_dly_Metadata_TableInfo geladenen Einträge. </returns>
        /// ----------------------------------------------------------------------------------------------------
        public int GetIrwDlyMetaCount()
        {
            return DlyMeta_.Count;
        }

        public IrwBestDienstMeta BestDienstMeta
        {
            get { return BestDienstMeta_; }
        }
        #endregion

        public BMJTablesWithEntries BMJTabEntries
        {
            get { return BMJTabEntries_; }
        }

        public BusinessTable GetBusinessTable(String tableAlias, Int64 mdtId, Int64 ey)
        {
            // Defaults to resolving the alias through the metadata view.
            return this.GetBusinessTable(tableAlias, mdtId, ey, TableToGet.StandardTable);
        }

        /// ----------------------------------------------------------------------------------------------------
        /// <summary>
        /// Gibt PruefungenTabelle oder Pruefungen_ErrorsTabelle abhängig vom parameter type
        /// </summary>
        /// <errorhandling>Keine.</errorhandling>
        /// ----------------------------------------------------------------------------------------------------
        public BusinessTable GetPruefTabelle(Int64 mdtId, Int64 ey, PruefEnum type)
        {
            // PruefEnum.Errors selects the error table; every other value selects the main check
            // table.
            string tabelle = (type == PruefEnum.Errors) ?
                                  "[TORDEREL].[u_irw_Pruefungen_Errors]" : "[TORDEREL].[u_irw_Pruefungen]";
            // The alias is the table name without owner and brackets, which is the form
            // BusinessTable takes as its second argument.
            string alias = (type == PruefEnum.Errors) ?
                                  "u_irw_Pruefungen_Errors" : "u_irw_Pruefungen";

            StringBuilder sqlStmt = new StringBuilder();
            // The subquery picks the highest PrueflaufNummer for the same client and year, so only
            // rows of the latest check run are returned. Example: runs 3 and 4 for MdtId 7, WJ
            // 2022 yield only run 4's rows. NOLOCK reads without shared locks, so rows of
            // transactions not yet committed can appear.
            sqlStmt.AppendFormat("SELECT * FROM {0} WITH (NOLOCK) " +
                                 " WHERE [MdtId] = {1} AND [WJ] = {2}" +
                                 " AND [PrueflaufNummer] = " +
                                 "( SELECT MAX(PrueflaufNummer) FROM {0} WITH (NOLOCK) " +
                                 "WHERE [MdtId] = {1} AND [WJ] = {2})",
                                 tabelle,
                                 mdtId.ToString(),
                                 ey.ToString());

            return new BusinessTable(ConStr, alias, tabelle, sqlStmt.ToString());
        }

        public BusinessTable GetBusinessTable(String tableAlias, Int64 mdtId, Int64 ey, TableToGet ttg)
        {
            BusinessTable businessTable = null;

            String name = "";
            String fNameMdtId = "";
            String fNameEy = "";
            switch (ttg)
            {
                case TableToGet.StandardTable:
                    // The metadata view maps the alias to the real table name and to the names of
                    // its client and year columns; an empty column name drops that filter below.
                    name = DlyMeta_.GetTableNameFromAlias(tableAlias);
                    fNameMdtId = DlyMeta_.GetNameOfMdtColumnFromAlias(tableAlias);
                    fNameEy = DlyMeta_.GetNameOfWjColumnFromAlias(tableAlias);
                    break;
                case TableToGet.KonsoProt_Irw:
                case TableToGet.KonsoProt_Krw:
                    // Both protocol tables use fixed names and are always filtered on MdtId and
                    // WJ.
                    name = ttg == TableToGet.KonsoProt_Irw ? "u_irw_Konsoprot" : "u_krw_2415";
                    fNameMdtId = "MdtId";
                    fNameEy = "WJ";
                    break;
            }

            String tableName = Utils.FormatTblNameWithOwner(name, "TORDEREL");
            StringBuilder sqlStmt = new StringBuilder("SELECT * FROM " + tableName + " WITH (NOLOCK)");

            // The client column gets WHERE, and the year column gets AND after it, or WHERE when
            // there is no client column. Example: MdtId and WJ with 7 and 2022 give "WHERE [MdtId]
            // = 7 AND  [WJ] = 2022".
            if (fNameMdtId != String.Empty)
            {
                sqlStmt.Append(" WHERE [" + fNameMdtId + "] = " + mdtId);
            }
            if (fNameEy != String.Empty)
            {
                if (fNameMdtId != String.Empty)
                {
                    sqlStmt.Append(" AND");
                }
                else
                {
                    sqlStmt.Append(" WHERE");
                }
                sqlStmt.Append("  [" + fNameEy + "] = " + ey);
            }
            // The bare name is passed as the alias, and the owner-qualified name as the table.
            businessTable = new BusinessTable(ConStr, name, tableName, sqlStmt.ToString());

            return businessTable;
        }

        public BusinessTable GetBusinessTableUnfiltered(String tableAlias)
        {
            return this.GetBusinessTableUnfiltered(tableAlias, TableToGet.StandardTable);
        }

        /// <summary>
        /// Resolves the name as GetBusinessTable does but adds no WHERE clause, so the SELECT
        /// returns every row of the table.
        /// </summary>
        public BusinessTable GetBusinessTableUnfiltered(String tableAlias, TableToGet ttg)
        {
            BusinessTable businessTable = null;

            String name = "";
            String fNameMdtId = "";
            String fNameEy = "";
            switch (ttg)
            {
                case TableToGet.StandardTable:
                    name = DlyMeta_.GetTableNameFromAlias(tableAlias);
                    fNameMdtId = DlyMeta_.GetNameOfMdtColumnFromAlias(tableAlias);
                    fNameEy = DlyMeta_.GetNameOfWjColumnFromAlias(tableAlias);
                    break;
                case TableToGet.KonsoProt_Irw:
                case TableToGet.KonsoProt_Krw:
                    name = ttg == TableToGet.KonsoProt_Irw ? "u_irw_Konsoprot" : "u_krw_2415";
                    break;
            }

            String tableName = Utils.FormatTblNameWithOwner(name, "TORDEREL");
            StringBuilder sqlStmt = new StringBuilder("SELECT * FROM " + tableName + " WITH (NOLOCK)");

            businessTable = new BusinessTable(ConStr, name, tableName, sqlStmt.ToString());

            return businessTable;
        }
    }
}
