namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.FilterModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
    using Interface;

    /// <summary>
    /// ExcludingAliasFilterField
    /// </summary>
    public class ExcludingAliasFilterField : AliasFilterFieldBase, IExcludingAliasFilterField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcludingAliasFilterField" /> class.
        /// </summary>
        /// <param name="filterContextService">The filter context service.</param>
        /// <param name="filterContext">The filter context.</param>
        public ExcludingAliasFilterField(IFilterContextService filterContextService, IFilterContext filterContext)
            : base(filterContextService, filterContext)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AliasFilterField"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="metadataService">The metadata service.</param>
        /// <param name="filterContextService">The filter context service.</param>
        /// <param name="filterContext">The filter context.</param>
        /// <param name="dataObject">The data object.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="mainProperty">The main property.</param>
        /// <param name="aliasName">The alias name.</param>
        public ExcludingAliasFilterField(Context context, IMetaDataSpecificService metadataService, IFilterContextService filterContextService, IFilterContext filterContext, IDataObject dataObject, StringCollection properties, string mainProperty, string aliasName)
            : base(context, metadataService, filterContextService, filterContext, dataObject, properties, mainProperty, aliasName)
        {
        }
        /// <summary>
        /// Gets the exclude values.
        /// </summary>
        /// <value>The exclude values.</value>
        IList<object> excludeValues = new List<object>();

        /// <summary>
        /// Gets the exclude values collection.
        /// </summary>
        /// <value>The exclude values collection.</value>
        public IList<object> ExcludeValues
        {
            // The list is created once with the instance and never replaced, so callers fill it in
            // place rather than assigning a new one.
            get
            {
                return this.excludeValues;
            }
        }
        /// <summary>
        /// Gets or sets the business null value.
        /// </summary>
        /// <value>The business null value.</value>
        public object BusinessNullValue
        {
            // This value is held here only; how it is compared with field values is decided by
            // whoever reads it.
            get;
            set;
        }
    }
}
