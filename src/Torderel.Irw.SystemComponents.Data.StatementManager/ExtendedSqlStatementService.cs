using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using System;
using System.Data.SqlClient;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Extended SQL Statement Service
    /// </summary>
    [OnlineService]
    [Service(typeof(IExtendedSqlStatementService))]
    public class ExtendedSqlStatementService : IExtendedSqlStatementService, ISqlStatementService
    {
        #region ----------------------------------------------------- fields ---

        /// <summary>
        /// specific implementation manager
        /// </summary>
        private readonly ISpecificImplementationManager specificImplementationManager;

        /// <summary>
        /// Service this service is built on
        /// </summary>
        private readonly ISqlStatementService innerService;

        #endregion

        /// <summary>
        /// Both dependencies come from the container. The base service is the target for every
        /// delegated call, and the implementation manager resolves database-specific metadata
        /// services.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "metaData")]
        [InjectionConstructor]
        public ExtendedSqlStatementService([ServiceDependency] ISpecificImplementationManager specificImplementationManager,
            [ServiceDependency] ISqlStatementService baseService)
        {
            this.specificImplementationManager = specificImplementationManager;
            this.innerService = baseService;
        }

        #region ------------------------------------------- implementations ---

        #region - interface IExtendedSqlStatementService -

        /// <summary>
        /// Creates the extended select statement.
        /// </summary>
        /// <returns>instance of an empty extended select statement</returns>
        public IExtendedSelectStatement CreateExtendedSelectStatement()
        {
            ExtendedSelectStatement extendedSelect = new ExtendedSelectStatement(this);

            return extendedSelect;
        }

        /// <summary>
        /// Creates the extended select statement.
        /// </summary>
        /// <param name="statement"> Simple select Statement </param>
        /// <returns> instance of an extended select statement </returns>
        public IExtendedSelectStatement CreateExtendedSelectStatement(ISelectStatement statement)
        {
            ExtendedSelectStatement extendedSelect = new ExtendedSelectStatement(this, statement);

            return extendedSelect;
        }

        /// <summary>
        /// Creates an extended select statement based on a {0}.
        /// All fields of a {1} object are taken automatically.
        ///  
        /// IMPORTANT:  the selectStatement must be  implemented, e.g.
        /// 
        /// IExtendedSelectStatement selectSt = extSqlService.CreateCompleteExtendedSelectStatement( db, typeof( Mandant ) );
        /// SetCommandText( selectSt.BuildSelectStatement() );
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> name of the type</param>
        /// <returns> instance of an extended select statement </returns>
        public IExtendedSelectStatement CreateCompleteExtendedSelectStatement(IDatabaseInfo dbInfo, string typeName)
        {
            // By default, field names are produced without brackets.
            return this.CreateCompleteExtendedSelectStatement(dbInfo, typeName, false);
        }

        /// <summary>
        /// Creates an extended select statement based on a {0}.
        /// All fields of a {1} object are taken automatically.
        ///  
        /// IMPORTANT:  the selectStatement must be  implemented, e.g.
        /// 
        /// bool useBrackets = NewUtils.AppSettingsUtils.Appsetting<bool>("UseBracketsForCreateCompleteExtendedSelectStatement", false);
        /// IExtendedSelectStatement selectSt = extSqlService.CreateCompleteExtendedSelectStatement( db, typeof( Mandant ), useBrackets );
        /// SetCommandText( selectSt.BuildSelectStatement() );
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> name of the type</param>
        /// <param name="useBracketedFields"> sets usage of bracketed field names if set to true</param>
        /// <returns> instance of an extended select statement </returns>
        public IExtendedSelectStatement CreateCompleteExtendedSelectStatement(IDatabaseInfo dbInfo, string typeName, bool useBracketedFields)
        {
            ExtendedSelectStatement extendedSelect = new ExtendedSelectStatement(this);
            // An empty alias is passed here, so the source is used without an alias.
            IExtendedDataSource newSource = this.CreateDataSourceFromMetaData(dbInfo, typeName, string.Empty);

            // Only metadata-backed sources can list all their fields, so any other source type is
            // rejected with an exception.
            IMetadataDataSource source = newSource as IMetadataDataSource;
            if (source != null)
            {
                extendedSelect.SelectFields.Add(source.CreateCompleteFieldCollection(dbInfo, useBracketedFields));
            }
            else
            {
                throw new InvalidOperationException("DataSource " + typeName + " is not an IMetadataDataSource");
            }

            // The FROM source is the same instance that produced the field collection, which keeps
            // fields and source consistent.
            extendedSelect.From = newSource;
            return extendedSelect;
        }

        /// <summary>
        /// Creates the extended union.
        /// </summary>
        /// <returns> instance of an extended union</returns>
        public IExtendedUnion CreateExtendedUnion()
        {
            ExtendedUnion extendedUnion = new ExtendedUnion(this);

            return extendedUnion;
        }

        /// <summary>
        /// Creates the extended join.
        /// </summary>
        /// <param name="joinType">Type of the join.</param>
        /// <param name="source1">The source1.</param>
        /// <param name="source2">The source2.</param>
        /// <returns>instance of an extended join</returns>
        public IExtendedJoin CreateExtendedJoin(JoinType joinType, IDataSource source1, IDataSource source2)
        {
            Guard.ArgumentNotNull(joinType, "joinType");
            Guard.ArgumentNotNull(source1, "source1");
            Guard.ArgumentNotNull(source2, "source2");

            ExtendedJoin extendedJoin = new ExtendedJoin(
                this,
                joinType,
                source1,
                source2);

            return extendedJoin;
        }

        /// <summary>
        /// Creates the extended join. An isn't filled automatically
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="joinType">Type of the join.</param>
        /// <param name="typeName1"> fully qualified class name of the first type without assembly specification</param>
        /// <param name="alias1"> alias for the joined table</param>
        /// <param name="typeName2"> fully qualified class name of the second type without assembly specification</param>
        /// <param name="alias2"> alias for the joined table</param>
        /// <returns> instance of an extended join</returns>
        public IExtendedJoin CreateExtendedJoin(IDatabaseInfo dbInfo, JoinType joinType, string typeName1, string alias1, string typeName2, string alias2)
        {
            // Only the type names are checked here; dbInfo and the aliases are passed on
            // unchecked.
            Guard.ArgumentNotNull(joinType, "joinType");
            Guard.ArgumentNotNullOrEmptyString(typeName1, "typeName1");
            Guard.ArgumentNotNullOrEmptyString(typeName2, "typeName2");

            ExtendedJoin extendedJoin = new ExtendedJoin(
                dbInfo,
                this,
                joinType,
                typeName1,
                alias1,
                typeName2,
                alias2);

            return extendedJoin;
        }

        /// <summary>
        /// Creates the extended function source.
        /// The owner of the function isn't taken into account.
        /// </summary>
        /// <param name="functionName">The function name.
        /// Possible values are e.g.; Len( <i>parameter value</i> )
        ///                           UPPER( <i>parameter value</i> )
        ///                           SUBSTRING( <i>parameter value1</i>, <i>parameter value2</i>, <i>parameter value3</i> )
        /// </param>
        /// <param name="alias">alias for the function</param>
        /// <returns> an instance of IFunctionsSource </returns>
        public IExtendedFunctionSource CreateExtendedFunctionSource(string functionName, string alias)
        {
            Guard.ArgumentNotNullOrEmptyString(functionName, "functionName");
            // This overload takes no owner, so the function is created without an owner prefix.
            ExtendedFunctionSource func = new ExtendedFunctionSource(this, this.specificImplementationManager, functionName, alias, true);

            return func;
        }

        /// <summary>
        /// Creates the extended function source.
        /// </summary>
        /// <param name="owner">The owner of the function.</param>
        /// <param name="functionName">The function name.
        /// Possible values are e.g.; Len( <i>parameter value</i> )
        ///                           UPPER( <i>parameter value</i> )
        ///                           SUBSTRING( <i>parameter value1</i>, <i>parameter value2</i>, <i>parameter value3</i> )
        /// </param>
        /// <param name="alias">alias for the function (optional)</param>
        /// <returns> an instance of IExtendedFunctionSource </returns>
        public IExtendedFunctionSource CreateExtendedFunctionSource(string owner, string functionName, string alias)
        {
            Guard.ArgumentNotNullOrEmptyString(functionName, "functionName");
            ExtendedFunctionSource func = new ExtendedFunctionSource(this, this.specificImplementationManager, owner, functionName, alias);

            return func;
        }

        /// <summary>
        /// Creates a source table specific for the database provider.
        /// </summary>
        /// <param name="dbInfo"> Database info object having database specific information</param>
        /// <param name="typeName">fully qualified class name, typeof( Class ).FullName</param>
        /// <param name="alias">alias for the table</param>
        /// <returns> istance of IExtendedDataSource</returns>
        public IExtendedDataSource CreateExtendedDataSource(IDatabaseInfo dbInfo, string typeName, string alias)
        {
            return CreateDataSourceFromMetaData(dbInfo, typeName, alias);
        }

        /// <summary>
        /// Creates a source table specific for the database provider.
        /// </summary>
        /// <param name="tempTable">A temp table which can be made available to the select statement</param>
        /// <returns> istance of IExtendedDataSource</returns>
        public IExtendedDataSource CreateExtendedDataSource(ITempTable tempTable)
        {
            return new ExtendedTable(this, this.specificImplementationManager, tempTable);
        }

        /// <summary>
        /// Create Data Source from meta data
        /// </summary>
        /// <param name="dbInfo"> database information</param>
        /// <param name="typeName"> name of type</param>
        /// <param name="alias"> new alias</param>
        /// <returns> new data source</returns>
        public IExtendedDataSource CreateDataSourceFromMetaData(IDatabaseInfo dbInfo, string typeName, string alias)
        {
            IExtendedDataSource oSource;

            ITableData table = GetTableData(dbInfo, typeName);
            // A missing table turns into MetaDataNotFoundException here, so callers never receive
            // a null source.
            if (table != null)
            {
                // Table-valued functions need a function source so that they render as a function
                // call in FROM; every other entry is treated as a table.
                if (table.IsTableValuedFunction)
                {
                    ExtendedFunctionSource source = new ExtendedFunctionSource(dbInfo, this, this.specificImplementationManager, typeName, alias);
                    oSource = source;
                }
                else
                {
                    oSource = new ExtendedTable(dbInfo, this, this.specificImplementationManager, typeName, alias, false);
                }
            }
            else
            {
                throw new MetaDataNotFoundException("No metadata found for " + typeName);
            }

            return oSource;
        }

        #endregion

        #region - interface ISqlStatementService -

        /// <summary>
        /// Creates the pivot statement.
        /// </summary>
        /// <returns> instance of IPivot </returns>
        public IPivot CreatePivot()
        {
            // Members of the base interface that this service does not extend are passed straight
            // on to the base service.
            return this.innerService.CreatePivot();
        }

        /// <summary>
        /// Creates the apply statement.
        /// </summary>
        /// <param name="applyType"> CROSS APPLY or OUTER JOIN</param>
        /// <param name="mainSource"> the main select statement for apply</param>
        /// <param name="applySource"> the apply callback</param>
        /// <returns> instance of IApply </returns>
        public IApply CreateApply(string applyType, IDataSource mainSource, IDataSource applySource)
        {
            // The apply is built locally and receives this service, not the base service, so it
            // can use the extended factory methods.
            return new Apply(this, applyType, mainSource, applySource);
        }

        /// <summary>
        /// Creates a filled field collection of type <see cref="IFieldCollection" />.
        /// Each field of the given type is added to the field collection.
        /// Example usage: Creates a field collection to be used with Select functionality through TableAdapterCore.
        /// </summary>
        /// <param name="dbInfo"> database information</param>
        /// <param name="typeName">Type Name for which the field collection should be built</param>
        /// <returns> instance of IFieldCollection </returns>
        public IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, string typeName)
        {
            return this.CreateCompleteFieldCollection(dbInfo, typeName, false);
        }

        /// <summary>
        /// Creates a filled field collection of type <see cref="IFieldCollection" />.
        /// Each field of the given type is added to the field collection.
        /// Example usage: Creates a field collection to be used with Select functionality through TableAdapterCore.
        /// </summary>
        /// <param name="dbInfo"> database information</param>
        /// <param name="typeName">Type Name for which the field collection should be built</param>
        /// <param name="useBrackets"> Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of IFieldCollection </returns>
        public IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, string typeName, bool useBrackets)
        {
            // An empty type name is rejected before any metadata lookup is made.
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            IExtendedDataSource newSource = this.CreateDataSourceFromMetaData(dbInfo, typeName, string.Empty);
            // Only metadata-backed sources can produce a complete field collection, so any other
            // source type throws instead of returning an empty collection.
            IMetadataDataSource source = newSource as IMetadataDataSource;
            if (source == null)
            {
                throw new InvalidOperationException(typeName + " is not an IMetadataDataSource");
            }

            return source.CreateCompleteFieldCollection(dbInfo, useBrackets);
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property)
        {
            return this.CreateExtendedField(dbInfo, typeName, property, false);
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <param name="useBrackets"> Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
            Guard.ArgumentNotNullOrEmptyString(property, "property");

            ExtendedField extendedField = new ExtendedField(dbInfo, this, typeName, property, useBrackets);

            return extendedField;
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="property">The property.</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property)
        {
            return this.CreateExtendedField(dbInfo, typeName, property, false);
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="property">The property.</param>
        /// <param name="useBrackets">Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            ExtendedField extendedField = new ExtendedField(dbInfo, this, typeName, property, useBrackets);

            return extendedField;
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <param name="alias"> alias for the field</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property, string alias)
        {
            return this.CreateExtendedField(dbInfo, typeName, property, alias, false);
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <param name="alias"> alias for the field</param>
        /// <param name="useBrackets"> Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property, string alias, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
            Guard.ArgumentNotNullOrEmptyString(property, "property");

            ExtendedField extendedField = new ExtendedField(dbInfo, this, typeName, property, alias, useBrackets);

            return extendedField;
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="property">The property.</param>
        /// <param name="alias">alias for the field</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property, string alias)
        {
            return this.CreateExtendedField(dbInfo, typeName, property, alias, false);
        }

        /// <summary>
        /// Creates the extended field.
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="property">The property.</param>
        /// <param name="alias">alias for the field</param>
        /// <param name="useBrackets">Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property, string alias, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            ExtendedField extendedField = new ExtendedField(dbInfo, this, typeName, property, alias, useBrackets);

            return extendedField;
        }

        /// <summary>
        /// Creates the extended field collection.
        /// </summary>
        /// <returns> instance of IExtendedField </returns>
        public IExtendedFieldCollection CreateExtendedFieldCollection()
        {
            return new ExtendedFieldCollection(this);
        }

        /// <summary>
        /// Creates the field collection.
        /// </summary>
        /// <returns> instance of IFieldCollection </returns>
        public IFieldCollection CreateFieldCollection()
        {
            // This returns the extended collection, so callers of the base interface also receive
            // an extended field collection.
            return CreateExtendedFieldCollection();
        }

        /// <summary>
        /// Creates a filled field collection of type <see cref="IExtendedFieldCollection" />.
        /// Each primary key field of the given type is added to the field collection.
        /// </summary>
        /// <param name="dbInfo"> database information</param>
        /// <param name="typeName">Type Name for which the field collection should be built</param>
        /// <returns> instance of IFieldCollection </returns>
        public IExtendedFieldCollection CreatePrimaryKeyFieldCollection(IDatabaseInfo dbInfo, string typeName)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            IExtendedFieldCollection fld = CreateExtendedFieldCollection();

            // Unknown metadata throws rather than returning an empty collection. An empty result
            // therefore means only that the table has no primary key fields apart from technical
            // ones.
            ITableData table = GetTableData(dbInfo, typeName);
            if (table != null)
            {
                foreach (IFieldData data in table.PrimaryKeyFields)
                {
                    // Technical database fields are excluded even when they are part of the
                    // primary key.
                    if (!DataAccessConstants.IsTechnicalDatabaseField(data.Name))
                    {
                        var tmp = CreateExtendedField(dbInfo, typeName, data.Name);
                        fld.Add(tmp);
                    }
                }
            }
            else
            {
                throw new MetaDataNotFoundException("No metadata found for " + typeName);
            }

            return fld;
        }

        /// <summary>
        /// Creates a sort field collection, <see cref="ISortFieldCollection"/> object.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="ISortField"/>.
        /// </returns>
        public ISortFieldCollection CreateSortFieldCollection()
        {
            return this.innerService.CreateSortFieldCollection();
        }

        /// <summary>
        /// Creates the extended sort field.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <param name="sortOrder"> The sort order. </param>
        /// <returns> an instance ofISortField </returns>
        public ISortField CreateExtendedSortField(IDatabaseInfo dbInfo, string typeName, string property, SortOrder sortOrder)
        {
            // The result is null only if CreateExtendedField returns null; otherwise the field is
            // turned into a sort field with the given order.
            ISortField sortField = null;

            IExtendedField extendedField = this.CreateExtendedField(dbInfo, typeName, property);
            if (extendedField != null)
            {
                sortField = extendedField.AsSortField(sortOrder);
            }

            return sortField;
        }

        /// <summary>
        /// Creates the extended sort field.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <param name="sortOrder"> The sort order. </param>
        /// <returns> an instance ofISortField </returns>
        public ISortField CreateExtendedSortField(IDatabaseInfo dbInfo, string typeName, int property, SortOrder sortOrder)
        {
            // The result is null only if CreateExtendedField returns null.
            ISortField sortField = null;

            IExtendedField extendedField = this.CreateExtendedField(dbInfo, typeName, property);
            if (extendedField != null)
            {
                sortField = extendedField.AsSortField(sortOrder);
            }

            return sortField;
        }

        /// <summary>
        /// Creates default value field where NULL, NULL = select default value or value of the field from metadata cache
        /// </summary>
        /// <param name="fld">field in metadata cache</param>
        /// <returns> instance of IForSelect </returns>
        public IForSelect CreateDefaultValueField(IFieldData fld)
        {
            IForSelect creation;

            // The order of the checks matters: a nullable field always gets NULL, even when
            // metadata holds a default value for it.
            if (fld.IsNullable)
            {
                creation = this.CreateValueField("NULL", fld.Name);
            }
            else
            {
                // For a non-nullable field with a metadata default, the default is put between
                // single quotes as a literal.
                if (fld.DefaultValue != null)
                {
                    creation = this.CreateValueField("'" + fld.DefaultValue + "'", fld.Name);
                }
                else
                {
                    // Without a default, a typed zero is emitted as CONVERT(type, 0) so the column
                    // keeps its SQL type in the select list.
                    IField zero = this.CreateField(null, "0", string.Empty);
                    string dataType = fld.SQLDbType.ToString();
                    // The length is appended only when it is positive. For example, NVarChar with
                    // length 20 gives "NVarChar(20)", while a length of 0 leaves "Int" unchanged.
                    // Invariant formatting keeps the digits independent of the current culture.
                    if (fld.FieldLength > 0)
                    {
                        dataType = dataType + "(" + fld.FieldLength.ToString(NumberFormatInfo.InvariantInfo) + ")";
                    }

                    IConvert convert = this.CreateConvertAggregat(dataType, zero);
                    creation = convert.ForSelect(fld.Name);
                }
            }

            return creation;
        }

        /// <summary>
        /// Synchronizes the field collection with the if all fields of the referenced statement are missing.
        /// All fields are added to the statement.
        /// If the statement contains some field, only the missing fields are synchronized.
        /// </summary>
        /// <param name="dbInfo"> database information</param>
        /// <param name="refStatement">The referenced extended statement.</param>
        /// <param name="typeName">Type Name for which the field should be built</param>
        public void SynchronizeSelectFieldsWithMetadata(IDatabaseInfo dbInfo, IExtendedSelectStatement refStatement, string typeName)
        {
            // The new list is built completely before the statement's own collection is cleared,
            // because the lookup below reads from that collection.
            IFieldCollection newFields = this.CreateFieldCollection();

            ITableData table = this.GetTableData(dbInfo, typeName);
            // The result follows the metadata field order. Existing select fields are matched by
            // output name and reused; fields missing from the statement get a default value field.
            foreach (IFieldData fld in table.Fields)
            {
                IForSelect copyField = refStatement.SelectFields.GetItemByOutputName(fld.Name);
                if (copyField == null)
                {
                    copyField = this.CreateDefaultValueField(fld);
                }

                newFields.Add(copyField);
            }

            // Select fields whose output name is not in the metadata are dropped here.
            refStatement.SelectFields.Clear();

            refStatement.SelectFields.Add(newFields);
        }

        /// <summary>
        /// Creates the extended sum aggregat.
        /// </summary>
        /// <param name="dbInfo"> Database information</param>
        /// <param name="typeName"> fully qualified name of the data object type</param>
        /// <param name="property"> property of the data object</param>
        /// <returns> instance of IExtendedSum </returns>
        public IExtendedSum CreateExtendedSumAggregat(IDatabaseInfo dbInfo, string typeName, string property)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
            Guard.ArgumentNotNullOrEmptyString(property, "property");

            return new ExtendedSum(dbInfo, this, typeName, property);
        }

        /// <summary>
        /// Creates custom function that is used in Select-Fields
        /// </summary>
        /// <param name="functionName">fuction name e.g. UPPER, LEN, SUBSTR etc.</param>
        /// <param name="alias">Alias of the function.</param>
        /// <param name="args">Parameter for the function, e.g.: String to upper </param>
        /// <returns>Working field definition</returns>
        public IForSelect CreateCustomFunction(string functionName, string alias, params object[] args)
        {
            var function = this.CreateFunctionSource(functionName, alias);
            // Parameters are keyed "0", "1", "2" and so on in argument order, formatted with the
            // invariant culture, so their position is kept.
            int i = 0;
            foreach (object arg in args)
            {
                function.FunctionParameters.Add(i.ToString(NumberFormatInfo.InvariantInfo), arg);
                i++;
            }

            return function;
        }

        /// <summary>
        /// Creates a round aggregator with optional function.
        /// </summary>
        /// <param name="numericExpression">The numeric expression.</param>
        /// <param name="length">The length.</param>
        /// <param name="function">The function.</param>
        /// <returns> instance of IRoundAggregat </returns>
        public IRoundAggregat CreateRoundAggregat(IForSelect numericExpression, int length, int? function)
        {
            return new RoundAggregat(this, numericExpression, length, function);
        }

        /// <summary>
        /// Creates an empty extended case/when/then statement.
        /// </summary>
        /// <returns> instance of IExtendedCaseWhenThen </returns>
        public IExtendedCaseWhenThen CreateExtendedCaseWhenThen()
        {
            return new ExtendedCaseWhenThen(this);
        }

        /// <summary>
        /// Creates a filter object <see cref="IFilter"/>.<br />
        /// The filter object is the base for any sort of filtering.
        /// </summary>
        /// <returns>Newly created filter instance.</returns>
        public IFilter CreateFilter()
        {
            return new Filter(this);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="not">if set to <c>true</c> [not].</param>
        /// <returns>
        /// instance of <see cref="IIsNullCondition" />.
        /// </returns>
        public IIsNullCondition CreateIsNullCondition(IField field, bool not)
        {
            return innerService.CreateIsNullCondition(field, not);
        }

        /// <summary>
        /// Creates a condition collection. Each element is connected with a define boolean connecting operator: AND or OR
        /// </summary>
        /// <returns>
        /// instance of <see cref="IConditionCollection" />.
        /// </returns>
        public IConditionCollection CreateConditionCollection()
        {
            return this.innerService.CreateConditionCollection();
        }

        /// <summary>
        /// Creates the extended in condition.
        /// </summary>
        /// <param name="not"> True if IN operation should be created</param>
        /// <param name="field">Field to be checked</param>
        /// <param name="elements">Elements list to check if field value in it.</param>
        /// <returns>instance of <see cref="IExtendedInCondition" />.</returns>
        public IExtendedInCondition CreateExtendedInCondition(bool not, IField field, IEnumerable<object> elements)
        {
            return new ExtendedInCondition(this, not, field, elements);
        }

        /// <summary>
        /// Creates the extended in condition.
        /// </summary>
        /// <param name="field">Field to be checked</param>
        /// <param name="elements">Elements list to check if field value in it.</param>
        /// <returns>instance of <see cref="IExtendedInCondition" />.</returns>
        public IExtendedInCondition CreateExtendedInCondition(IField field, IEnumerable<object> elements)
        {
            return new ExtendedInCondition(this, false, field, elements);
        }

        /// <summary>
        /// Creates the extended in condition.
        /// </summary>
        /// <param name="not"> True if IN operation should be created</param>
        /// <param name="field">Field to be checked</param>
        /// <param name="statement">Statement</param>
        /// <returns>instance of <see cref="IExtendedInCondition" />.</returns>
        public IExtendedInCondition CreateExtendedInCondition(bool not, IField field, ISelectStatement statement)
        {
            return new ExtendedInCondition(this, not, field, statement);
        }

        /// <summary>
        /// Creates the extended in condition.
        /// </summary>
        /// <param name="field">Field to be checked</param>
        /// <param name="statement">Statement</param>
        /// <returns>instance of <see cref="IExtendedInCondition" />.</returns>
        public IExtendedInCondition CreateExtendedInCondition(IField field, ISelectStatement statement)
        {
            return new ExtendedInCondition(this, false, field, statement);
        }

        /// <summary>
        /// Creates a compare element <see cref="ICompareElement" /> that can be used in conjunction with  in conjunction with the compare type <see cref="CompareType" />.
        /// <br />
        /// There is NO parameter provider against sql injections available!
        /// </summary>
        /// <param name="value1"> left element to be compared</param>
        /// <param name="value2"> right element to be compared</param>
        /// <param name="compareType">Type of the compare.</param>
        /// <returns>instance of <see cref="ICompareElement" />.</returns>
        public ICompareElement CreateCompareElementNoParam(object value1, object value2, CompareType compareType)
        {
            return new CompareElementNoParam(this, value1, value2, compareType);
        }

        /// <summary>
        /// Creates the unsorted.
        /// </summary>
        /// <returns> instance of Unsorted </returns>
        public Unsorted CreateUnsorted()
        {
            return new Unsorted();
        }

        /// <summary>
        /// Same as Microsoft Transact SQL command Except: It combines the result from a first and second select statement which are not included in both statements.
        /// </summary>
        /// <param name="exceptStatement">The statement.</param>
        /// <returns>IExceptClause</returns>
        public IExceptClause CreateExceptClause(ISelectStatement exceptStatement)
        {
            return innerService.CreateExceptClause(exceptStatement);
        }

        /// <summary>
        /// Creates the option clause.
        /// </summary>
        /// <returns>IOptionClause.</returns>
        public IOptionClause CreateOptionClause()
        {
            return innerService.CreateOptionClause();
        }

        /// <summary>
        /// Creates the extended option clause; can be used to pass arbitrary hints.
        /// </summary>
        /// <param name="clause">The option clause.</param>
        /// <returns><see cref="IOptionClause" /></returns>
        public IOptionClause CreateExtendedOptionClause(string clause)
        {
            return new ExtendedOptionClause(clause);
        }

        /// <summary>
        /// Creates a context adder that allows to add any kind of Ienumerable Expression to either of the existing clauses <see cref="WhereClause"/>, <see cref="GroupByClause"/> or <see cref="HavingClause"/>
        /// </summary>
        /// <returns>Instance of a IContextAdder construct</returns>
        public IContextAdder CreateContextAdder()
        {
            return new ContextAdder(this);
        }

        /// <summary>
        /// Creates the or element for each element in the collection list and builds condition out of it.
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">The collection of elements which should be part of the or element</param>
        /// <param name="fldElem">The field element that does a comparison if the data source has the element in it</param>
        /// <returns>instance of <see cref="IOrCondition" />.</returns>
        public IOrCondition CombineElementsByOr<T>(IEnumerable<T> list, IForSelect fldElem)
        {
            IOrCondition cond = this.CreateOrCondition();
            // Each element becomes its own "field = element" comparison, and all of them are ORed.
            // An empty list produces an OR condition with no entries.
            foreach (ICompareElement elem in list.Select(elem => this.CreateCompareElement(fldElem, elem, CompareType.Eq)))
            {
                cond.Add(elem);
            }

            return cond;
        }

        /// <summary>
        /// Builds the condition for InStatement with Collection and handles also NULL elements in collections.
        /// </summary>
        /// <typeparam name="T">type of collection</typeparam>
        /// <param name="collection">given collection for in condition</param>
        /// <param name="fldElem">field to be compared for example TABCON.cnum IN (1, 2, 3, 4)</param>
        /// <returns>created ICondition.</returns>
        public ICondition BuildInCondition<T>(ICollection<T> collection, IField fldElem)
        {
            // An empty collection adds no condition at all and this method returns null, so
            // callers must check before adding the result to a clause.
            ICondition condInStatement = null;

            int nColCount = collection.Count;

            // Collection is not empty
            if (nColCount > 0)
            {
                // A single item becomes a plain comparison, "= value" or "IS NULL", instead of a
                // one-element IN list. It is wrapped in an AND condition so every branch returns a
                // condition collection.
                if (nColCount == 1)
                {
                    IAndCondition andCount = this.CreateAndCondition();
                    foreach (T colItem in collection)
                    {
                        // Item is NOT null
                        if (colItem != null)
                        {
                            andCount.Add(fldElem.Compare(colItem, CompareType.Eq));
                        }
                        else
                        {
                            andCount.Add(this.CreateIsNullCondition(fldElem, false));
                        }
                    }

                    condInStatement = andCount;
                }
                else
                {
                    // With two or more items, NULLs are taken out of the IN list and tested
                    // separately, because IN never matches a NULL value. For example, {1, null, 3}
                    // gives "field IS NULL OR field IN (1, 3)".
                    bool hasNullElem = false;
                    IList<object> inItems = new List<object>();
                    foreach (T colItem in collection)
                    {
                        // Item is NOT null
                        if (colItem != null)
                        {
                            inItems.Add(colItem);
                        }
                        else
                        {
                            hasNullElem = true;
                        }
                    }

                    IInCondition ic = this.CreateInCondition(fldElem, inItems);
                    if (hasNullElem)
                    {
                        IIsNullCondition isNullCondition = this.CreateIsNullCondition(fldElem, false);
                        IOrCondition isNullOrInCondition = this.CreateOrCondition();
                        isNullOrInCondition.Add(isNullCondition);
                        isNullOrInCondition.Add(ic);

                        condInStatement = isNullOrInCondition;
                    }
                    else
                    {
                        condInStatement = ic;
                    }
                }
            }

            return condInStatement;
        }

        /// <summary>
        /// Builds the condition for NotInStatement with Collection and handles also NULL elements in collections.
        /// </summary>
        /// <typeparam name="T">type of collection</typeparam>
        /// <param name="collection">given collection for not in condition</param>
        /// <param name="fldElem">field to be compared for example TABCON.cnum IN (1, 2, 3, 4)</param>
        /// <returns>created ICondition.</returns>
        public ICondition BuildNotInCondition<T>(ICollection<T> collection, IField fldElem)
        {
            // An empty collection returns null rather than a condition, so callers must check
            // before using the result.
            ICondition notInCondition = null;

            int nColCount = collection.Count;

            // Collection is not empty
            if (nColCount > 0)
            {
                // A single item becomes "<> value" or "IS NOT NULL", wrapped in an AND condition
                // like the multi-item branch.
                if (nColCount == 1)
                {
                    IAndCondition notInCond = this.CreateAndCondition();
                    foreach (T colItem in collection)
                    {
                        // Item is NOT null
                        if (colItem != null)
                        {
                            notInCond.Add(fldElem.Compare(colItem, CompareType.NotEq));
                        }
                        else
                        {
                            notInCond.Add(this.CreateIsNullCondition(fldElem, true));
                        }
                    }

                    notInCondition = notInCond;
                }
                else
                {
                    // With two or more items, NULLs are left out of the NOT IN list and the result
                    // is ANDed with IS NOT NULL. For example, {1, null, 3} gives "field NOT IN (1,
                    // 3) AND field IS NOT NULL".
                    bool hasNullElem = false;
                    IList<object> notInItems = new List<object>();
                    foreach (T colItem in collection)
                    {
                        // Item is NOT null
                        if (colItem != null)
                        {
                            notInItems.Add(colItem);
                        }
                        else
                        {
                            hasNullElem = true;
                        }
                    }

                    INotInCondition notInCond = this.CreateNotInCondition(fldElem, notInItems);
                    if (hasNullElem)
                    {
                        IAndCondition notInMixedCondition = this.CreateAndCondition();
                        notInMixedCondition.Add(notInCond);
                        notInMixedCondition.Add(this.CreateIsNullCondition(fldElem, true));

                        notInCondition = notInMixedCondition;
                    }
                    else
                    {
                        notInCondition = notInCond;
                    }
                }
            }

            return notInCondition;
        }

        /// <summary>
        /// Sql escape of a string. If value is null, [NULL] is returned. If valueToEscapeis an empty string the value is escaped.
        /// </summary>
        /// <param name="valueToEscape">The value to escape.</param>
        /// <returns> escaped string </returns>
        public string SqlEscapeString(string valueToEscape)
        {
            // Escaping is done entirely by the base service; null handling follows its rules.
            return innerService.SqlEscapeString(valueToEscape);
        }

        /// <summary>
        /// Creates a condition to match on all Null values in a temporary table (that is not supported by SQL specification)
        /// </summary>
        /// <param name="fld"> field from a temporary table</param>
        /// <param name="bNot"> Value </param>
        /// <returns> instance of IIsNullCondition </returns>
        public IIsNullCondition CreateIsNullTemporary(IForSelect fld, bool bNot)
        {
            return new IsNullTemporary(this, fld, bNot);
        }

        /// <summary>
        /// Gets the table data.
        /// </summary>
        /// <param name="dbInfo">The db info.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <returns> instance of TableData </returns>
        private ITableData GetTableData(IDatabaseInfo dbInfo, string typeName)
        {
            ITableData metaData = null;
            // The metadata service is resolved per call from the database's specific component
            // name. Null is returned when that service is not available or it knows no table for
            // the type name.
            IMetaDataSpecificService dataSpecificService = specificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfo.SpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
            if (dataSpecificService != null)
            {
                metaData = dataSpecificService.Table(typeName);
            }

            return metaData;
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> IAndCondition </returns>
        public IAndCondition CreateAndCondition()
        {
            return innerService.CreateAndCondition();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of IAvg </returns>
        public IAvg CreateAvgAggregat(IField selectedField)
        {
            return innerService.CreateAvgAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="not">if set to <c>true</c> [not].</param>
        /// <param name="field">The field.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <returns> instance of IBetweenCondition </returns>
        public IBetweenCondition CreateBetweenCondition(bool not, IForCompare field, object from, object to)
        {
            return innerService.CreateBetweenCondition(not, field, from, to);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field1">The field1.</param>
        /// <param name="field2">The field2.</param>
        /// <param name="op">Single operand or chained.</param>
        /// <returns> instance of IBitwise </returns>
        public IBitwise CreateBitwiseOperatorAggregat(object field1, object field2, BitwiseOperator op)
        {
            return innerService.CreateBitwiseOperatorAggregat(field1, field2, op);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field1">The l expression.</param>
        /// <param name="op">Math operator.</param>
        /// <param name="field2">The r expression.</param>
        /// <returns> instance of ICalculate </returns>
        public ICalculate CreateCalculateAggregat(object field1, CalculateOperator op, object field2)
        {
            return innerService.CreateCalculateAggregat(field1, op, field2);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">The selected field.</param>
        /// <param name="when">The statement.</param>
        /// <param name="then">The then.</param>
        /// <param name="otherwise">The otherwise.</param>
        /// <returns> instance of ICaseWhenThen </returns>
        public ICaseWhenThen CreateCaseWhenThenAggregat(object field, object when, object then, object otherwise)
        {
            return innerService.CreateCaseWhenThenAggregat(field, when, then, otherwise);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="compareType">Type of the compare.</param>
        /// <returns> instance of ICompareElement </returns>
        public ICompareElement CreateCompareElement(object value1, object value2, CompareType compareType)
        {
            return this.innerService.CreateCompareElement(value1, value2, compareType);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="style">Convert parameter style</param>
        /// <returns> instance of IConvert </returns>
        public IConvert CreateConvertAggregat(string dataType, IForSelect expression, string style)
        {
            return this.innerService.CreateConvertAggregat(dataType, expression, style);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="length">The length.</param>
        /// <param name="expression">The expression.</param>
        /// <returns> instance of IConvert </returns>
        public IConvert CreateConvertAggregat(string dataType, int length, IForSelect expression)
        {
            return this.innerService.CreateConvertAggregat(dataType, length, expression);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="expression">The expression.</param>
        /// <returns> instance of IConvert </returns>
        public IConvert CreateConvertAggregat(string dataType, IForSelect expression)
        {
            return this.innerService.CreateConvertAggregat(dataType, expression);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="length">The length.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="style">Convert parameter style</param>
        /// <returns> instance of IConvert </returns>
        public IConvert CreateConvertAggregat(string dataType, int length, IForSelect expression, string style)
        {
            return this.innerService.CreateConvertAggregat(dataType, length, expression, style);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of ICount </returns>
        public ICount CreateCountAggregat(IField selectedField)
        {
            return innerService.CreateCountAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of ICount </returns>
        public ICount CreateCountAllAggregat()
        {
            return innerService.CreateCountAllAggregat();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of IDeleteStatement </returns>
        public IDeleteStatement CreateDeleteStatement()
        {
            return innerService.CreateDeleteStatement();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The insertvalue.</param>
        /// <returns> instance of IFieldValue </returns>
        public IFieldValue CreateFieldValue(IField field, object value)
        {
            return innerService.CreateFieldValue(field, value);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="alias">The alias.</param>
        /// <returns> instance of IFunctionSource </returns>
        public IFunctionSource CreateFunctionSource(string functionName, string alias)
        {
            return this.innerService.CreateFunctionSource(functionName, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="alias">The alias.</param>
        /// <returns> instance of IFunctionSource </returns>
        public IFunctionSource CreateFunctionSource(string owner, string functionName, string alias)
        {
            return this.innerService.CreateFunctionSource(owner, functionName, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">Field to be checked</param>
        /// <param name="statement">Statement</param>
        /// <returns> instance of IInCondition </returns>
        public IInCondition CreateInCondition(IField field, ISelectStatement statement)
        {
            return innerService.CreateInCondition(field, statement);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">Field to be checked</param>
        /// <param name="elements">Elements list to check if field value in it.</param>
        /// <returns> instance of IInCondition </returns>
        public IInCondition CreateInCondition(IField field, IEnumerable<object> elements)
        {
            return innerService.CreateInCondition(field, elements);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of IInsertStatement </returns>
        public IInsertStatement CreateInsertStatement()
        {
            return innerService.CreateInsertStatement();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <param name="replacement">The replacement.</param>
        /// <returns> instance of IIsNull </returns>
        public IIsNull CreateIsNullAggregat(IField selectedField, string replacement)
        {
            return innerService.CreateIsNullAggregat(selectedField, replacement);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="field">The field.</param>
        /// <returns> instance of ICustomFunctionSingleField </returns>
        public ICustomFunctionSingleField CreateCustomFunctionSingleField(string functionName, IField field)
        {
            return innerService.CreateCustomFunctionSingleField(functionName, field);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of ICustomFunctionSingleField </returns>
        public ICustomFunctionSingleField CreateCustomFunctionSingleField()
        {
            return innerService.CreateCustomFunctionSingleField();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="joinType">Type of the join.</param>
        /// <param name="source1">The source1.</param>
        /// <param name="source2">The source2.</param>
        /// <returns> instance of IJoin </returns>
        public IJoin CreateJoin(JoinType joinType, IDataSource source1, IDataSource source2)
        {
            return innerService.CreateJoin(joinType, source1, source2);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of IMax </returns>
        public IMax CreateMaxAggregat(IField selectedField)
        {
            return innerService.CreateMaxAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of IMin </returns>
        public IMin CreateMinAggregat(IField selectedField)
        {
            return innerService.CreateMinAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">Field to be checked</param>
        /// <param name="statement">Statement</param>
        /// <returns> instance of INotInCondition </returns>
        public INotInCondition CreateNotInCondition(IField field, ISelectStatement statement)
        {
            return innerService.CreateNotInCondition(field, statement);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">Field to be checked</param>
        /// <param name="elements">Elements list to check if field value in it.</param>
        /// <returns> instance of INotInCondition </returns>
        public INotInCondition CreateNotInCondition(IField field, IEnumerable<object> elements)
        {
            return innerService.CreateNotInCondition(field, elements);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of IOrCondition </returns>
        public IOrCondition CreateOrCondition()
        {
            return innerService.CreateOrCondition();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of IStatementParser </returns>
        public ISelectStatement CreateSelectStatement()
        {
            return innerService.CreateSelectStatement();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of ISum </returns>
        public ISum CreateSumAggregat(IField selectedField)
        {
            return innerService.CreateSumAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="table">The table.</param>
        /// <param name="alias">The alias.</param>
        /// <returns> instance of ITable </returns>
        public ITable CreateTable(string owner, string table, string alias)
        {
            return innerService.CreateTable(owner, table, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="table">The table.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="useBrackets"> Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of ITable </returns>
        public ITable CreateTable(string owner, string table, string alias, bool useBrackets)
        {
            return innerService.CreateTable(owner, table, alias, useBrackets);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="alias">The alias.</param>
        /// <returns> instance of ITable </returns>
        public ITable CreateTable(string table, string alias)
        {
            return innerService.CreateTable(table, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="useBrackets"> Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of ITable </returns>
        public ITable CreateTable(string table, string alias, bool useBrackets)
        {
            return innerService.CreateTable(table, alias, useBrackets);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of IUnion </returns>
        public IUnion CreateUnion()
        {
            return innerService.CreateUnion();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="statement1">The statement1.</param>
        /// <param name="statement2">The statement2.</param>
        /// <returns> instance of IUnion </returns>
        public IUnion CreateUnion(ISelectStatement statement1, ISelectStatement statement2)
        {
            return innerService.CreateUnion(statement1, statement2);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <returns> instance of IUpdateStatement </returns>
        public IUpdateStatement CreateUpdateStatement()
        {
            return innerService.CreateUpdateStatement();
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="valueField">The value field.</param>
        /// <param name="alias">The alias.</param>
        /// <returns> instance of IValueField </returns>
        public IValueField CreateValueField(string valueField, string alias)
        {
            return innerService.CreateValueField(valueField, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns> string </returns>
        public string ForStatement(object value)
        {
            return innerService.ForStatement(value);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">The field to sort by</param>
        /// <param name="sortOrder">sort order</param>
        /// <returns> instance of ISortField </returns>
        public ISortField CreateSortField(IForSelect field, SortOrder sortOrder)
        {
            return innerService.CreateSortField(field, sortOrder);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns> instance of ICast </returns>
        public ICast CreateCastAggregat(IAggregat expression, string dataType)
        {
            return this.innerService.CreateCastAggregat(expression, dataType);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns> instance of ICast </returns>
        public ICast CreateCastAggregat(IForSelect expression, string dataType)
        {
            return this.innerService.CreateCastAggregat(expression, dataType);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <param name="distinct">distinct</param>
        /// <returns> instance of ICount </returns>
        public ICount CreateCountAggregat(IField selectedField, bool distinct)
        {
            return innerService.CreateCountAggregat(selectedField, distinct);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="dataSource">table, function of derived table</param>
        /// <param name="sqlField">string to be mapped</param>
        /// <param name="alias">The alias.</param>
        /// <returns> instance of IField </returns>
        public IField CreateField(IDataSource dataSource, string sqlField, string alias)
        {
            return innerService.CreateField(dataSource, sqlField, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="dataSource">table, function of derived table</param>
        /// <param name="sqlField">string to be mapped</param>
        /// <param name="alias">The alias.</param>
        /// <param name="useBrackets"> Flag if "[" and "]" around field names should be used</param>
        /// <returns> instance of IField </returns>
        public IField CreateField(IDataSource dataSource, string sqlField, string alias, bool useBrackets)
        {
            return innerService.CreateField(dataSource, sqlField, alias, useBrackets);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns> instance of IExistsCondition </returns>
        public IExistsCondition CreateExistsCondition(ISelectStatement statement)
        {
            return innerService.CreateExistsCondition(statement);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns> instance of IExistsCondition </returns>
        public IExistsCondition CreateNotExistsCondition(ISelectStatement statement)
        {
            return innerService.CreateNotExistsCondition(statement);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="over">The over clause</param>
        /// <param name="alias">The alias name.</param>
        /// <returns>
        /// The row number instance.
        /// </returns>
        public IRowNumber CreateRowNumber(ISortFieldCollection over, string alias)
        {
            return this.innerService.CreateRowNumber(over, alias);
        }

        /// <summary>
        /// Creates the row number.
        /// </summary>
        /// <param name="partitionBy">The partition by.</param>
        /// <param name="orderBy">The order by.</param>
        /// <param name="alias">The alias.</param>
        /// <returns>The row number instance.</returns>
        public IExtendedRowNumber CreateRowNumber(IFieldCollection partitionBy, ISortFieldCollection orderBy, string alias)
        {
            // Unlike the overload above, this version supports PARTITION BY and is built locally
            // rather than by the base service.
            return new ExtendedRowNumber(this, partitionBy, orderBy, alias);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="baseStatement">The base statement.</param>
        /// <returns> instance of ISelectStatement </returns>
        public ISelectStatement CloneBeautified(ISelectStatement baseStatement)
        {
            ISelectStatement clone;

            // Extended statements are cloned by the local helper; any other statement is cloned by
            // the base service.
            IExtendedSelectStatement extendedStatement = baseStatement as IExtendedSelectStatement;
            if (extendedStatement != null)
            {
                // A new, empty dictionary is created for every clone, so separate clone calls
                // share no state.
                StatementCloneHelper cloneHelper = new StatementCloneHelper(new Dictionary<int, string>());
                clone = cloneHelper.Clone(extendedStatement);
            }
            else
            {
                clone = this.innerService.CloneBeautified(baseStatement);
            }

            return clone;
        }

        /// <summary>
        /// Creates the data source clone helper.
        /// </summary>
        /// <returns> instance of IDataSourceCloneHelper </returns>
        public IDataSourceCloneHelper CreateDataSourceCloneHelper()
        {
            return this.innerService.CreateDataSourceCloneHelper();
        }

        /// <summary>
        /// Creates the standard irw statement builder based on StandardSqlDatabaseFactory.StandardSqlDatabase as SQL database facade factory implementation
        /// </summary>
        /// <param name="what"> a constant to flag what to build</param>
        /// <param name="commandParameters"> The command parameters to use. May not be null</param>
        /// <param name="beautify"> Flag whether to beautify the command</param>
        /// <returns>
        /// the created IrwStatementBuilder.
        /// </returns>
        public IStatementBuilder CreateStandardStatementBuilder(WhatToBuild what, SqlParameterCollection commandParameters, bool beautify)
        {
            // A new builder is created for every call, so a builder is never shared between
            // commands.
            return new IrwStatementBuilder(what, commandParameters, beautify);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="checkExpression">Expression.</param>
        /// <param name="replacementValue">The replacementValue.</param>
        /// <returns> instance of IIsNull </returns>
        public IIsNull CreateIsNullAggregat(IForSelect checkExpression, IForSelect replacementValue)
        {
            return this.innerService.CreateIsNullAggregat(checkExpression, replacementValue);
        }

        /// <summary>
        /// Creates the is null aggregat.
        /// </summary>
        /// <param name="checkExpression">Expression.</param>
        /// <param name="replacementValue">The replacementValue.</param>
        /// <returns>instance of <see cref="IIsNull" />.</returns>
        public IIsNull CreateIsNullAggregat(IForSelect checkExpression, string replacementValue)
        {
            return this.innerService.CreateIsNullAggregat(checkExpression, replacementValue);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of IAvg </returns>
        public IAvg CreateAvgAggregat(object selectedField)
        {
            return innerService.CreateAvgAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <param name="field">The field.</param>
        /// <returns>
        /// instance of <see cref="ICustomFunctionSingleField" />.
        /// </returns>
        public ICustomFunctionSingleField CreateCustomFunctionSingleField(string functionName, object field)
        {
            return innerService.CreateCustomFunctionSingleField(functionName, field);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of IMax </returns>
        public IMax CreateMaxAggregat(object selectedField)
        {
            return innerService.CreateMaxAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of IMin </returns>
        public IMin CreateMinAggregat(object selectedField)
        {
            return innerService.CreateMinAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="selectedField">The selected field.</param>
        /// <returns> instance of ISum </returns>
        public ISum CreateSumAggregat(object selectedField)
        {
            return innerService.CreateSumAggregat(selectedField);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="not">if set to <c>true</c> [not].</param>
        /// <returns> instance of IIsNullCondition </returns>
        public IIsNullCondition CreateIsNullCondition(IForSelect field, bool not)
        {
            return innerService.CreateIsNullCondition(field, not);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <param name="numericExpression">The numeric expression.</param>
        /// <param name="length">The length.</param>
        /// <param name="function">The function.</param>
        /// <returns> instance of IRound </returns>
        IRound ISqlStatementService.CreateRoundAggregat(IForSelect numericExpression, int length, int? function)
        {
            // This explicit interface implementation returns the base service's IRound. The public
            // CreateRoundAggregat overload returns the local RoundAggregat instead.
            return innerService.CreateRoundAggregat(numericExpression, length, function);
        }

        /// <summary>
        /// As the name tells.
        /// </summary>
        /// <typeparam name="T">Type of SelectStatement, Union etc.</typeparam>
        /// <param name="statementElement">The element to be used in From part, Select f => From(...) </param>
        /// <param name="alias">possible optional alias</param>
        /// <returns> instance of IField </returns>
        public IForSelect ForSelect<T>(T statementElement, string alias) where T : ISqlStatementBuilder, ICloneable
        {
            return innerService.ForSelect(statementElement, alias);
        }
        #endregion

        #endregion
    }
}
