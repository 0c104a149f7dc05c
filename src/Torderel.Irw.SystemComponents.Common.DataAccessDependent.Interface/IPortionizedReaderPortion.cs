using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    [GeneratedCode("Cockpit", "")]
    public interface IPortionizedReaderPortion : IBaseObject
    {
        object ValueFrom { get; set; }
        object ValueTo { get; set; }
        int? CountRows { get; set; }
        short? Estimated { get; set; }
        object Data { get; set; }
        IPortionizedReaderPortion Clone();
        IPortionizedReaderPortion Copy();
        bool Equals(IPortionizedReaderPortion obj);
    }
}
