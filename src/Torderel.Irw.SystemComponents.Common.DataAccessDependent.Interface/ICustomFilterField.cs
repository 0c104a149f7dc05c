/*
 * Adds a read-only string-keyed object dictionary to IExtendedFilterField and redeclares DeId,
 * hiding the inherited member.
 */
using System.Collections.Generic;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface ICustomFilterField : IExtendedFilterField
    {
        int? DeId { get; set; }
        IDictionary<string, object> CustomInfo { get; }
    }
}
