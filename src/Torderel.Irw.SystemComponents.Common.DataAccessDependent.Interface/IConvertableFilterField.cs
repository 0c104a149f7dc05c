/*
 * Adds two read-only strings, IrwTypeName and IrwProperty, to IExtendedFilterField.
 */
using Torderel.Framework.FilterModel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IConvertableFilterField : IExtendedFilterField
    {
        string IrwTypeName { get; }
        string IrwProperty { get; }
    }
}
