/*
 * Extends IExtendedFilterField with a type name, a list of inner convertible fields marked
 * XmlIgnore, and a list of excluded values marked XmlArray.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IExcludingAliasFilterField : IExtendedFilterField
    {
        string TypeName { get; }

        [XmlIgnore]
        IList<IConvertableFilterField> InnerFields { get; }

        [XmlArray]
        IList<object> ExcludeValues { get; }
    }
}
