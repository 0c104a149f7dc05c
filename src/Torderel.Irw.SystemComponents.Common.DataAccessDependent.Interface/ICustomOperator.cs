/*
 * Extends IOperator with a settable value-to-condition converter and a read-only IsCompareOperator
 * flag.
 */
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface ICustomOperator : IOperator
    {
        ICustomFiltervalueToConditionConverter FilterValueConverter { get; set; }
        bool IsCompareOperator { get; }
    }
}
