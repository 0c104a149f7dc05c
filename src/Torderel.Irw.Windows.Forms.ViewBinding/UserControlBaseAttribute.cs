using System;

namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Attribut zum Festlegen von Metadaten für Benutzersteuerelemente
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UserControlBaseAttribute : Attribute
    {
        /// <summary>
        /// Gibt an oder legt fest, ob beim Laden tiefgehendes Scannen der Datenbindungen durchgeführt werden soll.
        /// </summary>
        /// <value><c>true</c> if [scan data bindings on load]; otherwise, <c>false</c>.</value>
        public bool ScanDataBindingsOnLoad { get; set; }

        /// <summary>
        /// Gibt an oder legt fest, ob die Eigenschaften der Datenelemente gesetzt werden. Z. B bei BuchungssatzBinder. 
        /// </summary>
        /// <value>Wenn auf true gesetzt werden die Eigenschaften der Datenelemente festgelegt.</value>
        public bool SetDataElementProperties { get; set; }
    }
}
