/*
 * Looks up an identifier node's filter field by name in the filter context's Fields; the private
 * constructor keeps callers to the static Convert.
 */
using System;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    internal class IdentifierNodeConverter
    {
        private IdentifierNodeConverter()
        {

        }

        public static IFilterField Convert(IFilterContext filterContext, IIdentifierNode node)
        {
            return filterContext.Fields[node.Name];
        }
    }
}
