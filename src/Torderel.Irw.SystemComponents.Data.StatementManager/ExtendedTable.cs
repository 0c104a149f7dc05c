using System;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Serves an implementation that is used to 
	/// liftup the IDataSource and ITable interface to its extended interface equivalent.
	/// </summary>
	[Serializable]
	[IrwTypeCatalogEntry(typeof(IExtendedTable))]
	public class ExtendedTable : MetadataDataSourceBase, IExtendedTable
	{
		/// <summary>
		/// Assigned by Create, the clone constructor or the temp-table constructor; until then
		/// every ITable member throws NullReferenceException.
		/// </summary>
		private ITable innerTable;
		/// <summary>
		/// Kept so that Create can resolve table metadata for the right component and so WriteXml
		/// can round-trip it.
		/// </summary>
		private string specificServiceComponentName;
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedTable"/> class.
		/// </summary>
		/// <remarks>
		/// Only for IXmlSerializable.
		/// </remarks>
		/// <param name="statementService"></param>
		/// <param name="specificImplementationManager">Manages the resolution and the lifetime of specific implementations.</param>
		internal ExtendedTable(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager)
			: base(statementService, specificImplementationManager, StatementManagerOPCodes.Table)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedTable"/> class.
		/// </summary>
		/// <remarks>
		/// This constructor is used in Clone-Methods.
		/// </remarks>
		/// <param name="statementService">The statement service.</param>
		/// <param name="specificImplementationManager">Manages the resolution and the lifetime of specific implementations.</param>
		/// <param name="baseTable">The base table.</param>
		private ExtendedTable(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, ITable baseTable)
			: this(statementService, specificImplementationManager)
		{
			// The base part is set up by the chained constructor before the cloned table is
			// stored; the clone's metadata is copied afterwards by Clone.
			this.innerTable = baseTable;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedTable"/> class.
		/// </summary>
		/// <param name="dbInfo">The Database information.</param>
		/// <param name="statementService">The statement service.</param>
		/// <param name="specificImplementationManager">Manages the resolution and the lifetime of specific implementations.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="alias">The alias.</param>
		/// <param name="useBrackets">if set to <c>true</c> [use brackets].</param>
		internal ExtendedTable(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, string typeName, string alias, bool useBrackets)
			: this(statementService, specificImplementationManager)
		{
			// Must be set before Create, because Create looks up the table metadata with this
			// name.
			this.specificServiceComponentName = dbInfo.SpecificServiceComponentName;
			this.Create(typeName, alias, useBrackets);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedTable"/> class.
		/// </summary>
		/// <param name="statementService">The statement service.</param>
		/// <param name="specificImplementationManager">Manages the resolution and the lifetime of specific implementations.</param>
		/// <param name="tempTable">The temp table.</param>
		internal ExtendedTable(
			IExtendedSqlStatementService statementService,
			ISpecificImplementationManager specificImplementationManager,
			ITempTable tempTable)
			: this(statementService, specificImplementationManager)
		{
			// The temp table carries its own metadata, so no type lookup by name takes place here.
			ITableData tableData = tempTable.TableData;
			this.SetTableData(tableData);
			// The type name is taken from the temp table's alias name, not from a metadata type.
			this.TypeName = tableData.AliasName;
			string alias = tempTable.Name;
			// An empty temp-table name falls back to the metadata alias; a null name would throw
			// here.
			if (alias.Length == 0)
			{
				alias = tableData.AliasName;
			}

			// This overload passes no bracket flag, unlike Create.
			this.innerTable = this.StatementService.CreateTable(tableData.Name, alias);

			this.SetMetaInfo(tableData);
		}

		#endregion

		/// <summary>
		/// Shared by the metadata constructor and ReadXml; TypeName must be set before TableData is
		/// read, since that lookup depends on it.
		/// </summary>
		private void Create(string typeName, string alias, bool useBrackets)
		{
			Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
            this.TypeName = typeName;

            ITableData tableData = this.TableData(this.specificServiceComponentName);
            // Table-valued functions are refused, because this wrapper only builds plain tables.
            Guard.ArgumentMatchesCondition(!tableData.IsTableValuedFunction, "This specified type of typeName is a function. Use IExtendedFunctionSource instead!");

            string aliasName = alias;
            // An empty alias falls back to the metadata alias name, e.g. alias "" with AliasName
            // "T1" gives "T1". A null alias throws, which ReadXml produces when the Alias element
            // is absent.
            if (aliasName.Length == 0)
            {
                aliasName = tableData.AliasName;
            }

            this.innerTable = this.StatementService.CreateTable(tableData.Name, aliasName, useBrackets);

            // Metadata is attached only after the inner table exists, so a failed lookup leaves no
            // half-built metadata behind.
            this.SetMetaInfo(tableData);
        }

		#region ITable Members

		/// <summary>
		/// Gets the Name.
		/// </summary>
		public string Name
		{
			get { return this.innerTable.Name; }
		}

		/// <summary>
		/// Gets the Owner.
		/// </summary>
		public string Owner
		{
			get { return this.innerTable.Owner; }
		}

		/// <summary>
		/// Gets or sets the alias.
		/// </summary>
		/// <value>The alias.</value>
		public DataSourceAlias Alias
		{
			get { return this.innerTable.Alias; }
			// The setter writes straight through to the inner table, so clones made before the
			// change keep their old alias.
			set { this.innerTable.Alias = value; }
		}

		/// <summary>
		/// Gets a value indicating whether [use brackets].
		/// </summary>
		/// <value><c>true</c> if [use brackets]; otherwise, <c>false</c>.</value>
		public bool UseBrackets
		{
			get { return this.innerTable.UseBrackets; }
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public new IExtendedTable Clone()
		{
			// A fresh helper per call; callers cloning a whole statement graph should use the
			// helper overload so shared sources are cloned consistently.
			return this.Clone(this.StatementService.CreateDataSourceCloneHelper());
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <param name="cloneHelper">The cloneHelper.</param>
		/// <returns>The cloned object.</returns>
		public IExtendedTable Clone(ICloneHelper cloneHelper)
		{
			// Only the helper is checked; the inner table is passed to it as it is.
			Guard.ArgumentNotNull(cloneHelper, "cloneHelper");

			ExtendedTable extendedTable = new ExtendedTable(
				this.StatementService,
				this.SpecificImplementationManager,
				cloneHelper.Clone(this.innerTable));
			// Copies this instance's metadata onto the new wrapper; without it the clone would
			// have no type or field information.
			CloneMetaInfo(extendedTable);
			return extendedTable;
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
		ITable ITable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		IExtendedDataSource IExtendedDataSource.Clone()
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

		#region CreateField-Methods

		/// <summary>
		/// Creates a field for a given field name.
		/// </summary>
		/// <param name="fieldName">The field name.</param>
		/// <returns>The field.</returns>
		/// <param name="fieldAlias">The field alias.</param>
		public IField CreateField(string fieldName, string fieldAlias)
		{
			return this.CreateField(fieldName, fieldAlias, false);
		}

		/// <summary>
		/// Creates a field for a given field name.
		/// </summary>
		/// <param name="fieldName">The field name.</param>
		/// <param name="fieldAlias">The field alias.</param>
		/// <param name="useBrackets">if set to <c>true</c> [use brackets].</param>
		/// <returns>
		/// The field.
		/// </returns>
		public IField CreateField(string fieldName, string fieldAlias, bool useBrackets)
		{
			IField field = this.StatementService.CreateField(this, fieldName, fieldAlias, useBrackets);
			// Every field is wrapped so that callers get extended behaviour even from the plain
			// factory.
			return new ExtendedField(this.StatementService, field);
		}

		/// <summary>
		/// Creates a field from a property.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="alias">The alias.</param>
		/// <param name="useBrackets">if set to <c>true</c> [use brackets].</param>
		/// <returns>The field.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Validation by Guard.")]
		public IField CreateFieldFromProperty(string property, string alias, bool useBrackets)
		{
			Guard.ArgumentNotNullOrEmptyString(property, "property");

			string name = property;
			string aliasField = alias;
			// An empty alias defaults to the property name, e.g. ("Id", "") gives field Id with
			// alias Id. A null alias throws.
			if (aliasField.Length == 0)
			{
				// The property name is used directly as the column name; no metadata mapping is
				// applied on this path.
				aliasField = property;
			}

			return this.CreateField(name, aliasField, useBrackets);
		}

		/// <summary>
		/// Creates a field from a property.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="alias">The alias.</param>
		/// <returns>The field.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Validation by Guard.")]
		public IField CreateFieldFromProperty(string property, string alias)
		{
			return this.CreateFieldFromProperty(property, alias, false);
		}

		/// <summary>
		/// Creates a field from a property.
		/// </summary>
		/// <param name="dbInfo">The Database information.</param>
		/// <param name="property">The property.</param>
		/// <param name="useBrackets">if set to <c>true</c> [use brackets].</param>
		/// <returns>The field.</returns>
		public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, bool useBrackets)
		{
			// The integer property is turned into a column name through metadata, and that name
			// also serves as the alias.
			string fieldName = GetFieldNameFromProperty(dbInfo, this.StatementService, property);

			return this.CreateField(fieldName, fieldName, useBrackets);
		}

		/// <summary>
		/// Creates a field from a property.
		/// </summary>
		/// <param name="dbInfo">The Database information.</param>
		/// <param name="property">The property.</param>
		/// <returns>The field.</returns>
		public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property)
		{
			return this.CreateFieldFromProperty(dbInfo, property, false);
		}

		/// <summary>
		/// Creates a field from a property.
		/// </summary>
		/// <param name="dbInfo">The Database information.</param>
		/// <param name="property">The property.</param>
		/// <param name="alias">The alias.</param>
		/// <returns>The field.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Validation by Guard.")]
        public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias)
        {
            return this.CreateFieldFromProperty(dbInfo, property, alias, false);
        }

		/// <summary>
		/// Creates a field from a property.
		/// </summary>
		/// <param name="dbInfo">The Database information.</param>
		/// <param name="property">The property.</param>
		/// <param name="alias">The alias.</param>
		/// <param name="useBrackets">if set to <c>true</c> [use brackets].</param>
		/// <returns>The field.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Validation by Guard.")]
        public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias, bool useBrackets)
        {
            string fieldName = GetFieldNameFromProperty(dbInfo, this.StatementService, property);

            string aliasField = alias;
            // An empty alias falls back to the resolved column name; a null alias throws.
            if (aliasField.Length == 0)
            {
                aliasField = fieldName;
            }

            return this.CreateField(fieldName, aliasField, useBrackets);
        }

		/// <summary>
		/// Creates a complete field collection from all fields of the given <see cref="IDatabaseInfo"/> object.
		/// </summary>
		/// <param name="dbInfo">An <see cref="IDatabaseInfo"/> object.</param>
		/// <param name="useBrackets">if set to <c>true</c> [use brackets].</param>
		/// <returns>
		/// An <see cref="IFieldCollection"/> object containing all fields of the <see cref="IDatabaseInfo"/> object.
		/// </returns>
		public override IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, bool useBrackets)
		{
			// Passes itself as the source, so every field in the collection is bound to this
			// table.
			return this.CreateCompleteFieldCollection(dbInfo, this, useBrackets);
		}

		#endregion

		#region ISqlStatementBuilder Members

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <param name="builder">The builder.</param>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			this.innerTable.BuildSqlStatement(builder);
		}

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <param name="builder">The builder.</param>
		/// <param name="suppressTableAlias">if set to <c>true</c> [suppress table alias].</param>
		public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
		{
            ((ISqlStatementBuilderWithSuppression) this.innerTable).BuildSqlStatement(builder, suppressTableAlias);
		}

		/// <summary>
		/// Builds the SQL Command.
		/// </summary>
		/// <param name="commandParameters">The command parameters.</param>
		/// <param name="suppressTableAlias">if set to <c>true</c> [suppress table alias].</param>
		/// <returns>The command.</returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
		{
			// The suppression overloads need the inner table to implement
			// ISqlStatementBuilderWithSuppression, otherwise the cast throws InvalidCastException.
			return ((ISqlStatementBuilderWithSuppression) this.innerTable).BuildSqlCommand(commandParameters, suppressTableAlias);
		}

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <param name="suppressTableAlias">if set to <c>true</c> [suppress table alias].</param>
		/// <returns>The Statement.</returns>
		public string BuildSqlStatement(bool suppressTableAlias)
		{
			return ((ISqlStatementBuilderWithSuppression) this.innerTable).BuildSqlStatement(suppressTableAlias);
		}

		/// <summary>
		/// Builds the SQL Command.
		/// </summary>
		/// <param name="commandParameters">The command parameters.</param>
		/// <returns>The command.</returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters)
		{
			return this.innerTable.BuildSqlCommand(commandParameters);
		}

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <returns>The Statement.</returns>
		public string BuildSqlStatement()
		{
			return this.innerTable.BuildSqlStatement();
		}

		#endregion

		#region IDataSource Members

		/// <summary>
		/// Gets all data sources which are grouped by this data source.
		/// </summary>
		/// <value>The inner sources.</value>
		public System.Collections.Generic.IEnumerable<IDataSource> InnerSources
		{
			get { return this.innerTable.InnerSources; }
		}

		#endregion

		#region IXmlSerializable Members

		/// <summary>
		/// These element names make up the stored XML format; renaming one breaks reading data
		/// written earlier.
		/// </summary>
		private static class XmlString
		{
			public const string Root = "ExtendedTable";

			public const string TypeName = "TypeName";
			public const string Alias = "Alias";
			public const string UseBrackets = "UseBrackets";

            public const string SpecificServiceComponentName = "SpecificServiceComponentName";
		}

		/// <summary>
		/// Returns XmlSchema.
		/// </summary>
		/// <returns>Null.</returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the state of the object from the provided XmlReader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			Guard.ArgumentNotNull(reader, "reader");

			// Skips top-level nodes, such as the XML declaration, until the root element is
			// reached. Once the reader has left depth 0 the loop stops, and the guard below
			// decides.
			while (reader.Depth == 0 &&
				   reader.Name != ExtendedTable.XmlString.Root
				)
			{
				reader.Read();
			}

			Guard.ArgumentMatchesCondition(reader.Name == ExtendedTable.XmlString.Root, "reader");

			string typeName = null;
            string alias = null;
            bool useBrackets = false;

			// Reads until the root end tag. A document without one makes Read return false at the
			// end of input, and this loop never ends.
			while (
				!(reader.Name == ExtendedTable.XmlString.Root &&
				  reader.NodeType == System.Xml.XmlNodeType.EndElement
				 )
				)
			{
				// ReadElementContentAs* already moves past the element, so the following checks
				// look at the next node. Two adjacent elements can therefore be consumed in one
				// pass.
				if (reader.Read() && reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					if (reader.Name == ExtendedTable.XmlString.TypeName)
					{
						typeName = reader.ReadElementContentAsString();
					}
					if (reader.Name == ExtendedTable.XmlString.Alias)
					{
                        alias = reader.ReadElementContentAsString();
					}
					if (reader.Name == ExtendedTable.XmlString.UseBrackets)
					{
						useBrackets = reader.ReadElementContentAsBoolean();
					}
					if (reader.Name == ExtendedTable.XmlString.SpecificServiceComponentName)
					{
						specificServiceComponentName = reader.ReadElementContentAsString(); 
					}
				}
			}

			// Moves past the root end tag so that the caller's reader sits on the following node.
			reader.Read();

			// The table is rebuilt from metadata rather than from stored SQL, so the type must
			// still resolve when the XML is read. specificServiceComponentName has to be read
			// before this call.
			this.Create(typeName, alias, useBrackets);
		}

		/// <summary>
		/// Writes the state of the object into the provided XmlWriter.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			Guard.ArgumentNotNull(writer, "writer");

			writer.WriteStartElement(ExtendedTable.XmlString.Root);
			// These root attributes are written but never checked by ReadXml.
			writer.WriteAttributeString("innerType", this.GetType().AssemblyQualifiedName);
			writer.WriteAttributeString("typeCatalog", typeof(IField).Namespace + ".IExtendedTable");
			writer.WriteAttributeString("version", "1");

			writer.WriteElementString(ExtendedTable.XmlString.TypeName, this.TypeName);
			// The alias is written in its string form; ReadXml passes it back to Create, where an
			// empty value falls back to the metadata alias.
			writer.WriteElementString(ExtendedTable.XmlString.Alias, (string)this.Alias); 
			writer.WriteStartElement(ExtendedTable.XmlString.UseBrackets);
			writer.WriteValue(this.UseBrackets);
			writer.WriteEndElement();
			
			// Omitted when null or empty; ReadXml then leaves the field unchanged.
			if (this.specificServiceComponentName != null && this.specificServiceComponentName.Length > 0)
			{
				writer.WriteStartElement(ExtendedTable.XmlString.SpecificServiceComponentName);
				writer.WriteValue(this.specificServiceComponentName);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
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

			ExtendedTable extendedTable = obj as ExtendedTable;
			// The base comparison covers the metadata part; the inner tables then have to match as
			// well.
			if (extendedTable != null && base.Equals(extendedTable))
			{
				result = this.innerTable.Equals(extendedTable.innerTable);
			}

			return result;
		}

		/// <summary>
		/// Serves an implementation for GetHashCode().
		/// </summary>
		/// <returns>The Hashcode as an integer value.</returns>
		public override int GetHashCode()
		{
			// The hash depends only on the inner table and the type, which agrees with Equals,
			// since equal objects have equal inner tables.
			return EqualsHelper.GetHashCodeWithNullTest(this.innerTable, this.GetType());
		}

		#endregion
	}
}
