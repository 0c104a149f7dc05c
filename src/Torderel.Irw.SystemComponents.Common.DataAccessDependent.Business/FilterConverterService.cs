/*
 * Exposes filter conversion and custom-field comparison lookup through IFilterConverterService by
 * forwarding each call to FilterConverterBusinessObject. Every public method checks its arguments
 * inside a try block, builds the business object from the three injected dependencies via
 * CreateBusinessObject, and returns that object's result unchanged. The only shared state is the
 * three readonly fields, which are set once in the constructor and never changed afterwards.
 */
using System;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Common.Business;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Created on demand; each call builds a fresh business object, so no state carries over
    /// between calls.
    /// </summary>
    [Service(typeof(IFilterConverterService), AddOnDemand = true)]
    public class FilterConverterService : ServiceBase, IFilterConverterService
    {
        #region Members

        /// <summary>
        /// These are handed unchanged to every business object, so all calls on one service
        /// instance share the same statement service, data element manager and work item.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;
        private readonly IDataelementManager deManager;
        private readonly WorkItem workItem;

        #endregion

        #region Constructor

        [InjectionConstructor]
        public FilterConverterService([ServiceDependency] IExtendedSqlStatementService statementService,
                                      [ServiceDependency] IDataelementManager deManager,
                                      [ServiceDependency] WorkItem workItem)
        {
            // WorkItem is not checked here, but the business object's constructor rejects null, so
            // a null work item fails on the first call and is traced.
            Guard.ArgumentNotNull(statementService, "statementService");
            Guard.ArgumentNotNull(deManager, "deManager");

            this.statementService = statementService;
            this.deManager = deManager;
            this.workItem = workItem;
        }
        #endregion

        #region Methods (Public)
        #region FilterConverterService Members

        /// <summary>
        /// Every public method traces any exception and returns null instead of throwing, so
        /// callers must treat null as failure.
        /// </summary>
        public ServiceResultValueBase<IFilter> Convert(Context context, FilterConverterParams param)
        {
            try
            {
                // The checks sit inside the try, so a null context or param is traced and becomes
                // a null result rather than an exception reaching the caller.
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentNotNull(param, "param");

                var businessObject = this.CreateBusinessObject();
                // The business object repeats the same argument checks before converting.
                return businessObject.Convert(context, param);
                
            }
            catch (Exception exception)
            {
                // Any exception type is traced under the default category, argument errors
                // included.
                ServerTrace(TraceCategories.Default, exception);
            }
            return null;
        }

        public ServiceResultValueBase<IFilter> Convert(Context context, FilterConverterParams param, IFieldCreator fieldCreator)
        {
            try
            {
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentNotNull(param, "param");

                var businessObject = this.CreateBusinessObject();
                // fieldCreator is not checked here or in the business object for this overload. A
                // null value is passed on to FilterConverter.Convert, just as the two-argument
                // overload passes null.
                return businessObject.Convert(context, param, fieldCreator);

            }
            catch (Exception exception)
            {
                ServerTrace(TraceCategories.Default, exception);
            }
            return null;
        }

        /// <summary>
        /// A null fieldCreator is rejected inside the business object and reaches the caller as a
        /// null result.
        /// </summary>
        public ServiceResultValueBase<IFilter> Convert(Context context, SimpleSearchProviderParams param, IFieldCreator fieldCreator)
        {
            try
            {
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentNotNull(param, "param");

                var businessObject = this.CreateBusinessObject();
                return businessObject.Convert(context, param, fieldCreator);

            }
            catch (Exception exception)
            {
                ServerTrace(TraceCategories.Default, exception);
            }
            return null;
        }

        public ServiceResultValueBase<FilterFieldComparisonCollection> GetCustomFieldsComparisonInfo(Context context, FilterConverterParams param)
        {
            try
            {
                // Context is only checked for null. The business object reads the filter's own
                // context from param.FilterToConvert instead.
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentNotNull(param, "param");

                var businessObject = this.CreateBusinessObject();
                // If the saved filter has no expression, the result is an empty collection rather
                // than null.
                return businessObject.GetCustomFieldsComparisonInfo(context, param);
            }
            catch (Exception exception)
            {
                ServerTrace(TraceCategories.Default, exception);
            }
            return null;
        }

        #endregion
        #endregion

        #region Methods (Private)
        /// <summary>
        /// The object is never cached. Its lazily fetched specific implementation manager is
        /// therefore looked up from the work item again on each call that needs field metadata.
        /// </summary>
        private FilterConverterBusinessObject CreateBusinessObject()
        {
            var bo = new FilterConverterBusinessObject(this.statementService,
                                                        this.deManager,
                                                        this.workItem);
            return bo;
        }
        #endregion
    }
}
