using System;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Parameterfür Access Dialog
    /// </summary>
    [Obsolete("Unbenutzt!", true)]
    public class RdlFileSimpleSelectionParam
    {

        /// <summary>
        /// unbenutzt
        /// </summary>
        [Obsolete("Unbenutzt!", true)]
        public static RdlFileSimpleSelectionParam CreateParam(string strAnwendung, string strAuswerungstyp, string strDokumententyp, string strNeuLinkText, string strLableText, Char chSelectHerkunft, string strSelectName)
        {
            // The type and its members are marked Obsolete with error set, so any code that calls
            // them fails to compile.
            return new RdlFileSimpleSelectionParam()
            {
                Anwendung = strAnwendung,
                Auswertungstyp = strAuswerungstyp,
                Dokumententyp = strDokumententyp,
                SelectHerkunft = chSelectHerkunft,
                SelectName = strSelectName,
                NeuLinkText = strNeuLinkText,
                LableText = strLableText
            };

        }

         /// <summary>
        /// Infos fürs Debuggen
        /// </summary>
        [Obsolete("Unbenutzt!", true)]
        public string ToString()
        {
            // A new method hiding object.ToString, so callers through object or string formatting
            // get the default type name instead.
            return Anwendung + ", " + Auswertungstyp + ", " + Dokumententyp + " '" + SelectHerkunft + "' '" + SelectName + "'";
        }

        /// <summary>
        /// Name des selektierten Versionsobjekts 
        /// </summary>
        public string SelectName { get; set; }

        /// <summary>
        /// Herkunft 
        /// </summary>
        public Char SelectHerkunft { get; set; }


        /// <summary>
        /// Datei Anwendung
        /// </summary>
        public string Anwendung { get; set; }

        /// <summary>
        /// Dateityp
        /// </summary>
        public string Dokumententyp { get; set; }


        /// <summary>
        /// Auswertungstyp
        /// </summary>
        public string Auswertungstyp { get; set; }

        public string SBasisName { get; set; }

        /// <summary>
        /// Überschrift
        /// </summary>
        public string LableText { get; set; }

        /// <summary>
        /// Label zur Raktion der Zeile Neu erstellen
        /// </summary>
        public string NeuLinkText { get; set; }


    }

}
