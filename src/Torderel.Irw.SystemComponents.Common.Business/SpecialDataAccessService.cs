using System;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using StatementManager = Torderel.Framework.Data.StatementManager;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    /// <summary>
    /// Represents a class that provides methods related to special data- access.
    /// </summary>
    [Service(typeof(ISpecialDataAccessService), AddOnDemand = true)]
    public class SpecialDataAccessService : ServiceBase, ISpecialDataAccessService
    {
        private readonly StandardServices services;

        // Workitem caching is a mysophobic rule: Services need to be stateless. We do it anyway in this one case to get startup time low.
        [InjectionConstructor]
        public SpecialDataAccessService([ServiceDependency] WorkItem workItem)
        {
            Guard.ArgumentNotNull(workItem, "workItem");

            // The standard services are built once from the work item and kept for the life of
            // this service. Every reader, provider and portionizer created here draws from them.
            services = new StandardServices(workItem);
        }

        /// <summary>
        /// Gets a single reader with the given starting row.
        /// </summary>
        /// <typeparam name="T">The type of the data object list.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="param">The AddStartingRowParams.</param>
        /// <returns></returns>
        public T ReadWithStartingRow<T>(Context context, StartingRowParams param)
            where T : IExtendedMappedDataObjectList
        {
            // Any exception is written to the server trace and swallowed. A failed read and a
            // reader that could not be created both return default(T), so the caller cannot tell
            // either case from an empty result.
            T read = default(T);
            try {
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentNotNull(param, "param");

                Tracer.Information(TraceCategories.Default, "Call with valid parameters.");

                StartingRowReader reader = CreateStartingRowReader();
                if (reader != null) {
                    Tracer.Information(TraceCategories.Default, "Business object created successfully.");

                    // No extra argument is passed as the third parameter, so only the starting-row
                    // parameters control what is read.
                    read = reader.ReadWithStartingRow<T>(context, param, null);
                }
            }
            catch (Exception ex) {
                ServerTrace(TraceCategories.Default, ex);
            }

            // This trace is written on both success and failure, because it sits outside the try
            // block.
            Tracer.Information(TraceCategories.Default, "Call completed.");

            return read;
        }

        /// <summary>
        /// Reads the rows around the starting row: the rows before it followed by the starting row and
        /// the rows after it, each side limited by
        /// CountRowsToRead. Like <see cref="ReadWithStartingRow{T}"/>, a failure is traced and gives default(T).
        /// </summary>
        /// <typeparam name="T">The type of the data object list.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="param">The statement or filter, the starting row and the number of rows per side.</param>
        /// <returns>The rows in the order of the statement.</returns>
        public T ReadDataSurroundingRow<T>(Context context, SurroundingRowParams param)
            where T : IExtendedMappedDataObjectList
        {
            T read = default(T);
            try {
                Guard.ArgumentNotNull(context, "context");
                Guard.ArgumentNotNull(param, "param");

                StartingRowReader reader = CreateStartingRowReader();
                if (reader != null) {
                    // Backwards the reader keeps the statement's order, so the preceding rows come farthest first: all
                    // of them are read and the nearest CountRowsToRead kept.
                    T preceding = reader.ReadWithStartingRow<T>(context, new StartingRowParams(param) { Direction = Direction.Backwards, IncludeStartingRow = false, CountRowsToRead = null }, null);
                    read = reader.ReadWithStartingRow<T>(context, new StartingRowParams(param) { Direction = Direction.Forwards, IncludeStartingRow = true }, null);
                    if (preceding != null && read != null) {
                        int first = param.CountRowsToRead.HasValue ? Math.Max(0, preceding.Count - param.CountRowsToRead.Value) : 0;
                        for (int i = preceding.Count - 1; i >= first; i--) {
                            read.Insert(0, ((System.Collections.IList)preceding)[i]);
                        }
                    }
                }
            }
            catch (Exception ex) {
                ServerTrace(TraceCategories.Default, ex);
            }

            return read;
        }

        /// <summary>
        /// Liest einen bestimmten Satz und positioniert diesen auf die 0-te virtuelle Owner-Position.
        /// </summary>
        /// <typeparam name="T">The type of the data object list.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="statement">The <see cref="IExtendedSelectStatement" /> that contains the (full) Columns you want to select (ST2*.ST2_* without 'BELEGARTKEY').</param>
        /// <param name="belegId">The beleg identifikator.</param>
        /// <param name="stapelId">The stapel identifikator.</param>
        /// <param name="fieldBelegIdentifikator">The field for beleg identifikator.</param>
        /// <param name="fieldStapelIdentifikator">The field for stapel identifikator.</param>
        /// <returns></returns>
        public T ReadBelegKeyRow<T>(Context context, IExtendedSelectStatement statement, int belegId, int stapelId,
            StatementManager.IField fieldBelegIdentifikator,
            StatementManager.IField fieldStapelIdentifikator) where T : IExtendedMappedDataObjectList
        {
            Guard.ArgumentNotNull(context, "context");
            Guard.ArgumentNotNull(statement, "statement");
            Guard.ArgumentNotNull(fieldBelegIdentifikator, "fieldBelegIdentifikator");
            Guard.ArgumentNotNull(fieldStapelIdentifikator, "fieldStapelIdentifikator");

            // The caller's statement is cloned so the two added conditions never change it. That
            // lets the same statement be reused for later reads with other keys.
            IExtendedSelectStatement newStatement = statement.Clone();
            // so landen wir auf der ersten Zeile
            newStatement.Where.And.Add(fieldStapelIdentifikator.Compare(stapelId));
            // Both conditions are joined with And, so the read is limited to rows where the stapel
            // and beleg identifiers both match.
            newStatement.Where.And.Add(fieldBelegIdentifikator.Compare(belegId));

            ReadParam readParam = new ReadParam {
                SqlInfo = {
                            Statement = newStatement,
                            OriginalStatementMustnotbeChanged = false
                          }
            };

            return services.DataAccessService.Read<T>(context, readParam);
        }

        /// <summary>
        /// Liest einen bestimmten Satz und positioniert diesen auf die 0-te virtuelle Owner-Position
        /// </summary>
        /// <typeparam name="T">The type of the data object list.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="filter">The <see cref="IFilter" /> that contains the (full) Columns you want to select (ST2*.ST2_* without 'BELEGARTKEY').</param>
        /// <param name="belegId">The beleg identifikator.</param>
        /// <param name="stapelId">The stapel identifikator.</param>
        /// <param name="fieldBelegIdentifikator">The field for beleg identifikator.</param>
        /// <param name="fieldStapelIdentifikator">The field for stapel identifikator.</param>
        /// <returns></returns>
        public T ReadBelegKeyRow<T>(Context context, IFilter filter, int belegId, int stapelId,
            StatementManager.IField fieldBelegIdentifikator,
            StatementManager.IField fieldStapelIdentifikator) where T : IExtendedMappedDataObjectList
        {
            // Only the context is checked here. The two fields are checked by the statement
            // overload, and the filter is passed to CreateStatementFromFilter as given.
            Guard.ArgumentNotNull(context, "context");

            // The filter is turned into a full statement first, and then the statement overload
            // adds the key conditions. That way both overloads read rows the same way.
            IExtendedSelectStatement newStatement = StartingRowReader.CreateStatementFromFilter<T>(context.DatabaseInfo, services.StatementService,filter);

            return ReadBelegKeyRow<T>(context, newStatement, belegId, stapelId, fieldBelegIdentifikator, fieldStapelIdentifikator);
        }

        /// <summary>
        /// Creates a virtual list.
        /// </summary>
        /// <typeparam name="TList">Type of the property List of the result.</typeparam>
        /// <typeparam name="TMo">The type of the business object.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="param">The <see cref="VirtualListParams"/></param>
        /// <param name="cancelManager">The cancel-manager.</param>
        /// <returns>A virtual list.</returns>
        public IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context, VirtualListParams param, ICancelManager cancelManager)
            where TList : class, IBaseList where TMo : IBaseObject
        {
            Guard.ArgumentNotNull(param, "param");
            // Only data-object lists and smart lists are accepted; any other list type fails here
            // before a source is chosen.
            Guard.ArgumentMatchesCondition((param.ListInfo.ListType == ListType.DataObjectList || param.ListInfo.ListType == ListType.SmartList), "ListType must be either ListType.DataObjectList or value.ListType == ListType.SmartList");

            IExtendedVirtualList<TMo> result = null;

            // Was ist da angegeben? Könnte auch noch eine B#-Parameter-Klasse geben.
            if (param.Filter != null) {
                // Sort fields only make sense together with a filter. The other sources must carry
                // their sort order themselves, which the guards below enforce.
                if (param.SortFields != null) {
                    // You must pass the sort-fields seperately whenever more than one owner-identifier are present.
                    result = CreateVirtualList<TList, TMo>(context, param.Filter, param.SortFields, param.SpecialSettings, param.ListInfo, cancelManager, param.CustomPortionSize, param.CustomPortionCount);
                } else {
                    result = CreateVirtualList<TList, TMo>(context, param.Filter, param.SpecialSettings, param.ListInfo, cancelManager, param.CustomPortionSize, param.CustomPortionCount);
                }
            } else if (param.Statement != null) {
                // A statement already holds its own sort order, so separate sort fields are
                // refused instead of being silently dropped.
                Guard.ArgumentMatchesCondition(param.SortFields == null, "Add the SortFields to the Statement via the SortFields-property!");
                result = CreateVirtualList<TList, TMo>(context, param.Statement, param.SpecialSettings, param.ListInfo, cancelManager, param.CustomPortionSize, param.CustomPortionCount);
            } else if (param.StatementProvider != null) {
                Guard.ArgumentMatchesCondition(param.SortFields == null, "Add the SortFields to the StatementProvider-Members via the SortFields-property!");
                result = CreateVirtualList<TList, TMo>(context, param.StatementProvider, param.SpecialSettings, param.ListInfo, cancelManager, param.CustomPortionSize, param.CustomPortionCount);
            } else if (param.ServiceBasedPortionStatementParams != null) {
                Guard.ArgumentMatchesCondition(param.SortFields == null, "Add the SortFields in the Service-methods!");
                result = CreateVirtualList<TList, TMo>(context, param.ServiceBasedPortionStatementParams, param.SpecialSettings, param.ListInfo, cancelManager, param.CustomPortionSize, param.CustomPortionCount);
            }

            return result;
        }

        private IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context, ServiceBasedPortionsStatementParams serviceBasedPortionsStatementParams,
            object specialSettings, ListParam listParam, ICancelManager cancelManager, int? customPortionSize, short? customPortionCount)
            where TList : class, IBaseList where TMo : IBaseObject
        {
            // Service-based parameters are wrapped in a statement provider, so all sources end up
            // in the same provider overload.
            return CreateVirtualList<TList, TMo>(context,
                new Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.ServiceBasedStatementProvider(context, services.TypeCatalogService, serviceBasedPortionsStatementParams), specialSettings,
                listParam, cancelManager, customPortionSize, customPortionCount);
        }

        /// <summary>
        /// Erstellt eine virtuelle Liste mit dem angegebenen Select-Statement.
        /// Der ungültige Fall kann NICHT geprüft werden.
        /// </summary>
        /// <typeparam name="TList">Type of the property List of the result.</typeparam>
        /// <typeparam name="TMo">The type of the business object.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="statement">The select statement.</param>
        /// <param name="specialSettings">Sonderverhalten steuern (optional).</param>
        /// <param name="listParam">Vollständiges Liste laden? Positionierung auf Zeile. (optional).</param>
        /// <param name="cancelManager">The cancel-manager (optional).</param>
        /// <param name="customPortionSize">Gibt die neue PortionSize.</param>
        /// <param name="customPortionCount">Count of portions (offset portion size '1' reads up to and including 'portion size'+'portion count' + '1'.</param>
        /// <returns>A virtual list.</returns>
        private IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context, IExtendedSelectStatement statement,
            object specialSettings, ListParam listParam, ICancelManager cancelManager, int? customPortionSize, short? customPortionCount)
            where TList : class, IBaseList where TMo : IBaseObject
        {
            // A plain statement is wrapped in a standard provider with no extra arguments, so the
            // statement alone decides the selection and its sort order.
            return CreateVirtualList<TList, TMo>(context,
                new StandardPortionsStatementProvider(statement, null, null), specialSettings,
                listParam, cancelManager, customPortionSize, customPortionCount);
        }

        /// <summary>
        /// Erstellt eine virtuelle Liste mit dem angegebenen Filter.
        /// </summary>
        /// <typeparam name="TList">Type of the property List of the result.</typeparam>
        /// <typeparam name="TMo">The type of the business object.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="specialSettings">Sonderverhalten steuern (optional).</param>
        /// <param name="listParam">Vollständiges Liste laden? Positionierung auf Zeile. (optional).</param>
        /// <param name="cancelManager">The cancel-manager (optional).</param>
        /// <param name="customPortionSize">Gibt die neue PortionSize.</param>
        /// <param name="customPortionCount">Count of portions (offset portion size '1' reads up to and including 'portion size'+'portion count' + '1'.</param>
        /// <returns>A virtual list.</returns>
        private IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context, IFilter filter,
            object specialSettings, ListParam listParam, ICancelManager cancelManager, int? customPortionSize, short? customPortionCount)
            where TList : class, IBaseList where TMo : IBaseObject
        {
            // Without explicit sort fields, the filter provider works out the order itself. A
            // separate overload exists for when sort fields are given.
            return CreateVirtualList<TList, TMo>(context,
                new Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.FilterPortionsStatementProvider<TList>(context.DatabaseInfo, services.StatementService, services.WorkItem, filter), specialSettings,
                listParam, cancelManager, customPortionSize, customPortionCount);
        }

        /// <summary>
        /// Erstellt eine virtuelle Liste mit dem angegebenen Filter und den angegebenen Sortierfeldern.
        /// </summary>
        /// <typeparam name="TList">Type of the property List of the result.</typeparam>
        /// <typeparam name="TMo">The type of the business object.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="sortFields">The sort fields.</param>
        /// <param name="specialSettings">Sonderverhalten steuern (optional).</param>
        /// <param name="listParam">Vollständiges Liste laden? Positionierung auf Zeile. (optional).</param>
        /// <param name="cancelManager">The cancel-manager (optional).</param>
        /// <param name="customPortionSize">Gibt die neue PortionSize.</param>
        /// <param name="customPortionCount">Count of portions (offset portion size '1' reads up to and including 'portion size'+'portion count' + '1'.</param>
        /// <returns>A virtual list.</returns>
        private IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context, IFilter filter, StatementManager.ISortFieldCollection sortFields,
            object specialSettings, ListParam listParam, ICancelManager cancelManager, int? customPortionSize, short? customPortionCount)
            where TList : class, IBaseList where TMo : IBaseObject
        {
            return CreateVirtualList<TList, TMo>(context,
                new Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.FilterPortionsStatementProvider<TList>(context.DatabaseInfo, services.StatementService, services.WorkItem, filter, sortFields), specialSettings,
                listParam, cancelManager, customPortionSize, customPortionCount);
        }

        /// <summary>
        /// Erstellt eine virtuelle Liste mit Hilfe des übergebenen portionsStatementProviders.
        /// </summary>
        /// <typeparam name="TList">Type of the property List of the result.</typeparam>
        /// <typeparam name="TMo">The type of the business object.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="statementProvider">The statement provider.</param>
        /// <param name="specialSettings">Sonderverhalten steuern (optional).</param>
        /// <param name="listParam">Vollständiges Liste laden? Positionierung auf Zeile. (optional).</param>
        /// <param name="cancelManager">The cancel-manager (optional).</param>
        /// <param name="customPortionSize">Gibt die neue PortionSize.</param>
        /// <param name="customPortionCount">Count of portions (offset portion size '1' reads up to and including 'portion size'+'portion count' + '1'.</param>
        /// <returns>A virtual list.</returns>
        private IExtendedVirtualList<TMo> CreateVirtualList<TList, TMo>(Context context,
            IPortionsStatementProvider statementProvider, object specialSettings, ListParam listParam, ICancelManager cancelManager,
            int? customPortionSize, short? customPortionCount)
            where TList : class, IBaseList where TMo : IBaseObject
        {
            // The portion settings of the configured Setup are copied, so the portion size and
            // count written below, and by the chooser, stay with this list and the shared Setup
            // keeps its values for every later call.
            Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.VirtualReaderSetup actualsetup = new Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.VirtualReaderSetup();
            if (Setup != null) {
                actualsetup.PortionInfo = new Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.VirtualReaderPortionSetup { PortionSize = Setup.PortionInfo.PortionSize, PortionCount = Setup.PortionInfo.PortionCount };
                actualsetup.ToppedListReader = Setup.ToppedListReader;
            }

            // Custom values change only the settings they set. When a value is absent, the
            // configured setting, or the default for a newly created setup, stays in force.
            if (customPortionCount.HasValue) {
                actualsetup.PortionInfo.PortionCount = customPortionCount.Value;
            }

            if (customPortionSize.HasValue) {
                actualsetup.PortionInfo.PortionSize = customPortionSize.Value;
            }

            // The portionizer chooser decides how the statement provider is read in portions,
            // based on the setup as it stands after the overrides above.
            PortionizerChooser portionizerChooser = new PortionizerChooser(services, actualsetup);

            return portionizerChooser.GetReader<TList, TMo>(context, statementProvider, specialSettings, listParam, cancelManager);
        }

        /// <summary>
        /// Not specified!
        /// </summary>
        /// <typeparam name="TIList"></typeparam>
        /// <typeparam name="TMo"></typeparam>
        /// <typeparam name="TVirtList"></typeparam>
        /// <param name="context"></param>
        /// <param name="param"></param>
        /// <param name="cancelManager"></param>
        /// <returns></returns>
        public TVirtList CreateVirtualListExt<TIList, TMo, TVirtList>(Context context, VirtualListParams param, ICancelManager cancelManager)
            where TIList : class, IBaseList
            where TMo : IBaseObject
            where TVirtList : ExtendedVirtualListBase<TMo>, new()
        {
            TVirtList result;

            // The wrapper is created with the default constructor required by the new()
            // constraint. If no source was given in the parameters, its inner list is set to null.
            TVirtList virtualList = new TVirtList();
            virtualList.VirtualList = CreateVirtualList<TIList, TMo>(context, param, cancelManager);
            result = virtualList;

            return result;
        }

        /// <summary>
        /// Creates an empty virtual list.
        /// </summary>
        /// <typeparam name="TList">Type of the property List of the result.</typeparam>
        /// <typeparam name="TMo">The type of the business object.</typeparam>
        /// <returns></returns>
        public IExtendedVirtualList<TMo> CreateEmptyVirtualList<TList, TMo>()
            where TList : IBaseList where TMo : IBaseObject
        {
            // An empty list needs no context or statement. It still runs through the same reader
            // type, so callers can use it like any other virtual list.
            return new VirtualReader<TList, TMo>(new EmptyPortionizer<TList>(services));
        }

        /// <summary>
        /// Refreshes the virtual list, so the next get-method will return the latest data
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="list2Refresh">The list2 refresh.</param>
        public void RefreshVirtualList(Context context, IExtendedVirtualList list2Refresh)
        {
            // The context is not checked here and is passed on unchanged to the list's own
            // refresh.
            Guard.ArgumentNotNull(list2Refresh, "list2Refresh");

            list2Refresh.Refresh(context);

        }

        private StartingRowReader CreateStartingRowReader()
        {
            // A new reader is made on every call, sharing only the standard services. No reader
            // state is kept between calls.
            return new StartingRowReader(services.StatementService, services.DataAccessService, services.WorkItem);
        }

        /// <summary>
        /// Determines the behavior of the virtual reader, portionizer, .
        /// </summary>
        [ConfigurationDependency(typeof(Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.VirtualReaderSetup), ConfigurationContextKey = "Torderel.IrwBasis.SystemComponents.Common.DataAccessDependent.Business", NotPresentBehavior = default(NotPresentBehavior))]
        public Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business.VirtualReaderSetup Setup { get; set; }
    }
}
