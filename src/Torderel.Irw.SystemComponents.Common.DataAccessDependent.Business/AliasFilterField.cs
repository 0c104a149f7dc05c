/*
 * A filter field that works under an alias name; every constructor argument goes straight to
 * AliasFilterFieldBase, and this class only adds the BusinessNullValue property. One constructor
 * takes just the filter service and context. The other two also take a data object, a main
 * property and an alias name, plus either a list of property names or a list of inner convertible
 * fields.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    public class AliasFilterField : AliasFilterFieldBase, IAliasFilterField
    {
        public AliasFilterField(IFilterContextService filterContextService, Framework.FilterModel.IFilterContext filterContext)
            : base(filterContextService, filterContext) { }

        public AliasFilterField(Context context, IMetaDataSpecificService metadataService, IFilterContextService filterContextService, Framework.FilterModel.IFilterContext filterContext, Framework.Data.DataObjects.IDataObject dataObject, StringCollection properties, string mainProperty, string aliasName)
            : base(context, metadataService, filterContextService, filterContext, dataObject, properties, mainProperty, aliasName) { }

        public AliasFilterField(Context context, IMetaDataSpecificService metadataService, IFilterContextService filterContextService, Framework.FilterModel.IFilterContext filterContext, Framework.Data.DataObjects.IDataObject dataObject, IList<IConvertableFilterField> innerConvertableFields, string mainProperty, string aliasName)
            : base(context, metadataService, filterContextService, filterContext, dataObject, innerConvertableFields, mainProperty, aliasName) { }

        #region IAliasFilterField Members


        /// <summary>
        /// Auto-property with no initialiser, so it stays null until a caller assigns it; nothing
        /// in this class reads it.
        /// </summary>
        public object BusinessNullValue
        {
            get;
            set;
        }


        #endregion
    }
}
