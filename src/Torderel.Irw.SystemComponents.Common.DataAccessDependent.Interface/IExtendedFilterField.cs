/*
 * Extends IFilterField with settable metadata: a nullable DeId, a TypeConverter, property
 * descriptor access, a default operator, a BusinessNullValue and two search flags.
 */
using System.ComponentModel;
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IExtendedFilterField : IFilterField
    {
        int? DeId { get; set; }
        string ProjectInventoryName { get; }

        TypeConverter TypeConverter { get; set; }
        PropertyDescriptor GetPropertyDescriptor();

        IOperator DefaultOperator { get; set; }
        object BusinessNullValue { get; set; }
        bool AlphanumericStringSearch { get; set; }
        bool NullValueIsValidValue { get; set; }
    }
}
