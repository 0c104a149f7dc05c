/*
 * Hands out typed smart-source sessions that all share one SqlSmartCoordinator, which the
 * constructor builds from the injected data access, type catalog, statement and
 * implementation-manager services. The three NewSqlSmartSession overloads differ only in how they
 * fill the SqlParam (a select statement, a filter, or neither), and each also passes the required
 * actuality timespan. MappedObjectListBuilder turns an IDataReader into a typed list. It looks up
 * the metadata service for the database's specific component and builds a DataTable with that list
 * type's columns. It then loads the reader's rows and converts the table through the table-to-list
 * service.
 */
using System.Data;
using System.Globalization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess.Cache
{
    [Service(typeof(ICachingService), AddOnDemand = true)]
    public class CachingService : ServiceBase, ICachingService
    {
        /// <summary>
        /// Created once in the constructor and shared by every session this service instance
        /// creates.
        /// </summary>
        private readonly SqlSmartCoordinator sqlSmartCoordinator;

        [InjectionConstructor]
        public CachingService(
            [ServiceDependency]     IDataAccessService          dataAccess,
            [ServiceDependency]     IExtendedTypeCatalogService typeCatalogService,
            [ServiceDependency]     IExtendedSqlStatementService statementService,
            [ServiceDependency]     ISpecificImplementationManager specificImplementationManager)
        {
            this.sqlSmartCoordinator = new SqlSmartCoordinator(dataAccess, typeCatalogService, statementService, specificImplementationManager);
        }

        public ISpecificSqlSmartSource<TList, TInterface> NewSqlSmartSession<TList, TInterface, TSmartDataObject>(ISelectStatement statement, System.TimeSpan requiredActuality)
           where TList : IExtendedMappedDataObjectList<TInterface>
           where TInterface : IBaseObject
           where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            // Only Statement is set on the parameter, so Filter keeps its default.
            return new SpecificSqlSmartCoordinator<TList, TInterface, TSmartDataObject>(sqlSmartCoordinator, new SqlParam {Statement = statement}, requiredActuality);
        }

        public ISpecificSqlSmartSource<TList, TInterface> NewSqlSmartSession<TList, TInterface, TSmartDataObject>(System.TimeSpan requiredActuality)
           where TList : IExtendedMappedDataObjectList<TInterface>
           where TInterface : IBaseObject
           where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            // Neither Statement nor Filter is set here.
            return new SpecificSqlSmartCoordinator<TList, TInterface, TSmartDataObject>(sqlSmartCoordinator, new SqlParam(), requiredActuality);
        }

        public ISpecificSqlSmartSource<TList, TInterface> NewSqlSmartSession<TList, TInterface, TSmartDataObject>(IFilter filter, System.TimeSpan requiredActuality)
           where TList : IExtendedMappedDataObjectList<TInterface>
           where TInterface : IBaseObject
           where TSmartDataObject : SmartDataObject, TInterface, new()
        {
            // Only Filter is set, so Statement keeps its default.
            return new SpecificSqlSmartCoordinator<TList, TInterface, TSmartDataObject>(sqlSmartCoordinator, new SqlParam {Filter = filter}, requiredActuality);
        }
    }

    internal class MappedObjectListBuilder : IListBuilder
    {
        private readonly ISpecificImplementationManager implementationManager;
        private readonly IDataTableToListService tableToList;

        public MappedObjectListBuilder(IDataTableToListService tableToList, ISpecificImplementationManager implementationManager)
        {
            this.tableToList = tableToList;
            this.implementationManager = implementationManager;
        }

        public T BuildList<T>(IDatabaseInfo dbInfo, IDataReader reader)
           where T : IBaseList
        {
            // The direct cast throws InvalidCastException if the resolved instance does not
            // implement IMetaDataSpecificService.
            var dataAccessService = (IMetaDataSpecificService) implementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService)));
            var table = TableFromReader<T>(reader, dataAccessService);
            // Uses the DataObjectsContext of the same metadata service that defined the table's
            // columns, so schema and conversion context come from one implementation.
            return tableToList.TableToList<T>(dataAccessService.DataObjectsContext, table);
        }

        private static DataTable TableFromReader<T>(IDataReader reader, IMetaDataSpecificService metaDataService)
            where T : IBaseList
        {
            // The table is named after the list type, and its locale is the current culture rather
            // than the invariant one.
            var table = new DataTable(typeof(T).Name) {Locale = CultureInfo.CurrentCulture};
            // Columns are defined before loading, so DataTable.Load fills this schema by column
            // name instead of inferring one from the reader.
            metaDataService.CreateTableColumns<T>(table);

            // BeginLoadData suspends notifications, index maintenance and constraint checks while
            // Load runs. EndLoadData turns them back on and can throw ConstraintException if the
            // loaded rows break a constraint.
            table.BeginLoadData();
            table.Load(reader);
            table.EndLoadData();

            return table;
        }
    }
}
