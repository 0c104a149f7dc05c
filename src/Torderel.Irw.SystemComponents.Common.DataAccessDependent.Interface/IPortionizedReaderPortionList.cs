using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    [GeneratedCode("Cockpit", "")]
    public interface IPortionizedReaderPortionList : IExtendedMappedDataObjectList<IPortionizedReaderPortion>
    {
        IPortionizedReaderPortion NewPortionizedReaderPortion();
        IPortionizedReaderPortionList Clone();
        IPortionizedReaderPortionList Copy();
        bool Equals(IPortionizedReaderPortionList obj);
    }
}
