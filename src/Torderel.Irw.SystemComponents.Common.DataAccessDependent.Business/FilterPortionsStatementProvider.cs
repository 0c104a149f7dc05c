/*
 * Builds three statements for a filtered portion read of TList and serves them through a
 * StandardPortionsStatementProvider, to which every interface method delegates. Construction first
 * creates a complete select for the table named after TList and ANDs in the filter. It then takes
 * the primary key fields from the database-specific metadata service, and when no sort fields are
 * given, orders by those keys ascending. Three clones of that statement are then specialised: the
 * main one stays unchanged, one selects only the sort fields, and one selects the primary keys
 * plus any sort field not already among them.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    internal class FilterPortionsStatementProvider<TList> : IPortionsStatementProvider
        where TList : IBaseList
    {
        /// <summary>
        /// Set once by BuildInnerStatements at the end of construction. All four interface methods
        /// delegate to it.
        /// </summary>
        private StandardPortionsStatementProvider innerProvider;
        private readonly IExtendedSqlStatementService statementService;
        private readonly WorkItem workItem;
        /// <summary>
        /// Backing field for SpecificImplementationManager. It is fetched from the work item
        /// services on first use, without locking.
        /// </summary>
        private ISpecificImplementationManager useOnlyInSpecificImplementationManagerProperty;

        public FilterPortionsStatementProvider(
            IDatabaseInfo dbInfo,
            IExtendedSqlStatementService statementService,
            WorkItem workItem,
            IFilter filter,
            ISortFieldCollection sortFields)
        {
            this.statementService = statementService;
            this.workItem = workItem;
            this.BuildInnerStatements(dbInfo, filter, sortFields);
        }

        /// <summary>
        /// Passes null sort fields, so the order falls back to the primary keys when metadata
        /// supplies them.
        /// </summary>
        public FilterPortionsStatementProvider(
            IDatabaseInfo dbInfo,
            IExtendedSqlStatementService statementService,
            WorkItem workItem,
            IFilter filter)
            : this(dbInfo, statementService, workItem, filter, null)
        {
        }

        private ISpecificImplementationManager SpecificImplementationManager
        {
            get
            {
                if (useOnlyInSpecificImplementationManagerProperty == null)
                {
                    useOnlyInSpecificImplementationManagerProperty = workItem.Services.Get<ISpecificImplementationManager>();
                }

                return useOnlyInSpecificImplementationManagerProperty;
            }
        }
        /// <summary>
        /// Resolves the metadata service registered for the database's specific service component.
        /// The as cast yields null if the instance is of another type.
        /// </summary>
        private IMetaDataSpecificService MetaDataSpecificService(IDatabaseInfo dbInfo)
        {
            return this.SpecificImplementationManager.GetInstance(
                new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
        }

        public IExtendedSelectStatement GetStatementForPortions<T>(
            PortionizerType portionizerType,
            bool createClone)
            where T : IBaseList
        {
            return this.innerProvider.GetStatementForPortions<T>(portionizerType, createClone);
        }

        public IExtendedSelectStatement GetStatementForSortFields<T>(
            ISortField currentSortField,
            bool createClone)
            where T : IBaseList
        {
            return this.innerProvider.GetStatementForSortFields<T>(currentSortField, createClone);
        }

        /// <summary>
        /// The wrapped provider prepares no topped statement, so this returns null, and
        /// CanBuildStatementForPortions reports Topped as unavailable.
        /// </summary>
        public IExtendedSelectStatement BuildToppedStatementForPortions<T>(
            int top,
            Direction direction,
            bool createClone)
            where T : IBaseList
        {
            return this.innerProvider.BuildToppedStatementForPortions<T>(top, direction, createClone);
        }

        public bool CanBuildStatementForPortions(PortionizerType portionizerType)
        {
            return this.innerProvider.CanBuildStatementForPortions(portionizerType);
        }

        private void BuildInnerStatements(IDatabaseInfo dbInfo, IFilter filter, ISortFieldCollection sortFields)
        {
            IExtendedSelectStatement statement =
                this.statementService.CreateCompleteExtendedSelectStatement(dbInfo, typeof(TList).Name);

            if (filter != null)
            {
                // The filter is ANDed with any where conditions the complete statement already
                // holds.
                statement.Where.And.Add(filter);
            }

            IFieldCollection innerListPrimaryKeyFields = this.statementService.CreateFieldCollection();
            ITableData listTableInfo = this.MetaDataSpecificService(dbInfo).Table<TList>();
            // Key fields are gathered only when metadata for TList exists and the FROM part is an
            // IExtendedDataSource. Otherwise the key collection stays empty.
            IExtendedDataSource statementFromSource = statement.From as IExtendedDataSource;

            if (listTableInfo != null && statementFromSource != null)
            {
                foreach (IFieldData field in listTableInfo.PrimaryKeyFields)
                {
                    IField tableField = statementFromSource.CreateFieldFromProperty(dbInfo, field.Ordinal);
                    innerListPrimaryKeyFields.Add(tableField);
                }
            }

            // Example: keys A and B with no sort fields given produces ORDER BY A ASC, B ASC.
            if (sortFields == null && innerListPrimaryKeyFields.Count > 0)
            {
                sortFields = this.statementService.CreateSortFieldCollection();
                foreach (IField field in innerListPrimaryKeyFields)
                {
                    sortFields.Add(field, SortOrder.Asc);
                }
            }

            statement.SortFields.Add(sortFields);

            // Cloning happens only after the filter and sort order are applied, so all three
            // variants share them.
            IExtendedSelectStatement statementMain = statement.Clone(); // for main portions
            IExtendedSelectStatement statementSortFields = null;
            IExtendedSelectStatement statementFixedSize = null;

            {
                // for sort fields
                statementSortFields = statement.Clone();
                {
                    // The sort-field variant selects exactly its sort columns. Without sort
                    // fields, it keeps the full field list.
                    if (statementSortFields.SortFields.Count > 0)
                    {
                        statementSortFields.SelectFields.Clear();
                        foreach (ISortField sortField in statementSortFields.SortFields)
                        {
                            statementSortFields.SelectFields.Add(sortField.Field);
                        }
                    }

                    // for fixed size
                    statementFixedSize = statement.Clone();
                    {
                        if (innerListPrimaryKeyFields.Count > 0)
                        {
                            statementFixedSize.SelectFields.Clear();
                            foreach (IField innerField in innerListPrimaryKeyFields)
                            {
                                statementFixedSize.SelectFields.Add(innerField);
                            }
                        }

                        // Each sort column is added unless a key with the same OutputName is
                        // already selected. Example: key Id, sorted by Name and then Id, gives the
                        // select list Id, Name.
                        if (statementSortFields.SortFields.Count > 0)
                        {
                            foreach (ISortField sortField in statementSortFields.SortFields)
                            {
                                if (innerListPrimaryKeyFields.Count > 0)
                                {
                                    bool found = false;

                                    foreach (IField innerField in innerListPrimaryKeyFields)
                                    {
                                        if (sortField.Field.OutputName == innerField.OutputName)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }

                                    if (!found)
                                    {
                                        statementFixedSize.SelectFields.Add(sortField.Field);
                                    }
                                }
                                else
                                {
                                    statementFixedSize.SelectFields.Add(sortField.Field);
                                }
                            }
                        }

                        this.innerProvider = new StandardPortionsStatementProvider(statementMain, statementSortFields, statementFixedSize);
                    }
                }
            }


        }
    }
}
