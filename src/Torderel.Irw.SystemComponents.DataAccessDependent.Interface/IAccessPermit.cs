using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.DataAccessDependent.Interface
{
    /// <summary>
    /// A disposable permit exposing its permit id, connection id and an IsEmpty flag read-only.
    /// </summary>
    public interface IAccessPermit : IAccessPermitBase, IDisposable
    {
        int AccessPermitId { get; }
        int ConnectionId { get; }
        bool IsEmpty { get; }
    }
}
