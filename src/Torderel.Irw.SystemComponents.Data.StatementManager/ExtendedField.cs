/*
 * Wraps a framework field so it can be used through the extended interfaces. One constructor takes
 * an existing field. The others first ask the service for a data source built from metadata for a
 * type name, then ask that data source for a field, either by property name or by numeric
 * property. Most members forward to the inner field. Compare is the exception: it goes through the
 * service with this wrapper as the left side. Cloning passes the inner field to a clone helper and
 * wraps the copy. Equality compares inner fields, and the hash uses the data source alias, the
 * database name and the field alias.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
     /// <summary>
     /// Defines a table field. A field is normally part of a table but it can also exist without a table e.g following CountTableA.*.
     /// </summary>
    [IrwTypeCatalogEntry(typeof(IExtendedField))]
    [Serializable]
    public class ExtendedField : IExtendedField
    {
        /// <summary>
        /// Used for data sources, compare elements and clone helpers, and shared with clones.
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;
        /// <summary>
        /// Holds the actual field; nearly every member forwards here.
        /// </summary>
        private readonly IField                       innerField;

        /// <summary>
        /// Adopts the given field as is, without validating either argument.
        /// </summary>
        internal ExtendedField(IExtendedSqlStatementService statementService, IField baseField)
        {
            this.statementService = statementService;
            innerField            = baseField;
        }

        internal ExtendedField(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, string typeName, string property, string alias, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
            Guard.ArgumentNotNullOrEmptyString(property, "property");

            this.statementService = statementService;

            // The data source is created with an empty string as its alias. Any name checks beyond
            // the guards above happen inside the service.
            IExtendedDataSource dataSource = statementService.CreateDataSourceFromMetaData(dbInfo, typeName, string.Empty);
            innerField = dataSource.CreateFieldFromProperty(property, alias, useBrackets);
        }

        /// <summary>
        /// Uses the property name as the alias. For example, ("Customer", "Name") yields a field
        /// aliased "Name".
        /// </summary>
        internal ExtendedField(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, string typeName, string property, bool useBrackets)
            : this (dbInfo, statementService, typeName, property, property, useBrackets )
        { }

        /// <summary>
        /// Numeric-property variant. dbInfo is also passed to the data source so it can resolve the
        /// property.
        /// </summary>
        internal ExtendedField(IDatabaseInfo dbInfo,  IExtendedSqlStatementService statementService, string typeName, int property, string alias, bool useBrackets)
        {
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            this.statementService = statementService;

            IExtendedDataSource dataSource = statementService.CreateDataSourceFromMetaData(dbInfo, typeName, string.Empty);
            innerField = dataSource.CreateFieldFromProperty(dbInfo, property, alias, useBrackets);
        }

        /// <summary>
        /// Unlike the internal constructors, this one guards the service. No alias is passed, so
        /// the data source chooses it.
        /// </summary>
        public ExtendedField(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, string typeName, int property, bool useBrackets)
        {
            Guard.ArgumentNotNull(statementService, "statementService");
            Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");

            this.statementService = statementService;

            IExtendedDataSource dataSource = this.statementService.CreateDataSourceFromMetaData(dbInfo, typeName, string.Empty);
            innerField = dataSource.CreateFieldFromProperty(dbInfo, property, useBrackets);
        }

        #region IDataSourceContainer Members

        /// <summary>
        /// Returns a clone of this object.
        /// </summary>
        /// <returns>The clone</returns>
        public IExtendedField Clone()
        {
            // The service must implement ISqlStatementService, and its helper must be an
            // ICloneHelper; otherwise a cast throws.
            return Clone((ICloneHelper)((ISqlStatementService)statementService).CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// Clones the specified clone helper.
        /// </summary>
        /// <param name="cloneHelper">The clone helper.</param>
        /// <returns></returns>
        public IExtendedField Clone(ICloneHelper cloneHelper)
        {
            Guard.ArgumentNotNull(cloneHelper, "cloneHelper");
            
            // Only the inner field is cloned; the service is shared.
            return new ExtendedField(statementService, cloneHelper.Clone(innerField));
        }

        /// <summary>
        /// Clones the specified clone helper.
        /// </summary>
        /// <param name="cloneHelper">The clone helper.</param>
        /// <returns></returns>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return Clone((ICloneHelper)cloneHelper);
        }

        #endregion

        #region IField Members

        IField IField.Clone()
        {
            return Clone();
        }

        #endregion

        #region IForSelect Members

        IForSelect IForSelect.Clone()
        {
            return Clone();
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }


        #endregion

        #region IForSelect Members

        public ISortField AsSortField(SortOrder sortOrder)
        {
            // The sort field comes from the inner field, not from this wrapper.
            return innerField.AsSortField(sortOrder);
        }

        #endregion

        #region IField Members

        public string NameInDatabase
        {
            get { return innerField.NameInDatabase; }
        }

        public IDataSource DataSource
        {
            get { return innerField.DataSource; }
        }

        public bool UseBrackets
        {
            get { return innerField.UseBrackets; }
        }

        public string Alias
        {
            get { return innerField.Alias; }
        }

        public string OutputName
        {
            get { return innerField.OutputName; }
        }

        #endregion

        #region ISqlStatementBuilding Members

        public void BuildSqlStatement(IStatementBuilder builder)
        {
            innerField.BuildSqlStatement(builder);
        }

        #endregion

        #region IForCompare Members

        public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
        {
            innerField.ForCompare(builder, suppressTableAlias);
        }

        #endregion

        #region ISqlStatementBuilder Members

        public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters)
        {
            return innerField.BuildSqlCommand(commandParameters);
        }

        public string BuildSqlStatement()
        {
            return innerField.BuildSqlStatement();
        }

        #endregion

        #region IForConditions Members

        public ICompareElement Compare(object field, CompareType compareType)
        {
            // Passes this wrapper, not innerField, so the compare element refers to the extended
            // field. Between below forwards instead, so its condition refers to the inner field.
            return statementService.CreateCompareElement(this, field, compareType);
        }

        public IBetweenCondition Between(object from, object to)
        {
            return innerField.Between(from, to);
        }

        public IBetweenCondition Between(bool not, object from, object to)
        {
            return innerField.Between(not, from, to);
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // The inner field must implement IXmlSerializable, otherwise the cast throws
            // InvalidCastException. The same applies to ReadXml and WriteXml.
            return ((IXmlSerializable)innerField).GetSchema();
        }

        public void ReadXml(XmlReader reader)
        {
            ((IXmlSerializable)innerField).ReadXml(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            ((IXmlSerializable)innerField).WriteXml(writer);
        }

        #endregion

        #region object Members


        public override bool Equals(object obj)
        {
            bool result          = false;
            // Only another ExtendedField, or a subclass, can be equal.
            ExtendedField other = obj as ExtendedField;
            if (other != null)
            {
                // Equality is decided by the inner field's Equals.
                result = innerField.Equals(other.innerField);
            }
            return result;
        }

        public override int  GetHashCode()
        {
            // The hash reads the data source alias, the database name and the field alias. Fields
            // that are equal under the inner Equals must agree on these three values, or
            // hash-based lookups will miss.
            return EqualsHelper.GetHashCodeWithNullTest(innerField.DataSource.Alias, innerField.NameInDatabase, innerField.Alias);
        }

        #endregion
    }
}
