using System;


namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Parameterfür Access Dialog
    /// </summary>
    public class RdlFileSimpleSelectionParam
    {

        /// <summary>
        /// Erzeugt die Parameter
        /// </summary>
        public static RdlFileSimpleSelectionParam CreateParam(string strAnwendung, string strAuswerungstyp, string strDokumententyp, string strNeuLinkText, string strLableText, Char chSelectHerkunft, string strSelectName)
        {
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
        public override string ToString()
        {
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
