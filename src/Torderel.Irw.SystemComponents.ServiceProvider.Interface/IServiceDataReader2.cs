using System;
using System.Data;
using System.Collections; 

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Zeilenweises Lesen von Tabellendaten eines Datenhaltungsobjektes ohne es zu verändern.
    /// </summary>
    public interface IServiceDataReader2 : IServiceDataReader, IEnumerable
    {
        /// <summary>
        /// Leere DataTable für dbReader-Felder mit passendem Typ erzeugen
        /// </summary>
        /// <returns></returns>
	System.Data.DataTable GetEmptyDataTable();

        /// <summary>
        /// Reader auf ersten Datensatz setzen
        /// </summary>
        void Reset();

        /// <summary>
        /// Datensatz als Objekt-Array zurückgeben
        /// Kann dem DataTable-Methode Rows.Add als Parameter übergeben werden
        /// </summary>
	object[] ItemArray { get; }
    }
}
