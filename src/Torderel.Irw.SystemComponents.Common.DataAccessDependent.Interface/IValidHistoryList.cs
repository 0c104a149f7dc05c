using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    [GeneratedCode("Cockpit", "")]
    public interface IValidHistoryList : IExtendedMappedDataObjectList<IValidHistory>
    {
        IValidHistory NewValidHistory();
        IValidHistoryList Clone();
        IValidHistoryList Copy();
        bool Equals(IValidHistoryList obj);
    }
}
