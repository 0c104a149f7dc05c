using System;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.DataAccessDependent.Interface
{
    /// <summary>
    /// A COM-visible permit handle with a fixed Guid whose only member is Dispose, without
    /// IDisposable.
    /// </summary>
    [ComVisible(true)]
    [Guid("0E9CC5C7-B22C-4757-AEBB-D9C8161A6664")]
    public interface IAccessPermitInterop
    {
        void Dispose();
    }
}
