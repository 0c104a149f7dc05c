using System;
using Torderel.Irw.ServiceProvider.Interface;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Für den Verbindungsaufbau zum Datenhaltungsdienst. 
    /// Andere Objekte stützen sich auf Verbindungsobjekte um miteinander kommunizieren zu können.
    /// Derzeit entspricht es noch einem rudimentür ausgelegten DataAdapter (ADO.NET-Referenzmodell).
    /// </summary>
    public interface IServiceConnection2 : IServiceConnection
    {
        /// <summary>
        /// ContextInfo der Verbindung.
        /// </summary>
        Guid ContextGuid { get; }

   }
}
