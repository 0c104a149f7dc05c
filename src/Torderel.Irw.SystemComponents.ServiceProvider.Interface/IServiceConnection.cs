using System;
using System.Data;
using Torderel.Irw.ServiceProvider.Interface;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Für den Verbindungsaufbau zum Datenhaltungsdienst. 
    /// Andere Objekte stützen sich auf Verbindungsobjekte um miteinander kommunizieren zu können.
    /// Derzeit entspricht es noch einem rudimentür ausgelegten DataAdapter (ADO.NET-Referenzmodell).
    /// </summary>
    public interface IServiceConnection: IDisposable
    {
        /// <summary>
        /// Verbindungsaufbau.
        /// </summary>
        void Open();

        /// <summary>
        /// Verbindungsaufbau.
        /// </summary>
        /// <param name="connectionString">Konfigurationsinformationen zum Verbindungsaufbau.</param>
        void Open(string connectionString);

        /// <summary>
        /// Verbindungsabbau.
        /// </summary>
        void Close();

        /// <summary>
        /// Konfigurationsinformationen zum Verbindungsaufbau.
        /// </summary>
        string ConnectionString { get; set; }

        /// <summary>
        /// Status der Verbindung.
        /// </summary>
        ConnectionState State { get; }

        /// <summary>
        /// Kontextinformation der Verbindung.
        /// </summary>
        int ContextId { get; }

        /// <summary>
        /// Fehlerinformationen des Verbindungsobjektes.
        /// </summary>
        string ErrorInfo { get; }
       
        /// <summary>
        /// Endpoint des WebService des Executors.
        /// </summary>
        IServiceEndpoint Endpoint { get; set; }

   }
}
