using System;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Verwaltete Schnittstelle zwischen Respondern und COCIS-Anforderungen.
    /// </summary>
    public interface IServiceMain2 : IServiceMain
    {
        /// <summary>
        /// Provides a Guid identifier for an existing context id.
        /// </summary>
        Guid GetContextGuid(int contextId);
    }
}
