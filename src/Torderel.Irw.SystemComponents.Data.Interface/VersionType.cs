using System;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Einschränkungen bei der Abfrage der VersionCodeListe.
    /// </summary>
    public enum VersionType
    {
        /// <summary>
        /// Liefert die alle nichtGelöschten/zuletztUpdated Vers. (ohne alle dazwischenliegenden):
        /// </summary>
        Current,
        /// <summary>
        /// Liefert die Tabelle im Stand der ältesten gewünschten Version sowie alle danach geänderten Datensätze, z.B. für das inkrementelle Update einer Tabelle.
        /// </summary>
        DeltaDeleted,
        /// <summary>
        /// Liefert alle seit der angegebenen Version neu eingefügten bzw. geänderten Datensätze (Gegenstück zu DeltaDeleted).
        /// </summary>
        DeltaInserted,
        /// <summary>
        /// Liefert ältere Versionen bis zum angegebenen Stand.
        /// </summary>
        Older
    }
}
