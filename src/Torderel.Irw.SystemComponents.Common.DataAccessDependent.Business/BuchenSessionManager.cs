/*
 * Hands out IBuchenSession objects and reports whether a session has crashed, delegating both jobs
 * to static BuchenSession methods with the injected SQL data access service and security manager.
 * Each public call rejects a null or empty context. The two traced calls run inside a TraceScope
 * tagged with this instance's ObjectId and record MdtId, WjBegin and TransactionDescription on it
 * before calling Done. The one-argument GetBuchenSession forwards with enterCrashedSession set to
 * false, so its guards run twice.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    [Service(typeof(IBuchenSessionManager), AddOnDemand = true)]
    public sealed class BuchenSessionManager : ServiceBase, IBuchenSessionManager
    {
        private ISqlDataAccessService sqlDataAccessService;
        private IExtendedSecurityManager extendedSecurityManager;
        /// <summary>
        /// Identity of this manager instance, created once per instance and passed to every trace
        /// scope and trace assert so their entries can be tied together.
        /// </summary>
        private ObjectId self = ObjectId.New();

        [InjectionConstructor]
        public BuchenSessionManager([ServiceDependency] ISqlDataAccessService sqlDataAccessService, [ServiceDependency] IExtendedSecurityManager extendedSecurityManager)
        {
            this.sqlDataAccessService = sqlDataAccessService;
            this.extendedSecurityManager = extendedSecurityManager;
        }

        public IBuchenSession GetBuchenSession(Context context)
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentMatchesCondition(!context.IsEmpty(), "!context.IsEmpty");
            Tracer.Information(TraceCategories.Default, "BuchenSessionManager: GetBuchenSession");
            return GetBuchenSession(context, false);
        }

        public IBuchenSession GetBuchenSession(Context context, bool enterCrashedSession)
        {
            // The scope is disposed on every exit, but Done is only reached when no step before it
            // throws.
            using (TraceScope scope = new TraceScope(BuchenSessionOPCodes.GetSession, self, null))
            {
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentMatchesCondition(!context.IsEmpty(), "!context.IsEmpty");
                Tracer.Information(TraceCategories.Default, "BuchenSessionManager: GetBuchenSession (enterCrashedSession=" + enterCrashedSession + ")");
                // The asserted condition is false whenever enterCrashedSession is true, so
                // entering a crashed session is always flagged in the trace.
                TraceEvent.Assert(!enterCrashedSession, "enter crashed session", self);
                scope.SetIntVal0(context.MdtId);
                scope.SetIntVal1(context.WjBegin);
                scope.SetText(context.TransactionDescription);
                IBuchenSession session = BuchenSession.GetBuchenSession(context, enterCrashedSession, sqlDataAccessService, extendedSecurityManager);
                // Storing the returned session's object id links this traced call to the exact
                // session handed out.
                scope.SetIntVal2(session.GetObjectId().ToInt32());
                scope.Done();
                return session;
            }
        }

        public ServiceResultValueBase<bool> IsSessionCrashed(Context context)
        {
            using (TraceScope scope = new TraceScope(BuchenSessionOPCodes.CheckAbort, self, null))
            {
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentMatchesCondition(!context.IsEmpty(), "!context.IsEmpty");
                Tracer.Information(TraceCategories.Default, "BuchenSessionManager: IsSessionCrashed");
                // The check needs only the context and data access; the security manager is not
                // involved.
                bool aborted = BuchenSession.CheckAbort(context, sqlDataAccessService);
                // The asserted condition is false whenever the session has aborted, so every
                // detected crash is flagged in the trace.
                TraceEvent.Assert(!aborted, "aborted", self);
                scope.SetIntVal0(context.MdtId);
                scope.SetIntVal1(context.WjBegin);
                scope.SetText(context.TransactionDescription);
                scope.Done();
                return new ServiceResultValueBase<bool>(aborted);
            }
        }
    }
}
