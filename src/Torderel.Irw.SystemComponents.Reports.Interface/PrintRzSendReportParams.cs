using System;
using System.Xml.Serialization;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Interface
{
    /// <summary>
    /// Liefert die Kern-Daten die 
    /// beim erzeugen eines Druck-RZ gespeichert
    /// werden.
    /// </summary>
    [XmlRoot("PrintRzSendReportParams")]
    public class PrintRzSendReportParams : ServiceParametersBase
    {
        // Initialisierungen wegen der FXCop-Prüfung erforderlich.
        private string progVers = "";
        /// <summary>
        /// Zero ticks, DateTime.MinValue, means no send date was set.
        /// </summary>
        private DateTime sendDate = new DateTime(0);
        private int consultant = 0;
        private int client = 0;
        private int wjBegin = 0;
        private string package = "";
        private string report = "";
        private string vkz = "";
        private int gebuchtBis = 0;
        private string deltaId = "";
        private int bereich = 0;

        /// <summary>
        /// Liefert TurboXT-Version
        /// </summary>
        [XmlElement("ProgVers")]
        public string ProgVers
        {
            // Setting null keeps the previous value instead of clearing it, and the same holds for
            // the other string properties.
            get { return this.progVers; }
            set { if (value != null) { this.progVers = value; } }
        }

        /// <summary>
        /// Liefert den TORDEREL-BeraterID
        /// </summary>
        [XmlElement("Consultant")]
        public int Consultant
        {
            get { return this.consultant; }
            set { this.consultant = value; }
        }

        /// <summary>
        /// Liefert die TORDEREL-ID des Mandanten
        /// </summary>
        [XmlElement("Client")]
        public int Client
        {
            get { return this.client; }
            set { this.client = value; }
        }

        /// <summary>
        /// Liefert den TORDEREL-WJ-Beginn des Mandanten
        /// </summary>
        [XmlElement("WjBegin")]
        public int WjBegin
        {
            get { return this.wjBegin; }
            set { this.wjBegin = value; }
        }

        /// <summary>
        /// Liefert das Datum/Zeit des Versand-Tages
        /// </summary>
        [XmlElement("SendDate")]
        public DateTime SendDate
        {
            get { return this.sendDate; }
            set { this.sendDate = value; }
        }

        /// <summary>
        /// Liefert den Bezeich des Auswertungs-Pakets zum
        /// dem das Druck-RZ gehoert
        /// </summary>
        [XmlElement("Package")]
        public string Package
        {
            get { return this.package; }
            set { if (value != null) { this.package = value; } }
        }

        /// <summary>
        /// Liefert den Bezeich der Druck-RZ-Vorlage zu
        /// der das Druck-RZ erzeugt wurde
        /// </summary>
        [XmlElement("Report")]
        public string Report
        {
            get { return this.report; }
            set { if (value != null) { this.report = value; } }
        }

        /// <summary>
        /// Liefert das Versand-Kennzeichen des Druck-RZ
        /// </summary>
        [XmlElement("Vkz")]
        public string Vkz
        {
            get { return this.vkz; }
            set { if (value != null) { this.vkz = value; } }
        }

        /// <summary>
        /// Liefert bis wann der Mandant gebucht ist
        /// </summary>
        [XmlElement("GebuchtBis")]
        public int GebuchtBis
        {
            get { return this.gebuchtBis; }
            set { this.gebuchtBis = value; }
        }

        /// <summary>
        /// Liefert eine eindeutige Identifikation des Mandantenstamms, 
        /// zu dem die damit zu versendende Datei gehört
        /// </summary>
        [XmlElement("DeltaId")]
        public string DeltaId
        {
            get { return this.deltaId; }
            set { if (value != null) { this.deltaId = value; } }
        }

        /// <summary>
        /// Liefert in oder per
        /// </summary>
        [XmlElement("Bereich")]
        public int Bereich
        {
            get { return this.bereich; }
            set { this.bereich = value; }
        }
    }
}
