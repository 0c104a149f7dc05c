using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Serves an implementation that is used to 
    /// liftup the (U)Union as Table interface to an extended interface equivalent.
    /// </summary>
    public class ExtendedUnionAsTable : IExtendedUnionAsTable
    {
        /// <summary>
        /// Only the public constructor sets this, and it always passes null; clones copy it along.
        /// </summary>
        private readonly Context context;
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// Created once at construction and never replaced, so Alias changes act on this shared
        /// view.
        /// </summary>
        private readonly IUnionAsTable innerUnionAsTable;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedUnionAsTable"/> class.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        private ExtendedUnionAsTable(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedUnionAsTable"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="statementService">The statement service.</param>
        /// <param name="union">The union.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="alias">The alias.</param>
        private ExtendedUnionAsTable(Context context, IExtendedSqlStatementService statementService, IUnion union, string owner, string alias)
            : this(statementService)
        {
            this.context = context;
            // The view is created from the given union, so it stays tied to that union instance.
            this.innerUnionAsTable = union.AsTable(owner, alias);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedUnionAsTable"/> class.
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="union">The union.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="alias">The alias.</param>
        public ExtendedUnionAsTable(IExtendedSqlStatementService statementService, IUnion union, string owner, string alias)
            : this(null, statementService, union, owner, alias)
        {
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public new IExtendedUnionAsTable Clone()
        {
            return this.Clone(this.statementService.CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <param name="cloneHelper">The cloneHelper.</param>
        /// <returns>The cloned object.</returns>
        public IExtendedUnionAsTable Clone(ICloneHelper cloneHelper)
        {
            // Rebuilt from a cloned union plus the current owner and alias, so alias changes made
            // on this instance carry over to the clone.
            return new ExtendedUnionAsTable(this.context, this.statementService, 
                cloneHelper.Clone(this.innerUnionAsTable.Union), 
                this.innerUnionAsTable.Owner, 
                (string)this.innerUnionAsTable.Alias);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <param name="cloneHelper">The cloneHelper.</param>
        /// <returns>
        /// The cloned object.
        /// </returns>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return this.Clone(cloneHelper);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned object.</returns>
        IUnionAsTable IUnionAsTable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned object.</returns>
        ISubSelectAsTable ISubSelectAsTable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned object.</returns>
        ITable ITable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned object.</returns>
        IDataSource IDataSource.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned object.</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        #region IUnionAsTable Members

        /// <summary>
        /// Creates a field collection.
        /// </summary>
        /// <returns>The field collection.</returns>
        public IFieldCollection CreateFieldCollection()
        {
            return this.innerUnionAsTable.CreateFieldCollection();
        }

        /// <summary>
        /// Gets the union.
        /// </summary>
        /// <value>The union.</value>
        public IUnion Union
        {
            get { return this.innerUnionAsTable.Union; }
        }

        /// <summary>
        /// Gets the statements.
        /// </summary>
        /// <value>The statements.</value>
        public IList<ISelectStatement> Statements
        {
            get { return this.innerUnionAsTable.Statements; }
        }

        /// <summary>
        /// Gets or sets the Alias.
        /// </summary>
        /// <value>The Alias.</value>
        public DataSourceAlias Alias
        {
            get { return this.innerUnionAsTable.Alias; }
            set { this.innerUnionAsTable.Alias = value; }
        }

        /// <summary>
        /// Creates a field for a given field name.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="fieldAlias">The field alias.</param>
        /// <returns>The field.</returns>
        public IField CreateField(string fieldName, string fieldAlias)
        {
            // The explicit ITable cast selects that interface's CreateField on the inner view.
            return ((ITable) this.innerUnionAsTable).CreateField(fieldName, fieldAlias);
        }

        /// <summary>
        /// Gets the Name.
        /// </summary>
        public string Name
        {
            get { return this.innerUnionAsTable.Name; }
        }

        /// <summary>
        /// Gets the Owner.
        /// </summary>
        public string Owner
        {
            get { return this.innerUnionAsTable.Owner; }
        }

        /// <summary>
        /// Gets a value indicating whether [use brackets].
        /// </summary>
        /// <value><c>true</c> if [use brackets]; otherwise, <c>false</c>.</value>
        public bool UseBrackets
        {
            get { return this.innerUnionAsTable.UseBrackets; }
        }

        #endregion

        #region IDataSource Members

        /// <summary>
        /// Gets all data sources which are grouped by this data source.
        /// </summary>
        /// <value>The inner sources.</value>
        public IEnumerable<IDataSource> InnerSources
        {
            get { return this.innerUnionAsTable.InnerSources; }
        }

        #endregion

        #region ISqlStatementBuilder Members

        /// <summary>
        /// Builds the SQL.
        /// </summary>
        /// <param name="builder">The builder.</param>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            this.innerUnionAsTable.BuildSqlStatement(builder);
        }

        /// <summary>
        /// Builds the SQL.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="suppressTableAlias">if set to <c>true</c> [suppress table alias].</param>
        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            ((ISqlStatementBuilderWithSuppression) this.innerUnionAsTable).BuildSqlStatement(builder, suppressTableAlias);
        }

        /// <summary>
        /// Builds the SQL Command.
        /// </summary>
        /// <param name="commandParameters">The command parameters.</param>
        /// <param name="suppressTableAlias">if set to <c>true</c> [suppress table alias].</param>
        /// <returns>The command.</returns>
        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            return ((ISqlStatementBuilderWithSuppression) this.innerUnionAsTable).BuildSqlCommand(commandParameters, suppressTableAlias);
        }

        /// <summary>
        /// Builds the SQL.
        /// </summary>
        /// <param name="suppressTableAlias">if set to <c>true</c> [suppress table alias].</param>
        /// <returns>The Statement.</returns>
        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return ((ISqlStatementBuilderWithSuppression) this.innerUnionAsTable).BuildSqlStatement(suppressTableAlias);
        }

        /// <summary>
        /// Builds the SQL Command.
        /// </summary>
        /// <param name="commandParameters">The command parameters.</param>
        /// <returns>The command.</returns>
        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return this.innerUnionAsTable.BuildSqlCommand(commandParameters);
        }

        /// <summary>
        /// Builds the SQL.
        /// </summary>
        /// <returns>The Statement.</returns>
        public string BuildSqlStatement()
        {
            return this.innerUnionAsTable.BuildSqlStatement();
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Returns XmlSchema.
        /// </summary>
        /// <returns>Null.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the state of the object from the provided XmlReader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(XmlReader reader)
        {
            ((IXmlSerializable) this.innerUnionAsTable).ReadXml(reader);
        }

        /// <summary>
        /// Writes the state of the object into the provided XmlWriter.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXml(XmlWriter writer)
        {
            ((IXmlSerializable) this.innerUnionAsTable).WriteXml(writer);
        }

        #endregion

        #region Object Test

        /// <summary>
        /// Serves an type-save implementation of the Equals method.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>
        /// True if the test was successful or false if not.
        /// </returns>
        public override bool Equals(object obj)
        {
            bool result = false;

            ExtendedUnionAsTable extendedSource = obj as ExtendedUnionAsTable;
            // Unlike ExtendedTable, there is no base state here, so equality rests only on the
            // inner views.
            if (extendedSource != null)
            {
                result = this.innerUnionAsTable.Equals(extendedSource.innerUnionAsTable);
            }

            return result;
        }

        /// <summary>
        /// Serves an implementation for GetHashCode().
        /// </summary>
        /// <returns>The Hashcode as an integer value.</returns>
        public override int GetHashCode()
        {
            // Matches Equals: the hash comes only from the inner view and the type.
            return EqualsHelper.GetHashCodeWithNullTest(this.innerUnionAsTable, this.GetType());
        }

        #endregion
    }
}
