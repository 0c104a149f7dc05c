/*
 * Declares an extended filter field with a type name, a nullable DeId and a list of inner
 * convertible fields that XML serialization skips.
 */
#region Using directives

using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IAliasFilterField : IExtendedFilterField, Torderel.Framework.FilterModel.IFilterField
    {
        string TypeName { get; }
        int? DeId { get; set; }

        [XmlIgnore]
        IList<IConvertableFilterField> InnerFields { get; }
    }
}
