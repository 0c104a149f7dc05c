using System;
using System.CodeDom.Compiler;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    [GeneratedCode("Cockpit", "")]
    public interface IValidHistory : IBaseObject
    {
        DateTime? ValidFrom { get; set; }
        DateTime? ValidTo { get; set; }
        object Value { get; set; }
        IValidHistory Clone();
        IValidHistory Copy();
        bool Equals(IValidHistory obj);
    }
}
