using System;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Zeilenweises Lesen von Tabellendaten eines Datenhaltungsobjektes ohne es zu verändern.
    /// </summary>
    public interface IServiceDataReader: IDisposable
    {
        /// <summary>
        /// Verbindung zu einem Request-Zwischenschicht-Objekt.
        /// </summary>
        /// <param name="command">COCIS-Anfrage stellvertretend ausgeführt von einem Request-Objekt.</param>
        /// <param name="serviceId">Dienst-Referenz für die Antwort eines Request-Zwischenschicht-Objektes.</param>
        void Open(IServiceCommand command, int serviceId);

        /// <summary>
        /// Verbindungsabbau.
        /// </summary>
        void Close();

        /// <summary>
        /// Zeiger auf die Datenhaltung in die nächste Zeile setzen.
        /// </summary>
        /// <returns>True - Positiv gesetzt, andere Daten lesbar.
        ///          False - Datenende erreicht. Keine Daten mehr lesbar.
        /// </returns>
        bool Read();

        /// <summary>
        /// Column access by position or name, valid only after Read has returned true.
        /// </summary>
        object this[int i] { get; }
        object this[string name] { get; }
        /// <summary>
        /// Maps a column name to the position used by the integer indexer.
        /// </summary>
        int GetOrdinal(string name);
        
        /// <summary>
        /// Feldname für das nummerische Feld.
        /// </summary>
        /// <param name="i">Feldnummer.</param>
        /// <returns>Feldname.</returns>
        string GetName(int i);
        /// <summary>
        /// HasRows can be checked before the first Read to skip an empty result.
        /// </summary>
        bool HasRows { get; }
        /// <summary>
        /// Valid positions run from 0 to FieldCount - 1 for the indexer and GetName.
        /// </summary>
        int FieldCount { get; }
    }
}
