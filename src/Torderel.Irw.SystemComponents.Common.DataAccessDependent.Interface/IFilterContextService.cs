using System.Collections.Generic;
using System.Collections.Specialized;
using Torderel.Framework.Collections;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Builds filter contexts and filter fields from data objects, using database information where
    /// it is available.
    /// </summary>
    public interface IFilterContextService
    {
        /// <summary>
        /// Create filter context from data object reading information from data source.
        /// </summary>
        ServiceResultValueBase<IFilterContext> CreateFilterContext(Context context,
                                                                   string filterContextName,
                                                                   IDataObject dataObject);

        /// <summary>
        /// When onlyBrowsable is true, only browsable properties are taken into the context.
        /// </summary>
        ServiceResultValueBase<IFilterContext> CreateFilterContext(Context context, string filterContextName,
                                                                   IDataObject dataObject, bool onlyBrowsable);

        /// <summary>
        /// Create filter context from data object reading information from data source.
        /// </summary>
        ServiceResultValueBase<IFilterContext> CreateFilterContext(Context context,
                                                                   string filterContextName,
                                                                   IDataObject dataObject,
                                                                   StringCollection fieldsToAdd);

        /// <summary>
        /// Create filter field from data object and add/update data source information when available
        /// </summary>
        ServiceResultValueBase<IExtendedFilterField> CreateExtendedFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, string property);

        /// <summary>
        /// Create filter fields from data object and add/update data source information when available
        /// </summary>
        ServiceResultValueBase<IList<IExtendedFilterField>> CreateExtendedFilterFields(Context context, IFilterContext filterContext, IDataObject dataObject, StringCollection properties);

        /// <summary>
        /// Creates a filter field with valid database information. Only for a user-defined filter field.
        /// Creates also an empty filter field with valid database information.
        /// </summary>
        ServiceResultValueBase<IExtendedFilterField> CreateEmptyExtendedFilterField(Context context, IFilterContext filterContext);

        /// <summary>
        /// Create filter fields from data object and add/update data source information when available
        /// </summary>
        ServiceResultValueBase<IList<IExtendedFilterField>> CreateExtendedFilterFields(Context context, IFilterContext filterContext, IDataObject dataObject, bool onlyBrowsable);

        /// <summary>
        /// Create filter field for alias field (virtual property)
        /// </summary>
        ServiceResultValueBase<IAliasFilterField> CreateAliasFilterField(Context context, IFilterContext filterContext,
                                                                         IDataObject dataObject,
                                                                         StringCollection properties,
                                                                         string mainProperty,
                                                                         string aliasName);

        /// <summary>
        /// Overload that takes convertable inner fields directly instead of property names.
        /// </summary>
        ServiceResultValueBase<IAliasFilterField> CreateAliasFilterField(Context context, IFilterContext filterContext, IDataObject dataObject, IList<IConvertableFilterField> innerConvertableFields, string mainProperty, string aliasName);
        /// <summary>
        /// Wraps one convertable field in an aggregate field. The condition is built through the
        /// given delegate.
        /// </summary>
        ServiceResultValueBase<IAggregatFilterField> CreateAggregatFilterField(IConvertableFilterField representedField, BuildCondition buildCondition);

        /// <summary>
        /// Create filter field for excluding alias field (virtual property)
        /// </summary>       
        ServiceResultValueBase<IExcludingAliasFilterField> CreateExcludingAliasFilterField(Context context, IFilterContext filterContext,
                                                                                           IDataObject dataObject,
                                                                                           StringCollection properties,
                                                                                           string mainProperty,
                                                                                           string aliasName,
                                                                                           IList<object>excludeValues);

        /// <summary>
        /// Returns an empty custom field wrapped in a service result. The overload below returns
        /// the field directly, without that wrapper.
        /// </summary>
        ServiceResultValueBase<ICustomFilterField> CreateCustomFilterField(IFilterContext filterContext);

        /// <summary>
        /// Uses the given database information, not a context, to create the custom field for the
        /// type and property.
        /// </summary>
        ICustomFilterField CreateCustomFilterField(IDatabaseInfo dbInfo, IFilterContext filterContext, IDataObject dataObject, string typeName, string propertyName, string displayName);

        /// <summary>
        /// Function field whose conditions are built by converters keyed by name in the dictionary.
        /// </summary>
        ServiceResultValueBase<IFunctionFilterField> CreateFunctionFilterField(IFilterContext filterContext,
                                                                               IDictionary<string, ICustomFiltervalueToConditionConverter> conditionDic,
                                                                               string displayName);

        /// <summary>
        /// Same as above, and it also links the field to a type and property.
        /// </summary>
        ServiceResultValueBase<IFunctionFilterField> CreateFunctionFilterField(IFilterContext filterContext,
                                                                               IDictionary<string, ICustomFiltervalueToConditionConverter> conditionDic,
                                                                               string displayName,
                                                                               string irwTypeName,
                                                                               string irwProperty);

        /// <summary>
        /// Creates a field for the stapel id together with its matching WjMonat property.
        /// </summary>
        ServiceResultValueBase<IStapelIdFilterField> CreateStapelIdFilterField(Context context,
                                                                               IFilterContext filterContext,
                                                                               IDataObject dataObject,
                                                                               string propertyStapelId,
                                                                               string propertyWjMonat);

        /// <summary>
        /// Returns possible operators for a data object property
        /// </summary>
        ServiceResultValueBase<ListBasedDictionary<string, IOperator>> GetSupportedOperators(IDatabaseInfo dbInfo, IDataObject dataObject, string property);

        /// <summary>
        /// Sets filter context and adapts the filter fields
        /// </summary>
        void SetFilterContextToFilter(IFilter refFilter, IFilterContext filterContext);

        /// <summary>
        /// Updates an existing context and its fields in place, according to the refresh
        /// information.
        /// </summary>
        void RefreshFilterContext(Context context, IFilterContext filterContextToRefresh, RefreshInfo refreshInfo);
    }
}
