using System;
using System.Data;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Delegiert Aufrufe eines Dienst-Objektes, der die Datenhaltung übernimmt.
    /// </summary>
    public interface IServiceCommand : IDisposable
    {
        /// <summary>
        /// Darstellung der Anforderung in COCIS-Sprache.
        /// </summary>
        string CommandText { get; set; }

        /// <summary>
        /// Wartezeitlimit der Kommunikation.
        /// </summary>
        int CommandTimeout { get; set; }

        /// <summary>
        /// Typ der Anforderung.
        /// </summary>
        CommandType CommandType { get; set; }

        /// <summary>
        /// Verbindungsobjekt nach Form eines Client/Server-Zwischenschicht
        /// </summary>
        Torderel.Irw.SystemComponents.ServiceProvider.Interface.IServiceConnection Connection { get; set; }

        /// <summary>
        /// Abarbeiten der COCIS-Anfrage, die sich von der CommandText-Property ergibt.
        /// </summary>
        /// <returns>Vom Datenhaltungs-Objekt angelieferte Daten zur Auswertung des Client-Anforderers.</returns>
        IServiceDataReader ExecuteReader();
    }
}
