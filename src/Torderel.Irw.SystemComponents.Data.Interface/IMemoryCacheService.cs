using System;
using Torderel.Irw.Kernel.Business;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Serviceschnittstelle für den Memory-Cache.
    /// </summary>
    public interface IMemoryCacheService
    {
        /// <summary>
        /// Angabe, wieviel Memory gerade von Torderel.Irw.SystemComponents.Data verwendet wird.
        /// </summary>
        ServiceCache Cache { get; }
    }
}
