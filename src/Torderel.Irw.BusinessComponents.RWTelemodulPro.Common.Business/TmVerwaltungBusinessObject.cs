/*
 * Reads, writes, deletes and numbers TmVerwaltung rows and their blob rows through the framework
 * data access service, and filters every select built on those business objects to DelVersion
 * equal to Int32.MaxValue. Most entry points first resolve a target Context. They look up an MdtId
 * for the case's Berater and Mandant, load that MdtId's WjBeg/WjEnd ranges over a managed SQL
 * connection (Connect2Database, then GetWJs), and let GetWjContext pick a range. When nothing
 * fits, they fall back to the MdtId returned for 0/0/0. Read results and rows about to be written
 * pass through the Nuko filters, which rebuild the lists with only the rows the current principal
 * may see. The lazy IField getters share contextTemp, which callers must set before first use.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.IO;
using System.Collections.ObjectModel;
using System.Threading;
using Torderel.ConfigDB.Interfaces;
using Torderel.Framework.Data;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;
using Torderel.Framework.Security;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.Security.DataObjectLocking;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// An instance keeps its cached field objects for its whole lifetime. Every filter built
    /// through FieldID, FieldMdtId and FieldWJ therefore uses the DatabaseInfo of whichever
    /// contextTemp was set when each getter was first read.
    /// </summary>
    internal class TmVerwaltungBusinessObject
    {
        /// <summary>
        /// The data access service
        /// </summary>
        private IDataAccessService dataAccessService;

        /// <summary>
        /// Used only by FixCounter, for its raw MAX query and its stored-procedure call.
        /// </summary>
        private ISqlDataAccessService sqlDataAccessService;

        /// <summary>
        /// The statement service
        /// </summary>
        private IExtendedSqlStatementService statementService;

        /// <summary>
        /// The connection manager
        /// </summary>
        private IConnectionManager connectionManager;
        /// <summary>
        /// Set to a clone of the caller's context by Delete and GetExistingIdAndDelete just before
        /// a field getter is read. The getters dereference it, so reading one while it is still
        /// null and uncached throws NullReferenceException.
        /// </summary>
        private Context contextTemp;
        private ITmEnvironmentService tmEnvironmentService;
        /// <summary>
        /// The extended security manager.
        /// </summary>
        private readonly IExtendedSecurityManager extendedsecurityManagerHandler;

        private IAuthenticationService authenticationService;
        private IAuthorizationService authorizationService;

        #region Fields
        /// <summary>
        /// Each is created lazily by the matching property and then reused; nothing resets them.
        /// </summary>
        private IField fieldID;
        private IField fieldMdtId;
        private IField fieldWJ;
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="TmVerwaltungBusinessObject"/> class.
        /// </summary>
        /// <param name="dataAccessService">The data access service.</param>
        /// <param name="statementService">The statement service.</param>
        /// <param name="connectionManager">The connection manager.</param>
        /// <param name="tmEnvironmentService"></param>
        /// <param name="extendedsecurityManagerHandler"></param>
        public TmVerwaltungBusinessObject(
            IDataAccessService dataAccessService,
            ISqlDataAccessService sqlDataAccessService,
            IExtendedSqlStatementService statementService,
            IConnectionManager connectionManager,
            ITmEnvironmentService tmEnvironmentService,
            IExtendedSecurityManager extendedsecurityManagerHandler,
            IAuthenticationService authenticationService,
            IAuthorizationService authorizationService)
        {
            // Only these two are checked. authenticationService is used when the principal is not
            // a TorderelPrincipal, and extendedsecurityManagerHandler when it is a NukoPrincipal.
            Guard.ArgumentNotNull(dataAccessService, "dataAccessService");
            Guard.ArgumentNotNull(statementService, "statementService");
            this.dataAccessService = dataAccessService;
            this.sqlDataAccessService = sqlDataAccessService;
            this.statementService = statementService;
            this.connectionManager = connectionManager;
            this.tmEnvironmentService = tmEnvironmentService;
            this.extendedsecurityManagerHandler = extendedsecurityManagerHandler;
            this.authenticationService = authenticationService;
            this.authorizationService = authorizationService;

            const string instRoleTagOfTmModule = "IRW00135";
            // Authenticate runs first, and the next test reads Thread.CurrentPrincipal again, so
            // that test sees whatever principal authentication leaves on the thread.
            if (!(System.Threading.Thread.CurrentPrincipal is TorderelPrincipal))
            {
                authenticationService.Authenticate();
            }

            if (System.Threading.Thread.CurrentPrincipal is NukoPrincipal)
            {
                // Both extensions use application scope with null for the two middle arguments,
                // and they are made only when the principal is a NukoPrincipal.
                extendedsecurityManagerHandler.SecurityManager.ExtendPrincipal(instRoleTagOfTmModule, null, null, AuthorizationEntryScope.Application);
                // Client-specific access of "IRW20000" authorization
                extendedsecurityManagerHandler.SecurityManager.ExtendPrincipal("IRW20000", null, null, AuthorizationEntryScope.Application);
            }
        }

        /// <summary>
        /// Gets the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="param">The parameter.</param>
        /// <returns></returns>
        internal ServiceResultValueBase<ITmVerwaltungList> Get(Context context, TmVerwaltungParams param)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");
            ITmVerwaltungList readResult = null;
            this.statementService.CreateFilter();

            // Starts from the complete select of the BoTmVerwaltung object; each call that follows
            // appends one more AND condition to its Where.
            IExtendedSelectStatement statement = this.statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung);

            // Only rows whose DelVersion equals Int32.MaxValue are read; every select in this
            // class built on BoTmVerwaltung or BoTmVerwaltungBlob opens with this condition.
            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);

            // A null VersandstatusAmpel does not mean "no filter": it selects rows whose column IS
            // NULL, while a value selects rows equal to it, so the two result sets never overlap.
            if (param.VersandstatusAmpel == null)
            {
                IExtendedField fieldVersandstatusAmpel = this.statementService.CreateExtendedField(context.DatabaseInfo,
                    TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.VersandstatusAmpel);
                IIsNullCondition isNullConditionVersandstatusAmpel = this.statementService.CreateIsNullCondition(fieldVersandstatusAmpel, false);
                statement.Where.And.Add(isNullConditionVersandstatusAmpel);
            }
            else
                statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.VersandstatusAmpel, param.VersandstatusAmpel, CompareType.Equal);
            // Id and WJ are optional. A null Id skips its condition, and WJ skips its condition
            // both for -1 and for null, so either value reads all years.
            if (param.Id != null)
                statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.DB_COLUMN_NAME_LFDNR, param.Id, CompareType.Equal);
            if (param.WJ != -1)
            {
                if (param.WJ != null)
                    statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.DB_COLUMN_NAME_WJ, param.WJ, CompareType.Equal);
            }

            // The inner join with u_dzs_MdtIdTab on MdtId, limited to RecyclerNr 0, drops every
            // row whose MdtId has no such entry in that table.
            IExtendedDataSource dataSourceMdtIdTab = this.statementService.CreateExtendedDataSource(
                context.DatabaseInfo,
                "u_dzs_MdtIdTab", "MdtIdTab");

            IField fieldMdtId = dataSourceMdtIdTab.CreateFieldFromProperty(TmVerwaltungKonstanten.MdtId, string.Empty);
            IField fieldRecyclerNr = dataSourceMdtIdTab.CreateFieldFromProperty("RecyclerNr", string.Empty);

            // projectField is the MdtId column already in the complete select list, so the join
            // compares the joined table's MdtId with the main object's MdtId.
            IForSelect projectField = statement.SelectFields.GetItemByOutputName(TmVerwaltungKonstanten.MdtId);

            IExtendedJoin dataSourceJoin = this.statementService.CreateExtendedJoin(JoinType.InnerJoin, statement.From, dataSourceMdtIdTab);
            dataSourceJoin.On.And.Add(fieldMdtId.Compare(projectField, CompareType.Equal));
            // The join wraps the old From, so it must be built before From is replaced here.
            statement.From = dataSourceJoin;
            statement.Where.And.Add(fieldRecyclerNr.Compare(0, CompareType.Equal));

            // The read runs under an infinite timeout manager, which is disposed right after the
            // read.
            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                readResult = dataAccessService.ReadSmartList<ITmVerwaltungList>(context.DatabaseInfo, statement, readManager);
            }

            // The Nuko filter runs after the database read. The returned list can therefore hold
            // fewer rows than the query matched, and none at all if the administration permission
            // check fails.
            FilterWithNukoSmartList(ref readResult, context);

            return new ServiceResultValueBase<ITmVerwaltungList>(readResult);
        }

        #region "GetNextId Methode zum holen der letzen LfdNr aus Connection"

        /// <summary>
        /// Built once from contextTemp.DatabaseInfo, Configuration.TmVerwaltung and the LfdNr
        /// column name, then cached in fieldID.
        /// </summary>
        private IField FieldID
        {
            get
            {
                if (this.fieldID == null)
                    this.fieldID = this.statementService.CreateExtendedField(this.contextTemp.DatabaseInfo, Configuration.TmVerwaltung, TmVerwaltungKonstanten.DB_COLUMN_NAME_LFDNR);
                return this.fieldID;
            }
        }

        /// <summary>
        /// Same lazy pattern as FieldID for the MdtId column; it needs contextTemp to be set on
        /// first read.
        /// </summary>
        private IField FieldMdtId
        {
            get
            {
                if (this.fieldMdtId == null)
                    this.fieldMdtId = this.statementService.CreateExtendedField(this.contextTemp.DatabaseInfo, Configuration.TmVerwaltung, DataObjectConstants.DB_COLUMN_NAME_MDTID);
                return this.fieldMdtId;
            }
        }

        /// <summary>
        /// Same lazy pattern for the WJ column; the first read fixes the DatabaseInfo for the
        /// instance's lifetime.
        /// </summary>
        private IField FieldWJ
        {
            get
            {
                if (this.fieldWJ == null)
                    this.fieldWJ = this.statementService.CreateExtendedField(this.contextTemp.DatabaseInfo, Configuration.TmVerwaltung, DataObjectConstants.DB_COLUMN_NAME_WJ);
                return this.fieldWJ;
            }
        }
        #endregion

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        internal ServiceResultValueBase<ITmVerwaltungList> GetAll(Context context)
        {
            // Unlike Get, there is no VersandstatusAmpel, Id or WJ condition and no join with
            // u_dzs_MdtIdTab: every non-deleted row is read and then passed through the Nuko
            // filter.
            Guard.ArgumentNotNull(context, "context");
            ITmVerwaltungList readResult = null;
            this.statementService.CreateFilter();

            IExtendedSelectStatement statement = this.statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung);

            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);

            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                readResult = dataAccessService.ReadSmartList<ITmVerwaltungList>(context.DatabaseInfo, statement, readManager);
            }

            FilterWithNukoSmartList(ref readResult, context);

            return new ServiceResultValueBase<ITmVerwaltungList>(readResult);
        }

        /// <summary>
        /// Deletes each requested case that appears among the rows this principal may see. It
        /// returns the value of the blob Delete call for the last matched case, or 0 when nothing
        /// matched, idsToDelete is empty or the read list is empty.
        /// </summary>
        internal int Delete(Context context, ICollection<TMCase> idsToDelete)
        {
            var result = 0;
            // Only cases present in this filtered list can be deleted, so a requested case that
            // the principal may not see is skipped without an error.
            var readResult = this.GetAll(context).Value;
            FilterWithNukoSmartList(ref readResult, context);

            #region MultiSelect erlaubt es dass man mehrere TMCases zum löschen freigibt.
            if (idsToDelete.Count > 0 && readResult != null && readResult.Count != 0)
            {
                foreach (TMCase tmcase in idsToDelete)
                {
                    ITmVerwaltung caseData = null;
                    foreach (var data in readResult)
                    {
                        // A case matches only on all three keys (LfdNr to Id, MdtId to MdtId, WJ
                        // to WjBegin), and the first matching row ends the search.
                        if (data.LfdNr == tmcase.Id && data.MdtId == tmcase.MdtId && data.WJ == tmcase.WjBegin)
                        {
                            caseData = data;
                            break;
                        }
                    }

                    if (caseData != null)
                    {
                        Context tmpcontext = null;
                        // With Berater and Mandant set and CheckBM true, the delete context
                        // carries the row's MdtId, Berater, Mandant and WJ; otherwise it is
                        // Context(db, 1, 0, 0, 0). Example: row MdtId 7, Berater 10, Mandant 20,
                        // WJ w with CheckBM true gives Context(db, 7, 10, 20, w).
                        if (caseData.Berater != null && caseData.Mandant != null)
                        {
                            if (CheckBM(context, caseData.Berater.Value, caseData.Mandant.Value))
                            {
                                tmpcontext = new Context(context.DatabaseInfo, caseData.MdtId, caseData.Berater.Value, caseData.Mandant.Value, caseData.WJ);
                            }
                            else
                            {
                                tmpcontext = new Context(context.DatabaseInfo, 1, 0, 0, 0);
                            }
                        }
                        else
                        {
                            tmpcontext = new Context(context.DatabaseInfo, 1, 0, 0, 0);
                        }
                        // The filter is one OR holding a single AND of LfdNr, MdtId and WJ, so
                        // each iteration addresses exactly the one matched case.
                        IFilter filter = statementService.CreateFilter();
                        IOrCondition orCond = statementService.CreateOrCondition();
                        IAndCondition andCond = statementService.CreateAndCondition();

                        // contextTemp must be assigned before FieldID, FieldMdtId or FieldWJ is
                        // first read, because their lazy getters take its DatabaseInfo.
                        contextTemp = (Context)context.Clone();
                        andCond.Add(FieldID.Compare(tmcase.Id, CompareType.Equal));
                        andCond.Add(FieldMdtId.Compare(tmcase.MdtId, CompareType.Equal));
                        andCond.Add(FieldWJ.Compare(tmcase.WjBegin, CompareType.Equal));
                        orCond.Add(andCond);

                        filter.And.Add(orCond);

                        tmpcontext.TransactionDescription = "KontoNotizen";
                        // The same filter deletes from the main list and then from the blob list,
                        // and result keeps the second call's value.
                        result = dataAccessService.Delete<ITmVerwaltungList>(tmpcontext, filter);
                        result = dataAccessService.Delete<ITmVerwaltung_BlobList>(tmpcontext, filter);
                    }
                }
            }
            #endregion

            return result;
        }

        /// <summary>
        /// determine next id
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="tmlvCase">the instance object of the active tm case</param>
        /// <returns>the next id</returns>
        internal int GetNextId(Context context, ref ITmVerwaltung tmlvCase)
        {
            // Resolves a target Context in one of three ways, calls FixCounter for the resolved
            // MdtId where it has one, then asks CreateIdentifier for an id for that context's
            // MdtId and WjBegin.
            var nextId = -1;
            var caseContext = (Context)context.Clone();
            // With both Berater and Mandant set, a WJ of -1 means the year must be found among the
            // loaded WJ ranges; any other WJ is used as given.
            if (tmlvCase.Berater != null && tmlvCase.Mandant != null)
            {
                if (tmlvCase.WJ == -1)
                {
                    int mdtid = 0;
                    caseContext = (Context)context.Clone();
                    // MdtId for this Berater and Mandant; every GetMdtId call in this class passes
                    // 0 as the last argument.
                    mdtid = dataAccessService.GetMdtId(context.DatabaseInfo, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, 0);
                    // The table starts with one int column named by TmVerwaltungKonstanten.WJ and
                    // a default view sorted by WJASC. Connect2Database fills WjBeg and WjEnd into
                    // it, and GetWJs walks the sorted view.
                    DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                    datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                    datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                    Connect2Database(context, mdtid, ref datHolSettingsMandWJ);
                    Collection<DatHolUserMandUebWJ> datHolUserMandWJs = GetWJs(ref datHolSettingsMandWJ);
                    // GetWjContext replaces caseContext and, when no range fits, also replaces
                    // mdtid with the 0/0/0 MdtId. FixCounter then uses that mdtid with the chosen
                    // WjBegin.
                    GetWjContext(context, tmlvCase, ref caseContext, ref mdtid, datHolUserMandWJs);
                    datHolSettingsMandWJ.Dispose();
                    FixCounter(context, tmlvCase, mdtid, caseContext.WjBegin);
                }
                else
                {
                    int MdtId = 0;
                    caseContext = (Context)context.Clone();
                    // Only a successful CheckBM leads to a Berater/Mandant MdtId. Otherwise MdtId
                    // stays 0 and the else branch switches to the 0/0/0 MdtId with a zeroed
                    // context.
                    bool result = CheckBM(context, tmlvCase.Berater.Value, tmlvCase.Mandant.Value);
                    if (result)
                    {
                        MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, 0);
                    }
                    if (MdtId != 0)
                    {
                        FixCounter(context, tmlvCase, MdtId, tmlvCase.WJ);
                        caseContext = new Context(context.DatabaseInfo, MdtId, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, tmlvCase.WJ);
                        caseContext.TransactionDescription = "KontoNotizen";
                    }
                    else
                    {
                        MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                        caseContext = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                        caseContext.TransactionDescription = "KontoNotizen";
                        // FixCounter is skipped when even the 0/0/0 lookup returns 0.
                        if (MdtId != 0)
                        {
                            FixCounter(context, tmlvCase, MdtId, caseContext.WjBegin);
                        }
                    }
                }
            }
            else
            {
                // With Berater or Mandant missing, the case is numbered under the MdtId returned
                // for 0/0/0, with Berater, Mandant and WJ all 0 in the context.
                var MdtId = 1;
                caseContext = (Context)context.Clone();
                MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                Connect2Database(context, MdtId, ref datHolSettingsMandWJ);
                caseContext = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                caseContext.TransactionDescription = "KontoNotizen";
                datHolSettingsMandWJ.Dispose();
                FixCounter(context, tmlvCase, MdtId, caseContext.WjBegin);
            }
            // CreateIdentifier gets the resolved MdtId and WjBegin; in each branch where
            // FixCounter ran, it ran for the same MdtId.
            nextId = dataAccessService.CreateIdentifier<TmVerwaltungList>(caseContext.DatabaseInfo, caseContext.MdtId, caseContext.WjBegin);
            return nextId;
        }

        #region CreateIdentifier Korrektur LfdNr UebermittlungsZaehler

        /// <summary>
        /// Reads MAX(LfdNr) for the MdtId and WJ and passes that maximum plus 1 as MinTop to
        /// TORDEREL.p_p_dzs_SeqNum_StockUp for pool IRW_Data, subpool TmVerwaltungList. Example: a
        /// highest LfdNr of 41 for MdtId 7 gives MinTop 42. If there is no row or the maximum is
        /// NULL, nothing is called.
        /// </summary>
        private void FixCounter(Context context, ITmVerwaltung tmlvCase, int mdtId, int WJ)
        {
            string SqlTop = string.Format("select MAX(LfdNr) from torderel.u_tm_Verwaltung where MdtId={0} and WJ={1}", mdtId, WJ);
            using (IDataReader dataReaderTop = sqlDataAccessService.ExecuteReader(context.DatabaseInfo, SqlTop))
            {
                if (dataReaderTop.Read() && !dataReaderTop.IsDBNull(0))
                {
                    int nextID = dataReaderTop.GetInt32(0) + 1;
                    // The argument array alternates parameter names and values: MdtId, WJ, Pool,
                    // SubPool and MinTop.
                    sqlDataAccessService.ExecuteStoredProcedure(context.DatabaseInfo,
                                                                "TORDEREL.p_p_dzs_SeqNum_StockUp",
                                                                new object[]{
                                                                                "MdtId", mdtId, 
                                                                                "WJ", WJ,
                                                                                "Pool", "IRW_Data",
                                                                                "SubPool", "TmVerwaltungList",
                                                                                "MinTop", nextID
                                                                            }
                                                               );
                }
            }
        }
        #endregion

        /// <summary>
        /// write Tm-Informations
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="tmlvCaseList">Tm-Informations</param>
        /// <param name="tmlvCaseBlobList">Tm-Blob-Informationen</param>
        /// <returns></returns>
        internal int Write(Context context, ITmVerwaltungList tmlvCaseList, ITmVerwaltung_BlobList tmlvCaseBlobList)
        {
            // This changes the caller's context object itself, not a copy.
            context.TransactionDescription = "KontoNotizen";
            var result = 0;
            int count = 0;
            // Each case is written on its own: it is copied into a fresh one-item list and paired
            // with the blob at the same index. tmlvCaseBlobList must therefore follow
            // tmlvCaseList's order and be at least as long.
            foreach (ITmVerwaltung newData in tmlvCaseList)
            {
                ITmVerwaltungList singleVerwaltungList = new TmVerwaltungList();
                ITmVerwaltung singleVerwaltungData = (ITmVerwaltung)singleVerwaltungList.AddNew();

                ITmVerwaltung_BlobList singleVerwaltungBlobList = new TmVerwaltung_BlobList();
                ITmVerwaltung_Blob singleVerwaltungBlobData = (ITmVerwaltung_Blob)singleVerwaltungBlobList.AddNew();

                /* Datenkopie mit Dereferenzierung für IBaseobjekt
                 * */
                if (singleVerwaltungData != null)
                {
                    // Copies every property by name from the caller's item into the new item. The
                    // copy is taken before newData.MdtId may be set to -1 below, so the written
                    // item keeps the original MdtId.
                    StringCollection propertyNames = singleVerwaltungData.GetPropertyNames();

                    foreach (string propertyName in propertyNames)
                    {
                        singleVerwaltungData[propertyName] = newData[propertyName];
                    }
                }

                if (singleVerwaltungBlobData != null)
                {
                    StringCollection propertyNames = singleVerwaltungBlobData.GetPropertyNames();

                    foreach (string propertyName in propertyNames)
                    {
                        // count picks the blob that belongs to this case; an index past the blob
                        // list's end fails here.
                        singleVerwaltungBlobData[propertyName] = tmlvCaseBlobList[count][propertyName];
                    }
                }

                int MdtId = 1;
                var ncontext = (Context)context.Clone();
                // The MdtId lookup and range loading run only when both Berater and Mandant are
                // set. When just one of them is set, ncontext stays a plain clone of the caller's
                // context.
                if (newData.Berater != null && newData.Mandant != null)
                {
                    MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, newData.Berater.Value, newData.Mandant.Value, 0);
                    DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);

                    // A case whose MdtId differs from the looked-up one gets MdtId -1, which makes
                    // GetWjContext search the WJ ranges instead of reusing the case's own WJ. The
                    // caller's item is changed here.
                    if (newData.MdtId != MdtId)
                        newData.MdtId = -1;
                    datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                    datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                    Connect2Database(context, MdtId, ref datHolSettingsMandWJ);
                    Collection<DatHolUserMandUebWJ> datHolUserMandWJs = GetWJs(ref datHolSettingsMandWJ);
                    GetWjContext(context, newData, ref ncontext, ref MdtId, datHolUserMandWJs);
                    datHolSettingsMandWJ.Dispose();
                }
                // With bWriting true, the one-item lists are replaced by filtered copies that may
                // be empty. An item whose Berater, Mandant and Jahr are all null is kept whenever
                // the administration permission check succeeds.
                FilterWithNuko(ref singleVerwaltungList, ref singleVerwaltungBlobList, true);
                // With both Berater and Mandant null, the item is written under the 0/0/0 MdtId
                // with a zeroed context.
                if (newData.Berater == null && newData.Mandant == null)
                {
                    MdtId = 1;
                    ncontext = (Context)context.Clone();
                    MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                    DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                    datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                    datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                    Connect2Database(context, MdtId, ref datHolSettingsMandWJ);
                    ncontext = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                    ncontext.TransactionDescription = "KontoNotizen";
                }
                // Only the main list's write results are summed into the return value; the blob
                // write's result is not read.
                result += dataAccessService.Write(ncontext, singleVerwaltungList).Value;
                dataAccessService.Write(ncontext, singleVerwaltungBlobList);
                // count advances for every case, so the blob index stays aligned even when
                // filtering emptied a list.
                count++;
            }
            return result;
        }

        /// <summary>
        /// Get Table With Wjs from MdtId
        /// </summary>
        /// <param name="datHolSettingsMandWJ"></param>
        /// <returns>Tabelle mit allen wj zu den übergebenen MdtId</returns>
        public Collection<DatHolUserMandUebWJ> GetWJs(ref DataTable datHolSettingsMandWJ)
        {
            // Turns each row of the sorted default view into a range that holds WjBeg and WjEnd as
            // ints and as DateTime values. The collection keeps the view's order, which
            // GetWjContext uses to treat the last entry differently.
            Collection<DatHolUserMandUebWJ> result = new Collection<DatHolUserMandUebWJ>();
            DatHolUserMandUebWJ wj;
            foreach (DataRowView row in datHolSettingsMandWJ.DefaultView)
            {
                wj = new DatHolUserMandUebWJ();
                wj.WjBeg = Convert.ToInt32(row["WjBeg"], System.Globalization.CultureInfo.InvariantCulture);
                wj.WjEnd = Convert.ToInt32(row[TmVerwaltungKonstanten.WjEnd], System.Globalization.CultureInfo.InvariantCulture);
                wj.WjBegDt = Torderel.Irw.Kernel.DateTimeHelper.ConvertJJJJMMTTToDateTime(wj.WjBeg);
                wj.WjEndDt = Torderel.Irw.Kernel.DateTimeHelper.ConvertJJJJMMTTToDateTime(wj.WjEnd);
                result.Add(wj);
            }
            return result;
        }

        #region Connect2Database and other SQL Thingis
        /// <summary>
        /// The key is a fixed prefix plus the database path, so all calls for the same path share
        /// one connection entry in the connection manager.
        /// </summary>
        private static string GetTorderelConnectionKey(string dbPathName)
        {
            var key = "Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.Business.SettingsDatHolUserMandUeb:" + dbPathName;
            return key;
        }

        public void Connect2Database(Context context, int contextWJ, ref DataTable datHolSettingsMandWJ)
        {
            // The path combines Datapath and DatabaseName and serves both as the connection key
            // source and as the path registered with a new connection. The value passed as
            // contextWJ ends up in the MdtId condition of the query, and callers pass an MdtId.
            string databasePath = Path.Combine(context.DatabaseInfo.Datapath, context.DatabaseInfo.DatabaseName);
            string connectionKey = GetTorderelConnectionKey(databasePath);
            SqlDataAdapter torderelSqlDataAdapter = new SqlDataAdapter();
            ITorderelSqlConnection TorderelSqlConnection;
            var connManager = this.connectionManager;
            // Get throws ConnectionManagementException when no connection is registered under the
            // key. The catch then registers one for this path and database user and fetches it
            // again.
            try
            {
                TorderelSqlConnection = connManager.Get(connectionKey);
            }
            catch (ConnectionManagementException)
            {
                connManager.AddNew(connectionKey, databasePath, context.DatabaseInfo.DatabaseUser);
                TorderelSqlConnection = connManager.Get(connectionKey);
            }

            if (TorderelSqlConnection == null)
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, Resource.TmVerwaltungBusinessObject_Connect2Database_Connection_zur_Datenbank___0___kann_nicht_aufgebaut_werden_, databasePath));
            }

            torderelSqlDataAdapter.SelectCommand = new SqlCommand();
            // The int is concatenated into the SQL text; the view returns only WjBeg and WjEnd.
            torderelSqlDataAdapter.SelectCommand.CommandText = "SELECT WjBeg, WjEnd FROM [TORDEREL].[v_irw_VerwaltI] WHERE MdtId = " + contextWJ.ToString();
            torderelSqlDataAdapter.SelectCommand.Connection = TorderelSqlConnection.Connection;
            // AddWithKey lets Fill add the WjBeg and WjEnd columns, with key information, to a
            // table that arrives with only the WJ column.
            torderelSqlDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;

            SqlCommandBuilder sqlCommandBuilder = null;

            try
            {
                // The command builder and the adapter are both disposed in finally. Fill opens the
                // connection itself if it is closed and returns it to its earlier state.
                sqlCommandBuilder = new SqlCommandBuilder(torderelSqlDataAdapter);
                sqlCommandBuilder.ConflictOption = ConflictOption.CompareAllSearchableValues;
                torderelSqlDataAdapter.Fill(datHolSettingsMandWJ);
                // Disconnect closes the connection if it is still open and clears the local
                // reference; it runs only after Fill succeeds.
                Disconnect(ref TorderelSqlConnection);
            }
            finally
            {
                if (sqlCommandBuilder != null)
                {
                    sqlCommandBuilder.Dispose();
                }

                if (torderelSqlDataAdapter != null)
                {
                    torderelSqlDataAdapter.Dispose();
                }
            }
        }

        public void Close(ref ITorderelSqlConnection TorderelSqlConnection)
        {
            // Closes only an open connection; a null wrapper or null Connection would throw here,
            // which Disconnect checks for first.
            if (TorderelSqlConnection.Connection.State == System.Data.ConnectionState.Open)
            {
                TorderelSqlConnection.Connection.Close();
            }
        }

        public void Disconnect(ref ITorderelSqlConnection TorderelSqlConnection)
        {
            // Through the ref parameter, the caller's variable is set to null after closing.
            if (TorderelSqlConnection != null && TorderelSqlConnection.Connection != null)
            {
                Close(ref TorderelSqlConnection);
                TorderelSqlConnection = null;
            }
        }

        #endregion Connect2Database and other SQL Thingis

        /// <summary>
        /// Gets the blob data.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        internal ServiceResultValueBase<ITmVerwaltung_BlobList> GetBlobData(Context context, TmVerwaltungParams param)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(param, "param");

            ITmVerwaltung_BlobList readResult = null;
            this.statementService.CreateFilter();

            if (param != null)
            {
                // Id, MdtId and WJ are all required. If any of them is null, the result wraps a
                // null list rather than an empty one. Blob rows read here do not pass through a
                // Nuko filter.
                if (param.Id != null && param.MdtId != null && param.WJ != null)
                {
                    IExtendedSelectStatement statement = this.statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltungBlob);

                    statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltungBlob, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);

                    if (param.Id != null)
                        statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltungBlob, TmVerwaltungKonstanten.DB_COLUMN_NAME_LFDNR, param.Id, CompareType.Equal);
                    if (param.MdtId != null)
                        statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltungBlob, DataObjectConstants.DB_COLUMN_NAME_MDTID, param.MdtId, CompareType.Equal);
                    if (param.WJ != null)
                        statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltungBlob, TmVerwaltungKonstanten.DB_COLUMN_NAME_WJ, param.WJ, CompareType.Equal);

                    using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
                    {
                        readResult = dataAccessService.ReadSmartList<ITmVerwaltung_BlobList>(context.DatabaseInfo, statement, readManager);
                    }
                }
            }

            return new ServiceResultValueBase<ITmVerwaltung_BlobList>(readResult);
        }

        internal int GetExistingIdAndDelete(Context context, ref ITmVerwaltung tmlvCase)
        {
            // Finds a stored, not yet sent row for this case, deletes it inside a transaction and
            // returns its LfdNr, or -1. Along the way it rewrites tmlvCase's LfdNr, MdtId and WJ
            // to the resolved values; GetExistingOrNextId falls back to a new id on -1.
            int result = -1;

            ITmVerwaltungList readResult = null;

            this.statementService.CreateFilter();

            IExtendedSelectStatement statement = this.statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung);

            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);
            // Dateiname narrows the search only when it is set.
            if (tmlvCase.Dateiname != null)
            {
                statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.DB_COLUMN_NAME_DATEINAME, tmlvCase.Dateiname, CompareType.Equal);
            }

            // Rows are sorted by LfdNr, then UebermittlungsZaehler, both ascending, so the check
            // after the loop looks at the row with the highest pair.
            ISortFieldCollection sortFields = statementService.CreateSortFieldCollection();
            IField firstSortField =
                statementService.CreateField(statement.From, TmVerwaltungKonstanten.DB_COLUMN_NAME_LFDNR, string.Empty);
            IField secondSortField =
                statementService.CreateField(statement.From, DataObjectConstants.UebermittlungsZaehler, string.Empty);
            sortFields.Add(firstSortField.AsSortField(SortOrder.Ascending));
            sortFields.Add(secondSortField.AsSortField(SortOrder.Ascending));
            statement.SortFields.Add(sortFields);

            Context context2 = null;

            // Context resolution follows GetNextId, with one difference: on the fallback path with
            // a given WJ, the case itself is moved to the 0/0/0 MdtId with WJ 0.
            if (tmlvCase.Berater != null && tmlvCase.Mandant != null)
            {
                if (tmlvCase.WJ == -1)
                {
                    int mdtid = 0;
                    context2 = (Context)context.Clone();
                    mdtid = dataAccessService.GetMdtId(context.DatabaseInfo, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, 0);
                    DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                    datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                    datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                    Connect2Database(context, mdtid, ref datHolSettingsMandWJ);
                    Collection<DatHolUserMandUebWJ> datHolUserMandWJs = GetWJs(ref datHolSettingsMandWJ);
                    GetWjContext(context, tmlvCase, ref context2, ref mdtid, datHolUserMandWJs);
                    datHolSettingsMandWJ.Dispose();
                }
                else
                {
                    int MdtId = 0;
                    context2 = (Context)context.Clone();
                    if (CheckBM(context, tmlvCase.Berater.Value, tmlvCase.Mandant.Value))
                    {
                        MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, 0);
                    }
                    if (MdtId != 0)
                    {
                        context2 = new Context(context.DatabaseInfo, MdtId, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, tmlvCase.WJ);
                        context2.TransactionDescription = "KontoNotizen";
                    }
                    else
                    {
                        MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                        context2 = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                        context2.TransactionDescription = "KontoNotizen";
                        tmlvCase.MdtId = MdtId;
                        tmlvCase.WJ = 0;
                    }
                }
            }
            else
            {
                var MdtId = 1;
                context2 = (Context)context.Clone();
                MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                Connect2Database(context, MdtId, ref datHolSettingsMandWJ);
                context2 = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                context2.TransactionDescription = "KontoNotizen";
                datHolSettingsMandWJ.Dispose();
            }

            // Rows are accepted from the resolved MdtId or from the 0/0/0 MdtId. contextTemp is
            // set first because FieldMdtId may be created here.
            if (context2.MdtId != 0)
            {
                IOrCondition orCond = statementService.CreateOrCondition();
                int defaultMdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                contextTemp = (Context)context.Clone();
                orCond.Add(FieldMdtId.Compare(context2.MdtId, CompareType.Equal));
                orCond.Add(FieldMdtId.Compare(defaultMdtId, CompareType.Equal));
                statement.Where.And.Add(orCond);
            }

            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                readResult = dataAccessService.ReadSmartList<ITmVerwaltungList>(context.DatabaseInfo, statement, readManager);
            }

            FilterWithNukoSmartList(ref readResult, context);

            // The count is taken on the Nuko-filtered list; an empty list skips both the matching
            // and the VersandstatusAmpel reset below.
            if (readResult.Count > 0 && context2 != null)
            {
                if (readResult.Count >= 1)
                {
                    foreach (ITmVerwaltung db in readResult)
                    {
                        // Only rows with a null VersandstatusAmpel are candidates, and only the
                        // first that matches is taken, because result is no longer -1 afterwards.
                        if (db.VersandstatusAmpel == null && result == -1)
                        {
                            var lfdnr = -1;
                            var wj = -1;
                            try
                            {
                                if (tmlvCase != null)
                                {
                                    lfdnr = tmlvCase.LfdNr;
                                    wj = tmlvCase.WJ;
                                }
                            }
                            catch (Exception) { }
                            // A row matches when its LfdNr and WJ equal the case's, when the
                            // case's LfdNr is -1, or when the Dateiname values are equal. Example:
                            // a case with LfdNr -1 takes the first candidate row whatever its keys
                            // are.
                            if ((lfdnr == db.LfdNr && wj == db.WJ) || (lfdnr == -1 || db.Dateiname == tmlvCase.Dateiname))
                            {
                                result = db.LfdNr;

                                // The delete goes through Delete with a one-element list keyed by
                                // the row's LfdNr, MdtId and WJ, running on the transaction
                                // context.
                                Collection<TMCase> idsToDelete = new Collection<TMCase>();
                                TMCase idTodelete = new TMCase();
                                idTodelete.Id = db.LfdNr;
                                idTodelete.MdtId = db.MdtId;
                                idTodelete.WjBegin = db.WJ;
                                idsToDelete.Add(idTodelete);
                                Context tx = null;
                                context.TransactionDescription = "KontoNotizen";
                                context2.TransactionDescription = "KontoNotizen";
                                // Errors from Delete abort the transaction, are traced and are
                                // rethrown.
                                tx = (Context)dataAccessService.StartTransaction(context2);
                                tx.TransactionDescription = "KontoNotizen";
                                try
                                {
                                    Delete(tx, idsToDelete);
                                }
                                catch (Exception e)
                                {
                                    // Setting tx to null after the abort stops the finally block
                                    // from also calling SaveTransaction; without an exception,
                                    // finally saves the transaction.
                                    if (tx != null)
                                    {
                                        dataAccessService.AbortTransaction(tx);
                                        tx = null;
                                    }
                                    TraceEvent.TraceError(e);
                                    throw;
                                }
                                finally
                                {
                                    if (tx != null)
                                    {
                                        dataAccessService.SaveTransaction(tx);
                                    }
                                }
                                if (tmlvCase != null)
                                {
                                    tmlvCase.LfdNr = result;
                                }
                            }
                        }
                    }
                }

                // If the last row in sort order has a VersandstatusAmpel, result and
                // tmlvCase.LfdNr become -1 even when a row was deleted above, and the caller then
                // creates a new id.
                if (readResult.Count >= 1)
                    if (readResult[readResult.Count - 1].VersandstatusAmpel != null)
                    {
                        result = -1;
                        tmlvCase.LfdNr = -1;
                    }
            }

            // Before returning, tmlvCase takes the resolved context's MdtId and WjBegin.
            if (tmlvCase != null)
            {
                if (tmlvCase.MdtId != context2.MdtId || tmlvCase.WJ != context2.WjBegin)
                {
                    tmlvCase.MdtId = context2.MdtId;
                    tmlvCase.WJ = context2.WjBegin;
                }
            }

            return result;
        }

        internal bool CheckBM(Context context, int berater, int mandant)
        {
            // Returns true when the function source yields at least one row for this Berater and
            // Mandant with RecyclerNr 0 and FibuWJ of at least 1.
            var result = false;
            var statement = this.statementService.CreateExtendedSelectStatement();
            var datasource = this.statementService.CreateExtendedFunctionSource("Torderel", DataConstants.f_irw_VerwaltMdtWJ, DataConstants.fTop);

            statement.From = datasource;
            // The mdtid function parameter is passed as null; only Berater and Mandant narrow the
            // function's rows.
            datasource.FunctionParameters.Add(DataConstants.mdtid, null);
            datasource.FunctionParameters.Add(DataConstants.bnr, berater);
            datasource.FunctionParameters.Add(DataConstants.mnr, mandant);
            IField recyclerNr = datasource.CreateField("RecyclerNr", string.Empty);
            statement.Where.And.Add(recyclerNr.Compare(0, CompareType.Equal));

            IField FibuWJ = datasource.CreateField(DataConstants.FibuWJ, string.Empty);
            statement.Where.And.Add(FibuWJ.Compare(1, CompareType.GreaterEqual));

            statement.SelectFields.AddField("*");
            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                using (var reader = dataAccessService.ExecuteReader(context.DatabaseInfo, statement, readManager))
                {
                    // Read reports whether a first row exists; no column value is read.
                    result = reader.Read();
                }
            }
            return result;
        }

        private void GetWjContext(Context context, ITmVerwaltung tmlvCase, ref Context nc, ref int mdtId, Collection<DatHolUserMandUebWJ> wjs)
        {
            // Picks the Context for a case from the ordered WJ ranges and writes it to nc. When no
            // range is chosen, or the list is empty, both nc and mdtId become the 0/0/0 MdtId with
            // Berater, Mandant and WJ 0.
            if (wjs.Count > 0)
            {
                bool found = false;
                // j is the 1-based position of the current range, so j == wjs.Count marks the last
                // range in the view's sort order.
                var j = 1;
                foreach (DatHolUserMandUebWJ wj in wjs)
                {
                    // The search runs only when the case's MdtId or WJ is -1. Otherwise the first
                    // iteration builds the context from the case's own WJ and ends the loop.
                    if (tmlvCase.MdtId == -1 || tmlvCase.WJ == -1)
                    {
                        Context tmpContext = new Context(context.DatabaseInfo, mdtId, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, wj.WjBeg);
                        // ZeitraumMonat holds either a calendar month or one of the codes handled
                        // below, which the switches turn into a month. A null ZeitraumMonat,
                        // ZeitraumJahr, Berater or Mandant throws InvalidOperationException in
                        // this branch.
                        short month = (short) tmlvCase.ZeitraumMonat.Value;
                        bool otherMonth = false;
                        // On the last range, the quarter codes take the smaller of the quarter's
                        // last month and the range's end month. Example: code 42 with a range
                        // ending in December gives Math.Min(6, 12) = 6.
                        if (j == wjs.Count)
                        {
                            switch (month)
                            {
                                case 0:
                                case 19:
                                    //lastMonth Januar
                                    month = Math.Max((short) 1, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjBegin).Month);
                                    otherMonth = true;
                                    break;
                                case 41:
                                    //lastMonth 1. Quartal
                                    month = Math.Min((short)3, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                case 42:
                                    //lastMonth 2. Quartal
                                    month = Math.Min((short)6, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                case 43:
                                    //lastMonth 3. Quartal
                                    month = Math.Min((short)9, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                case 44:
                                    //lastMonth 4. Quartal
                                    month = Math.Min((short)12, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                // Any other value is used directly as the calendar month.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Before the last range, the larger value is taken instead: code 42
                            // with a December end gives Math.Max(6, 12) = 12. Codes 0 and 19 take
                            // the range's begin month in both switches.
                            switch (month)
                            {
                                case 0:
                                case 19:
                                    //lastMonth Januar
                                    month = Math.Max((short)1, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjBegin).Month);
                                    otherMonth = true;
                                    break;
                                case 41:
                                    //lastMonth 1. Quartal
                                    month = Math.Max((short)3, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                case 42:
                                    //lastMonth 2. Quartal
                                    month = Math.Max((short)6, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                case 43:
                                    //lastMonth 3. Quartal
                                    month = Math.Max((short)9, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                case 44:
                                    //lastMonth 4. Quartal
                                    month = Math.Max((short)12, (short)DateTimeHelper.ConvertJJJJMMTTToDateTime(tmpContext.WjEnd).Month);
                                    otherMonth = true;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // Tests the last day of the month in ZeitraumJahr against the range.
                        // Example: ZeitraumJahr 2023 and month 2 test 28 February 2023. A month
                        // outside 1 to 12 makes DaysInMonth throw.
                        bool check = DateTimeHelper.IsDatePartOfWJ(tmpContext, new DateTime(tmlvCase.ZeitraumJahr.Value, month, System.DateTime.DaysInMonth(tmlvCase.ZeitraumJahr.Value, month)));
                        // On the last range, a month set by a code is tried even when the date
                        // test fails.
                        if (check || (otherMonth && !check && j == wjs.Count))
                        {
                            Collection<short> months = DateTimeHelper.GetWirtschaftsjahresmonateFromKalenderMonat(tmpContext, month);
                            // The first fiscal month returned for the calendar month must lie in
                            // this range for ZeitraumJahr. The first match sets nc and stops the
                            // loop.
                            if (months != null && months.Count > 0 && wj.IsInWj(tmlvCase.ZeitraumJahr, months[0]))
                            {
                                var wjid = wj.WjBeg;
                                nc = new Context(context.DatabaseInfo, mdtId, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, wjid);
                                nc.TransactionDescription = "KontoNotizen";
                                found = true;
                                break;
                            }
                            else if (!found)
                            {
                                // A month set by a code gets a second try with the previous year
                                // before the loop moves on.
                                if (otherMonth && months != null && months.Count > 0)
                                {
                                    if (wj.IsInWj(tmlvCase.ZeitraumJahr - 1, months[0]))
                                    {
                                        var wjid = wj.WjBeg;
                                        nc = new Context(context.DatabaseInfo, mdtId, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, wjid);
                                        nc.TransactionDescription = "KontoNotizen";
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                        // j advances only when neither match has broken out of the loop.
                        j++;
                    }
                    else
                    {
                        // With MdtId and WJ both known, the case's own WJ is used for the context
                        // and the loop ends at once.
                        nc = new Context(context.DatabaseInfo, mdtId, tmlvCase.Berater.Value,
                            tmlvCase.Mandant.Value, tmlvCase.WJ);
                        nc.TransactionDescription = "KontoNotizen";
                        if (nc != null)
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            found = false;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    mdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                    nc = new Context(context.DatabaseInfo, mdtId, 0, 0, 0);
                    nc.TransactionDescription = "KontoNotizen";
                }
            }
            else
            {
                mdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                nc = new Context(context.DatabaseInfo, mdtId, 0, 0, 0);
                nc.TransactionDescription = "KontoNotizen";
            }
        }

        internal int GetExistingId(Context context, ITmVerwaltung tmlvCase)
        {
            // Looks up the latest stored row for a case without deleting it and returns its LfdNr,
            // or -1. It may fill the case's Berater, Mandant and period from the database or from
            // Dateiname, and it copies LfdNr and UebermittlungsZaehler from the row it finds.
            int result = -1;

            ITmVerwaltungList readResult = null;

            this.statementService.CreateFilter();

            IExtendedSelectStatement statement = this.statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung);

            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);
            if (tmlvCase.Dateiname != null)
            {
                statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.DB_COLUMN_NAME_DATEINAME, tmlvCase.Dateiname, CompareType.Equal);
            }

            IExtendedDataSource dataSourceMdtIdTab = this.statementService.CreateExtendedDataSource(
                context.DatabaseInfo,
                "u_dzs_MdtIdTab", "MdtIdTab");

            IField fieldMdtId = dataSourceMdtIdTab.CreateFieldFromProperty(TmVerwaltungKonstanten.MdtId, string.Empty);
            IField fieldRecyclerNr = dataSourceMdtIdTab.CreateFieldFromProperty("RecyclerNr", string.Empty);

            IForSelect projectField = statement.SelectFields.GetItemByOutputName(TmVerwaltungKonstanten.MdtId);

            IExtendedJoin dataSourceJoin = this.statementService.CreateExtendedJoin(JoinType.InnerJoin, statement.From, dataSourceMdtIdTab);
            dataSourceJoin.On.And.Add(fieldMdtId.Compare(projectField, CompareType.Equal));
            statement.From = dataSourceJoin;

            statement.Where.And.Add(fieldRecyclerNr.Compare(0, CompareType.Equal));

            Context context2 = null;

            // With Berater and Mandant both -1 and no period, a first read runs with only the
            // DelVersion, Dateiname and join conditions. Exactly one hit supplies Berater,
            // Mandant, ZeitraumJahr and ZeitraumMonat; zero or several hits leave the case
            // unchanged.
            if (tmlvCase.Berater == -1 && tmlvCase.Mandant == -1 && tmlvCase.ZeitraumJahr == null && tmlvCase.ZeitraumMonat == null)
            {
                using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
                {
                    readResult = dataAccessService.ReadSmartList<ITmVerwaltungList>(context.DatabaseInfo, statement, readManager);
                }
                if (readResult.Count == 1)
                {
                    tmlvCase.Berater = readResult[0].Berater;
                    tmlvCase.Mandant = readResult[0].Mandant;
                    tmlvCase.ZeitraumJahr = readResult[0].ZeitraumJahr;
                    tmlvCase.ZeitraumMonat = readResult[0].ZeitraumMonat;
                }
            }
            // Dateiname parsing runs only with MdtId -1, no period, a set Dateiname, and Berater
            // and Mandant either both null or both -1. A case filled by the read above no longer
            // qualifies.
            if ((tmlvCase.MdtId == -1 && tmlvCase.Berater == null && tmlvCase.Mandant == null && tmlvCase.ZeitraumJahr == null && tmlvCase.ZeitraumMonat == null && tmlvCase.Dateiname != null) ||
                (tmlvCase.MdtId == -1 && tmlvCase.Berater == -1 && tmlvCase.Mandant == -1 && tmlvCase.ZeitraumJahr == null && tmlvCase.ZeitraumMonat == null && tmlvCase.Dateiname != null))
            {
                int berater = -1;
                int mandant = -1;
                int zeitraumJahr = -1;
                int zeitraumMonat = -1;

                try
                {
                    // The parts are Berater, then Mandant followed by a space and text, then
                    // month, then year, separated by dashes. Example: "123-45 x-6-2023" gives
                    // Berater 123, Mandant 45, ZeitraumMonat 6 and ZeitraumJahr 2023.
                    string[] tmpDateiname = tmlvCase.Dateiname.Split('-');
                    if (!Int32.TryParse(tmpDateiname[0], out berater))
                        berater = -1;

                    // IndexOf returns -1 when the second part has no space, and Substring(0, -1)
                    // then throws; that exception, like having fewer than four parts, lands in the
                    // catch.
                    if (!Int32.TryParse(tmpDateiname[1].Substring(0, tmpDateiname[1].IndexOf(" ", 0, StringComparison.Ordinal)), out mandant))
                        mandant = -1;

                    if (!Int32.TryParse(tmpDateiname[2], out zeitraumMonat))
                        zeitraumMonat = -1;

                    if (!Int32.TryParse(tmpDateiname[3], out zeitraumJahr))
                        zeitraumJahr = -1;
                }
                catch (Exception)
                {
                    berater = -1;
                    mandant = -1;
                    zeitraumMonat = -1;
                    zeitraumJahr = -1;
                }
                finally
                {
                    // The finally block writes the four values only when all of them parsed, so a
                    // single failure leaves the case untouched.
                    if (berater != -1 &&
                        mandant != -1 &&
                        zeitraumJahr != -1 &&
                        zeitraumMonat != -1
                        )
                    {
                        tmlvCase.Berater = berater;
                        tmlvCase.Mandant = mandant;
                        tmlvCase.ZeitraumJahr = zeitraumJahr;
                        tmlvCase.ZeitraumMonat = zeitraumMonat;
                    }
                }
            }

            // With MdtId -1, the MdtId is looked up and the ranges are searched, as in GetNextId.
            if (tmlvCase.Berater != null && tmlvCase.Mandant != null && tmlvCase.MdtId == -1)
            {
                int mdtid = 0;
                context2 = (Context)context.Clone();
                mdtid = dataAccessService.GetMdtId(context.DatabaseInfo, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, 0);
                DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                Connect2Database(context, mdtid, ref datHolSettingsMandWJ);
                Collection<DatHolUserMandUebWJ> datHolUserMandWJs = GetWJs(ref datHolSettingsMandWJ);
                GetWjContext(context, tmlvCase, ref context2, ref mdtid, datHolUserMandWJs);
                datHolSettingsMandWJ.Dispose();
            }
            else if (tmlvCase.Berater != null && tmlvCase.Mandant != null && tmlvCase.MdtId != -1)
            {
                // With an MdtId given and CheckBM true, ranges are first loaded for the case's own
                // MdtId. Only when none exist does a second Fill for the looked-up MdtId add rows
                // to the same, still empty table.
                if (CheckBM(context, tmlvCase.Berater.Value, tmlvCase.Mandant.Value))
                {
                    int mdtid = tmlvCase.MdtId;
                    context2 = (Context)context.Clone();
                    DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                    datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                    datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                    Connect2Database(context, mdtid, ref datHolSettingsMandWJ);
                    Collection<DatHolUserMandUebWJ> datHolUserMandWJs = GetWJs(ref datHolSettingsMandWJ);
                    if (datHolUserMandWJs.Count == 0)
                    {
                        mdtid = dataAccessService.GetMdtId(context.DatabaseInfo, tmlvCase.Berater.Value, tmlvCase.Mandant.Value, 0);
                        Connect2Database(context, mdtid, ref datHolSettingsMandWJ);
                        datHolUserMandWJs = GetWJs(ref datHolSettingsMandWJ);
                    }
                    GetWjContext(context, tmlvCase, ref context2, ref mdtid, datHolUserMandWJs);
                    datHolSettingsMandWJ.Dispose();
                }
                else
                {
                    // When CheckBM fails, the 0/0/0 MdtId is used with a zeroed context.
                    int MdtId = 1;
                    context2 = (Context)context.Clone();
                    MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                    DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                    datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                    datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                    Connect2Database(context, MdtId, ref datHolSettingsMandWJ);
                    context2 = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                    context2.TransactionDescription = "KontoNotizen";
                }
            }
            else
            {
                // With Berater or Mandant null, the same zeroed 0/0/0 context is used.
                var MdtId = 1;
                context2 = (Context)context.Clone();
                MdtId = dataAccessService.GetMdtId(context.DatabaseInfo, 0, 0, 0);
                DataTable datHolSettingsMandWJ = new DataTable(TmVerwaltungKonstanten.DatHolSettingsMandWJ);
                datHolSettingsMandWJ.Columns.Add(TmVerwaltungKonstanten.WJ, typeof(int));
                datHolSettingsMandWJ.Locale = System.Globalization.CultureInfo.InvariantCulture;
                datHolSettingsMandWJ.DefaultView.Sort = TmVerwaltungKonstanten.WJASC;
                Connect2Database(context, MdtId, ref datHolSettingsMandWJ);
                context2 = new Context(context.DatabaseInfo, MdtId, 0, 0, 0);
                context2.TransactionDescription = "KontoNotizen";
            }

            // Unlike GetExistingIdAndDelete, only the resolved MdtId is accepted here, not also
            // the 0/0/0 MdtId.
            if (context2.MdtId != 0)
            {
                statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, TmVerwaltungKonstanten.MdtId, context2.MdtId, CompareType.Equal);
            }

            ISortFieldCollection sortFields = statementService.CreateSortFieldCollection();
            IField firstSortField =
                statementService.CreateField(statement.From, TmVerwaltungKonstanten.DB_COLUMN_NAME_LFDNR, string.Empty);
            IField secondSortField =
                statementService.CreateField(statement.From, DataObjectConstants.UebermittlungsZaehler, string.Empty);
            sortFields.Add(firstSortField.AsSortField(SortOrder.Ascending));
            sortFields.Add(secondSortField.AsSortField(SortOrder.Ascending));
            statement.SortFields.Add(sortFields);

            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                readResult = dataAccessService.ReadSmartList<ITmVerwaltungList>(context.DatabaseInfo, statement, readManager);
            }

            FilterWithNukoSmartList(ref readResult, context);

            // The last row has the highest LfdNr and, within that, the highest
            // UebermittlungsZaehler; its two values go into tmlvCase. VersandstatusAmpel is not
            // looked at here.
            if (readResult.Count > 0 && readResult != null)
            {
                if (readResult.Count >= 1)
                {
                    result = readResult[readResult.Count - 1].LfdNr;
                    var utkuebzahl = readResult[readResult.Count - 1].UebermittlungsZaehler;
                    tmlvCase.UebermittlungsZaehler = utkuebzahl;
                    tmlvCase.LfdNr = result;
                }
            }

            return result;
        }

        #region "NukoRights"
        /// <summary>
        /// Checks Permission
        /// </summary>
        /// <param name="instComponent">The inst component.</param>
        /// <param name="securityManager">The security manager.</param>
        /// <returns></returns>

        private static bool CheckNukoPermission(string instComponent, IExtendedSecurityManager securityManager)
        {
            // A null or empty role string is rejected before ApplicationAccessAllowed is asked.
            Guard.ArgumentNotNullOrEmptyString(instComponent, "instComponent");
            return securityManager.ApplicationAccessAllowed(instComponent);
        }

        /// <summary>
        /// Verify the read data with the nuko permissions
        /// The data sets are sent back to the client
        /// </summary>
        /// <param name="readResult">The read result.</param>
        /// <param name="context">The context.</param>
        private void FilterWithNukoSmartList(ref ITmVerwaltungList readResult, Context context)
        {
            // A null or empty list, or a null security manager, leaves readResult as it is.
            // Otherwise readResult is replaced by a new TmVerwaltungSmartList, and the cast below
            // requires the incoming list to be one.
            if (readResult != null && readResult.Count > 0 && this.extendedsecurityManagerHandler != null)
            {
                ((TmVerwaltungSmartList)readResult).RaiseListChangedEvents = false;

                TmVerwaltungSmartList readResultNew = new TmVerwaltungSmartList();
                readResultNew.RaiseListChangedEvents = false;

                const string instanceRole = WellKnownInstRole.IrwAdministration; // IRW20000 "maintain system settings N2Vos"

                var hasPermissions = CheckNukoPermission(instanceRole, extendedsecurityManagerHandler);
                // If the administration permission check fails, nothing is copied and the caller
                // receives an empty list.
                if (hasPermissions)
                {
                    foreach (TmVerwaltungSmart readResultItem in readResult)
                    {
                        // A row with Berater, Mandant and Jahr all set is kept only if IsInRole
                        // grants the role for those values. IsInRole gets the
                        // ConsultantClientDescriptor instance first and the
                        // ConsultantClientYearDescriptor instance second, as in IsBmjAllowed.
                        if (readResultItem.Berater != null && readResultItem.Mandant != null && readResultItem.Jahr != null)
                        {
                            const string consultantClient = WellKnownAppGroups.BerMandantMitNukostruktur; // 0000 "Anwendung für Berater/Mandant mit Nukostruktur"
                            const string consultantClientYear = WellKnownAppGroups.BerMandantWjMitNukostruktur; // 0005 "Anwendung für Berater/Mandant/Wirtschaftsjahr mit Nukostruktur"

                            var consultantClientDescriptor = new ConsultantClientYearDescriptor(consultantClientYear, readResultItem.Berater.Value, readResultItem.Mandant.Value, readResultItem.Jahr.Value); //Diese Instanz des Descriptors stellt das Datenobjekt dar, um das es bei der Anfrage geht.
                            var consultantClientYearDescriptor = new ConsultantClientDescriptor(consultantClient, readResultItem.Berater.Value, readResultItem.Mandant.Value); //Diese Instanz stellt das Lockingobjekt dar, d. h. das Objekt, das die Berechtigung für den Zugriff auf die Daten enthält.
                            var allowed = extendedsecurityManagerHandler.IsInRole(consultantClientYearDescriptor, consultantClientDescriptor, instanceRole);

                            if (allowed)
                            {
                                // AddNew creates the copy, which then receives every property by
                                // name from the read row.
                                var newReadResultItem = ((TmVerwaltungSmart)readResultNew.AddNew());
                                if (newReadResultItem != null)
                                {
                                    StringCollection propertyNames = newReadResultItem.GetPropertyNames();
                                    foreach (string propertyName in propertyNames)
                                    {
                                        newReadResultItem[propertyName] = readResultItem[propertyName];
                                    }
                                }
                            }
                        }
                        //bei Berater/Mandant/WJ null/null/null
                        if (readResultItem.Berater == null && readResultItem.Mandant == null && readResultItem.Jahr == null)
                        {
                            // A row with all three values null is kept for an Administrator
                            // identity, or when VerifyNukoRole returns true. A row with only some
                            // of the three null meets neither test and is dropped.
                            if (IsNukoAdmin() || !VerifyNukoRole())
                            {
                                var newReadResultItem = ((TmVerwaltungSmart)readResultNew.AddNew());
                                if (newReadResultItem != null)
                                {
                                    StringCollection propertyNames = newReadResultItem.GetPropertyNames();
                                    foreach (string propertyName in propertyNames)
                                    {
                                        newReadResultItem[propertyName] = readResultItem[propertyName];
                                    }
                                }
                            }
                        }
                    }
                }
                // After this assignment the cast reaches the new list, so both of the following
                // statements turn events back on for readResultNew.
                readResult = readResultNew;
                ((TmVerwaltungSmartList)readResult).RaiseListChangedEvents = true;
                readResultNew.RaiseListChangedEvents = true;
            }
        }

        private bool VerifyNukoRole()
        {
            // Returns false when the user holds IrwTelemodulAccess for the given argument and true
            // otherwise, so callers write !VerifyNukoRole() to mean the role is held.
            bool insttest = true;
            const string instanceRole = WellKnownInstRole.IrwTelemodulAccess; // IRW00135 "Verwalten der TME"
            var ingetest = extendedsecurityManagerHandler.IsInRole(instanceRole, "0113");
            if (ingetest == true)
            {
                insttest = false;
            }
            return insttest;
        }
        private bool IsNukoAdmin()
        {
            // The identity returned for null decides the result: Administrator gives true, and any
            // other role gives false while a security manager is present.
            bool res = true;
            IIdentity iden = extendedsecurityManagerHandler.GetIdentity(null); // Aktuellen Benutzer holen
            var principal = Thread.CurrentPrincipal;

            if (iden.Role == Role.Administrator)
            {
                res = true;
            }
            else
            {
                res = false;
                if (extendedsecurityManagerHandler == null)
                {
                    res = true;
                }
            }

            return res;
        }
        public bool IsBmjAllowed(int? Berater, int? Mandant, int? Jahr)
        {
            // Starts as true and stays true when the administration permission check fails. With
            // the permission, a -1 in Berater, Mandant or Jahr, tested in that order, makes the
            // result equal to !VerifyNukoRole(). Otherwise, when all three are set, IsInRole
            // decides, and any null leaves true. Example: Berater 5, Mandant null and Jahr 3 pass
            // the -1 tests, fail the null test and return true.
            bool result = true;
            const string instanceRole = WellKnownInstRole.IrwAdministration; // IRW20000 "maintain system settings N2Vos"

            var hasPermissions = CheckNukoPermission(instanceRole, extendedsecurityManagerHandler);
            if (hasPermissions)
            {
                //wenn jahr nicht null und berater und mandant nicht null sind

                if (Berater != -1)
                {
                    if (Mandant != -1)
                    {
                        if (Jahr != -1)
                        {
                            if (Berater != null && Mandant != null && Jahr != null)
                            {
                                ConsultantClientDescriptor consultantClientDescriptor = new ConsultantClientDescriptor(WellKnownAppGroups.BerMandantMitNukostruktur, Berater.Value, Mandant.Value);     //Diese Instanz des Descriptors stellt das Datenobjekt dar, um das es bei der Anfrage geht.
                                ConsultantClientYearDescriptor consultantClientYearDescriptor = new ConsultantClientYearDescriptor(WellKnownAppGroups.BerMandantWjMitNukostruktur, Berater.Value, Mandant.Value, Jahr.Value);   //Diese Instanz stellt das Lockingobjekt dar, d. h. das Objekt, das die Berechtigung für den Zugriff auf die Daten enthält.

                                if ((extendedsecurityManagerHandler.IsInRole(consultantClientDescriptor, consultantClientYearDescriptor, instanceRole)))
                                {
                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                        }
                        else
                            result = !VerifyNukoRole();
                    }
                    else
                        result = !VerifyNukoRole();
                }
                else
                    result = !VerifyNukoRole();
            }

            return result;
        }
        /// <summary>
        /// Verify the read data with the nuko permissions
        /// The data sets are sent back to the client
        /// </summary>
        /// <param name="readResult">The read result.</param>
        /// <param name="readResultBlob">The read blob result.</param>
        /// <param name="bWriting">Whether the data is being written.</param>
        private void FilterWithNuko(ref ITmVerwaltungList readResult, ref ITmVerwaltung_BlobList readResultBlob, bool bWriting)
        {
            // Uses the same rules as FilterWithNukoSmartList on plain lists, but also builds a
            // blob list alongside. A kept item at position n takes the blob at position n, so
            // readResultBlob must be aligned with readResult and at least as long.
            if (readResult != null && readResult.Count > 0 && this.extendedsecurityManagerHandler != null)
            {
                TmVerwaltungList readResultNew = new TmVerwaltungList();
                TmVerwaltung_BlobList readResultBlobNew = new TmVerwaltung_BlobList();
                const string instanceRole = WellKnownInstRole.IrwAdministration;//IRW20000 "maintain system settings N2Vos"

                var hasPermissions = CheckNukoPermission(instanceRole, extendedsecurityManagerHandler);
                // dataCounter counts every item, kept or not, so the blob index keeps pace with
                // the position in readResult.
                int dataCounter = 0;
                if (hasPermissions)
                {
                    foreach (TmVerwaltung readResultItem in readResult)
                    {
                        if (readResultItem.Berater != null && readResultItem.Mandant != null && readResultItem.Jahr != null)
                        {
                            const string consultantClient = WellKnownAppGroups.BerMandantMitNukostruktur; //0000 "Anwendung für Berater/Mandant mit Nukostruktur"
                            const string consultantClientYear = WellKnownAppGroups.BerMandantWjMitNukostruktur; //0005 "Anwendung für Berater/Mandant/Wirtschaftsjahr mit Nukostruktur"

                            var consultantClientDescriptor = new ConsultantClientYearDescriptor(consultantClientYear, readResultItem.Berater.Value, readResultItem.Mandant.Value, readResultItem.Jahr.Value); // Diese Instanz des Descriptors stellt das Datenobjekt dar, um das es bei der Anfrage geht.
                            var consultantClientYearDescriptor = new ConsultantClientDescriptor(consultantClient, readResultItem.Berater.Value, readResultItem.Mandant.Value); // Diese Instanz stellt das Lockingobjekt dar, d. h. das Objekt, das die Berechtigung für den Zugriff auf die Daten enthält.
                            var allowed = this.extendedsecurityManagerHandler.IsInRole(consultantClientYearDescriptor, consultantClientDescriptor, instanceRole);

                            if (allowed)
                            {
                                ITmVerwaltung newReadResultItem = ((TmVerwaltung)readResultNew.AddNew());
                                ITmVerwaltung_Blob newReadResultItemBlob = ((TmVerwaltung_Blob)readResultBlobNew.AddNew());
                                if (newReadResultItem != null)
                                {
                                    StringCollection propertyNames = newReadResultItem.GetPropertyNames();

                                    foreach (string propertyName in propertyNames)
                                    {
                                        newReadResultItem[propertyName] = readResultItem[propertyName];
                                    }
                                }

                                if (newReadResultItemBlob != null)
                                {
                                    StringCollection propertyNames = newReadResultItemBlob.GetPropertyNames();

                                    foreach (string propertyName in propertyNames)
                                    {
                                        newReadResultItemBlob[propertyName] = readResultBlob[dataCounter][propertyName];
                                    }
                                }
                            }
                        }
                        //bei Berater/Mandant/WJ null/null/null
                        if (readResultItem.Berater == null && readResultItem.Mandant == null && readResultItem.Jahr == null)
                        {
                            // bWriting true keeps all-null rows whatever the identity and role.
                            if (IsNukoAdmin() || !VerifyNukoRole() || bWriting)
                            {
                                ITmVerwaltung newReadResultItem = ((TmVerwaltung)readResultNew.AddNew());
                                ITmVerwaltung_Blob newReadResultItemBlob = ((TmVerwaltung_Blob)readResultBlobNew.AddNew());
                                if (newReadResultItem != null)
                                {
                                    StringCollection propertyNames = newReadResultItem.GetPropertyNames();

                                    foreach (string propertyName in propertyNames)
                                    {
                                        newReadResultItem[propertyName] = readResultItem[propertyName];
                                    }
                                }

                                if (newReadResultItemBlob != null)
                                {
                                    StringCollection propertyNames = newReadResultItemBlob.GetPropertyNames();

                                    foreach (string propertyName in propertyNames)
                                    {
                                        newReadResultItemBlob[propertyName] = readResultBlob[dataCounter][propertyName];
                                    }
                                }
                            }
                        }
                        dataCounter++;
                    }
                }
                // Both references are replaced, and both lists are empty when the permission check
                // failed.
                readResult = readResultNew;
                readResultBlob = readResultBlobNew;
            }
        }

        #endregion

        #region "GetExistingOrNextId"

        internal int GetExistingOrNextId(Context context, ref ITmVerwaltung tmlvCase)
        {
            // GetExistingIdAndDelete both finds and deletes a matching row, so any result other
            // than -1 is the LfdNr of a row that has just been removed. A new id is created only
            // on -1.
            int result = -1;

            result = GetExistingIdAndDelete(context, ref tmlvCase);
            if (result == -1)
            {
                result = GetNextId(context, ref tmlvCase);
            }

            return result;
        }
        #endregion "GetExistingOrNextId"

        internal bool HasHiddenFiles(Context context)
        {
            // Reads all non-deleted rows without the Nuko filter and returns true if any of them
            // has a null or empty KundenInfo; no rows gives false.
            ITmVerwaltungList readResult = null;
            this.statementService.CreateFilter();
            IExtendedSelectStatement statement = this.statementService.CreateCompleteExtendedSelectStatement(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung);
            statement.Where.And.Compare(context.DatabaseInfo, TmVerwaltungKonstanten.BoTmVerwaltung, DataConstants.DelVersion, Int32.MaxValue, CompareType.Equal);

            using (TimeoutCancelManager readManager = TimeoutCancelManager.Infinite)
            {
                readResult = dataAccessService.ReadSmartList<ITmVerwaltungList>(context.DatabaseInfo, statement, readManager);
            }
            bool result = false;
            if (readResult != null && readResult.Count != 0)
            {
                foreach (ITmVerwaltung data in readResult)
                {
                    // Once result is true, the || skips IsNullOrEmpty for the remaining rows, but
                    // the loop still runs to the end.
                    result = result || string.IsNullOrEmpty(data.KundenInfo);
                }
            }
            return result;
        }
    }
}
