/*
 * Reads, creates, copies, writes, deletes and renames report objects stored as rows of
 * ReportObjekte, where one report object is the set of rows sharing a GUID. CreateFilter and
 * AddBedingung turn a key (possibly partial) into an And-filter, skipping empty parts, so one
 * filter can match many report objects. Read first fetches every matching row only to collect the
 * distinct GUIDs, then reads each GUID again to build one RdlReportObjekt per GUID. The
 * CreateReport overloads only build unsaved lists after LeereListe has found the target key free;
 * Write stores them, and Rename writes the copy before deleting the old key. Both service
 * dependencies must be set before any method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Keeps the report objects (templates) of the client's database in u_irw_ReportObjekte (alias ReportObjekte): one
    /// row per language and groups, all rows of one report object sharing its GUID.
    /// </summary>
    [Service(typeof(IRdlReportObjektService), AddOnDemand = true)]
    public class RdlReportObjektService : ServiceBase, IRdlReportObjektService
    {
        /// <summary>
        /// The type every filter field is resolved against in AddBedingung.
        /// </summary>
        private const string TypeName = ReportObjekteConstants.TypeName;

        #region Services

        /// <summary>
        /// Every read, existence check, write and delete goes through this dependency.
        /// </summary>
        [ServiceDependency(Type = typeof(IDataAccessService))]
        public IDataAccessService ServiceDataAccess
        {
            set;
            get;
        }

        /// <summary>
        /// Builds the filters and the typed field comparisons added to them.
        /// </summary>
        [ServiceDependency(Type = typeof(IExtendedSqlStatementService))]
        public IExtendedSqlStatementService ServiceStatement
        {
            set;
            get;
        }

        #endregion Services

        #region Hilfsmethoden

        /// <summary>
        /// The filter on the key of a report object; null values (and origin 0) add no condition.
        /// </summary>
        private IFilter CreateFilter(IContext oContext, string strAnwendung, string strAuswertungstyp, string strDokumententyp,
            char chHerkunft, string strName, string strSprache)
        {
            // All conditions are joined with And, so each non-empty argument narrows the match.
            // Example: Anwendung "A", Name "X" and the rest null give two conditions; with all
            // arguments empty the filter has no condition at all.
            IFilter oFilter = ServiceStatement.CreateFilter();
            AddBedingung(oContext, oFilter, ReportObjekteConstants.Properties.Anwendung, strAnwendung);
            AddBedingung(oContext, oFilter, ReportObjekteConstants.Properties.Auswertungstyp, strAuswertungstyp);
            AddBedingung(oContext, oFilter, ReportObjekteConstants.Properties.Dokumententyp, strDokumententyp);
            // A char cannot be null, so (char)0 means "no origin" and is passed as null to be
            // skipped; any other char is compared.
            AddBedingung(oContext, oFilter, ReportObjekteConstants.Properties.HK, chHerkunft == (char)0 ? (object)null : chHerkunft);
            AddBedingung(oContext, oFilter, ReportObjekteConstants.Properties.Name, strName);
            AddBedingung(oContext, oFilter, ReportObjekteConstants.Properties.SprachID, strSprache);
            return oFilter;
        }

        private IFilter CreateFilter(IContext oContext, RdlReportObjektServiceParam oParam)
        {
            // SprachID is part of the filter, so a parameter naming a language limits every read
            // and delete to that language's rows.
            return CreateFilter(oContext, oParam.Anwendung, oParam.Auswertungstyp, oParam.Dokumententyp, oParam.Herkunft, oParam.Name, oParam.SprachID);
        }

        private void AddBedingung(IContext oContext, IFilter oFilter, string strProperty, object oWert)
        {
            // Only null and the empty string are skipped; a boxed Guid or char never equals "", so
            // those always add a condition.
            if (oWert == null || "".Equals(oWert))
            {
                return;
            }
            oFilter.And.Add(ServiceStatement.CreateExtendedField(oContext.DatabaseInfo, TypeName, strProperty).Compare(oWert));
        }

        /// <summary>
        /// The context to read with: independent of the fiscal year means the rows of WJ 0 (as RdlBausteinService reads).
        /// The designer's plain save creates a template it did not find there in this context too.
        /// </summary>
        internal static IContext LeseContext(IContext oContext, bool fWJUnabhaengig)
        {
            // The caller's context is returned as is when year independence is not asked for or
            // WjBegin is already 0; otherwise a clone gets WjBegin 0, leaving the caller's context
            // untouched.
            if (!fWJUnabhaengig || 0 == oContext.WjBegin)
            {
                return oContext;
            }
            IContext oKlon = (IContext)((ICloneable)oContext).Clone();
            oKlon.WjBegin = 0;
            return oKlon;
        }

        private static RdlReportObjektServiceParam ParamVon(RdlReportObjekt oReport)
        {
            // SprachID stays unset, so a parameter built here covers every language of the report
            // object, which Delete(RdlReportObjekt) relies on to remove all its rows.
            return new RdlReportObjektServiceParam
            {
                Anwendung = oReport.MasterMetaDaten.Anwendung,
                Auswertungstyp = oReport.MasterMetaDaten.Auswertungstyp,
                Dokumententyp = oReport.MasterMetaDaten.Dokumententyp,
                Herkunft = oReport.MasterMetaDaten.Herkunft,
                Name = oReport.MasterMetaDaten.Name,
                MitRdlDaten = true,
                MitBildDaten = true
            };
        }

        /// <summary>
        /// An empty list of the key's rows; a report object under that key already there is refused.
        /// </summary>
        private IReportObjekteList LeereListe(IContext oContext, string strAnwendung, string strAuswertungstyp, string strDokumententyp,
            char chHerkunft, string strName)
        {
            // Reads with the key but no language, so a row in any language under that key refuses
            // the creation; when none exists the empty list read here receives the new rows.
            IReportObjekteList oListe = ServiceDataAccess.Read<IReportObjekteList>(oContext,
                CreateFilter(oContext, strAnwendung, strAuswertungstyp, strDokumententyp, chHerkunft, strName, null));
            if (oListe.Count != 0)
            {
                throw new ArgumentException("Report existiert bereits: " + strAnwendung + ", " + strAuswertungstyp + ", " + strDokumententyp + ", " + chHerkunft + " " + strName);
            }
            return oListe;
        }

        #endregion Hilfsmethoden

        #region IRdlReportObjektService

        public RdlReportObjektServiceParam CreateServiceParam()
        {
            // No key field is set, so the filter built from it has no condition, as Test uses it;
            // both data flags are on.
            return new RdlReportObjektServiceParam { MitRdlDaten = true, MitBildDaten = true };
        }

        public bool Exist(IContext oContext, string strAnwendung, string strAuswertungstyp, string strDokumententyp, char chHerkunft, string strName)
        {
            // Like LeereListe, the check ignores the language, so a report object in any language
            // counts as existing.
            return ServiceDataAccess.Exists<IReportObjekteList>(oContext,
                CreateFilter(oContext, strAnwendung, strAuswertungstyp, strDokumententyp, chHerkunft, strName, null));
        }

        public bool Exist(RdlReportObjekt oReport)
        {
            RdlReportObjektServiceParam oParam = ParamVon(oReport);
            return Exist(oReport.Context, oParam.Anwendung, oParam.Auswertungstyp, oParam.Dokumententyp, oParam.Herkunft, oParam.Name);
        }

        /// <summary>
        /// Reads the report objects that match the parameter, each with all its rows (languages and groups).
        /// </summary>
        public IList<RdlReportObjekt> Read(IContext oContext, RdlReportObjektServiceParam oParam, bool fReadOnly, bool fWJUnabhaengig)
        {
            Guard.ArgumentNotNull(oContext, "oContext");
            Guard.ArgumentNotNull(oParam, "oParam");
            // All filters below are built with the read context, which may be a clone with WjBegin
            // 0.
            IContext oLeseContext = LeseContext(oContext, fWJUnabhaengig);
            IReportObjekteList oAlle = ServiceDataAccess.Read<IReportObjekteList>(oLeseContext, CreateFilter(oLeseContext, oParam));

            var aoReports = new List<RdlReportObjekt>();
            // The first read only collects distinct GUIDs; each report object is read again with
            // the parameter's filter plus its GUID. Example: rows G1/de, G1/en and G2/de with no
            // language in the parameter give two report objects, the first holding two rows.
            foreach (Guid oGuid in oAlle.Select(o => o.GUID).Distinct().ToList())
            {
                IFilter oFilter = CreateFilter(oLeseContext, oParam);
                AddBedingung(oLeseContext, oFilter, ReportObjekteConstants.Properties.GUID, oGuid);
                IReportObjekteList oListe = ServiceDataAccess.Read<IReportObjekteList>(oLeseContext, oFilter);
                // Each report object gets its own clone of the parameter, with Anwendung and
                // Dokumententyp taken from its first row, because the parameter may have left them
                // open.
                RdlReportObjektServiceParam oParamReport = (RdlReportObjektServiceParam)oParam.Clone();
                oParamReport.Anwendung = oListe[0].Anwendung;
                oParamReport.Dokumententyp = oListe[0].Dokumententyp;
                aoReports.Add(new RdlReportObjekt(oLeseContext, oParamReport, fReadOnly, true, oListe));
            }
            return aoReports;
        }

        /// <summary>
        /// The one report object that matches the parameter, or null; more than one is refused.
        /// </summary>
        public RdlReportObjekt ReadOnReport(IContext oContext, RdlReportObjektServiceParam oParam, bool fReadOnly, bool fWJUnabhaengig)
        {
            // All matches are read in full before the count is checked; no match gives null
            // through FirstOrDefault.
            IList<RdlReportObjekt> aoReports = Read(oContext, oParam, fReadOnly, fWJUnabhaengig);
            if (aoReports.Count > 1)
            {
                throw new ArgumentException("Mehr als ein Report: " + oParam.ToString());
            }
            return aoReports.FirstOrDefault();
        }

        /// <summary>
        /// A new report object (not yet written) with one language and groups holding the RDL.
        /// </summary>
        public RdlReportObjekt CreateReport(IContext oContext, string strAnwendung, string strAuswertungstyp, string strDokumententyp, string strName, char chHerkunft, string strSprache, int iGruppe1, int iGruppe2, int iGruppe3, string strRdl)
        {
            RdlReportObjektServiceParam oParam = CreateServiceParam();
            oParam.Anwendung = strAnwendung;
            oParam.Auswertungstyp = strAuswertungstyp;
            oParam.Dokumententyp = strDokumententyp;
            oParam.Herkunft = chHerkunft;
            oParam.Name = strName;
            oParam.SprachID = strSprache;

            // The key check comes first, so a taken key throws ArgumentException before any row is
            // built.
            IReportObjekteList oListe = LeereListe(oContext, strAnwendung, strAuswertungstyp, strDokumententyp, chHerkunft, strName);
            // ID 0 and a fresh GUID mark a new report object; every other column is given an
            // explicit value below.
            IReportObjekte oNeu = oListe.NewReportObjekte();
            oNeu.ID = 0;
            oNeu.GUID = Guid.NewGuid();
            oNeu.HK = chHerkunft;
            oNeu.Name = strName;
            oNeu.Beschreibung = "";
            oNeu.SprachID = strSprache;
            oNeu.Anwendung = strAnwendung;
            oNeu.Auswertungstyp = strAuswertungstyp;
            oNeu.Dokumententyp = strDokumententyp;
            oNeu.Gruppe1 = iGruppe1;
            oNeu.Gruppe2 = iGruppe2;
            oNeu.Gruppe3 = iGruppe3;
            oNeu.ObjektDaten = strRdl;
            oNeu.MiniaturBild = new byte[12];
            // Created and changed stamps share one DateTime.Now value; a missing NukoUser is
            // stored as an empty string.
            oNeu.AngelegtAm = DateTime.Now;
            oNeu.AngelegtVon = oContext.NukoUser ?? "";
            oNeu.GeaendertAm = oNeu.AngelegtAm;
            oNeu.GeaendertVon = oNeu.AngelegtVon;
            oNeu.Schreibschutz = 0;
            oNeu.Version = "";
            oNeu.Speicherung = 0;
            oNeu.KBasisName = "";
            oNeu.KBasisGUID = Guid.Empty;
            oNeu.KBasisVersion = "";
            oNeu.KBasisSpeicherung = 0;
            oNeu.SBasisName = "";
            oNeu.SBasisGUID = Guid.Empty;
            oNeu.SBasisVersion = "";
            oNeu.SBasisSpeicherung = 0;
            // Valid from today on, for as long as the database's dates reach.
            oNeu.GueltigVon = DateTime.Today;
            oNeu.GueltigBis = System.Data.SqlTypes.SqlDateTime.MaxValue.Value;
            oNeu.Stichworte = "";
            oListe.Add(oNeu);
            // Nothing is written here; the caller has to pass the result to Write.
            return new RdlReportObjekt(oContext, oParam, false, false, oListe, oNeu);
        }

        public RdlReportObjekt CreateReport(RdlReportObjekt oRdlReportObjekt, string strNewName, char chNewHerkunft)
        {
            // Keeps the source's Anwendung, Auswertungstyp and Dokumententyp and changes only the
            // name and origin.
            return CreateReport(oRdlReportObjekt, oRdlReportObjekt.MasterMetaDaten.Anwendung, oRdlReportObjekt.MasterMetaDaten.Auswertungstyp,
                oRdlReportObjekt.MasterMetaDaten.Dokumententyp, strNewName, chNewHerkunft);
        }

        public RdlReportObjekt CreateReport(RdlReportObjekt oRdlReportObjekt, string strNewAnwendung, string strNewAuswertungstyp, string strNewDokumententyp, string strNewName, char chNewHerkunft)
        {
            // The source report object's context is used both for the key check and for the copy.
            return CreateReport(oRdlReportObjekt.Context, oRdlReportObjekt, strNewAnwendung, strNewAuswertungstyp, strNewDokumententyp, strNewName, chNewHerkunft);
        }

        /// <summary>
        /// A copy (not yet written) of every language and groups of the report object under a new GUID and key.
        /// </summary>
        public RdlReportObjekt CreateReport(IContext oContext, RdlReportObjekt oRdlReportObjekt, string strNewAnwendung, string strNewAuswertungstyp, string strNewDokumententyp, string strNewName, char chNewHerkunft)
        {
            Guard.ArgumentNotNull(oRdlReportObjekt, "oRdlReportObjekt");
            // The new key must be free in the target context before any row is copied.
            IReportObjekteList oListe = LeereListe(oContext, strNewAnwendung, strNewAuswertungstyp, strNewDokumententyp, chNewHerkunft, strNewName);
            Guid oGuid = Guid.NewGuid();
            // One GUID for all copied rows holds them together as a single report object, while
            // each row keeps its own language and groups.
            foreach (IReportObjekte oAlt in oRdlReportObjekt.ListeAlleGelesenen)
            {
                IReportObjekte oNeu = oListe.NewReportObjekte();
                // Copies every column index from ID to Stichworte inclusive, then overwrites the
                // GUID and the key columns with the new values.
                for (int i = ReportObjekteConstants.PropertiesInt.ID; i <= ReportObjekteConstants.PropertiesInt.Stichworte; i++)
                {
                    oNeu[i] = oAlt[i];
                }
                oNeu.GUID = oGuid;
                oNeu.Anwendung = strNewAnwendung;
                oNeu.Auswertungstyp = strNewAuswertungstyp;
                oNeu.Dokumententyp = strNewDokumententyp;
                oNeu.Name = strNewName;
                oNeu.HK = chNewHerkunft;
                oListe.Add(oNeu);
            }
            // ParamVon brings the data flags and leaves the language open; its key fields are then
            // replaced by the new ones.
            RdlReportObjektServiceParam oParam = ParamVon(oRdlReportObjekt);
            oParam.Anwendung = strNewAnwendung;
            oParam.Auswertungstyp = strNewAuswertungstyp;
            oParam.Dokumententyp = strNewDokumententyp;
            oParam.Name = strNewName;
            oParam.Herkunft = chNewHerkunft;
            return new RdlReportObjekt(oContext, oParam, false, false, oListe);
        }

        /// <summary>
        /// Writes the report object's rows (new, changed and removed languages) in the database.
        /// </summary>
        public void Write(RdlReportObjekt oReport)
        {
            Guard.ArgumentNotNull(oReport, "oReport");
            // A read-only report object is refused before any database access.
            if (oReport.IsReadOnly)
            {
                throw new AccessViolationException("ReadOnly Objekt");
            }
            // The whole list is handed over in one call; for a copy it holds the rows built by
            // CreateReport.
            ServiceDataAccess.Write<IReportObjekteList>(oReport.Context, oReport.ListeAlleGelesenen);
        }

        public void Write(IList<RdlReportObjekt> oReportListe)
        {
            // Written one at a time; an exception stops the loop, so earlier report objects stay
            // written and later ones are not.
            foreach (RdlReportObjekt oReport in oReportListe)
            {
                Write(oReport);
            }
        }

        public void Delete(RdlReportObjekt oReport)
        {
            // Deletes by key without language, so every language of the report object goes, and
            // write protection is respected.
            Delete(oReport.Context, ParamVon(oReport), false);
        }

        /// <summary>
        /// Deletes the report objects that match the parameter; a write-protected one is refused unless fSchreibschutzNichtBeachten.
        /// </summary>
        public void Delete(IContext oContext, RdlReportObjektServiceParam oParam, bool fSchreibschutzNichtBeachten)
        {
            IFilter oFilter = CreateFilter(oContext, oParam);
            // The same filter serves the protection check and the delete, so the check covers
            // exactly the rows to be removed; one row with Schreibschutz other than 0 refuses the
            // whole delete.
            if (!fSchreibschutzNichtBeachten && ServiceDataAccess.Read<IReportObjekteList>(oContext, oFilter).Any(o => o.Schreibschutz != 0))
            {
                throw new AccessViolationException("Report schreibgeschützt: " + oParam.ToString());
            }
            ServiceDataAccess.Delete<IReportObjekteList>(oContext, oFilter);
        }

        public void Rename(RdlReportObjekt oRdlReportObjektNew, RdlReportObjekt oRdlReportObjektDelete)
        {
            // The new rows are written first, so if that write fails the old ones are still in
            // place.
            Write(oRdlReportObjektNew);
            Delete(oRdlReportObjektDelete);
        }

        /// <summary>
        /// Writes the report object under its new key and deletes it under the old one.
        /// </summary>
        public void Rename(RdlReportObjekt oRdlReportObjekt, string strNewAnwendung, string strNewAuswertungstyp, string strNewDokumententyp, string strNewName, char chNewHerkunft)
        {
            // CreateReport throws if the new key is already taken, before anything is written or
            // deleted.
            Rename(CreateReport(oRdlReportObjekt, strNewAnwendung, strNewAuswertungstyp, strNewDokumententyp, strNewName, chNewHerkunft), oRdlReportObjekt);
        }

        /// <summary>
        /// Reads every report object of the context and checks each of its rows (RdlReportObjekt.Dump).
        /// </summary>
        public void Test(IContext oContext)
        {
            // Reads every report object read-only, in the context's own fiscal year rather than
            // WjBegin 0.
            foreach (RdlReportObjekt oReport in Read(oContext, CreateServiceParam(), true, false))
            {
                oReport.Dump(oReport.Name);
            }
        }

        #endregion IRdlReportObjektService
    }
}
