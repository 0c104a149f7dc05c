/*
 * Reads, creates, writes and deletes report building blocks stored as rows of the ReportBausteine
 * table, where one block is the set of rows sharing a GuidBaustein and WJ. Queries come from three
 * builders that run on the same statement in a fixed order: first where conditions from an
 * RdlBausteinServiceParam, then the selected column set, then the sort order. ReadBaustein first
 * lists candidate Guid/WJ pairs for each origin ('I', 'K', 'S') in a context cloned for that
 * origin. It then re-reads all rows of each pair and, unless origin automation is off, drops
 * blocks whose key was already found at an earlier level. Writes and deletes share one transaction
 * pattern: they join the caller's active transaction, or open, save or abort a local one.
 * ReadBaustein and NewBaustein check their parameters first, and writes and deletes check validity
 * and read-only state first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// The three properties marked with ServiceDependency must be set before the public methods are
    /// used, since most methods build statements through ServiceStatement and run them through
    /// ServiceDataAccess.
    /// </summary>
    [Service(typeof(IRdlBausteinService), AddOnDemand = true)]
    public class RdlBausteinService : ServiceBase, IRdlBausteinService
    {
        #region Services

        /// <summary>
        /// Runs the built statements and filters (Read, Write, Exists, Delete), opens, saves and
        /// aborts transactions, and resolves MdtId values through GetMdtId.
        /// </summary>
        [ServiceDependency(Type = typeof(IDataAccessService))]
        public IDataAccessService ServiceDataAccess
        {
            set;
            get;
        }

        [ServiceDependency(Type = typeof(IMetaDataSpecificService))]
        public IMetaDataSpecificService ServiceMetaData
        {
            set;
            get;
        }

        /// <summary>
        /// Factory for the select statements, filters, fields, compare elements and OR conditions
        /// from which every query in this class is assembled.
        /// </summary>
        [ServiceDependency(Type = typeof(IExtendedSqlStatementService))]
        public IExtendedSqlStatementService ServiceStatement
        {
            set;
            get;
        }

        #endregion Services

        #region Hilfsmethoden

        #region Generischen Builder

        /// <summary>
        /// Fügt eine OR-Bedingung hinzu, wenn es mehr als einen Eintrag in der Liste UND ist UnterEntry nicht null.
        /// </summary>
        private void AddWhereConditionAndXorY<T>(DatabaseInfo oDatabaseInfo, ref IExtendedSelectStatement oStatement,
            IList<T> ao, string strFeldName)
        {
            // A null or empty list adds no condition, so the column stays unfiltered. One value
            // becomes a plain AND equality, which AddWhereConditionAnd skips when that value is
            // null. Two or more values become one OR group with one equality per value, and that
            // group is ANDed into the where clause. Example: Herkunft ['I','K'] adds AND (Herkunft
            // = 'I' OR Herkunft = 'K'). Every field is bound to the ReportBausteine type.
            if ((null == ao) || (ao.Count == 0))
            {
                return;
            }
            if (1 == ao.Count)
            {
                AddWhereConditionAnd(
                    oDatabaseInfo,
                    ref oStatement,
                    ao[0],
                    strFeldName);
                return;
            }

            // Bei mehr als einem Eintrag OR-Bedingung!
            IOrCondition oOr = ServiceStatement.CreateOrCondition();

            foreach (T o in ao)
            {
                // Boxes the element so CreateCompareElement receives an object whatever T is.
                object oTemp = o;
                IExtendedField oField = ServiceStatement.CreateExtendedField(
                    oDatabaseInfo,
                    "ReportBausteine",
                    strFeldName);
                oOr.Add(ServiceStatement.CreateCompareElement(oField, oTemp));
            }
            // The OR group goes into the And collection, so it narrows the result together with
            // every other condition already on the statement.
            oStatement.Where.And.Add(oOr);
        }

        /// <summary>
        /// Adds Feld = Wert for the ReportBausteine type. A null value adds nothing, which is how
        /// an optional scalar such as a null VersionsNr leaves the version column unfiltered.
        /// </summary>
        private void AddWhereConditionAnd(DatabaseInfo oDatabaseInfo,
             ref IExtendedSelectStatement oStatement, object oWert, String strFeldName)
        {
            if (null != oWert)
            {
                oStatement.Where.And.Compare(
                    oDatabaseInfo,
                    "ReportBausteine",
                    strFeldName,
                    oWert);
            }
        }

        #endregion Generischen Builder

        /// <summary>
        /// Turns a parameter object into where conditions. GuidBaustein, Anwendung, Herkunft,
        /// Kategorie1 to 3 and NameIntern are value lists, and VersionsNr is a single value
        /// compared with the Versionsnummer column. No other parameter field becomes a condition
        /// here. Example: Anwendung ['X'], Herkunft ['I','S'] and VersionsNr 0 yield Anwendung =
        /// 'X' AND (Herkunft = 'I' OR Herkunft = 'S') AND Versionsnummer = 0, while null lists add
        /// nothing.
        /// </summary>
        private void BuilDbStatementWhere(DatabaseInfo oDatabaseInfo,
            ref IExtendedSelectStatement oStatement,
            RdlBausteinServiceParam oParam)
        {
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.GuidBaustein,
                    "GuidBaustein");
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.Anwendung,
                    "Anwendung");
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.Herkunft,
                    "Herkunft");
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.Kategorie1,
                    "Kategorie1");
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.Kategorie2,
                    "Kategorie2");
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.Kategorie3,
                    "Kategorie3");
            AddWhereConditionAndXorY(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.NameIntern,
                    "NameIntern");
            AddWhereConditionAnd(
                    oDatabaseInfo,
                    ref oStatement,
                    oParam.VersionsNr,
                    "Versionsnummer");
        }

        /// <summary>
        /// Baut den select statement im Hinblick auf die gewünscht Sortierung zusammen.
        /// </summary>
        private void BuilDbStatementSortierung(DatabaseInfo oDatabaseInfo,
            ref IExtendedSelectStatement oStatement, EnumFelderSortierung eSort, EnumFelderSortierungSortOrder eSortOrder)
        {
            // Only EAufsteigend maps to ascending; any other value, including EAbsteigend, sorts
            // descending. The int casts compare the underlying values of the enum members.
            SortOrder eSortOrderDataBase = (int)eSortOrder == (int)EnumFelderSortierungSortOrder.EAufsteigend ? SortOrder.Ascending : SortOrder.Descending;
            // Sort fields are looked up by output property in the current select list. This
            // therefore runs after BuilDbStatementFelderAuswahl and can only find fields that the
            // chosen column set still contains.
            switch (eSort)
            {
                // EKeine leaves the statement unsorted.
                case EnumFelderSortierung.EKeine:
                    {
                    }
                    break;

                case EnumFelderSortierung.EWjUndGuid:
                    {
                        IField oFieldWj = oStatement.SelectFields.GetFieldByOutputProperty("WJ");
                        IField oFieldGuid = oStatement.SelectFields.GetFieldByOutputProperty("GuidBaustein");
                        // GuidBaustein is added first and WJ second, both in the same direction.
                        // Rows therefore come grouped by Guid and, within a Guid, ordered by WJ.
                        // ReadBaustein relies on this grouping to see where one block ends.
                        oStatement.SortFields.Add(oFieldGuid.AsSortField(eSortOrderDataBase));
                        oStatement.SortFields.Add(oFieldWj.AsSortField(eSortOrderDataBase));
                    }
                    break;

                case EnumFelderSortierung.EVersionsnummer:
                    {
                        // GetVersionsNummernInfo uses this in descending order, so the highest
                        // version number comes first.
                        IField oField = oStatement.SelectFields.GetFieldByOutputProperty("Versionsnummer");
                        oStatement.SortFields.Add(oField.AsSortField(eSortOrderDataBase));
                    }
                    break;
            }
        }

        private void BuilDbStatementFelderAuswahl(DatabaseInfo oDatabaseInfo,
            ref IExtendedSelectStatement oStatement, EnumFelderUmfang eFelderUmfang)
        {
            // Column selection table. Column 0 is the index passed to
            // ReportBausteineConstants.NameFromIndex, and columns 1 to 5 are flags for the modes
            // named in the header, where 1 means the column is selected. Example: GuidUndWj uses
            // flag column 3, which is set only in rows 1 and 11, so the statement ends up with
            // exactly those two columns. Eins keeps only row 12, and Rdl only row 18.
            int[][] aiAuswahl =
            {
                //       Index  OhneRdl  OhneRdl        GuidUndWj  Eins   Rdl
                //                       OhneBeschr.
                new[] {  0,     1,       1,             0,         0,     0  },
                new[] {  1,     1,       1,             1,         0,     0  },
                new[] {  2,     1,       1,             0,         0,     0  },
                new[] {  3,     1,       1,             0,         0,     0  },
                new[] {  4,     1,       1,             0,         0,     0  },
                new[] {  5,     1,       1,             0,         0,     0  },
                new[] {  6,     1,       1,             0,         0,     0  },
                new[] {  7,     1,       1,             0,         0,     0  },
                new[] {  8,     1,       1,             0,         0,     0  },
                new[] {  9,     1,       1,             0,         0,     0  },
                new[] { 10,     1,       1,             0,         0,     0  },
                new[] { 11,     1,       1,             1,         0,     0  },
                new[] { 12,     1,       1,             0,         1,     0  },
                new[] { 13,     1,       1,             0,         0,     0  },
                new[] { 14,     1,       1,             0,         0,     0  },
                new[] { 15,     1,       1,             0,         0,     0  },
                new[] { 16,     1,       1,             0,         0,     0  },
                new[] { 17,     1,       0,             0,         0,     0  },
                new[] { 18,     0,       0,             0,         0,     1  },
            };

            // Maps the mode onto a flag column of the table. The enum values differ from the
            // column numbers (GuidUndWj is 2 in the enum but column 3), so this switch is the only
            // link between them. Alle, Versionsnummer and any unknown value return early and leave
            // the field list as it was.
            int iEintrag = 0;
            switch (eFelderUmfang)
            {
                case EnumFelderUmfang.Alle: return;
                case EnumFelderUmfang.OhneRdl: iEintrag = 1; break;
                case EnumFelderUmfang.OhneRdlOhneBeschreibung: iEintrag = 2; break;
                case EnumFelderUmfang.GuidUndWj: iEintrag = 3; break;
                case EnumFelderUmfang.Eins: iEintrag = 4; break;
                case EnumFelderUmfang.Rdl: iEintrag = 5; break;
                case EnumFelderUmfang.Versionsnummer: return;
                default: return;
            }
            // Fields are collected in a separate statement first, and only its SelectFields
            // collection is used afterwards.
            IExtendedSelectStatement oStatementSub = this.ServiceStatement.CreateExtendedSelectStatement();
            foreach (int[] aEintrag in aiAuswahl)
            {
                if (aEintrag[iEintrag] != 0)
                {
                    string strIndexCol = ReportBausteineConstants.NameFromIndex(aEintrag[0]);
                    oStatementSub.SelectFields.AddExtendedField(oDatabaseInfo, "ReportBausteine", strIndexCol, strIndexCol);
                }
            }
            // Clearing first makes the chosen columns the only selected fields, whatever the
            // statement selected before.
            oStatement.SelectFields.Clear();
            oStatement.SelectFields.Add(oStatementSub.SelectFields);
        }

        #endregion Hilfsmethoden

        #region Gemeinsame Hilfsmethoden

        /// <summary>
        /// Adds one equality on strTypeName.strProperty to the filter's And part; a null value adds
        /// nothing. It works on an IFilter, the form taken by the Read, Exists and Delete calls
        /// that use filters.
        /// </summary>
        private void CreateBedingungAndGleich(IDatabaseInfo dbInfo, ref IFilter oFilter,
            string strTypeName, string strProperty, object oWert)
        {
            if (oWert == null)
            {
                return;
            }
            IExtendedField oField1 = ServiceStatement.CreateExtendedField(dbInfo, strTypeName, strProperty);
            oFilter.And.Add(oField1.Compare(oWert));
        }

        #endregion Gemeinsame Hilfsmethoden

        #region Interface Implementierung IRdlBausteinService

        /// <summary>
        /// Checks whether a row with the block's key fields, its GuidBaustein and version 0 is
        /// stored. Set receives the block's key fields, and then the Guid list and VersionsNr are
        /// assigned explicitly. Only the single column of the Eins mode is selected, because only
        /// the row count matters. The read passes the DatabaseInfo alone, not the block's context.
        /// </summary>
        public bool ExistBaustein(RdlBaustein oRdlBaustein)
        {
            IExtendedSelectStatement oStatement = ServiceStatement.
                CreateCompleteExtendedSelectStatement(oRdlBaustein.Context.DatabaseInfo, "ReportBausteine");
            RdlBausteinServiceParam oParam = NewBausteinServiceParam();
            oParam.Set(
                oRdlBaustein.Anwendung,
                oRdlBaustein.Kategorie1, oRdlBaustein.Kategorie2, oRdlBaustein.Kategorie3,
                oRdlBaustein.Herkunft, oRdlBaustein.NameIntern, null, oRdlBaustein.TypBaustein);
            oParam.GuidBaustein = new Guid[] {oRdlBaustein.GuidBaustein};
            oParam.VersionsNr = 0;

            BuilDbStatementWhere(oRdlBaustein.Context.DatabaseInfo, ref oStatement, oParam);
            BuilDbStatementFelderAuswahl(oRdlBaustein.Context.DatabaseInfo, ref oStatement, EnumFelderUmfang.Eins);

            var oList = ServiceDataAccess.Read<IReportBausteineList>(oRdlBaustein.Context.DatabaseInfo, oStatement);
            return oList.Count > 0;
        }

        /// <summary>
        /// IRdlBausteinService.ReadBaustein()
        /// </summary>
        public IList<RdlBaustein> ReadBaustein(IContext oContext,
            RdlBausteinServiceParam oParam)
        {
            // Parameterpflichtfelder prüfen
            CheckRdlBausteinServiceParamForReadBaustein(oContext, oParam);
            IList<HilfsKlasseReadBausteine> aListBausteine = null;

            // Alle Herkunfts-/Wj-Kombinationen in Frage kommenden Bausteine als flache Liste einlesen 
            aListBausteine = ReadBausteinInternHkMulti(oContext, oParam);

            // Guid and WJ of the last block built. A row triggers a new read only when its pair
            // differs from these, so equal consecutive pairs yield a single RdlBaustein.
            // Guid.Empty marks that no block has been built yet.
            Guid oTempGuidBaustein = Guid.Empty;
            int iTempWJ = 0;
            IList<RdlBaustein> aResult = new List<RdlBaustein>();

            // Positions-behafteter-sortierter Puffer
            SortedSet<HelperSortRdlBaustein> oSortedBausteinPos = new SortedSet<HelperSortRdlBaustein>(new HelperSortRdlBausteinSorter());

            // Die eingelesenen Bausteine jetzt mit Sprachen anreichern und an das Ergebnis dranhängen
            foreach (var oBausteinListeHk in aListBausteine)
            {
                foreach (IReportBausteine oBausteinSorache in oBausteinListeHk.moReportBausteineList)
                {
                    // Each origin list is sorted by GuidBaustein, then WJ, so comparing with the
                    // previous row is enough to group the rows. Example: rows (G1,0), (G1,0),
                    // (G2,0) produce two blocks, G1 and G2.
                    if ((Guid.Empty == oTempGuidBaustein) || (oTempGuidBaustein != oBausteinSorache.GuidBaustein) || (iTempWJ != oBausteinSorache.WJ))
                    {
                        oTempGuidBaustein = oBausteinSorache.GuidBaustein;
                        iTempWJ = oBausteinSorache.WJ;
                        // A fresh parameter object narrows the second read to this one Guid.
                        // VersionsNr, ReadOnly and ContextModus are carried over from the caller,
                        // so the version filter of the request also applies to these rows.
                        RdlBausteinServiceParam oParamTemp = new RdlBausteinServiceParam();
                        oParamTemp.GuidBaustein = new Guid[] { oBausteinSorache.GuidBaustein };
                        oParamTemp.WJ = new int[] { oBausteinSorache.WJ };
                        oParamTemp.VersionsNr = oParam.VersionsNr;
                        oParamTemp.ReadOnly = oParam.ReadOnly;
                        oParamTemp.ContextModus = oParam.ContextModus;

                        // No column selection is applied here, so the rows come back with whatever
                        // CreateCompleteExtendedSelectStatement selects.
                        IExtendedSelectStatement oStatementSprache =
                            this.ServiceStatement.CreateCompleteExtendedSelectStatement(
                                oContext.DatabaseInfo, "ReportBausteine");
                        // An dieser Stelle nicht im Kontext des Bausteins arbeiten.
                        this.BuilDbStatementWhere(oContext.DatabaseInfo, ref oStatementSprache, oParamTemp);

                        IReportBausteineList oListSprachen;
                        if (oParam.ContextModus == EnumContextModus.BearterMandantenUnabhaengig)
                        {
                            // Keinen Kontext an das ServiceDataAccess weiterreichen, da die Stammdaten nicht setzen dürfen.
                            oListSprachen = ServiceDataAccess.Read<IReportBausteineList>(oContext.DatabaseInfo, oStatementSprache);
                        }
                        else
                        {
                            // Den zum Datensatz gehörenden Kontext (auch WJ) verwenden.
                            oListSprachen = ServiceDataAccess.Read<IReportBausteineList>(oBausteinListeHk.moContext, oStatementSprache);
                        }
                        
                        // The block is bound to the origin-specific context under which its Guid
                        // list was read, not to oContext.
                        RdlBaustein oRdlBaustein = new RdlBaustein(
                            oBausteinListeHk.moContext,
                            oParamTemp,
                            true,
                            oListSprachen);
                        

                        // With automation off, every block found is returned, even when the same
                        // key exists at several origins.
                        if ((EnumHerkunftsAutomatik.Deaktiviert == oParam.HerkunftsAutomatikModus))
                        {
                            aResult.Add(oRdlBaustein);
                        }
                        else
                        {
                            // Otherwise a block is kept only if no earlier block has the same key
                            // of MdtId, Anwendung, three categories and NameIntern, as compared by
                            // HelperSortRdlBausteinSorter. Herkunft, Guid and WJ are not part of
                            // this key.
                            HelperSortRdlBaustein oHelperSortRdlBaustein = new HelperSortRdlBaustein(oRdlBaustein);
                            if (!oSortedBausteinPos.Contains(oHelperSortRdlBaustein)) // Nicht in gefundenten Bausteinen?
                            {
                                int iMdtIdI;
                                int iMdtIdK;
                                int iMdtIdS;
                                // Derives the MdtIds of the levels at and below the block's
                                // context. A client context yields its own MdtId plus those of its
                                // consult and system levels; a consult context yields only the
                                // last two.
                                GetMdtIds(oRdlBaustein.Context, out iMdtIdI, out iMdtIdK, out iMdtIdS);

                                // Besides the block's own key, the same key is stored under the K
                                // and S MdtIds, so a later block with the same key read from the K
                                // or S context counts as already found. Example: a block found in
                                // a client context whose consult MdtId is 5 and system MdtId is 1
                                // also reserves its key under 5 and 1.
                                oSortedBausteinPos.Add(oHelperSortRdlBaustein);

                                // Für K und für S zusätzlichen Eintrag (Dummy) als Key mit anderem Mdt hinzufügen.
                                if (-1 != iMdtIdK) oSortedBausteinPos.Add(new HelperSortRdlBaustein(oRdlBaustein, iMdtIdK));
                                if (-1 != iMdtIdS) oSortedBausteinPos.Add(new HelperSortRdlBaustein(oRdlBaustein, iMdtIdS));

                                aResult.Add(oRdlBaustein);
                            }
                        }
                    }
                }
            }

            // Ergebnis-Liste an aufrufenden Code ausliefern
            return aResult;
        }

        /// <summary>
        /// Result of one per-origin read: the Guid/WJ rows found, the context used to read them,
        /// the origin, and whether the read ignored the WJ.
        /// </summary>
        private class HilfsKlasseReadBausteine
        {
            public IReportBausteineList moReportBausteineList;
            /// <summary>
            /// Context used for the read; ReadBaustein reuses it for the second read and passes it
            /// to the RdlBaustein it builds.
            /// </summary>
            public IContext moContext;
            public char mchHerkunft;
            public bool mfWjUnabhaengig;
        }

        /// <summary>
        /// Decides which origins to read and, for each, whether to read independently of the WJ;
        /// entries are added in reading order. Without an origin parameter, all of 'I', 'K' and 'S'
        /// are read. With automation off, or with a single origin, the given order is kept.
        /// Otherwise the origins are sorted by character, which for these letters gives I, K, S.
        /// </summary>
        private Dictionary<char, bool> LeseUmfang(IContext oContextIn, RdlBausteinServiceParam oParam)
        {
            Dictionary<char, bool> oHkUndWjUnabhaengigZuLesen = new Dictionary<char, bool>();

            char[] aHkZulesen = oParam.Herkunft;

            // Parameter gegen HerkunftsautomatikModus verrechnen!
            if ((oParam.Herkunft == null) || (oParam.Herkunft.Count() == 0))
            {
                aHkZulesen = new char[] { 'I', 'K', 'S' };
            }
            else if ((EnumHerkunftsAutomatik.Deaktiviert == oParam.HerkunftsAutomatikModus) || (1 == oParam.Herkunft.Count()))
            {
                aHkZulesen = oParam.Herkunft;
            }
            else
            {
                // Example: Herkunft ['S','I'] with IvorKvorS becomes ['I','S'].
                SortedSet<char> oSort = new SortedSet<char>(oParam.Herkunft);
                aHkZulesen = new char[oParam.Herkunft.Count()];
                oSort.CopyTo(aHkZulesen);
            }

            // Dictionary.Add throws on a repeated origin; CheckParamHk rejects duplicates before a
            // ReadBaustein call gets here.
            foreach (char chHkZuLesen in aHkZulesen)
            {
                // Im gegebenen Kontext, für die Paramter-angegebenen Herkunft einlesen.
                Guard.ArgumentMatchesCondition(4 == Enum.GetValues(typeof(EnumHerkunftsAutomatik)).Length, "Enum hinzugekommen, der hier noch nicht berücksichtigt wurde! Aufnehmen!");
                // Every context mode other than Normal reads WJ-independently. The guard just
                // above fails at run time if EnumHerkunftsAutomatik no longer has exactly four
                // members, so adding a member stops here until the guard's count is changed.
                bool fWjUnabhaengigEinlesen = !(oParam.ContextModus == EnumContextModus.Normal);
                switch (oParam.HerkunftsAutomatikModus)
                {
                    case EnumHerkunftsAutomatik.Deaktiviert:
                        // Paramterangaben ver 1.0 --> einlesen der angegebenen Herkunft UND des angegebenen Konetxtmodus (WJ)
                        oHkUndWjUnabhaengigZuLesen.Add(chHkZuLesen, fWjUnabhaengigEinlesen);
                        break;
                    case EnumHerkunftsAutomatik.IvorKvorS:
                    case EnumHerkunftsAutomatik.Standard_Datenbank:
                        // Einlesen Authomatiksch je aufsteigend aber mit gleichem Context (Wj etc.)
                        oHkUndWjUnabhaengigZuLesen.Add(chHkZuLesen, fWjUnabhaengigEinlesen);
                        break;
                    case EnumHerkunftsAutomatik.ImitVorKmitVorSohneWj:
                        // Einlesen Authomatiksch je aufsteigend aber mit gleichem Context (Wj etc.)
                        oHkUndWjUnabhaengigZuLesen.Add(chHkZuLesen, 'S'==chHkZuLesen ? true: fWjUnabhaengigEinlesen);
                        break;
                    // Unknown automation values throw rather than leaving the origin out.
                    default: throw new Exception("Ungültges Enum");
                }
            }

            return oHkUndWjUnabhaengigZuLesen;
        }

        /// <summary>
        /// Runs one query per origin from LeseUmfang and collects the non-empty results. Each query
        /// uses a context cloned for that origin and limits Herkunft to the single origin through
        /// the shared parameter object. It selects only GuidBaustein and WJ and sorts by Guid, then
        /// WJ, ascending, the order ReadBaustein needs for grouping.
        /// </summary>
        private IList<HilfsKlasseReadBausteine> ReadBausteinInternHkMulti(IContext oContextIn,
            RdlBausteinServiceParam oParamIn)
        {
            IList<HilfsKlasseReadBausteine> aRueckgabe = new List<HilfsKlasseReadBausteine>();

            // The caller's original Herkunft array, possibly null, is kept so it can be put back
            // after each pass.
            char[] aHkZulesen = oParamIn.Herkunft;

            Dictionary<char, bool> oHkUndWjUnabhaengigZuLesen = LeseUmfang(oContextIn, oParamIn);

            foreach (KeyValuePair<char, bool> oKvp in oHkUndWjUnabhaengigZuLesen)
            {
                char chHkZuLesen = oKvp.Key;
                bool fWjUnabhaengigEinlesen = oKvp.Value;

                char chHerkunftAltNeu = chHkZuLesen;
                // The returned context may be the input object itself when nothing had to change
                // for this origin.
                IContext oContext = CloneContext(oContextIn, chHkZuLesen, fWjUnabhaengigEinlesen, out chHerkunftAltNeu);
                // Temporarily narrows the caller's parameter object so that BuilDbStatementWhere
                // filters on this one origin.
                oParamIn.Herkunft = new char[] { chHkZuLesen };
                if (fWjUnabhaengigEinlesen)
                {
                    // A WJ-independent read sets WJSingle to 0 on the caller's parameter object,
                    // and that value stays set after the method returns.
                    oParamIn.WJSingle = 0;
                }

                IExtendedSelectStatement oStatement =
                    this.ServiceStatement.CreateCompleteExtendedSelectStatement(
                        oContext.DatabaseInfo, "ReportBausteine");

                this.BuilDbStatementWhere(oContext.DatabaseInfo, ref oStatement, oParamIn);
                this.BuilDbStatementFelderAuswahl(oContext.DatabaseInfo, ref oStatement, EnumFelderUmfang.GuidUndWj);
                this.BuilDbStatementSortierung(oContext.DatabaseInfo, ref oStatement, EnumFelderSortierung.EWjUndGuid, EnumFelderSortierungSortOrder.EAufsteigend);  

                HilfsKlasseReadBausteine oContextBausteinResult = new HilfsKlasseReadBausteine();

                if (EnumContextModus.BearterMandantenUnabhaengig == oParamIn.ContextModus)                
                {
                    // Keinen Kontext an das ServiceDataAccess weiterreichen, da die Stammdaten nicht setzen dürfen.
                    oContextBausteinResult.moReportBausteineList = ServiceDataAccess.Read<IReportBausteineList>(oContext.DatabaseInfo, oStatement);
                }
                else
                {
                    // Dein zum Datensatz gehörenden Kontext verwenden.
                    oContextBausteinResult.moReportBausteineList = ServiceDataAccess.Read<IReportBausteineList>(oContext, oStatement);
                }

                // Empty results are dropped, so ReadBaustein only receives origins that returned
                // rows.
                if (oContextBausteinResult.moReportBausteineList.Count > 0)
                {
                    oContextBausteinResult.moContext = oContext;

                    oContextBausteinResult.mchHerkunft = chHkZuLesen;

                    oContextBausteinResult.mfWjUnabhaengig = fWjUnabhaengigEinlesen;

                    aRueckgabe.Add(oContextBausteinResult);
                }

                // Puts the caller's origin list back before the next origin narrows it again.
                oParamIn.Herkunft = aHkZulesen;
            }

            return aRueckgabe;
        }

        /// <summary>
        /// Returns the RDL text of one language of the version-0 row identified by origin,
        /// Anwendung, three categories and NameIntern, or null when no such row exists. The context
        /// is first cloned for the origin and WJ independence, and that clone supplies the
        /// conditions and the read. Only the Rdl column is selected.
        /// </summary>
        public string ReadBausteinSprache(IContext oContext,
            bool fWjUUnabhaengig,
            string strSptachId,
            char chHerkunft,
            string strAnwendung,
            string strKategorie1,
            string strKategorie2,
            string strKategorie3,
            string strNameIntern)
        {
            char chHerkunftAltNeu = chHerkunft;
            IContext oContextTemp = CloneContext(oContext, chHerkunft, fWjUUnabhaengig, out chHerkunftAltNeu);

            IExtendedSelectStatement oStatementSprache =
                this.ServiceStatement.CreateCompleteExtendedSelectStatement(
                    oContext.DatabaseInfo, "ReportBausteine");
            // Unlike BuilDbStatementWhere, every argument is compared directly here, including
            // empty category strings.
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "SprachID", strSptachId);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "Herkunft", chHerkunft);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "Anwendung", strAnwendung);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "Kategorie1", strKategorie1);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "Kategorie2", strKategorie2);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "Kategorie3", strKategorie3);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "NameIntern", strNameIntern);
            oStatementSprache.Where.And.Compare(oContextTemp.DatabaseInfo, "ReportBausteine",
                "Versionsnummer", 0);

            BuilDbStatementFelderAuswahl(oContextTemp.DatabaseInfo, ref oStatementSprache, EnumFelderUmfang.Rdl);

            IReportBausteineList oListSprachen = ServiceDataAccess.Read<IReportBausteineList>(oContextTemp, oStatementSprache);
            // When several rows match, the Rdl of the first row in read order is returned.
            if (oListSprachen.Count == 0)
            {
                return null;
            }
            return oListSprachen[0].Rdl;
        }

        /// <summary>
        /// Hilfstool holt sich die Ids für die angemeldeten Mandanten.
        /// Falls nicht vorhanden wird -1 als Rückgabewert genutzt.
        /// </summary>
        /// <param name="oContext">Kontext mit Client/Consult - Angabe</param>
        private void GetMdtIds(IContext oContext, out int iMdtIdI, out int iMdtIdK, out int iMdtIdS)
        {
            iMdtIdI = -1;
            iMdtIdK = -1;
            iMdtIdS = -1;

            bool forC0 = false, forK0 = false, forS0 = false;

            if (0 != oContext.Client)
            {
                forC0 = true;
            }
            else if (0 != oContext.Consult)
            {
                forK0 = true;
            }
            else
            {
                forS0 = true;
            }

            if (forC0)
            {
                iMdtIdI = oContext.MdtId;
            }
            if (forK0 || forC0)
            {
                iMdtIdK = ServiceDataAccess.GetMdtId(oContext.DatabaseInfo, oContext.Consult, 0, 0);
            }
            if (forS0 || forK0 || forC0)
            {
                iMdtIdS = ServiceDataAccess.GetMdtId(oContext.DatabaseInfo, 0, 0, 0);
            }
        }

        /// <summary>
        /// IRdlBausteinService.GetVersionsNummernInfo()
        /// </summary>
        public void GetVersionsNummernInfo(RdlBaustein oRdlBaustein,
            out int iMaxVersionsNr, out List<int> aiVersionsNr)
        {
            // Neuer Statement wie in Read aufbauen.

            IExtendedSelectStatement oStatement =
                this.ServiceStatement.CreateCompleteExtendedSelectStatement(
                   oRdlBaustein.Context.DatabaseInfo, "ReportBausteine");
            // Reads every row of the block's Guid. VersionsNr is null, so no version condition is
            // added, and the Versionsnummer mode leaves the column list unchanged. Rows are sorted
            // by version, descending.
            RdlBausteinServiceParam oParam = new RdlBausteinServiceParam();
            oParam.GuidBaustein = new Guid[] { oRdlBaustein.GuidBaustein};
            oParam.WJ = new int[] { oRdlBaustein.Context.WjBegin};
            oParam.VersionsNr = null;

            this.BuilDbStatementWhere(oRdlBaustein.Context.DatabaseInfo, ref oStatement, oParam);
            this.BuilDbStatementFelderAuswahl(oRdlBaustein.Context.DatabaseInfo, ref oStatement, EnumFelderUmfang.Versionsnummer);
            this.BuilDbStatementSortierung(oRdlBaustein.Context.DatabaseInfo, ref oStatement, EnumFelderSortierung.EVersionsnummer, EnumFelderSortierungSortOrder.EAbsteigend);

            IReportBausteineList oVersionsNrListe = ServiceDataAccess.Read<IReportBausteineList>(oRdlBaustein.Context.DatabaseInfo, oStatement);

            aiVersionsNr = new List<int>();
            // -1 signals that no row was found. Example: rows with versions 3, 3, 2 and 0 give a
            // maximum of 3 and the list [3, 2, 0], in descending order because of the sort.
            iMaxVersionsNr = -1;
            foreach (IReportBausteine oListItem in oVersionsNrListe)
            {
                if (iMaxVersionsNr < oListItem.Versionsnummer)
                {
                    iMaxVersionsNr = oListItem.Versionsnummer;
                }
                if (false == aiVersionsNr.Contains(oListItem.Versionsnummer))
                {
                    aiVersionsNr.Add(oListItem.Versionsnummer);
                }
            }
        }

        /// <summary>
        /// Either joins the transaction already active on the block's DatabaseInfo, or clones the
        /// context, labels it with the action and starts a local transaction on the clone. The flag
        /// tells TransactionCatch and TransactionFinaly whether this call owns the transaction, so
        /// only an owned transaction is aborted or saved. Callers must initialise the flag to
        /// false, and the guard enforces this.
        /// </summary>
        private void TransactionStart(RdlBaustein oRdlBaustein,
            out IContext oTransactionContext,
            ref bool fLocalTransactionContext,
            string strTransaktionAktion)
        {
            Guard.ArgumentMatchesCondition(false == fLocalTransactionContext, "Parameter fLocalTransactionContext ist mit false zu initalisieren!");

            if (oRdlBaustein.Context.DatabaseInfo.IsInActiveTransaction)
            {
                oTransactionContext = oRdlBaustein.Context;
                fLocalTransactionContext = false;
            }
            else
            {
                // The clone receives the transaction description, so the block's own context
                // object is not given one.
                oTransactionContext = (IContext)((ICloneable)oRdlBaustein.Context).Clone();
                oTransactionContext.TransactionDescription = strTransaktionAktion;
                // StartTransaction returns the context that the following calls must use.
                oTransactionContext = this.ServiceDataAccess.StartTransaction(oTransactionContext);
                fLocalTransactionContext = true;
            }
        }

        /// <summary>
        /// Error path shared by the write methods. It records that an exception occurred, aborts
        /// only a transaction this call owns, and traces the exception. When the exception has no
        /// HelpLink yet, it stores the action name there, plus the inner exception's message if
        /// there is one. It always ends by throwing again. Example: action 'Write (single)' with
        /// inner message 'timeout' gives 'Anmerkung: Write (single)  failed ( timeout )'.
        /// </summary>
        private void TransactionCatch(ref IContext oTransactionContext,
            ref bool fLocalTransactionContext,
            string strTransaktionAktion,
            Exception ex,
            ref bool fExepetionAufgetreten)
        {
            // Set first, so the finally block knows to suppress errors from saving.
            fExepetionAufgetreten = true;

            if (fLocalTransactionContext)
            {
                oTransactionContext = ServiceDataAccess.AbortTransaction(oTransactionContext);
            }
            Helper.TraceException(ReportsOpcodes.WorkflowErrors, ex);
            if (string.IsNullOrEmpty(ex.HelpLink))
            {
                ex.HelpLink = "Anmerkung: " + strTransaktionAktion + "  failed";
                if (ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message))
                {
                    ex.HelpLink += " ( " + ex.InnerException.Message + " )";
                }
            }

            throw ex;
        }

        /// <summary>
        /// Saves a transaction this call owns and leaves a joined transaction to its owner. When an
        /// exception is already propagating, any error from saving is swallowed so the original
        /// exception continues. Otherwise a failing save is rethrown.
        /// </summary>
        private void TransactionFinaly(ref IContext oTransactionContext,
          ref bool fLocalTransactionContext,
          bool fExceptionUnterdruecken)
        {
            try
            {
                if (fLocalTransactionContext)
                {
                    oTransactionContext = ServiceDataAccess.SaveTransaction(oTransactionContext);
                }
            }
            catch
            {
                if (!fExceptionUnterdruecken)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Speichert den angegeben Baustein in die übergebene Sprache.
        /// </summary>
        public void WriteBaustein(RdlBaustein oRdlBaustein)
        {
            // SetAsSaved is reached only when the write did not throw.
            WriteBausteinIntern(oRdlBaustein);
            oRdlBaustein.SetAsSaved();
        }

#pragma warning disable 1591
        /// <summary>
        /// A null block is ignored. The write checks run before any transaction is opened, so an
        /// invalid or read-only block fails without touching the database.
        /// </summary>
        public void WriteBausteinIntern(RdlBaustein oRdlBaustein)
        {
            if (null == oRdlBaustein)
            {
                return;
            }
            CheckRdlBausteinForWrite(oRdlBaustein);
            WriteBausteinInternSub(oRdlBaustein);
        }
#pragma warning restore 1591

        private void WriteBausteinInternSub(RdlBaustein oRdlBaustein)
        {
            // Shared by writes and by DeleteBausteinTotal, which calls it directly so the write
            // checks are skipped. A block with Count 0 has its version-0 rows deleted; any other
            // block has all its read rows written through the transaction context.
            Guard.ArgumentNotNull(oRdlBaustein, "oRdlBaustein");
            IContext oTransactionContext = null;
            bool fLocalTransactionContext = false;
            bool fExepetionAufgetreten = false;
            try
            {
                TransactionStart(oRdlBaustein, out oTransactionContext, ref fLocalTransactionContext, "Write (single)");

                // Wenn count == 0 ist, dann 
                // hat der User die letzte Version gelöscht.
                // Also das Teil auch aus dem ServicePersistent verblasen...
                if (0 == oRdlBaustein.Count)
                {
                    Trace("Write (single) Delete", oRdlBaustein.ToString(), "", fLocalTransactionContext);
                    // Nur der Eintrag mit der Version 0 ist übrig von
                    // zu Löschenden Version geblieben.  
                    // Eintrag mit der Versionsnummer 0, ebenfalls löschen.
                    Alterversion0Loeschen(oRdlBaustein);
                }
                else
                {
                    Trace("Write (single)", oRdlBaustein.ToString(), "", fLocalTransactionContext);
                    // Writes the whole ListeAlleGelesenen collection in one call, using the
                    // transaction context.
                    ServiceDataAccess.Write<IReportBausteineList>(oTransactionContext, oRdlBaustein.ListeAlleGelesenen);
                }
            }
            catch (Exception ex)
            {
                TransactionCatch(ref oTransactionContext, ref fLocalTransactionContext,
                    "Write (single)", ex, ref fExepetionAufgetreten);
            }
            finally
            {
                TransactionFinaly(ref oTransactionContext, ref fLocalTransactionContext, fExepetionAufgetreten);
            }
        }

        /// <summary>
        /// Writes several blocks under one transaction taken from the first block's context; a null
        /// or empty list does nothing. Each block still passes through WriteBausteinIntern with its
        /// own checks and its own transaction handling. Blocks are marked saved only after the
        /// finally has saved the transaction and no exception occurred, so a failure in any block
        /// leaves all of them unmarked.
        /// </summary>
        public void WriteBaustein(IList<RdlBaustein> oListeRdlBausteine)
        {
            if (null == oListeRdlBausteine || oListeRdlBausteine.Count == 0)
            {
                return;
            }
            IContext oTransactionContext = null;
            bool fLocalTransactionContext = false;
            bool fExepetionAufgetreten = false;
            try
            {
                TransactionStart(oListeRdlBausteine[0], out oTransactionContext, ref fLocalTransactionContext, "Write (multi)");

                foreach (RdlBaustein oRdlBaustein in oListeRdlBausteine)
                {
                    WriteBausteinIntern(oRdlBaustein);
                }
            }
            catch (Exception ex)
            {
                // Set here and again inside TransactionCatch; either way the finally block sees
                // the failure.
                fExepetionAufgetreten = true;
                TransactionCatch(ref oTransactionContext, ref fLocalTransactionContext, "Write (multi)", ex, ref fExepetionAufgetreten);
            }
            finally
            {
                TransactionFinaly(ref oTransactionContext, ref fLocalTransactionContext, fExepetionAufgetreten);
                if (false == fExepetionAufgetreten)
                {
                    foreach (RdlBaustein oRdlBaustein in oListeRdlBausteine)
                    {
                        oRdlBaustein.SetAsSaved();
                    }
                }
            }
        }

        /// <summary>
        /// Formats and traces one service message. A non-empty error text switches to TraceError
        /// and wraps the text in markers, and a null fLocalTransaction leaves out the transaction
        /// part. Example: 'Write (single)', 'B', empty error and true give
        /// 'RdlReportBausteinService Transaction:Local Write (single)B'. Tracing failures are
        /// swallowed so that logging cannot break the calling operation.
        /// </summary>
        private static void Trace(string strOperationText, string strReportText, string strErrorText, bool? fLocalTransaction)
        {
            try
            {
                string strMessage = "RdlReportBausteinService " +
                    (string.IsNullOrEmpty(strErrorText) ? "" : "!!!Fehler:" + strErrorText + "!!!") +
                    (!fLocalTransaction.HasValue ? "" : "Transaction:" + (fLocalTransaction.Value ? "Local" : "Übergeordnet")) + " " +
                    strOperationText +
                    strReportText;
                if (string.IsNullOrEmpty(strErrorText))
                {
                    Helper.TraceInfo(ReportsOpcodes.WorkflowErrors, strMessage);
                }
                else
                {
                    Helper.TraceError(ReportsOpcodes.WorkflowErrors, strMessage);
                }
            }
            catch (Exception)
            {
                // Fehler beim Tracing hier abfangen
            }
        }

        /// <summary>
        /// Builds a one-line description of a block for messages. An MdtId or WJ of -1 leaves that
        /// part out, and an origin below the space character or an empty name or Anwendung shows as
        /// '-'. Example: MdtId -1, WJ 3, Anwendung AB, no name and origin char 0 give WJ:3 HK:-
        /// Name:'-' Anwendung:AB followed by the Guid and a trailing space.
        /// </summary>
        public string ConvertToString(int iMdtId, int iWj, string strAnwendung, string strNameOfl, char chHerkunft, Guid oGuid)
        {
            string strMeldungBaustein = "";
            try
            {
                strMeldungBaustein = (-1 != iMdtId ? "MdtId:" + iMdtId + " " : "");
                strMeldungBaustein += (-1 != iWj ? "WJ:" + iWj + " " : "");
                strMeldungBaustein += "HK:" + (chHerkunft < ' ' ? "-" : chHerkunft.ToString()) + " ";
                strMeldungBaustein += "Name:'" + (string.IsNullOrEmpty(strNameOfl) ? "-" : strNameOfl) + "' ";
                strMeldungBaustein += "Anwendung:" + (string.IsNullOrEmpty(strAnwendung) ? "-" : strAnwendung) + " ";
                strMeldungBaustein += "Guid:" + oGuid + " ";
            }
            catch (Exception)
            {
                // Fehler beim Tracing hier abfangen
            }
            return strMeldungBaustein;
        }

        /// <summary>
        /// Deletes the rows with Versionsnummer 0 and the block's Guid. It opens its own
        /// transaction unless one is already active, in the same way as TransactionStart. The
        /// filter has only these two conditions, and Exists is checked first so that a delete is
        /// issued only when such a row is present.
        /// </summary>
        private void Alterversion0Loeschen(RdlBaustein oRdlBaustein)
        {
            // Sub-Methode für WriteBaustein
            IContext oTransactionContext = null;
            bool fLocalTransactionContext = false;
            bool fExepetionAufgetreten = false;
            try
            {
                if (oRdlBaustein.Context.DatabaseInfo.IsInActiveTransaction)
                {
                    oTransactionContext = oRdlBaustein.Context;
                    fLocalTransactionContext = false;
                }
                else
                {
                    oTransactionContext = (IContext)((ICloneable)oRdlBaustein.Context).Clone();
                    oTransactionContext.TransactionDescription = "Version 0 löschen";
                    oTransactionContext = this.ServiceDataAccess.StartTransaction(oTransactionContext);
                    fLocalTransactionContext = true;
                }

                IFilter oFilter = ServiceStatement.CreateFilter();
                CreateBedingungAndGleich(oTransactionContext.DatabaseInfo, ref oFilter,
                    "ReportBausteine",
                    "Versionsnummer",
                    0);
                CreateBedingungAndGleich(oTransactionContext.DatabaseInfo, ref oFilter,
                    "ReportBausteine",
                    "GuidBaustein",
                    oRdlBaustein.GuidBaustein);

                // Prüfen, ob ein Eintrag mit der Version 0 existiert
                if (ServiceDataAccess.Exists<IReportBausteineList>(oTransactionContext, oFilter))
                {
                    Trace("Version 0 löschen", oRdlBaustein.ToString(), "", fLocalTransactionContext);
                    ServiceDataAccess.Delete<IReportBausteineList>(oTransactionContext, oFilter);
                }
            }
            catch (Exception ex)
            {
                TransactionCatch(ref oTransactionContext, ref fLocalTransactionContext,
                    "Version 0 löschen", ex, ref fExepetionAufgetreten);
            }
            finally
            {
                TransactionFinaly(ref oTransactionContext, ref fLocalTransactionContext, fExepetionAufgetreten);
            }
        }

        /// <summary>
        /// Löscht den angegeben Baustein.
        /// </summary>
        public void DeleteBaustein(RdlBaustein oRdlBaustein)
        {
            DeleteBausteinTotal(oRdlBaustein);
        }

        /// <summary>
        /// Solange wegen XML-Verschönerung explizit public gemacht...
        /// </summary>
        public void DeleteBausteinTotal(RdlBaustein oRdlBaustein)
        {
            // Deletes by emptying the block. Its rows are copied aside, VersionMax is set to 0,
            // the list of read rows is cleared, and the block is written through
            // WriteBausteinInternSub, which skips the write checks; CheckRdlBausteinForDelete has
            // run instead. On success the block is marked invalid.
            CheckRdlBausteinForDelete(oRdlBaustein);
            IList<BausteinListItem> oListeFuerRueckgabe = null;
            try
            {
                // Löschen durch setzen einer neuen maximalen Version.
                // (Es muss ja immer mindestens ein Eintrag für
                // Info zur letzten gefunden Datei reserviert werden.   
                oListeFuerRueckgabe = ConvertRdlBaustein2ListBausteinItem(oRdlBaustein);
                oRdlBaustein.ParamBaustein.VersionMax = 0;
                // Removes rows from the front one at a time until the list is empty.
                while (oRdlBaustein.ListeAlleGelesenen.Count > 0)
                {
                    oRdlBaustein.ListeAlleGelesenen.RemoveAt(0);
                }

                WriteBausteinInternSub(oRdlBaustein);

                // Baustein als nicht mehr vorhanden kennzeichnen, denn der wurde ja gelöscht..
                oRdlBaustein.IsValid = false;
            }
            catch
            {
                // On failure, the copied rows are added back as new rows of the list and the
                // block's internal data is rebuilt. Errors during this restore are ignored, and
                // the original exception is rethrown.
                if (null != oListeFuerRueckgabe)
                {
                    try
                    {
                        // Einigermaßen herstellen des Alten Zustandes
                        ConvertListBausteinItem2RdlBaustein(oRdlBaustein, oListeFuerRueckgabe);
                        oRdlBaustein.UpdateInternalData();
                    }
                    catch
                    {
                        // Spielt hier keine Rolle mehr.
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Copies every read row into a BausteinListItem so that its values survive clearing the
        /// list.
        /// </summary>
        private IList<BausteinListItem> ConvertRdlBaustein2ListBausteinItem(RdlBaustein oRdlBaustein)
        {
            IList<BausteinListItem> oListe = new List<BausteinListItem>();
            // Merken der Daten aus der vorhandenen liste.
            foreach (IReportBausteine oItem in oRdlBaustein.ListeAlleGelesenen)
            {
                oListe.Add(new BausteinListItem(oItem));
            }
            return oListe;
        }

        /// <summary>
        /// Creates a new row from the list for each copied item, fills it with the stored values
        /// and adds it; the original row objects are not reused.
        /// </summary>
        private void ConvertListBausteinItem2RdlBaustein(RdlBaustein oRdlBaustein, IList<BausteinListItem> oListe)
        {
            // Wiederherstellen aus den Daten aus der liste.
            IReportBausteine oReportBausteine;
            foreach (BausteinListItem oItem in oListe)
            {
                oReportBausteine = oRdlBaustein.ListeAlleGelesenen.NewReportBausteine();
                oItem.Set(ref oReportBausteine);
                oRdlBaustein.ListeAlleGelesenen.Add(oReportBausteine);
            }
        }

        /// <summary>
        /// Returns a context for reading at a given origin, cloning the input only when a field has
        /// to change, so the caller's context keeps its values. WJ independence sets WjBegin to 0.
        /// For 'K' in a client context, Client becomes 0 and MdtId becomes that of the consult
        /// level. For 'S' in a context with a Consult, Client becomes 0 and MdtId becomes that of
        /// (0,0,0). With no change needed, the input itself is returned. The out value always
        /// equals the requested origin.
        /// </summary>
        private IContext CloneContext(IContext oContext,
          char chZielHerkunftDesKontext, bool fWjUnabhaengig, out char chHerkunftAltNeu)
        {
            Guard.ArgumentNotNull(oContext, "oContext");
            IContext oKontextKlon = null;

            // Kontext  für das Einlesen der Bausteine zusammen stellen.
            // Cloen, damit der original Kontext im aufrufenden Programm nicht verändert wird.
            if (fWjUnabhaengig)
            {
                if (0 != oContext.WjBegin)
                {
                    // separate neue Instanz des Klonen
                    oKontextKlon = ((ICloneable)oContext).Clone() as IContext;
                    oKontextKlon.WjBegin = 0;
                }
            }

            chHerkunftAltNeu = chZielHerkunftDesKontext;

            switch (chZielHerkunftDesKontext)
            {
                // Example: with WjBegin non-zero, WJ independence and a client context, target 'K'
                // gives a single clone with WjBegin 0, Client 0 and the consult level's MdtId.
                case 'K':
                    if (0 != oContext.Client)
                    {
                        // separate neue Instanz des Klonen (wenn noch nicht von oben verändert!)
                        if (null == oKontextKlon)
                        {
                            oKontextKlon = ((ICloneable)oContext).Clone() as IContext;
                        }

                        oKontextKlon.Client = 0;
                        oKontextKlon.MdtId = ServiceDataAccess.GetMdtId(oKontextKlon.DatabaseInfo,
                            oKontextKlon.Consult, 0, 0);

                        chHerkunftAltNeu = 'K';
                    }
                    break;

                case 'S':
                    if (0 != oContext.Consult)
                    {
                        // separate neue Instanz des Klonen (wenn noch nicht von oben verändert!)
                        if (null == oKontextKlon)
                        {
                            oKontextKlon = ((ICloneable)oContext).Clone() as IContext;
                        }

                        oKontextKlon.Client = 0;
                        oKontextKlon.MdtId = ServiceDataAccess.GetMdtId(oKontextKlon.DatabaseInfo, 0, 0, 0);
                        chHerkunftAltNeu = 'S';
                    }
                    break;
            }

            return oKontextKlon ?? oContext;
        }

        /// <summary>
        /// Decides whether a Guid may be used for a new block with these key fields. All rows with
        /// the Guid are read. The result is true only if each of them has the context's MdtId, the
        /// expected WJ and the same origin, Anwendung, categories and NameIntern. An unused Guid
        /// therefore passes, as does a Guid whose rows all match this key, while one differing row
        /// makes it fail.
        /// </summary>
        private bool CheckGuid(IContext oContext, EnumContextModus eContextModus,
            Guid oGuidbaustein, char chHerkunft, string strAnwendung,
            string strKategorie1, string strKategorie2, string strKategorie3, string strNameIntern)
        {
            // Example: ContextModus WJUnabhaengig expects rows with WJ 0, while Normal expects the
            // context's WjBegin.
            int iWjTemp = EnumContextModus.Normal != eContextModus ? 0 : oContext.WjBegin;
            IFilter oFilterExistGuid = ServiceStatement.CreateFilter();
            CreateBedingungAndGleich(oContext.DatabaseInfo, ref oFilterExistGuid,
                "ReportBausteine",
                "GuidBaustein",
                oGuidbaustein);
            IReportBausteineList aList = this.ServiceDataAccess.Read<IReportBausteineList>(oContext, oFilterExistGuid);
            foreach (IReportBausteine oBausteinElement in aList)
            {
                if (oBausteinElement.MdtId == oContext.MdtId && oBausteinElement.WJ == iWjTemp)
                {
                    if (oBausteinElement.Herkunft.Equals(chHerkunft)
                        && oBausteinElement.Anwendung.Equals(strAnwendung)
                        && oBausteinElement.Kategorie1.Equals(strKategorie1)
                        && oBausteinElement.Kategorie2.Equals(strKategorie2)
                        && oBausteinElement.Kategorie3.Equals(strKategorie3)
                        && oBausteinElement.NameIntern.Equals(strNameIntern))
                    {
                        continue;
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Legt NICHT in der Datenbank! einen neuen Baustein an.
        /// </summary>
        public RdlBaustein NewBaustein(IContext oContextIn, RdlBausteinServiceParam oParam)
        {
            // Builds an unsaved block from single values. The creation check has already ensured
            // that Anwendung, NameIntern, Herkunft and TypId each hold exactly one value, and that
            // the category arrays are null or hold exactly one non-null value.
            Guard.ArgumentNotNull(oContextIn, "");
            Guard.ArgumentNotNull(oParam, "oParam");

            CheckRdlBausteinServiceParamForNewBaustein(oContextIn, oParam);

            // Die Pflichtfelder vom Param retten ;)
            string strAnwendung = oParam.Anwendung[0];
            // Missing or empty categories and a missing or empty NameOfl are stored as empty
            // strings.
            string strKat1 = oParam.Kategorie1 == null || string.IsNullOrEmpty(oParam.Kategorie1[0]) ? "" : oParam.Kategorie1[0];
            string strKat2 = oParam.Kategorie2 == null || string.IsNullOrEmpty(oParam.Kategorie2[0]) ? "" : oParam.Kategorie2[0];
            string strKat3 = oParam.Kategorie3 == null || string.IsNullOrEmpty(oParam.Kategorie3[0]) ? "" : oParam.Kategorie3[0];
            string strNameIntern = oParam.NameIntern[0];
            string strNameOfl = oParam.NameOfl == null || string.IsNullOrEmpty(oParam.NameOfl[0]) ? "" : oParam.NameOfl[0];
            char chHerkunft = oParam.Herkunft[0];
            EnumBausteinTyp eTypId = oParam.TypId[0];
            // A new Guid unless the caller supplied one. Only the first supplied Guid is used,
            // after every supplied Guid has passed CheckGuid.
            Guid strGuidBausteingruppe = Guid.NewGuid();
            // Evtl.vom Anwender vorgegebene Werte einsetzen
            if (oParam.GuidBaustein != null)
            {
                strGuidBausteingruppe = oParam.GuidBaustein[0];
            }

            char chHerkunftAltNeu = chHerkunft;
            // Only WJUnabhaengig reads WJ-independently here, whereas LeseUmfang treats every mode
            // other than Normal that way.
            bool fWjUnabhaengigEinlesen = oParam.ContextModus == EnumContextModus.WJUnabhaengig;
            IContext oContext = CloneContext(oContextIn, chHerkunft, fWjUnabhaengigEinlesen, out chHerkunftAltNeu);

            IFilter oStatementFilter = ServiceStatement.CreateFilter();
            CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                "ReportBausteine",
                "Herkunft",
                chHerkunftAltNeu);
            CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                "ReportBausteine",
                "Anwendung",
                oParam.Anwendung[0]);
            // Empty categories add no condition, so they match existing rows with any value in
            // that column.
            if (false == string.IsNullOrEmpty(strKat1))
            {
                CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                    "ReportBausteine",
                    "Kategorie1",
                    strKat1);
            }
            if (false == string.IsNullOrEmpty(strKat2))
            {
                CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                    "ReportBausteine",
                    "Kategorie2",
                    strKat2);
            }
            if (false == string.IsNullOrEmpty(strKat3))
            {
                CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                    "ReportBausteine",
                    "Kategorie3",
                    strKat3);
            }
            // A null VersionsNr adds no condition and matches all versions.
            CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                "ReportBausteine",
                "Versionsnummer",
                oParam.VersionsNr);
            CreateBedingungAndGleich(oContext.DatabaseInfo, ref oStatementFilter,
                "ReportBausteine",
                "NameIntern",
                strNameIntern);
          
            Trace("NewBaustein", "", "", null);
            IReportBausteineList oDbBausteinListMdtId1Guid0 =
                ServiceDataAccess.Read<IReportBausteineList>(oContext, oStatementFilter);

            // Any stored row matching origin, Anwendung, the given categories, NameIntern and the
            // version condition makes creation fail.
            if (0 != oDbBausteinListMdtId1Guid0.Count)
            {
                throw new Exception("Baustein existiert bereits. Baustein nicht möglich");
            }

            // The new row is created from the empty list just read, and the RdlBaustein receives
            // both the list and the row.
            IReportBausteine oReportBausteine = oDbBausteinListMdtId1Guid0.NewReportBausteine();

            // Die gerettenen Daten vom Param.
            oReportBausteine.SprachID = "-----";
            // The row starts with the placeholder language '-----', version 0, Rdl '*' and
            // creation and change stamps of the current time and the context's NukoUser. Herkunft
            // is the origin returned by CloneContext.
            oReportBausteine.Herkunft = chHerkunftAltNeu;
            oReportBausteine.Anwendung = strAnwendung;
            oReportBausteine.Kategorie1 = strKat1;
            oReportBausteine.Kategorie2 = strKat2;
            oReportBausteine.Kategorie3 = strKat3;
            oReportBausteine.Versionsnummer = 0;
            oReportBausteine.NameIntern = strNameIntern;
            oReportBausteine.NameOfl = strNameOfl;
            oReportBausteine.GuidBaustein = strGuidBausteingruppe;
            oReportBausteine.TypId = Convert.ToInt16(eTypId);
            oReportBausteine.AngelegtAm = DateTime.Now;
            oReportBausteine.AngelegtVon = oContext.NukoUser;
            oReportBausteine.GeaendertAm = DateTime.Now;
            oReportBausteine.GeaendertVon = oContext.NukoUser;
            oReportBausteine.Beschreibung = "";
            oReportBausteine.Rdl = "*";

            // Der neue Baustein wird mit leerer RDL und als Akutllste Versionsnummer angelegt.
            return new RdlBaustein(oContext, oParam, oDbBausteinListMdtId1Guid0, oReportBausteine);
        }

        /// <summary>
        /// Creates a new block as above, then copies the RDL of each language of the source block
        /// into it; the source is not changed.
        /// </summary>
        public RdlBaustein NewBaustein(IContext oContextIn, RdlBausteinServiceParam oParam, RdlBaustein oBausteinQuelle)
        {
            RdlBaustein oRdlBausteinZiel = NewBaustein(oContextIn, oParam);                
            IList<string> oSprachenQuelle = oBausteinQuelle.GetSprachen();
            foreach (string strSprachId in oSprachenQuelle)
            {
                oRdlBausteinZiel.SetRdl(strSprachId, (string)oBausteinQuelle.GetRdl(strSprachId).Clone());
            }
            return oRdlBausteinZiel;
        }

        public RdlBausteinServiceParam NewBausteinServiceParam()
        {
            return new RdlBausteinServiceParam();
        }
        #region checken der Paramater

        /// <summary>
        /// Validates a string-array parameter in this order: null, empty array, exactly one
        /// element, then each element through the string overload. A null array that fNullOk allows
        /// skips all other checks. Example for NameIntern at creation (false, false, true, false,
        /// true, 256): null throws ArgumentNullException, ['a','b'] fails the exactly-one check,
        /// [''] passes because empty strings are allowed, and a 300-character name throws.
        /// </summary>
        private void CheckParam(string strParamName,
            string[] astrParamWert,
            bool fNullOk,
            bool fArraySizeNullOk,
            bool fExaktEinListenElemente, // Array muss exakt 1 Element haben
            bool fArrayWertNullOk,
            bool fArrayWertLeerOk,
            int iMaxWertZeichen = -1)
        {
            if (false == fNullOk && null == astrParamWert)
            {
                throw new ArgumentNullException("Parameter '" + strParamName + "' darf nicht null sein.");
            }

            if (null == astrParamWert)
            { return; }

            if (false == fArraySizeNullOk && 0 == astrParamWert.Length)
            {
                throw new ArgumentException("Parameter '" + strParamName + "' ist ein Array mit 0 Elementen.");
            }
            if (fExaktEinListenElemente && (1 != astrParamWert.Length))
            {
                throw new ArgumentException("Parameter '" + strParamName + "' muss exakt mit einem Wert gefüllt sein.");
            }
            foreach (string strWert in astrParamWert)
            {
                CheckParam(strParamName, strWert, fArrayWertNullOk, fArrayWertLeerOk, iMaxWertZeichen);
            }
        }

        /// <summary>
        /// An iMaxWertZeichen of -1 turns the length check off. A null value allowed by fWertNullOk
        /// skips the remaining checks.
        /// </summary>
        private void CheckParam(string strParamName,
            string strParamWert,
            bool fWertNullOk,
            bool fWertLeerOk,
            int iMaxWertZeichen = -1)
        {
            if (false == fWertNullOk && null == strParamWert)
            {
                throw new ArgumentNullException("Parameter '" + strParamName + "' darf nicht null sein.");
            }
            if (null == strParamWert)
            { return; }
            if (false == fWertLeerOk && 0 == strParamWert.Length)
            {
                throw new ArgumentException("Parameter '" + strParamName + "' darf nicht leer sein.");
            }
            if (-1 != iMaxWertZeichen && strParamWert.Length > iMaxWertZeichen)
            {
                throw new ArgumentException("Parameter '" + strParamName + "' darf nicht mehr als " + iMaxWertZeichen + " Zeichen lang sein.");
            }
        }

        /// <summary>
        /// Accepts at most as many TypId values as EnumBausteinTyp has members; the values
        /// themselves are not checked.
        /// </summary>
        private void CheckParamTypId(RdlBausteinServiceParam oParam,
            bool fNullOk,
            bool fExaktEinListenElemente) // Array muss exakt 1 Element haben
        {
            if (false == fNullOk && null == oParam.TypId)
            {
                throw new ArgumentNullException("TypId", "Parameter 'TypId' darf nicht null sein.");
            }
            if (null == oParam.TypId)
            { return; }
            if (fExaktEinListenElemente && 1 != oParam.TypId.Length)
            {
                throw new ArgumentException("Nur ein Werte darf in Parameter 'TypId' enthalten sein.");
            }
            if (oParam.TypId.Length > Enum.GetValues(typeof(EnumBausteinTyp)).Length)
            {
                throw new ArgumentException("Zu viele Werte in Parameter 'Herkunft' übergeben.");
            }
        }

        /// <summary>
        /// Each origin must be one of 'S', 'K' or 'I', at most three may be given, and none may
        /// appear twice; the nested loop compares each entry with all later ones. Example:
        /// ['I','I'] fails on the duplicate and ['X'] on the character. Rejecting duplicates also
        /// keeps Dictionary.Add in LeseUmfang from throwing.
        /// </summary>
        private void CheckParamHk(RdlBausteinServiceParam oParam,
         bool fNullOk,
         bool fExaktEinListenElemente) // Array muss exakt 1 Element haben
        {
            if (false == fNullOk && null == oParam.Herkunft)
            {
                throw new ArgumentNullException("Herkunft", "Parameter 'Herkunft' darf nicht null sein.");
            }
            if (null == oParam.Herkunft)
            { return; }
            if (fExaktEinListenElemente && 1 != oParam.Herkunft.Length)
            {
                throw new ArgumentException("Nur ein Werte darf in Parameter 'Herkunft' enthalten sein.");
            }
            if (oParam.Herkunft.Length > 3)
            {
                throw new ArgumentException("Zu viele Werte in Parameter 'Herkunft' übergeben.");
            }

            int iMaxHerkunft = oParam.Herkunft.Length;
            for (int i = 0; i < iMaxHerkunft; i++)
            {
                if (-1 == "SKI".IndexOf(oParam.Herkunft[i]))
                {
                    throw new ArgumentException("Herkunft ungültig. '" + oParam.Herkunft[i] + "' ist keine gültige 'Herkunft'.");
                }
                for (int j = i + 1; j < iMaxHerkunft; j++)
                {
                    if (oParam.Herkunft[i] == oParam.Herkunft[j])
                    {
                        throw new ArgumentException("'Herkunft' '" + oParam.Herkunft[i] + "' ist dopplet angegeben.");
                    }
                }
            }
        }

        /// <summary>
        /// Only null and the element count are checked here; whether a Guid is free is decided by
        /// CheckGuid.
        /// </summary>
        private void CheckParamGuid(RdlBausteinServiceParam oParam,
          bool fNullOk,
          bool fExaktEinListenElemente) // Array muss exakt 1 Element haben
        {
            if (false == fNullOk && null == oParam.GuidBaustein)
            {
                throw new ArgumentNullException("GuidBaustein", "Parameter 'GuidBaustein' darf nicht null sein.");
            }
            if (null == oParam.GuidBaustein)
            { return; }
            if (fExaktEinListenElemente && 1 != oParam.GuidBaustein.Length)
            {
                throw new ArgumentException("Nur ein Werte darf in Parameter 'GuidBaustein' enthalten sein.");
            }
        }

        /// <summary>
        /// Each Anwendung entry must be non-null, non-empty and at most 32 characters long, and the
        /// whole array must also pass RdlReportObjekt.CheckAnwendungZulaessig.
        /// </summary>
        private void CheckParamAnwendung(RdlBausteinServiceParam oParam,
            bool fNullOk,
            bool fArraySizeNullOk,
            bool fExaktEinListenElemente) // Array muss exakt 1 Element haben
        {
            CheckParam("Anwendung", oParam.Anwendung,
                fNullOk, fArraySizeNullOk, fExaktEinListenElemente, false, false, 32);
            if (null != oParam.Anwendung)
            {
                if (!RdlReportObjekt.CheckAnwendungZulaessig(oParam.Anwendung))
                {
                    throw new ArgumentException("Ungültige Anwendungsbezeichnung");
                }
            }
        }

        /// <summary>
        /// Prüft Parameter bei ReadBaustein()
        /// </summary>
        private void CheckRdlBausteinServiceParamForReadBaustein(IContext oContext, RdlBausteinServiceParam oParam)
        {
            // For reads every parameter is optional and may hold several values; only lengths,
            // origin characters, duplicates and counts are enforced.
            Guard.ArgumentNotNull(oParam, "oParam");
            Guard.ArgumentNotNull(oContext, "oContext");

            CheckParamAnwendung(oParam, true, true, false);

            // Weitere Parameter einzeln prüfen und Exceptions auslösen...
            CheckParam("Kategorie1", oParam.Kategorie1, true, true, false, true, true, 32);
            CheckParam("Kategorie2", oParam.Kategorie2, true, true, false, true, true, 32);
            CheckParam("Kategorie3", oParam.Kategorie3, true, true, false, true, true, 32);
            CheckParam("NameIntern", oParam.NameIntern, true, true, false, true, true, 256);
            CheckParam("NameOfl", oParam.NameOfl, true, true, false, true, true, 256);
            CheckParamHk(oParam, true, false);
            CheckParamTypId(oParam, true, false);
            CheckParamGuid(oParam, true, false);
        }

        /// <summary>
        /// Prüft Parameter bei NewBaustein(...)
        /// </summary>
        private void CheckRdlBausteinServiceParamForNewBaustein(IContext oContext, RdlBausteinServiceParam oParam)
        {
            Guard.ArgumentNotNull(oParam, "oParam");
            // Creation rejects BearterMandantenUnabhaengig and requires exactly one Anwendung,
            // NameIntern, Herkunft and TypId. Categories and NameOfl may be null but otherwise
            // hold exactly one value.
            Guard.ArgumentMatchesCondition(EnumContextModus.BearterMandantenUnabhaengig != oParam.ContextModus, "ContextModus 'UnabhaengigVonKontext' bei Neuanlage nicht zulässig");

            CheckParamAnwendung(oParam, false, false, true);
            CheckParam("Kategorie1", oParam.Kategorie1, true, true, true, false, true, 32);
            CheckParam("Kategorie2", oParam.Kategorie2, true, true, true, false, true, 32);
            CheckParam("Kategorie3", oParam.Kategorie3, true, true, true, false, true, 32);
            CheckParam("NameIntern", oParam.NameIntern, false, false, true, false, true, 256);
            CheckParam("NameOfl", oParam.NameOfl, true, true, true, true, true, 256);
            CheckParamHk(oParam, false, true);
            CheckParamTypId(oParam, false, true);
            CheckParamGuid(oParam, true, false);
            if (oParam.GuidBaustein != null)
            {
                // Each supplied Guid is checked against the single key given, and the first one
                // that fails throws.
                foreach (Guid o in oParam.GuidBaustein)
                {
                    // Missing category arrays are passed as "", matching the values NewBaustein
                    // stores for them.
                    if (!CheckGuid(oContext, oParam.ContextModus, o, oParam.Herkunft[0], oParam.Anwendung[0],
                        oParam.Kategorie1 == null ? "" : oParam.Kategorie1[0],
                        oParam.Kategorie2 == null ? "" : oParam.Kategorie2[0],
                        oParam.Kategorie3 == null ? "" : oParam.Kategorie3[0],
                        oParam.NameIntern[0]))
                    {
                        throw new ArgumentException("Guid bereits vorhanden.");
                    }
                }
            }
        }

        private void CheckRdlBausteinForDelete(RdlBaustein oRdlBaustein)
        {
            // Deleting is refused for the context-independent mode and for read-only blocks, both
            // with RdlBausteinExceptionReadOnly, and also for blocks whose RDL is not valid.
            if (oRdlBaustein.ParamBaustein.ContextModus == EnumContextModus.BearterMandantenUnabhaengig)
            {
                throw new RdlBausteinExceptionReadOnly("ContextModus=BearterMandantenUnabhaengig");
            }

            if (oRdlBaustein.IsReadOnly)
            {
                throw new RdlBausteinExceptionReadOnly("ReadOnly=true");
            }

            // Es kann nur wenn der Baustein gültig ist gelöscht werden!
            if (false == oRdlBaustein.IsValidRdl)
            {
                throw new ArgumentException("WriteBaustein() nicht möglich. Baustein ist ungültig." + oRdlBaustein);
            }
        }

        private void CheckRdlBausteinForWrite(RdlBaustein oRdlBaustein)
        {
            // An invalid block gets a message that distinguishes an empty block (Count 0) from one
            // with a bad language value. Validity is checked before the mode and read-only checks,
            // so an invalid read-only block reports the validity error.
            if (false == oRdlBaustein.IsValidRdl)
            {
                if (oRdlBaustein.Count == 0)
                {
                    throw new ArgumentException("WriteBaustein() nicht möglich. Baustein enthält keine Sprache. " + oRdlBaustein);
                }
                else
                {
                    throw new ArgumentException("WriteBaustein() nicht möglich. Mindestens eine Sprache des Bausteins enthält einen ungültigen Wert. " + oRdlBaustein);
                }
            }
            if (oRdlBaustein.ParamBaustein.ContextModus == EnumContextModus.BearterMandantenUnabhaengig)
            {
                throw new RdlBausteinExceptionReadOnly("ContextModus=BearterMandantenUnabhaengig");
            }

            if (oRdlBaustein.IsReadOnly)
            {
                throw new RdlBausteinExceptionReadOnly("ReadOnly=true");
            }
        }

        /// <summary>
        /// Dient zum setzen eines Breakpoints,
        /// um den Backstack im DEbug beim Messagebox.Show() anzugucken.
        /// </summary>
        /// <param name="strMeldung"></param>
        [Conditional("DEBUG")]
        internal static void DebugMessage(string strMeldung)
        {
            // Because of the Conditional attribute, calls to this method, including the evaluation
            // of their arguments, are removed from builds without DEBUG.
            MessageBox.Show(strMeldung, "Baustein Verwaltung", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        #endregion
        #region sortierung



        #region Helper
        /// <summary>
        /// Sort choices handled by BuilDbStatementSortierung.
        /// </summary>
        private enum EnumFelderSortierung
        {
            EKeine = 0,
            EWjUndGuid = 1,
            EVersionsnummer = 2
        }

        /// <summary>
        /// Any value other than EAufsteigend is treated as descending.
        /// </summary>
        private enum EnumFelderSortierungSortOrder
        {
            EAufsteigend = 0,
            EAbsteigend
        }

        /// <summary>
        /// Column sets for BuilDbStatementFelderAuswahl. The numeric values are not the flag column
        /// numbers of its table; the switch there maps between the two.
        /// </summary>
        private enum EnumFelderUmfang
        {
            /// <summary>  Alle Felder gemäß Index      </summary>
            Alle = 0,
            /// <summary>  Nur ein Wert gemäß Index   </summary>
            Eins = 1,
            /// <summary>  Nur Guid und Wj gemäß Index  </summary>
            GuidUndWj = 2,
            /// <summary>  Nur Versionsnummer   </summary>
            Versionsnummer = 3,
            /// <summary>  Nur Rdl gemäß Index </summary>
            Rdl = 4,
            /// <summary> Ohne Rdl </summary>
            OhneRdl = 5,
            /// <summary> Ohne Rdl und Beschreibung </summary>
            OhneRdlOhneBeschreibung = 6 
        }

        /// <summary>
        /// strct um die Bausteine-Parameter-Schlüsselfelder zu sortieren!
        /// </summary>
        private class HelperSortRdlBaustein
        {
            /// <summary>
            /// Key of a found block for the duplicate check in ReadBaustein. All values come from
            /// the block, and only MdtId can be replaced through the second constructor.
            /// </summary>
            public int miMdtId;
            public string mstrAnwendung;
            public string mstrKategorie1;
            public string mstrKategorie2;
            public string mstrKategorie3;
            public string mstrNameIntern;
            public HelperSortRdlBaustein(RdlBaustein oBaustein)
            {
                this.miMdtId = oBaustein.Context.MdtId;
                this.mstrAnwendung = oBaustein.Anwendung;
                this.mstrKategorie1 = oBaustein.Kategorie1;
                this.mstrKategorie2 = oBaustein.Kategorie2;
                this.mstrKategorie3 = oBaustein.Kategorie3;
                this.mstrNameIntern = oBaustein.NameIntern;
            }
            /// <summary>
            /// Builds the same key under another MdtId; ReadBaustein uses it to reserve the key for
            /// the K and S levels.
            /// </summary>
            public HelperSortRdlBaustein(RdlBaustein oBaustein, int iMdtId)
            {
                this.miMdtId = iMdtId;
                this.mstrAnwendung = oBaustein.Anwendung;
                this.mstrKategorie1 = oBaustein.Kategorie1;
                this.mstrKategorie2 = oBaustein.Kategorie2;
                this.mstrKategorie3 = oBaustein.Kategorie3;
                this.mstrNameIntern = oBaustein.NameIntern;
            }
        }

        /// <summary>
        /// interface um Sorted Set mit HelperSortRdlBaustein zu verwenden
        /// </summary>
        private class HelperSortRdlBausteinSorter : IComparer<HelperSortRdlBaustein>
        {
            /// <summary>
            /// Vergleich der HelperSortRdlBaustein, wird bei Set.Add() aufgerufen, liefert Info ob Element schon vorhanden!
            /// </summary>
            public int Compare(HelperSortRdlBaustein x, HelperSortRdlBaustein y)
            {
                int i;
                // Compares MdtId, then Anwendung, the three categories and NameIntern, stopping at
                // the first difference. A result of 0 makes SortedSet treat both keys as the same
                // element. Strings are compared with string.CompareTo, which is culture-sensitive.
                if ((i = x.miMdtId.CompareTo(y.miMdtId)) != 0) return i;
                if ((i = x.mstrAnwendung.CompareTo(y.mstrAnwendung)) != 0) return i;
                if ((i = x.mstrKategorie1.CompareTo(y.mstrKategorie1)) != 0) return i;
                if ((i = x.mstrKategorie2.CompareTo(y.mstrKategorie2)) != 0) return i;
                if ((i = x.mstrKategorie3.CompareTo(y.mstrKategorie3)) != 0) return i;
                if ((i = x.mstrNameIntern.CompareTo(y.mstrNameIntern)) != 0) return i;
                return 0;
            }
        }
        /// <summary>
        /// kapelt ein RպortŞausteine in eine eigene klasse, um nciht auf die komplexe Annotation 
        /// angewiesen zu sein.
        /// </summary>
        private class BausteinListItem
        {
            /// <summary>
            /// Copy of every column of one row, kept so that rows can be restored if a delete
            /// fails.
            /// </summary>
            private readonly string mstrSprachId;
            private readonly char mchHerkunft;
            private readonly string mstrAnwendung;
            private readonly string mstrKategorie1;
            private readonly string mstrKategorie2;
            private readonly string mstrKategorie3;
            private readonly int miVersionsnummer;
            private readonly string mstrNameIntern;
            private readonly string mstrNameOfl;
            private readonly Guid mgGuidBaustein;
            private readonly short miTypId;
            private readonly DateTime mAngelegtAm;
            private readonly string mstrAngelegtVon;
            private readonly DateTime mGeandertAm;
            private readonly string mstrGeandertVon;
            private readonly string mstrBeschreibung;
            private readonly string mstrRdl;


            internal BausteinListItem(IReportBausteine oReportBaustein)
            {
                // Clone on a string returns the same instance, but strings are immutable, so the
                // copy does not change when the row is edited later.
                this.mstrSprachId = (string)oReportBaustein.SprachID.Clone();
                this.mchHerkunft = oReportBaustein.Herkunft;
                this.mstrAnwendung = (string)oReportBaustein.Anwendung.Clone();
                this.mstrKategorie1 = (string)oReportBaustein.Kategorie1.Clone();
                this.mstrKategorie2 = (string)oReportBaustein.Kategorie2.Clone();
                this.mstrKategorie3 = (string)oReportBaustein.Kategorie3.Clone();
                this.miVersionsnummer = oReportBaustein.Versionsnummer;
                this.mstrNameIntern = (string)oReportBaustein.NameIntern.Clone();
                this.mstrNameOfl = (string)oReportBaustein.NameOfl.Clone();
                this.mgGuidBaustein = oReportBaustein.GuidBaustein;
                this.miTypId = oReportBaustein.TypId;
                this.mAngelegtAm = oReportBaustein.AngelegtAm;
                this.mstrAngelegtVon = (string)oReportBaustein.AngelegtVon.Clone();
                this.mGeandertAm = oReportBaustein.GeaendertAm;
                this.mstrGeandertVon = (string)oReportBaustein.GeaendertVon.Clone();
                this.mstrBeschreibung = (string)oReportBaustein.Beschreibung.Clone();
                this.mstrRdl = (string)oReportBaustein.Rdl.Clone();
            }

            internal void Set(ref IReportBausteine oReportBaustein)
            {
                // Writes every stored value back onto the given row object, which is the object
                // that changes.
                oReportBaustein.SprachID = (string)mstrSprachId.Clone();
                oReportBaustein.Herkunft = mchHerkunft;
                oReportBaustein.Anwendung = (string)mstrAnwendung.Clone();
                oReportBaustein.Kategorie1 = (string)mstrKategorie1.Clone();
                oReportBaustein.Kategorie2 = (string)mstrKategorie2.Clone();
                oReportBaustein.Kategorie3 = (string)mstrKategorie3.Clone();
                oReportBaustein.Versionsnummer = miVersionsnummer;
                oReportBaustein.NameIntern = (string)mstrNameIntern.Clone();
                oReportBaustein.NameOfl = (string)mstrNameOfl.Clone();
                oReportBaustein.GuidBaustein = mgGuidBaustein;
                oReportBaustein.TypId = miTypId;
                oReportBaustein.AngelegtAm = mAngelegtAm;
                oReportBaustein.AngelegtVon = (string)mstrAngelegtVon.Clone();
                oReportBaustein.GeaendertAm = mGeandertAm;
                oReportBaustein.GeaendertVon= (string)mstrGeandertVon.Clone();
                oReportBaustein.Beschreibung = (string)mstrBeschreibung.Clone();
                oReportBaustein.Rdl = (string)mstrRdl.Clone();
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
