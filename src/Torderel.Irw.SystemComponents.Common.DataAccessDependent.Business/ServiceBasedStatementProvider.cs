/*
 * Gets statements for portion reads from an IServiceBasedPortionsStatementProvider, which is
 * resolved through the type catalog by the service key in the parameters. Portion statements are
 * built once per portionizer type, cached, and handed out as clones on request. Sort-field and
 * topped statements are rebuilt on every call, after the current arguments are written into the
 * shared parameter objects.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Provides select statements for any portionizer type.
    /// </summary>
    internal class ServiceBasedStatementProvider : IPortionsStatementProvider
    {
        private readonly Context context;
        private readonly ServiceBasedPortionsStatementParams param;
        private readonly IServiceBasedPortionsStatementProvider service;

        /// <summary>
        /// Guards statementForPortionsDic.
        /// </summary>
        private readonly object lockDictionary = new object();
        /// <summary>
        /// Holds the write to the shared parameter objects and the service call that reads them
        /// together, so concurrent callers do not see each other's arguments.
        /// </summary>
        private readonly object lockParams = new object();
        private readonly Dictionary<PortionizerType, IExtendedSelectStatement> statementForPortionsDic =
            new Dictionary<PortionizerType, IExtendedSelectStatement>();

        public ServiceBasedStatementProvider(
            Context context,
            IExtendedTypeCatalogService typeCatalog,
            ServiceBasedPortionsStatementParams param)
        {
            this.context = context;
            this.param = param;
            this.service =
                (IServiceBasedPortionsStatementProvider)
                typeCatalog.GetObjectAndInjectDependencies(this.param.ServiceKey);
        }

        /// <summary>
        /// Statement is always offered. FixedSizePortions and Topped depend on whether their
        /// parameter object exists, and any other type gives false.
        /// </summary>
        public bool CanBuildStatementForPortions(PortionizerType portionizerType)
        {
            bool result = false;

            switch (portionizerType)
            {
                case PortionizerType.Statement:
                    result = true;
                    break;

                case PortionizerType.FixedSizePortions:
                    result = this.param.FixedSizeStatementParameters != null;
                    break;

                case PortionizerType.Topped:
                    result = this.param.ToppedStatementParameters != null;
                    break;
            }

            return result;
        }

        /// <summary>
        /// The cache key is the portionizer type alone, so the statement built for the first T is
        /// reused for later calls with any T. A caller asking for a clone gets a copy; otherwise it
        /// gets the cached instance itself.
        /// </summary>
        public IExtendedSelectStatement GetStatementForPortions<T>(PortionizerType portionizerType, bool createClone) where T : IBaseList
        {
            IExtendedSelectStatement statement;

            lock (this.lockDictionary)
            {
                if (this.statementForPortionsDic.TryGetValue(portionizerType, out statement))
                {
                    if (createClone)
                    {
                        statement = statement.Clone();
                    }
                }
                else
                {
                    ServiceParametersBase serviceParameters = this.param.GetParams(portionizerType);
                    if (serviceParameters != null)
                    {
                        statement = this.service.BuildStatement<T>(this.context, portionizerType, serviceParameters, createClone);
                    }

                    // A null result, because no parameters exist or the service built nothing, is
                    // not cached, so the next call tries again.
                    if (statement != null)
                    {
                        this.statementForPortionsDic.Add(portionizerType, statement);
                        if (createClone)
                        {
                            statement = statement.Clone();
                        }
                    }
                }
            }

            return statement;
        }

        public IExtendedSelectStatement GetStatementForSortFields<T>(
            ISortField currentSortField,
            bool createClone)
            where T : IBaseList
        {
            lock (this.lockParams)
            {
                // A null sort field clears CurrentSortField, so no value from an earlier call
                // remains.
                if (currentSortField != null)
                {
                    this.param.SortFieldStatementParameters.CurrentSortField = currentSortField.Field.OutputName;
                }
                else
                {
                    this.param.SortFieldStatementParameters.CurrentSortField = null;
                }

                return this.service.BuildSortFieldStatement<T>(this.context, this.param.SortFieldStatementParameters, createClone);
            }
        }

        public IExtendedSelectStatement BuildToppedStatementForPortions<T>(int top, Direction direction, bool createClone)
            where T : IBaseList
        {
            lock (this.lockParams)
            {
                // Top and Direction overwrite the previous call's values on the shared parameters
                // before the service reads them.
                this.param.ToppedStatementParameters.Top = top;
                this.param.ToppedStatementParameters.Direction = direction;

                return this.service.BuildToppedStatement<T>(this.context, this.param.ToppedStatementParameters, createClone);
            }
        }
    }
}
