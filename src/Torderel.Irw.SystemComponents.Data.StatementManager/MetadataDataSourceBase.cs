/*
 * Base for data sources described by table metadata: it keeps flags such as HasMdtId, HasVersion
 * and IsKonsistenzRelevant, plus a table type, a context and a type name. Table metadata is
 * fetched lazily from a metadata service that the specific implementation manager resolves by
 * component name, and it is then cached. The cached metadata is used to copy flags, to turn
 * numeric property ids into field names, and to build a field collection with one field per
 * metadata field. TypeName must be set before the first lookup, otherwise its guard fails.
 * Equality and hashing use the flags, the table type and the context, but not the type name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Subclasses provide the abstract CreateCompleteFieldCollection and can call the protected
	/// helpers for metadata access.
	/// </summary>
	[Serializable]
	public abstract class MetadataDataSourceBase : IMetadataDataSource, ITraceable
	{
		/// <summary>
		/// Cache of the table metadata, read and written only through TableData and SetTableData.
		/// </summary>
		private ITableData                 useOnlyInTableDataProperty;
		private Context                    context;
		private string								typeName;
		private bool								hasMdtId;
		private bool								hasWjBegin;
		private bool								hasWjId;
		private bool								hasVersion;
		private bool								isKonsistenzRelevant;
		private bool								hasGueltigkeit;
		private bool								hasKostSystem;
		private bool								isTableValuedFunction;
		private TableTypes					tableType;
		/// <summary>
		/// Trace identity exposed through ITraceable.TraceObject.
		/// </summary>
		protected readonly TraceObject Self;

		/// <summary>
		/// The trace object is named after the concrete subclass's type, not after this base class.
		/// </summary>
		protected MetadataDataSourceBase(IExtendedSqlStatementService statementService, ISpecificImplementationManager specificImplementationManager, OPCode code)
		{
			this.StatementService = statementService;
			this.SpecificImplementationManager = specificImplementationManager;
			this.Self = new TraceObject(code, ObjectId.None, this.GetType().Name, false);
		}

		protected ISpecificImplementationManager SpecificImplementationManager { get; private set; }
		
		/// <summary>
		/// Resolves the service registered for IMetaDataSpecificService under the component name;
		/// because of the as cast, an instance of another type comes back as null.
		/// </summary>
		private IMetaDataSpecificService MetaDataSpecificService(string dbInfoSpecificServiceComponentName)
		{
			return SpecificImplementationManager.GetInstance(new SpecificImplementationIdentifier(dbInfoSpecificServiceComponentName, typeof(IMetaDataSpecificService))) as IMetaDataSpecificService;
		}

		public abstract IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, bool useBrackets);

		public Context Context
		{
			get { return context; }
			set { context = value; }
		}

		public string TypeName
		{
			get { return typeName; }
			set { typeName = value; }
		}

		public bool HasMdtId
		{
			get { return hasMdtId; }
			set { hasMdtId = value; }
		}

		public bool HasWjBegin
		{
			get { return hasWjBegin; }
			set { hasWjBegin = value; }
		}

		public bool HasWjId
		{
			get { return hasWjId; }
			set { hasWjId = value; }
		}

		public bool HasVersion
		{
			get { return hasVersion; }
			set { hasVersion = value; }
		}

		public bool HasGueltigkeit
		{
			get { return hasGueltigkeit; }
			set { hasGueltigkeit = value; }
		}

		public bool HasKostSystem
		{
			get { return hasKostSystem; }
			set { hasKostSystem = value; }
		}

		/// <summary>
		/// Shares its field with IsKonsistenzRelevant in inverted form: setting IsStammdatum to
		/// true makes IsKonsistenzRelevant false, and the other way round.
		/// </summary>
		[Obsolete("Use IsKonsistenzRelevant instead. (IsStammdatum is the opposite of IsKonsistenzRelevant!!)")]
		public bool IsStammdatum
		{
			get { return !isKonsistenzRelevant; }
			set { isKonsistenzRelevant = !value; }
		}

		public bool IsKonsistenzRelevant
		{
			get { return isKonsistenzRelevant; }
			set { isKonsistenzRelevant = value; }
		}

		public bool IsTableValuedFunction
		{
			get { return isTableValuedFunction; }
			set { isTableValuedFunction = value; }
		}
		
		public TableTypes TableType
		{
			get { return tableType; }
			set { tableType = value; }
		}

		protected IExtendedSqlStatementService StatementService { get; private set; }

		/// <summary>
		/// The first successful call looks up metadata for TypeName and caches it; later calls
		/// return the cached table whatever component name they pass, and a missing table throws
		/// MetaDataNotFoundException without filling the cache.
		/// </summary>
		protected ITableData TableData(string dbInfoSpecificServiceComponentName)
		{
			Guard.ArgumentNotNull(dbInfoSpecificServiceComponentName, "dbInfoSpecificServiceComponentName");

			if (useOnlyInTableDataProperty == null)
			{
				Guard.ArgumentNotNullOrEmptyString(TypeName, "Set TypeName first");
				IMetaDataSpecificService mdService = MetaDataSpecificService(dbInfoSpecificServiceComponentName);
				useOnlyInTableDataProperty = mdService.Table(TypeName);
				if (useOnlyInTableDataProperty == null)
				{
					throw new MetaDataNotFoundException("Could not find " + TypeName);
				}
			}
			return useOnlyInTableDataProperty;
		}

		/// <summary>
		/// Replaces the cache directly, so later TableData calls skip the service lookup and the
		/// TypeName check.
		/// </summary>
		protected void SetTableData(ITableData src)
		{
			Guard.ArgumentNotNull(src, "src");
			useOnlyInTableDataProperty = src;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification="Validation by Guard.")]
		internal string GetFieldNameFromProperty(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, int property)
		{
			Guard.ArgumentNotNull(statementService, "statementService");

			ITableData tableData = TableData(dbInfo.SpecificServiceComponentName);

			IFieldData fieldData = tableData[property];

			if (fieldData == null)
			{
				throw new MetaDataNotFoundException("Could not find " + property + " of table " + TypeName);
			}
			return fieldData.Name;
		}

		/// <summary>
		/// Defaults to column names without brackets.
		/// </summary>
		public IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo)
		{
			return CreateCompleteFieldCollection(dbInfo, false);
		}

		/// <summary>
		/// Builds an ExtendedFieldCollection over a new select statement's field list and adds one
		/// field per metadata field, in the order the metadata enumerates them, all bound to the
		/// given table.
		/// </summary>
		protected IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, ITable table, bool useBrackets)
		{
			IFieldCollection collection = new ExtendedFieldCollection(this.StatementService);
			ITableData tableData = TableData(dbInfo.SpecificServiceComponentName);

			foreach (IFieldData field in tableData.Fields)
			{
				// An empty alias is passed, so no field gets an alias of its own.
				IField sqlField = StatementService.CreateField(table, field.Name, String.Empty, useBrackets);
				collection.Add(sqlField);
			}

			return collection;
		}

		/// <summary>
		/// Copies flags from table metadata; HasWjBegin takes the metadata's HasWJ, while HasWjId,
		/// TypeName and Context keep their current values.
		/// </summary>
		protected void SetMetaInfo(ITableData tableData)
		{
			this.hasVersion = tableData.HasVersion;
			this.hasMdtId = tableData.HasMdtId;
			this.hasWjBegin = tableData.HasWJ;
			this.hasGueltigkeit = tableData.HasGueltigkeit;
			this.hasKostSystem = tableData.HasKostSystemNr;
			this.isKonsistenzRelevant = tableData.IsKonsistenzRelevant;
			this.isTableValuedFunction = tableData.IsTableValuedFunction;
			this.tableType = tableData.Type;
		}

		/// <summary>
		/// Copies the context and every flag property onto another source; TypeName and the cached
		/// table metadata are not copied.
		/// </summary>
		public void CloneMetaInfo(IMetadataDataSource clone)
		{
			clone.Context = this.Context;
			clone.HasGueltigkeit = this.HasGueltigkeit;
			clone.HasKostSystem = this.HasKostSystem;
			clone.HasMdtId = this.HasMdtId;
			clone.HasVersion = this.HasVersion;
			clone.HasWjBegin = this.HasWjBegin;
			clone.HasWjId = this.HasWjId;
			clone.IsKonsistenzRelevant = this.IsKonsistenzRelevant;
			clone.IsTableValuedFunction = this.IsTableValuedFunction;
			clone.TableType = this.TableType;
		}

		TraceObject ITraceable.TraceObject
		{
			get { return this.Self; }
		}

		/// <summary>
		/// Two sources are equal when all nine flag and table-type values match; contexts are then
		/// compared only if both are non-null, so a null context on either side does not affect the
		/// result.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool isEqual = false;

			MetadataDataSourceBase metadataDataSource = obj as MetadataDataSourceBase;
			if (metadataDataSource != null)
			{
				if (metadataDataSource.HasGueltigkeit == this.HasGueltigkeit &&
					 metadataDataSource.HasKostSystem == this.HasKostSystem &&
					 metadataDataSource.HasMdtId == this.HasMdtId &&
					 metadataDataSource.HasVersion == this.HasVersion &&
					 metadataDataSource.HasWjBegin == this.HasWjBegin &&
					 metadataDataSource.HasWjId == this.HasWjId &&
					 metadataDataSource.IsKonsistenzRelevant == this.IsKonsistenzRelevant &&
					 metadataDataSource.IsTableValuedFunction == this.IsTableValuedFunction &&
					 metadataDataSource.TableType == this.TableType)
				{
					isEqual = true;
					if (this.Context != null && metadataDataSource.Context != null)
					{
						isEqual = this.Context.Equals(metadataDataSource.Context);
					}
				}
			}

			return isEqual;
		}

		/// <summary>
		/// Combines the nine flag and table-type values and the context through EqualsHelper.
		/// </summary>
		public override int GetHashCode()
		{
			return EqualsHelper.GetHashCodeWithNullTest(new object[]{this.HasGueltigkeit,
																this.HasKostSystem,
																this.HasMdtId,
																this.HasVersion,
																this.HasWjBegin,
																this.HasWjId,
																this.IsKonsistenzRelevant,
																this.IsTableValuedFunction,
																this.TableType,
																this.Context});
		}
    }
}
