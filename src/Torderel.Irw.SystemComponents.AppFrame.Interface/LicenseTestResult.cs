using Torderel.Framework.Licensing;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Ergebnisklasse beim Aufruf von "RegistrationHandling.RegisterComponentUsage"
    /// Category: Properties
    /// </summary>
    public sealed class LicenseTestResult
    {
        /// <summary>
        /// Liefert oder setzt einen value für die ComponentId,
        /// wie sie im Methodenaufruf auftritt.
        /// </summary>
        public string ComponentId { get; set; }

        /// <summary>
        /// Liefert oder setzt einen value für die Mainversion,
        /// wie sie im Methodenaufruf auftritt.
        /// </summary>
        public string MainVersion { get; set; }

        /// <summary>
        /// Versionsnummer des registrierten Lizenzartikels.
        /// </summary>
        public string ProductInfoVersion { get; set; }

        /// <summary>
        /// Lizenzartikelname.
        /// </summary>
        public string ProductInfoName { get; set; }

        /// <summary>
        /// Horte ggf. die evtl. erzeugten Laufzeitmeldungen.
        /// </summary>
        public ErrorInfo ErrorInfo { get; set; }

        /// <summary>
        /// Vorhandensein der Lizenz mit 'true', andernfalls 'false'.
        /// </summary>
        public bool Result { get; set; }
    }
}
