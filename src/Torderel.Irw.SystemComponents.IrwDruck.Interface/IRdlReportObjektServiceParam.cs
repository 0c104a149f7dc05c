using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Stellt einen Cloneable Datentyp für Übergabe von Kriterien an den RdlReportObjektService dar
    /// </summary>
    public interface IRdlReportObjektServiceParam : ICloneable
    {
        /// <summary>
        /// Filter criteria for the service. Name, Herkunft and the type strings identify the report
        /// object, while SprachID and Gruppe1 to Gruppe3 narrow it to one part.
        /// </summary>
        string Name { get; set; }
        char Herkunft { get; set; }
        string SprachID { get; set; }

        string Anwendung { get; set; }
        string Auswertungstyp { get; set; }
        string Dokumententyp { get; set; }

        Int32 Gruppe1 { get; set; }
        Int32 Gruppe2 { get; set; }
        Int32 Gruppe3 { get; set; }

        /// <summary>
        /// These flags control whether the heavy RDL text and thumbnail data are loaded, so lists
        /// can be read without them.
        /// </summary>
        Boolean MitRdlDaten { get; set; }
        Boolean MitBildDaten { get; set; }
        Boolean AdditionalInfoDatenQuelleDb { get; set; }

        /// <summary>
        /// Erzeugt einen Deep-Clone des Objekts
        /// </summary>
        /// <returns>Identischen Deep-Clone des Objekts</returns>
        new object Clone();

        /// <summary>
        /// Prüft auf logische Gleichheit
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool Equals(object obj);
    }
}
