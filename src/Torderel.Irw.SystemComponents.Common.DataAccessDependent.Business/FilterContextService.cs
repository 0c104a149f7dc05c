namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using Torderel.Framework.Collections;
	using Torderel.Framework.Data.DataObjects;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.FilterModel;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.PlugInModel;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	using Torderel.Irw.SystemComponents.Common.Business;
	using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
	using Torderel.Irw.SystemComponents.Data.Interface;
	using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
	using CompareOperator = Torderel.Framework.FilterModel.CompareOperator;

	/// <summary>
	/// This service creates at start up for harmonization  <see cref="IFilterField" />.
	/// A <see cref="IFilterField" /> can be an <see cref="IExtendedFilterField" /> if this is a simple field or a
	/// special field if this is a field of a special data element.
	/// </summary>
	[Service(typeof(IFilterContextService), AddOnDemand = true)]
	public class FilterContextService : ServiceBase, IFilterContextService
	{
		/// <summary>
		/// filterManager
		/// </summary>
		readonly IFilterManager filterManager;

		/// <summary>
		/// Standard services object
		/// </summary>
		readonly StandardServices services;

		/// <summary>
		/// extenderDic
		/// </summary>
		readonly ConcurrentDictionary<int, IFilterFieldBusinessInfoExtender> extenderDic = new ConcurrentDictionary<int,IFilterFieldBusinessInfoExtender>();

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterContextService"/> class.
        /// </summary>
        /// <param name="filterManager">The filter manager.</param>
        /// <param name="workItem">The work item.</param>
        [InjectionConstructor]
        public FilterContextService(
            [ServiceDependency]IFilterManager filterManager,
            [ServiceDependency]WorkItem workItem)
		{
            Guard.ArgumentNotNull(filterManager, "filterManager");
            Guard.ArgumentNotNull(workItem, "workItem");
            this.filterManager = filterManager;
            this.services = new StandardServices(workItem);
        }

		/// <summary>
		/// Tables the specified db info.
		/// </summary>
		/// <param name="dbInfo">The db info.</param>
		/// <param name="typeName">The type name.</param>
		/// <returns>ITableData</returns>
		private ITableData TableData(IDatabaseInfo dbInfo, string typeName)
		{
			ITableData returnValue = null;
			
			IMetaDataSpecificService metaDataSpecificService = this.services.MetadataSpecificService(dbInfo);
			// The guard throws when no metadata service exists, so the following null check never
			// takes the false branch.
			Guard.ArgumentNotNull(metaDataSpecificService, "metaDataSpecificService");
			if (metaDataSpecificService != null)
			{
				returnValue = metaDataSpecificService.Table(typeName);
			}
			
			return returnValue;
		}

		/// <summary>
		/// Creates a filter context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContextName">The filter context name.</param>
		/// <param name="dataObject">The data object.</param>
		/// <returns>The's created filter context.</returns>
		public ServiceResultValueBase<IFilterContext> CreateFilterContext(Context context, string filterContextName, IDataObject dataObject)
		{
			return this.CreateFilterContext(context, filterContextName, dataObject, true);
		}
	
		/// <summary>
		/// Creates the filter context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContextName">Name of the filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="onlyBrowsable">if set to <c>true</c> only browsable properties given by parameter dataObject are added as fields. </param>
		/// <returns>
		/// The's created filter context.
		/// </returns>
		public ServiceResultValueBase<IFilterContext> CreateFilterContext(Context context, string filterContextName, IDataObject dataObject, bool onlyBrowsable)
		{
			IFilterContext filterContext = this.filterManager.FilterContextFactory.Create(filterContextName, filterContextName, this.filterManager);
			IList<IExtendedFilterField> fields = this.CreateExtendedFilterFields(context, filterContext, dataObject, onlyBrowsable).Value;
			foreach (IExtendedFilterField field in fields)
			{
				// Field names are used as keys, so two fields with the same name cannot both be
				// added to one context.
				filterContext.Fields.Add(field.Name, field);
			}
			
			return new ServiceResultValueBase<IFilterContext>(filterContext);
		}
		
		/// <summary>
		/// Creates the filter context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContextName">Name of the filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="fieldsToAdd">The field names of the data object that should be added to the filter context.</param>
		/// <returns>
		/// The's created filter context.
		/// </returns>
		public ServiceResultValueBase<IFilterContext> CreateFilterContext(Context context, string filterContextName, IDataObject dataObject, StringCollection fieldsToAdd)
		{
			IFilterContext filterContext = this.filterManager.FilterContextFactory.Create(filterContextName, filterContextName, this.filterManager);
			IList<IExtendedFilterField> fields = this.CreateExtendedFilterFields(context, filterContext, dataObject, fieldsToAdd).Value;
			foreach (IExtendedFilterField field in fields)
			{
				filterContext.Fields.Add(field.Name, field);
			}
			
			return new ServiceResultValueBase<IFilterContext>(filterContext);
		}

		/// <summary>
		/// Creates a extended filter field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="property">The property.</param>
		/// <returns>The's created extended filter field</returns>
		public ServiceResultValueBase<IExtendedFilterField> CreateExtendedFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, string property)
		{
			return this.CreateExtendedFilterField(context, filterContext, dataObject, property, false);
		}

		/// <summary>
		/// Creates the extended filter field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="property">The property.</param>
		/// <param name="ignoreSpecialFields">if set to <c>true</c> [ignore special fields].</param>
		/// <returns>
		/// The created extended filter field
		/// </returns>
		internal ServiceResultValueBase<IExtendedFilterField> CreateExtendedFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, string property, bool ignoreSpecialFields)
		{
			Guard.ArgumentNotNull(context, "context");

			IFieldData metadata = ExtendedFilterField.GetMetadata(context.DatabaseInfo, this.services.SpecificImplementationManager, dataObject.TypeName, property);
			IExtendedFilterField filterField = null;

			if (!ignoreSpecialFields)
			{
				filterField = this.CreateSpecialFilterField(context, filterContext, dataObject, metadata, property);
			}

			// Plain fields are the fallback both when special handling is skipped and when the
			// data element has no special variant.
			if (filterField == null)
			{
				filterField = new ExtendedFilterField(context, this.services.WorkItem, filterContext, dataObject, metadata, property);
			}
			
			// Business information is added after creation, so special fields get the extender
			// too, keyed by their own data element id.
			this.AddBusinessInfoToFilterField(context, filterField);
			
			return new ServiceResultValueBase<IExtendedFilterField>(filterField);
		}

		/// <summary>
		/// Creates the special filter field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="fieldData">The field data.</param>
		/// <param name="property">The property.</param>
		/// <returns>IExtendedFilterField</returns>
		private IExtendedFilterField CreateSpecialFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, IFieldData fieldData, string property)
		{
			IExtendedFilterField returnValue = null;
			if (fieldData != null)
			{
				switch (fieldData.DEId)
				{
					case (int)StandardDeIds.Datetime:
						// Passing true skips special handling, so this builds the plain field to
						// wrap instead of recursing back into this method forever.
						IExtendedFilterField aggregatFilterField = this.CreateExtendedFilterField(context, filterContext, dataObject, property, true).Value;
						Datetime2DateFilterField datetimePatcher = new Datetime2DateFilterField();
						// The plain field must implement IConvertableFilterField; otherwise the
						// cast yields null and the wrapper gets no represented field.
						returnValue = datetimePatcher.CreateFilterField(this, services.StatementService, aggregatFilterField as IConvertableFilterField);
						break;
					case (int)FilterFieldBusinessDeId.StapelId:
						// No year-month property is passed for fields created from metadata.
						returnValue = this.CreateStapelIdFilterField(context, filterContext, dataObject, property, null).Value;
						break;
				}
			}

			return returnValue;
		}
	
		/// <summary>
		/// Creates a empty filter field
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <returns>The's created empty filter field</returns>
		public ServiceResultValueBase<IExtendedFilterField> CreateEmptyExtendedFilterField(Context context, IFilterContext filterContext)
		{
			IExtendedFilterField filterField = new ExtendedFilterField(filterContext, this.services.WorkItem);
			
			return new ServiceResultValueBase<IExtendedFilterField>(filterField);
		}
		
		/// <summary>
		/// Creates the extended filter fields.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="onlyBrowsable">if set to <c>true</c> only browsable properties given by parameter dataObject are regarded. </param>
		/// <returns>
		/// IList IExtendedFilterField
		/// </returns>
		public ServiceResultValueBase<IList<IExtendedFilterField>> CreateExtendedFilterFields(Context context, IFilterContext filterContext, IDataObject dataObject, bool onlyBrowsable)
		{
			Guard.ArgumentNotNull(context, "context");
			Guard.ArgumentNotNull(dataObject, "dataObject");

			ITableData tableData = this.TableData(context.DatabaseInfo, dataObject.TypeName);
			if (tableData == null)
			{
				// Without table metadata no field list can be built, so this fails rather than
				// returning an empty context.
				throw new MetaDataNotFoundException();
			}

			// to find out whether property is browsable:
			PropertyDescriptorCollection dataObjectPropertyDescriptors = null;
			// Property descriptors are only fetched when browsability must be checked; otherwise
			// every metadata field is taken.
			if (onlyBrowsable)
			{
				dataObjectPropertyDescriptors = dataObject.GetProperties();
			}
			StringCollection propertiesToCheck = new StringCollection();
			foreach (IFieldData fieldData in tableData.Fields)
			{
				if (onlyBrowsable)
				{
					if (dataObjectPropertyDescriptors != null)
					{
						PropertyDescriptor descriptor = dataObjectPropertyDescriptors[fieldData.PropertyName];
						// Metadata fields with no matching property on the data object are
						// skipped, just like non-browsable ones.
						if (descriptor != null && descriptor.IsBrowsable)
						{
							propertiesToCheck.Add(fieldData.PropertyName);
						}
					}
				}
				else
				{
					propertiesToCheck.Add(fieldData.PropertyName);
				}
			}
			return this.CreateExtendedFilterFields(context, filterContext, dataObject, propertiesToCheck);
		}
		
		/// <summary>
		/// Creates the extended filter field list based on given property names.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="properties">The properties.</param>
		/// <returns>
		/// IList IExtendedFilterField
		/// </returns>
		public ServiceResultValueBase<IList<IExtendedFilterField>> CreateExtendedFilterFields(Context context, IFilterContext filterContext, IDataObject dataObject, StringCollection properties)
		{
			Guard.ArgumentNotNull(properties, "properties");

			IList<IExtendedFilterField> fields = new List<IExtendedFilterField>();
			foreach (string property in properties)
			{
				 // Order of the result follows the order of the given property names.
				 fields.Add(this.CreateExtendedFilterField(context, filterContext, dataObject, property).Value);
			}
			
			return new ServiceResultValueBase<IList<IExtendedFilterField>>(fields);
		}
		
		/// <summary>
		/// create aliasFilterField - array values are OR-ed
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="properties">The elements this alias field represents.</param>
		/// <param name="mainProperty">A name of an element that represents the main element(s) in case an array of field names is given.</param>
		/// <param name="aliasName">Alias name.</param>
		/// <returns>
		/// ServiceResultValueBase IAliasFilterField
		/// </returns>
		public ServiceResultValueBase<IAliasFilterField> CreateAliasFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, StringCollection properties, string mainProperty, string aliasName)
		{
			Guard.ArgumentNotNull(context, "context");

			IAliasFilterField aliasFilterField = new AliasFilterField(context, this.services.MetadataSpecificService(context.DatabaseInfo), this, filterContext, dataObject, properties, mainProperty, aliasName);

			return new ServiceResultValueBase<IAliasFilterField>(aliasFilterField);
		}

		/// <summary>
		/// Creates the alias filter field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="innerConvertableFields">The elements this alias field represents.</param>
		/// <param name="mainProperty">A name of an element that represents the main element(s) in case an array of field names is given.</param>
		/// <param name="aliasName">Alias name.</param>
		/// <returns>
		/// ServiceResultValueBase IAliasFilterField
		/// </returns>
		public ServiceResultValueBase<IAliasFilterField> CreateAliasFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, IList<IConvertableFilterField> innerConvertableFields, string mainProperty, string aliasName)
		{
			Guard.ArgumentNotNull(context, "context");

			IAliasFilterField aliasFilterField = new AliasFilterField(context, this.services.MetadataSpecificService(context.DatabaseInfo), this, filterContext, dataObject, innerConvertableFields, mainProperty, aliasName);

			return new ServiceResultValueBase<IAliasFilterField>(aliasFilterField);
		}
	
		/// <summary>
		/// create alias filter having an exclude value list 
		/// Remark: ExcludeValues are checked as list with AND to not include
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="properties">The properties.</param>
		/// <param name="mainProperty">The main property.</param>
		/// <param name="aliasName">Name of the alias.</param>
		/// <param name="excludeValues">The exclude values.</param>
		/// <returns>
		/// ServiceResultValueBase IExcludingAliasFilterField
		/// </returns>
		public ServiceResultValueBase<IExcludingAliasFilterField> CreateExcludingAliasFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, StringCollection properties, string mainProperty, string aliasName, IList<object> excludeValues)
		{
			Guard.ArgumentNotNull(context, "context");
			Guard.ArgumentNotNull(excludeValues, "excludeValues");

			IExcludingAliasFilterField aliasFilterField = new ExcludingAliasFilterField(context, this.services.MetadataSpecificService(context.DatabaseInfo), this, filterContext, dataObject, properties, mainProperty, aliasName);
			// Values are copied into the field's own list, so later changes to the caller's list
			// do not affect the field.
			foreach (object excludeValue in excludeValues)
			{
				aliasFilterField.ExcludeValues.Add(excludeValue);
			}
			return new ServiceResultValueBase<IExcludingAliasFilterField>(aliasFilterField);
		}

		/// <summary>
		/// Creates the aggregat filter field.
		/// </summary>
		/// <param name="representedField">The represented field.</param>
		/// <param name="buildCondition">The build condition.</param>
		/// <returns>ServiceResultValueBase IAggregatFilterField.</returns>
		public ServiceResultValueBase<IAggregatFilterField> CreateAggregatFilterField(IConvertableFilterField representedField, BuildCondition buildCondition)
		{
			IAggregatFilterField aggregatFilterField = new AggregatFilterField(representedField, buildCondition);
			return new ServiceResultValueBase<IAggregatFilterField>(aggregatFilterField);
		}
		
		/// <summary>
		/// Creates the custom filter field.
		/// </summary>
		/// <param name="filterContext">The filter context.</param>
		/// <returns>
		/// ServiceResultValueBase ICustomFilterField
		/// </returns>
		public ServiceResultValueBase<ICustomFilterField> CreateCustomFilterField(IFilterContext filterContext)
		{
			ICustomFilterField customFilterField = new CustomFilterField(filterContext);
			return new ServiceResultValueBase<ICustomFilterField>(customFilterField);
		}

		/// <summary>
		/// Creates the custom filter field.
		/// </summary>
		/// <param name="dbInfo">The db info.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="displayName">The display name.</param>
		/// <returns> ICustomFilterField</returns>
		public ICustomFilterField CreateCustomFilterField(IDatabaseInfo dbInfo, IFilterContext filterContext, IDataObject dataObject, string typeName, string propertyName, string displayName)
		{
			ICustomFilterField customFilterField = this.CreateCustomFilterField(filterContext).Value;
			customFilterField.CustomInfo.Add("T", typeName);
			customFilterField.CustomInfo.Add("P", propertyName);
			// The name joins type and property with a dot, for example Order.Number for type Order
			// and property Number.
			customFilterField.Name = typeName + "." + propertyName;
			if (dataObject != null)
			{
				PropertyDescriptorCollection dataObjectPropertyDescriptors = dataObject.GetProperties();
				if (dataObjectPropertyDescriptors != null)
				{
					PropertyDescriptor descriptor = dataObjectPropertyDescriptors[propertyName];
					if (descriptor != null)
					{
						// An explicit display name wins; otherwise the property's own display name is
						// used.
						customFilterField.DisplayName = displayName ?? descriptor.DisplayName;
						customFilterField.DataName = descriptor.DisplayName;
						customFilterField.PropertyType = descriptor.PropertyType;
					}
				}
			}
			ListBasedDictionary<string, IOperator> supportedOperators = this.GetSupportedOperators(dbInfo, dataObject, propertyName).Value;
			// Defaults are cleared first so the field offers exactly the operators supported for
			// this property.
			customFilterField.AllowedCompareOperators.Clear();
			foreach (KeyValuePair<string, IOperator> supportedOperator in supportedOperators)
			{
				customFilterField.AllowedCompareOperators.Add(supportedOperator);
			}
			// Called last so the field info is built from the completed name, types and operators.
			customFilterField.AddNewFieldInfo();
			
			return customFilterField;
		}

		/// <summary>
		/// Creates the function filter field.
		/// </summary>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="conditionDic">The condition dictionary.</param>
		/// <param name="displayName">The display name.</param>
		/// <returns>IFunctionFilterField</returns>
		public ServiceResultValueBase<IFunctionFilterField> CreateFunctionFilterField(IFilterContext filterContext, IDictionary<string, ICustomFiltervalueToConditionConverter> conditionDic, string displayName)
		{
			IFunctionFilterField returnValue = new FunctionFilterField(filterContext, conditionDic, displayName);
			return new ServiceResultValueBase<IFunctionFilterField>(returnValue);
		}

		/// <summary>
		/// Creates the function filter field.
		/// </summary>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="conditionDic">The condition dictionary.</param>
		/// <param name="displayName">The display name.</param>
		/// <param name="irwTypeName">Name of the irw type.</param>
		/// <param name="irwProperty">The irw property.</param>
		/// <returns>
		/// IFunctionFilterField
		/// </returns>
		public ServiceResultValueBase<IFunctionFilterField> CreateFunctionFilterField(IFilterContext filterContext, IDictionary<string, ICustomFiltervalueToConditionConverter> conditionDic, string displayName, string irwTypeName, string irwProperty)
		{
			IFunctionFilterField returnValue = new FunctionFilterField(filterContext, conditionDic, displayName, irwTypeName, irwProperty);
			return new ServiceResultValueBase<IFunctionFilterField>(returnValue);
		}
		
		/// <summary>
		/// Creates the stapel id filter field.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContext">The filter context.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="propertyStapelId">The property stapel id.</param>
		/// <param name="propertyWjMonat">The property wj monat.</param>
		/// <returns>
		/// ServiceResultValueBase IStapelIdFilterField
		/// </returns>
		public ServiceResultValueBase<IStapelIdFilterField> CreateStapelIdFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, string propertyStapelId, string propertyWjMonat)
		{
			IStapelIdFilterField stapelIdFilterField = new StapelIdFilterField(context, this, filterContext, dataObject, propertyStapelId, propertyWjMonat);
			return new ServiceResultValueBase<IStapelIdFilterField>(stapelIdFilterField);
		}

		/// <summary>
		/// Gets the supported operators.
		/// </summary>
		/// <param name="dbInfo">The db info.</param>
		/// <param name="dataObject">The data object.</param>
		/// <param name="property">The property.</param>
		/// <returns>ListBasedDictionary of IOperator</returns>
		public ServiceResultValueBase<ListBasedDictionary<string, IOperator>> GetSupportedOperators(IDatabaseInfo dbInfo, IDataObject dataObject, string property)
		{
			Guard.ArgumentNotNull(dataObject, "dataObject");

			ListBasedDictionary<string, IOperator> operators = null;
			DeInfoValueAnalyzer analyzer = new DeInfoValueAnalyzer(services.StatementService, services.DataelementManager, null, null);
			
			ITableData tableData = this.TableData(dbInfo, dataObject.TypeName);
			if (tableData != null)
			{
				IFieldData fieldData = tableData[property];
				if (fieldData != null)
				{
					operators = analyzer.GetSupportedOperators(fieldData.DEId);
					
				}
			}
			if (operators == null)
			{
				// When no table, field or data-element-specific operators are found, the standard
				// operator set applies.
				operators = DeInfoValueAnalyzer.StandardOperators;
			}
			
			return new ServiceResultValueBase<ListBasedDictionary<string, IOperator>>(operators);
		}
		
		/// <summary>
		/// Gets the default operator.
		/// </summary>
		/// <param name="propertyType">Type of the property.</param>
		/// <param name="supportedOperators">The supported operators.</param>
		/// <returns>
		/// IOperator
		/// </returns>
		public static IOperator GetDefaultOperator(Type propertyType, ListBasedDictionary<string, IOperator> supportedOperators)
		{
			Guard.ArgumentNotNull(supportedOperators, "supportedOperators");
			
			IOperator returnValue = null;
			// Like takes precedence over Equal for string properties because it is checked second;
			// null is returned when neither is supported.
			if (supportedOperators.ContainsKey("Equal"))
			{
				returnValue = CompareOperator.Equal;
			}
			if (propertyType == typeof(string) && supportedOperators.ContainsKey("Like"))
			{
				returnValue = CompareOperator.Like;
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Refreshes the filter contexte with new business information items
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterContextToRefresh">The filter context to refresh.</param>
		/// <param name="refreshInfo">The refresh info.</param>
		public void RefreshFilterContext(Context context, IFilterContext filterContextToRefresh, RefreshInfo refreshInfo)
		{
			Guard.ArgumentNotNull(filterContextToRefresh, "filterContextToRefresh");

			foreach (KeyValuePair<string, IFilterField> field in filterContextToRefresh.Fields)
			{
				IExtendedFilterField extendedField = field.Value as IExtendedFilterField;
				if (extendedField != null)
				{
					// Only extended fields are refreshed; other field kinds in the context are
					// left unchanged.
					IFilterFieldBusinessInfoExtender extender = this.GetExtender(extendedField.DeId, this.services.TypeCatalogService);
					if (extender != null)
					{
						extender.RefreshBusinessInfo(context, extendedField, refreshInfo);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds the filter context to it's filters.
		/// </summary>
		/// <param name="refFilter">The ref filter.</param>
		/// <param name="filterContext">The filter context.</param>
		public void SetFilterContextToFilter(Torderel.Framework.FilterModel.IFilter refFilter, IFilterContext filterContext)
		{
			Guard.ArgumentNotNull(refFilter, "refFilter");
			refFilter.Context = filterContext;
			// The context is pushed down the whole expression tree so every node refers to the
			// same context as the filter.
			if (refFilter.Expression != null && refFilter.Expression.Root != null)
			{
				AddContextToNode(refFilter.Expression.Root, filterContext);
			}
		}
		
		/// <summary>
		/// Adds the context to node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="filterContext">The filter context.</param>
		private void AddContextToNode(IExpressionNode node, IFilterContext filterContext)
		{
			if (node != null)
			{
				node.Context = filterContext;
				IBracketedNode bracketedNode = node as IBracketedNode;
				if (bracketedNode != null)
				{
					// Bracketed nodes carry one inner expression; operator nodes carry a left and
					// right operand, each visited recursively.
					this.AddContextToNode(bracketedNode.Expression, filterContext);
				}
				else
				{
					IOperatorNode operatorNode = node as IOperatorNode;
					if (operatorNode != null)
					{
						this.AddContextToNode(operatorNode.Left, filterContext);
						this.AddContextToNode(operatorNode.Right, filterContext);
					}
				}
			}
		}
		
		/// <summary>
		/// Adds value range source to IValueRange, if a deId is available.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="filterField">The filter field.</param>
		private void AddBusinessInfoToFilterField(Context context, IExtendedFilterField filterField)
		{
			// Fields without a data element id get no extender and keep their plain setup.
			if (filterField.DeId.HasValue)
			{
				IFilterFieldBusinessInfoExtender extender = this.GetExtender(filterField.DeId, this.services.TypeCatalogService);
				if (extender != null)
				{
					extender.AddBusinessInfo(context, filterField);
				}
			}
		}

		/// <summary>
		/// Gets the extender.
		/// </summary>
		/// <param name="deId">The de id.</param>
		/// <param name="typeCatalogService">The type catalog service.</param>
		/// <returns>IFilterFieldBusinessInfoExtender</returns>
		private IFilterFieldBusinessInfoExtender GetExtender(int? deId, IExtendedTypeCatalogService typeCatalogService)
		{
			IFilterFieldBusinessInfoExtender returnValue = null;
			// Extenders are cached per data element id, so each is created and injected at most
			// once per service.
			if (deId.HasValue && !this.extenderDic.TryGetValue(deId.Value, out returnValue))
			{
				// get extender by type catalog service
				string typeCatalogOfExtender = FilterFieldBusinessExtenderTypeCatalogEntryAttribute.BuildRegistrationKey(deId.Value);
				returnValue = typeCatalogService.CreateInstance(typeCatalogOfExtender) as IFilterFieldBusinessInfoExtender;
				if (returnValue != null)
				{
					typeCatalogService.InjectDependencies(returnValue);

				}
				// A null result is cached too, so ids without a registered extender are not looked
				// up again.
				this.extenderDic.TryAdd(deId.Value, returnValue);
			}
			
			return returnValue;
		}
	}
}
