using System;
using System.Data;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Unterstützt das Verwalten und Lesen vom Datenhaltungsobjekt gelieferte Tabellendaten.
    /// Wird derzeit auf Anforderungen auf Grundlage des ADO.NET-Referenzmodells nachempfunden
    /// sollte aber weiter anreichert werden mit Funktionalitäten passend zur IRW-Infrastruktur.
    /// </summary>
    public interface IServiceDataAdapter: IDisposable
    {
        /// <summary>
        /// Verbindung zum Datenhaltungsobjekt.
        /// </summary>
        /// <param name="command">COCIS-Anfrage.</param>
        /// <param name="contextId">Ausführungshinweis zur Auswertung.</param>
        void Open(string command, int contextId);

        /// <summary>
        /// Verbindung zum Datenhaltungsobjekt.
        /// </summary>
        /// <param name="command">COCIS-Anfrage.</param>
        /// <param name="contextInfo">Ausführungshinweis zur Auswertung.</param>
        void Open(string command, string contextInfo);

        /// <summary>
        /// Verbindung zum Datenhaltungsobjekt.
        /// </summary>
        /// <param name="command">COCIS-Anfrage.</param>
        /// <param name="connection">Ausführungshinweis zur Auswertung.</param>
        void Open(string command, IServiceConnection connection);
        
        /// <summary>
        /// Verbindungsabbau.
        /// </summary>
        void Close();

        /// <summary>
        /// Umwandlung der angelieferten IServiceDataReader-Daten nach DataSet.
        /// </summary>
        /// <param name="dataSet">Ergebnis-Zielobjekt.</param>
        /// <returns>Umgewandelter Ergebnis-Datenumfang.</returns>
        int Fill(DataSet dataSet);

        /// <summary>
        /// Umwandlung der angelieferten IServiceDataReader-Daten in eine Ergebnis-DataTable.
        /// </summary>
        /// <param name="dataTable">Ergebnis-Zielobjekt.</param>
        /// <returns>Umgewandelter Ergebnis-Datenumfang.</returns>
        int Fill(DataTable dataTable);

        /// <summary>
        /// Umwandlung der angelieferten IServiceDataReader-Daten in eine Ergebnis-DataTable.
        /// </summary>
        /// <param name="dataTable">Ergebnis-Zielobjekt.</param>
        /// <param name="tableName">Ergebnis-Tabellenname</param>
        /// <returns>Umgewandelter Ergebnis-Datenumfang.</returns>
        int Fill(DataTable dataTable, string tableName);

        /// <summary>
        /// Änderungen der Ergebnis-DataTable zurück an das Datenhaltungsobjekt.
        /// </summary>
        /// <param name="dataTable">Ergebnis-Datenumfang geändert vorliegende Daten.</param>
        /// <returns>Anzahl aktualisierter Sätze.</returns>
        int Update(DataTable dataTable);

    }
}
