using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Represents a source expression that calls a database function.
    /// </summary>
    [IrwTypeCatalogEntry(typeof(IExtendedFunctionSource))]
    [Serializable]
  internal class ExtendedFunctionSource : MetadataDataSourceBase, IExtendedFunctionSource
  {
        /// <summary>
        /// Every member that builds SQL, clones or compares forwards to this wrapped function
        /// source. The constructors that set metadata must assign it before anything reads it.
        /// </summary>
        private readonly IFunctionSource innerFktSrc;

        /// <summary>
        /// Leaves innerFktSrc unset. It only serves as the base that the other constructors chain
        /// to, which then assign the wrapped source.
        /// </summary>
        internal ExtendedFunctionSource(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager)
            : base(statementService, specificImplementationManager, StatementManagerOPCodes.Function)
        {
        }

        /// <summary>
        /// Used by Clone: the already cloned inner source is wrapped here. The metadata is copied
        /// afterwards by CloneMetaInfo.
        /// </summary>
        protected ExtendedFunctionSource(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, IFunctionSource baseFunctionSource)
            : this(statementService, specificImplementationManager)
        {
            this.innerFktSrc = baseFunctionSource;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedFunctionSource"/> class.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="specificImplementationManager">The specific implementation manager.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="alias">The alias.</param>
        internal ExtendedFunctionSource(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, string owner, string functionName, string alias)
            : this(statementService, specificImplementationManager)
        {
            this.innerFktSrc = StatementService.CreateFunctionSource(owner, functionName, alias);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedFunctionSource"/> class.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="specificImplementationManager">The specific implementation manager.</param>
        /// <param name="functionName">Name of the function.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="dummy">The dummy.</param>
        public ExtendedFunctionSource(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, string functionName, string alias, bool dummy)
            : this(statementService, specificImplementationManager)
        {
            // The dummy flag does nothing. It only makes this overload's signature differ from the
            // owner/function/alias overload.
            this.innerFktSrc = StatementService.CreateFunctionSource(functionName, alias);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedFunctionSource"/> class.
        /// </summary>
        /// <param name="dbInfo">The dbinfo.</param>
        /// <param name="statementService">The statement service.</param>
        /// <param name="specificImplementationManager">The specific implementation manager.</param>
        /// <param name="typeName">Name of the type.</param>
        /// <param name="alias">The alias.</param>
        internal ExtendedFunctionSource(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, string typeName, string alias)
            : this(statementService, specificImplementationManager)
        {
            // typeName is required because the function and its metadata are resolved from it. The
            // TypeName assignment has to come before TableData is read.
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            this.TypeName = typeName;
            ITableData tableData = TableData(dbInfo.SpecificServiceComponentName);
            // Only table-valued functions can serve as a FROM source. Any other type is rejected
            // here, before a function source is created.
            Guard.ArgumentMatchesCondition(tableData.IsTableValuedFunction, "The specified typeName is not a function!");
            string functionAlias = alias;
            // An empty alias falls back to the metadata alias. A null alias would throw here, so
            // callers pass an empty string, not null.
            if (functionAlias.Length == 0)
            {
                functionAlias = tableData.AliasName;
            }

            innerFktSrc = StatementService.CreateFunctionSource(tableData.Name, functionAlias);
            // The metadata is set only after the inner source exists. Field lookups by property
            // depend on both.
            this.SetMetaInfo(tableData);

            // The parameters are added in the order MdtId, optional KostSystemNr, WJ,
            // TransactionNumber. Each value is the FilledByDataAccess placeholder, filled at execution
            // time.
            innerFktSrc.FunctionParameters.Add("MdtId", DataAccessConstants.ParameterValue.FilledByDataAccess);
            // KostSystemNr is passed only to functions whose project prefix is "kor", and only
            // when HasKostSystem holds. Other functions do not take this parameter.
            if (HasKostSystem && string.Equals(tableData.ProjectPrefix, "kor"))
            {
                innerFktSrc.FunctionParameters.Add("KostSystemNr", DataAccessConstants.ParameterValue.FilledByDataAccess);
            }

            innerFktSrc.FunctionParameters.Add("WJ", DataAccessConstants.ParameterValue.FilledByDataAccess);
            innerFktSrc.FunctionParameters.Add("TransactionNumber", DataAccessConstants.ParameterValue.FilledByDataAccess);
        }

        /// <summary>
        /// Returns a dictionary that contains the parameters for the function.
        /// </summary>
        /// <returns>
        /// On success, a dictionary that contains the parameters for the function; null otherwise.
        /// </returns>
        public IDictionary<string, object> FunctionParameters
        {
            get
            {
                return innerFktSrc.FunctionParameters;
            }
        }

        /// <summary>
        /// Returns a copy of the function source.
        /// </summary>
        /// <returns>Returns a copy of this function source.</returns>
        public new IExtendedFunctionSource Clone()
        {
            return Clone(StatementService.CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// The clone shares nothing mutable with this instance. The inner source is cloned through
        /// the helper, and the metadata is copied onto the new wrapper.
        /// </summary>
        public new IExtendedFunctionSource Clone(IDataSourceCloneHelper cloneHelper)
        {
            var fktSrc = new ExtendedFunctionSource(this.StatementService, this.SpecificImplementationManager, cloneHelper.Clone(innerFktSrc));
            this.CloneMetaInfo(fktSrc);
            return fktSrc;
        }

        /// <summary>
        /// All explicit interface Clone members route to the typed Clone. A copy therefore always
        /// includes both the inner source and the metadata.
        /// </summary>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return Clone(cloneHelper);
        }

        IExtendedDataSource IExtendedDataSource.Clone()
        {
            return Clone();
        }

        IFunctionSource IFunctionSource.Clone()
        {
            return Clone();
        }

        ITable ITable.Clone()
        {
            return Clone();
        }

        IDataSource IDataSource.Clone()
        {
            return Clone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Gets or sets the alias name.
        /// </summary>
        /// <value>The alias.</value>
        public DataSourceAlias Alias
        {
            get
            {
                return ((IDataSource)innerFktSrc).Alias;
            }

            set
            {
                ((IDataSource)innerFktSrc).Alias = value;
            }
        }

        /// <summary>
        /// Returns the name of the derived table as it will be used inside a sql statement (with doublequotes if needed).
        /// </summary>
        /// <value>The alias.</value>
        string IForSelect.Alias
        {
            get { return ((IForSelect)innerFktSrc).Alias; }
        }

        /// <summary>
        /// Creates an IField-object out of a field name and alias.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="fieldAlias">The alias.</param>
        /// <returns>
        /// IField Interface.
        /// </returns>
        public IField CreateField(string fieldName, string fieldAlias)
        {
            return innerFktSrc.CreateField(fieldName, fieldAlias);
        }

        /// <summary>
        /// Returns the name of the table.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return innerFktSrc.Name; }
        }

        /// <summary>
        /// Returns the name of the table-owner.
        /// </summary>
        /// <value>The owner.</value>
        public string Owner
        {
            get { return innerFktSrc.Owner; }
        }

        /// <summary>
        /// Returns true if UseBrackets is set to true or it has to be take care for special characters.
        /// </summary>
        /// <value><c>true</c> if [use brackets]; otherwise, <c>false</c>.</value>
        public bool UseBrackets
        {
            get { return innerFktSrc.UseBrackets; }
        }

        public IEnumerable<IDataSource> InnerSources
        {
            get { return innerFktSrc.InnerSources; }
        }

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            innerFktSrc.BuildSqlStatement(builder);
        }

        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            innerFktSrc.BuildSqlStatement(builder, suppressTableAlias);
        }

        public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            return innerFktSrc.BuildSqlCommand(commandParameters, suppressTableAlias);
        }

        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return innerFktSrc.BuildSqlStatement(suppressTableAlias);
        }

        public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters)
        {
            return innerFktSrc.BuildSqlCommand(commandParameters);
        }

        public string BuildSqlStatement()
        {
            return innerFktSrc.BuildSqlStatement();
        }

        /// <summary>
        /// Passes this wrapper, not the inner source, so the fields it creates are bound to the
        /// extended source and its metadata.
        /// </summary>
        public override IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, bool useBrackets)
        {
            return CreateCompleteFieldCollection(dbInfo, this, useBrackets);
        }

        public IField CreateFieldFromProperty(string property, string alias)
        {
            return CreateFieldFromProperty(property, alias, false);
        }

        public IField CreateFieldFromProperty(string property, string alias, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(property, "property");
            string key = property;

            // optinaler Alias-Name wird auf propertyname gesetzt
            string aliasKey = alias;
            // An empty alias makes the property name the alias. A null alias throws, because
            // Length is read directly.
            if (aliasKey.Length == 0)
            {
                aliasKey = property;
            }

            return StatementService.CreateField(this, key, aliasKey, useBrackets);
        }

        public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias)
        {
            return CreateFieldFromProperty(dbInfo, property, alias, false);
        }

        public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias, bool useBrackets)
        {
            // The integer property is mapped to a column name through the metadata, so SetMetaInfo
            // must have run first.
            string key = GetFieldNameFromProperty(dbInfo, StatementService, property);

            // optinaler Alias-Name wird auf Feldname gesetzt
            string aliasKey = alias;
            // An empty alias falls back to the resolved column name. For example, property 3 with
            // the column "Betrag" gives the alias "Betrag".
            if (aliasKey.Length == 0)
            {
                aliasKey = key;
            }

            return StatementService.CreateField(this, key, aliasKey, useBrackets);
        }

        public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property)
        {
            return CreateFieldFromProperty(dbInfo, property, false);
        }

        public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, bool useBrackets)
        {
            string key = GetFieldNameFromProperty(dbInfo, StatementService, property);
            // The column name is used both as the field name and as its alias.
            return StatementService.CreateField(this, key, key, useBrackets);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not implemented yet.")]
        public XmlSchema GetSchema()
        {
             throw new NotImplementedException();
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not implemented yet.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader", Justification = "Not implemented yet.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
        public void ReadXml(XmlReader reader)
        {
             throw new NotImplementedException();
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader", Justification = "Not implemented yet.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not implemented yet.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer", Justification = "Not implemented yet.")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
        public void WriteXml(XmlWriter writer)
        {
             throw new NotImplementedException();
        }

        IForSelect IForSelect.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Returns the name(including its owner, not Alias) of the derived table as it will be used inside a sql statement.
        /// </summary>
        /// <value>The name of the select.</value>
        public string OutputName
        {
            get { return innerFktSrc.OutputName; }
        }

        public ISortField AsSortField(SortOrder sortOrder)
        {
            return innerFktSrc.AsSortField(sortOrder);
        }

        /// <summary>
        /// Two instances are equal only if both are ExtendedFunctionSource, the base comparison
        /// succeeds, and the inner sources are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool equal = false;
            ExtendedFunctionSource otherSrc = obj as ExtendedFunctionSource;
            if ((otherSrc != null) &&
                base.Equals(otherSrc))
            {
                equal = innerFktSrc.Equals(otherSrc.innerFktSrc);
            }

            return equal;
        }

        public override int GetHashCode()
        {
            // The hash uses the inner source and the runtime type. This stays consistent with
            // Equals, because equal objects share both.
            return EqualsHelper.GetHashCodeWithNullTest(innerFktSrc, this.GetType());
        }
    }
}
