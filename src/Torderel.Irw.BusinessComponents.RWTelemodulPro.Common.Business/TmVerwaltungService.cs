/*
 * Exposes the TM administration operations as a work-item service by passing each call unchanged
 * to one business object. That object is built on first use from services looked up in the work
 * item. It is then kept for the lifetime of the service, so every later call shares its state.
 * Results, ref updates and exceptions pass straight through to the caller.
 */
using System.Collections.Generic;
using Torderel.Framework.Data;
using Torderel.Framework.Security;
using Torderel.Framework.Security.Authorization;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary>
    /// Service over the TM administration rows: hands every call to a <see cref="TmVerwaltungBusinessObject"/>,
    /// which is made on the first call (so creating the service touches neither the user's login nor the database).
    /// </summary>
    [Service(typeof(ITmVerwaltungService), AddOnDemand = true)]
    public class TmVerwaltungService : ITmVerwaltungService
    {
        #region Members
        /// <summary>
        /// Source of the services that build the business object. It is kept until first use.
        /// </summary>
        private readonly WorkItem workItem;
        /// <summary>
        /// Null until the BusinessObject getter first runs, then the same instance for every call.
        /// </summary>
        private TmVerwaltungBusinessObject businessObject;
        #endregion Members

        /// <summary>
        /// Initializes a new instance of the <see cref="TmVerwaltungService"/> class.
        /// </summary>
        /// <param name="workItem">The work item whose services the business object uses.</param>
        public TmVerwaltungService([ServiceDependency] WorkItem workItem)
        {
            // Only stores the work item. No service is looked up here, so the services need to be
            // registered only by the time of the first method call.
            this.workItem = workItem;
        }

        /// <summary>
        /// The business object, made from the work item's data, statement, connection, environment and security services.
        /// </summary>
        private TmVerwaltungBusinessObject BusinessObject
        {
            get
            {
                if (this.businessObject == null)
                {
                    // Looks up eight services at this point. After this first build the lookups
                    // never run again, so services that are added to or replaced in the work item
                    // later are not seen.
                    this.businessObject = new TmVerwaltungBusinessObject(
                        this.workItem.Services.Get<IDataAccessService>(),
                        this.workItem.Services.Get<ISqlDataAccessService>(),
                        this.workItem.Services.Get<IExtendedSqlStatementService>(),
                        this.workItem.Services.Get<IConnectionManager>(),
                        this.workItem.Services.Get<ITmEnvironmentService>(),
                        this.workItem.Services.Get<IExtendedSecurityManager>(),
                        this.workItem.Services.Get<IAuthenticationService>(),
                        this.workItem.Services.Get<IAuthorizationService>());
                }
                return this.businessObject;
            }
        }

        #region ITmVerwaltungService Members

        public ServiceResultValueBase<ITmVerwaltungList> Get(Context context, TmVerwaltungParams param)
        {
            return BusinessObject.Get(context, param);
        }

        public int Delete(Context context, ICollection<TMCase> idsToDelete)
        {
            return BusinessObject.Delete(context, idsToDelete);
        }

        /// <summary>
        /// The argument is forwarded as ref, so if the business object assigns a new case, the
        /// caller's variable receives it. The same holds for the other ref methods below.
        /// </summary>
        public int GetNextId(Context context, ref ITmVerwaltung tmlvCase)
        {
            return BusinessObject.GetNextId(context, ref tmlvCase);
        }

        public int GetExistingOrNextId(Context context, ref ITmVerwaltung tmlvCase)
        {
            return BusinessObject.GetExistingOrNextId(context, ref tmlvCase);
        }

        public int GetExistingId(Context context, ITmVerwaltung tmlvCase)
        {
            return BusinessObject.GetExistingId(context, tmlvCase);
        }

        public int GetExistingIdAndDelete(Context context, ref ITmVerwaltung tmlvCase)
        {
            return BusinessObject.GetExistingIdAndDelete(context, ref tmlvCase);
        }

        public int Write(Context context, ITmVerwaltungList tmlvCaseList, ITmVerwaltung_BlobList tmlvCaseBlobList)
        {
            return BusinessObject.Write(context, tmlvCaseList, tmlvCaseBlobList);
        }

        public ServiceResultValueBase<ITmVerwaltung_BlobList> GetBlobData(Context context, TmVerwaltungParams param)
        {
            return BusinessObject.GetBlobData(context, param);
        }

        public bool HasHiddenFiles(Context context)
        {
            return BusinessObject.HasHiddenFiles(context);
        }

        /// <summary>
        /// Unlike the other calls, this one takes no Context. The nullable adviser, client and year
        /// are handed on as they are.
        /// </summary>
        public bool IsBmjAllowed(int? Berater, int? Mandant, int? Jahr)
        {
            return BusinessObject.IsBmjAllowed(Berater, Mandant, Jahr);
        }

        public bool CheckBM(Context context, int berater, int mandant)
        {
            return BusinessObject.CheckBM(context, berater, mandant);
        }

        #endregion
    }
}
