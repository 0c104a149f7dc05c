/*
 * Adapts a select-statement field collection so that fields named by type name and property can be
 * added alongside ordinary fields and aggregates. Every member forwards to one inner
 * IFieldCollection. That inner collection is either the select-field list of a new select
 * statement from the statement service or a collection passed to the constructor. Extended fields
 * and extended sums are first built by the statement service and then added to it. Lookups,
 * enumeration, counting and SQL text all come from the inner collection, and cloning copies it
 * while keeping the same statement service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.Kernel.Exceptions;
using Torderel.Irw.SystemComponents.Data.DataAccess;
using Torderel.Irw.SystemComponents.Data.Interface;
using TraceCategories = Torderel.Irw.SystemComponents.Data.DataAccess.TraceCategories;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// The only state is the statement service and the inner collection; each is set once in a
    /// constructor and never reassigned.
    /// </summary>
    [Serializable]
    [IrwTypeCatalogEntry(typeof(IExtendedFieldCollection))]
    internal class ExtendedFieldCollection : IExtendedFieldCollection
    {
		/// <summary>
		/// Builds extended fields and extended sum aggregates; the same instance is handed to every
		/// clone.
		/// </summary>
		private IExtendedSqlStatementService      statementService;
		/// <summary>
		/// Holds every item of this collection, and all reads, adds, removes and SQL building go to
		/// it; it is null only if a null base collection was passed in or the select statement
		/// returned no field list, which Add(IFieldCollection) reports with NotCreatedException.
		/// </summary>
		private IFieldCollection innerCollection;

		internal ExtendedFieldCollection(IExtendedSqlStatementService statementService)
		{
			this.statementService = statementService;
			// The service must also implement ISqlStatementService; a select statement is created
			// here only to take its select-field collection, which then becomes this collection's
			// storage.
			innerCollection = (this.statementService as ISqlStatementService).CreateSelectStatement().SelectFields;
		}

		internal ExtendedFieldCollection(IExtendedSqlStatementService statementService, IFieldCollection baseCollection)
		{
			this.statementService = statementService;
			// The given collection is used as is, not copied, so items added through this wrapper
			// also appear in the passed collection and the other way round.
			innerCollection = baseCollection;
		}

		/// <summary>
		/// Looks up by output name, the same as GetFieldByOutputProperty and GetFieldByOutputName,
		/// so a property is found only when it equals a field's output name.
		/// </summary>
		public IField GetFieldByProperty(string property)
		{
			return innerCollection.GetFieldByOutputName(property);
		}

		public IField GetFieldByOutputProperty(string property)
		{
			return innerCollection.GetFieldByOutputName(property);
		}

		public IField GetFieldByAlias(string alias)
		{
			return innerCollection.GetFieldByAlias(alias);
		}

		public IField GetFieldByName(string name)
		{
			return innerCollection.GetFieldByName(name);
		}

		public IField GetFieldByOutputName(string outputName)
		{
			return innerCollection.GetFieldByOutputName(outputName);
		}

		public IForSelect GetItemByAlias(string alias)
		{
			return innerCollection.GetItemByAlias(alias);
		}

		public IForSelect GetItemByName(string name)
		{
			return innerCollection.GetItemByName(name);
		}

		public IForSelect GetItemByOutputName(string outputName)
		{
			return innerCollection.GetItemByOutputName(outputName);
		}

		/// <summary>
		/// Indexes straight into the inner collection, so its range rules and exceptions apply.
		/// </summary>
		public IForSelect this[int index]
		{
			get
			{
				return innerCollection[index];
			}
		}

		public IEnumerable<ITable> UsedTables
		{
			get
			{
				return innerCollection.UsedTables;
			}
		}

		/// <summary>
		/// Requires a non-empty type name and property, has the statement service build the
		/// extended field with the alias, then appends it to the inner collection; dbInfo and alias
		/// are passed on unchecked.
		/// </summary>
		public void AddExtendedField(IDatabaseInfo dbInfo, string typeName, string property, string alias)
		{
			Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
			Guard.ArgumentNotNullOrEmptyString(property, "property");
			IExtendedField extendedField = statementService.CreateExtendedField(dbInfo, typeName, property, alias);
			innerCollection.AddField(extendedField);
		}

		/// <summary>
		/// Does not insert the given object: a new field is added from the field's data source and
		/// its database column name under the new alias, and a data source that is not an ITable is
		/// passed on as null by the as cast.
		/// </summary>
		public void AddField(IField field, string alias)
		{
			Guard.ArgumentNotNull(field, "field");
			if (field != null)
			{
				innerCollection.AddField(field.DataSource as ITable, field.NameInDatabase, alias);
			}
		}

		/// <summary>
		/// Same as the four-argument overload, except that the statement service is called without
		/// an alias.
		/// </summary>
		public void AddExtendedField(IDatabaseInfo dbInfo, string typeName, string property)
		{
			Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
			Guard.ArgumentNotNullOrEmptyString(property, "property");
			IExtendedField extendedField = statementService.CreateExtendedField(dbInfo, typeName, property);
			innerCollection.AddField(extendedField);
		}

        /// <summary>
        /// Appends the items of another collection; when there is no inner collection, a
        /// NotCreatedException is traced as critical and then thrown.
        /// </summary>
        public void Add(IFieldCollection collection)
        {
            Guard.ArgumentNotNull(collection, "collection");
            if (innerCollection == null)
            {
                NotCreatedException exception = new NotCreatedException();
                Tracer.Critical(TraceCategories.Default, exception);
                throw exception;
            }

            innerCollection.Add(collection);
        }

        /// <summary>
        /// Goes through the inner collection's ICollection&lt;IForSelect&gt; interface, so the item
        /// is stored as given with no guard and no rebuilding.
        /// </summary>
        public void Add(IForSelect newField)
        {
            (innerCollection as ICollection<IForSelect>).Add(newField);
        }

		public void AddField(IDataSource dataSource, string fieldName, string alias)
		{
			innerCollection.AddField(dataSource, fieldName, alias);
		}

		/// <summary>
		/// The extended sum becomes a select item under the alias, is added through
		/// Add(IForSelect), and is returned so the caller can refer to the same item later.
		/// </summary>
		public IForSelect AddExtendedSumAggregat(IDatabaseInfo dbInfo, string typeName, string property, string alias)
		{
			Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
			Guard.ArgumentNotNullOrEmptyString(property, "property");
			IExtendedSum extendedSum = statementService.CreateExtendedSumAggregat(dbInfo, typeName, property);
			IForSelect forSelect = extendedSum.ForSelect(alias);

            this.Add(forSelect);
            return forSelect;
		}

		public IForSelect AddAvgAggregat(IField selField, string alias)
		{
			Guard.ArgumentNotNull(selField, "selField");
			return innerCollection.AddAvgAggregat(selField, alias);
		}

		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "The casting code will be removed shortly.")]
		public IForSelect AddCaseWhenThenAggregat(object field, object when, object then, object otherwise, string alias)
		{
			return innerCollection.AddCaseWhenThenAggregat(field, when, then, otherwise, alias);
		}

		public IForSelect AddCountAllAggregat(string alias)
		{
			return innerCollection.AddCountAllAggregat(alias);
		}

		public IForSelect AddCountAggregat(IField selField, string alias)
		{
			Guard.ArgumentNotNull(selField, "selField");
			return innerCollection.AddCountAggregat(selField, alias);
		}

		public void AddField(string fieldName, string alias)
		{
			Guard.ArgumentNotNullOrEmptyString(fieldName, "fieldName");
			innerCollection.AddField(fieldName, alias);
		}

		public void AddField(string fieldName)
		{
			Guard.ArgumentNotNullOrEmptyString(fieldName, "fieldName");
			innerCollection.AddField(fieldName);
		}

		public void AddField(IField field)
		{
			Guard.ArgumentNotNull(field, "field");
			innerCollection.AddField(field);
		}

		/// <summary>
		/// Both the field and a non-empty replacement are required; the alias is not checked.
		/// </summary>
		public IForSelect AddIsNullAggregat(IField selField, string replacement, string alias)
		{
			Guard.ArgumentNotNull(selField, "selField");
			Guard.ArgumentNotNullOrEmptyString(replacement, "replacement");
			return innerCollection.AddIsNullAggregat(selField, replacement, alias);
		}

		public IForSelect AddMaxAggregat(IField selField, string alias)
		{
			Guard.ArgumentNotNull(selField, "selField");
			return innerCollection.AddMaxAggregat(selField, alias);
		}

		public IForSelect AddMinAggregat(IField selField, string alias)
		{
			Guard.ArgumentNotNull(selField, "selField");
			return innerCollection.AddMinAggregat(selField, alias);
		}

		public IForSelect AddSumAggregat(IField selField, string alias)
		{
			Guard.ArgumentNotNull(selField, "selField");
			return innerCollection.AddSumAggregat(selField, alias);
		}

		public IForSelect AddCalculateAggregat(object field1, CalculateOperator op, object field2, string alias)
		{
			return innerCollection.AddCalculateAggregat(field1, op, field2, alias);
		}

		/// <summary>
		/// Wraps the inner collection's own clone in a new wrapper that shares the statement
		/// service, so how deep the copy goes depends on the inner Clone.
		/// </summary>
		public IExtendedFieldCollection Clone()
		{
			ExtendedFieldCollection cloned = new ExtendedFieldCollection(this.statementService, this.innerCollection.Clone());

			return cloned;
		}

		/// <summary>
		/// Both interface clones return the typed clone, so callers get an ExtendedFieldCollection
		/// through any interface.
		/// </summary>
		IFieldCollection IFieldCollection.Clone()
		{
			return this.Clone();
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		IEnumerator<IForSelect> IEnumerable<IForSelect>.GetEnumerator()
		{
			return this.innerCollection.GetEnumerator();
		}

		/// <summary>
		/// The non-generic enumerator is taken from the inner collection's generic one, so both
		/// enumerate the same items in the same order.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (this.innerCollection as IEnumerable<IForSelect>).GetEnumerator();
		}

		public void Clear()
        {
            (this.innerCollection as ICollection<IForSelect>).Clear();
        }

		public int Count
		{
			get
			{
				return innerCollection.Count;
			}
		}

		/// <summary>
		/// Filtering by item type is left to the inner collection.
		/// </summary>
		public IList<T> GetItems<T>()
			where T : class, ISqlStatementBuilder, ICloneable
		{
			return innerCollection.GetItems<T>();
		}

		/// <summary>
		/// All three SQL builders delegate to the inner collection, which must implement
		/// ISqlStatementBuilder.
		/// </summary>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			(innerCollection as ISqlStatementBuilder).BuildSqlStatement(builder);
		}

		public string BuildSqlCommand(SqlParameterCollection commandParameters)
		{
			return (innerCollection as ISqlStatementBuilder).BuildSqlCommand(commandParameters);
		}

		public string BuildSqlStatement()
		{
			return (innerCollection as ISqlStatementBuilder).BuildSqlStatement();
		}

		/// <summary>
		/// Non-generic collection members use the inner collection's ICollection implementation,
		/// including its synchronization object.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			((ICollection)innerCollection).CopyTo(array, index);
		}

		public bool IsSynchronized
		{
			get
			{
				return ((ICollection)innerCollection).IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return ((ICollection)innerCollection).SyncRoot;
			}
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not implemented yet.")]
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			throw new NotImplementedException();
		}

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not implemented yet.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader", Justification = "Not implemented yet.")]
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
		public void ReadXml(System.Xml.XmlReader reader)
		{
			throw new NotImplementedException();
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader", Justification = "Not implemented yet.")]
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Not implemented yet.")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer", Justification = "Not implemented yet.")]
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			throw new NotImplementedException();
		}

		public bool RemoveByOutputName(string outputName)
		{
			return innerCollection.RemoveByOutputName(outputName);
		}

		/// <summary>
		/// Membership, copying and removal follow the inner collection's
		/// ICollection&lt;IForSelect&gt; rules, including how items are compared.
		/// </summary>
		public bool Contains(IForSelect item)
		{
			return (innerCollection as ICollection<IForSelect>).Contains(item);
		}

		public void CopyTo(IForSelect[] array, int arrayIndex)
		{
			(innerCollection as ICollection<IForSelect>).CopyTo(array, arrayIndex);
		}

		public bool IsReadOnly
		{
			get
			{
				return (innerCollection as ICollection<IForSelect>).IsReadOnly;
			}
		}

		public bool Remove(IForSelect item)
		{
			return (innerCollection as ICollection<IForSelect>).Remove(item);
		}
    }
}
