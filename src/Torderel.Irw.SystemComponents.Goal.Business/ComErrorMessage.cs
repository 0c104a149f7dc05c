/*
 * Holds the German message texts, the dialog title and the text template used when exporting to
 * Microsoft Excel fails. Each message has a matching number with the same name prefix in
 * ComErrorMessageConstants.
 */
using System;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    /// <summary>
    /// REGDB_E_CLASSNOTREG_Message and UNKNOWN_INTERFACE_Message have identical text and map to the
    /// same number, REB44045. Editing one leaves the other unchanged.
    /// </summary>
    class ComErrorMessage
    {
        /// <summary>
        /// Fehlermeldung wenn Excel nicht installiert
        /// </summary>
        internal const string REGDB_E_CLASSNOTREG_Message = "Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.";
        /// <summary>
        /// Meldung, Job abgebrochen
        /// </summary>
        internal const string VBA_E_IGNORE_Message = "Der Export-Vorgang wurde abgebrochen, da auf Microsoft Excel nicht zugegriffen werden konnte.\r\nSchließen Sie alle geöffneten Dokumente und Fenster in Microsoft Excel. Wiederholen Sie danach den Vorgang.";
        /// <summary>
        /// Meldung bei unzureichenden Zugriffsrechten
        /// </summary>
        internal const string ACCESS_DENIED_Message = "Zugriff auf Datei '{0}' nicht möglich.\nStellen Sie sicher, dass die Datei weder geöffnet noch schreibgeschützt ist.";
        /// <summary>
        /// Meldung, wenn Version nicht ermittelt werden kann
        /// </summary>
        internal const string EXCEL_VERSION_ERROR_Message = "Die Version von Microsoft Excel konnte nicht ermittelt werden.";

        /// <summary>
        /// Short message with no checklist, numbered REB44053 in ComErrorMessageConstants.
        /// </summary>
        internal const string RPC_E_SERVERFAULT_Message = "Zugriff auf Microsoft Excel nicht möglich.";

        /// <summary>
        /// Meldung bei unbekanntem Interface
        /// </summary>
        internal const string UNKNOWN_INTERFACE_Message = "Beim Export einer Auswertung nach Microsoft Excel ist ein Fehler aufgetreten.\r\nPrüfen Sie, ob das von Ihnen verwendete Microsoft-Office-Paket:\r\n     1. von TORDEREL freigegeben wurde\r\n     2. korrekt installiert ist\r\n\r\nWeitere Informationen finden Sie im Dokument: \"Meldung EXC763551711 beim Export einer Auswertung nach Microsoft Excel\" (Dok.-Nr. 1044880) in der Info-Datenbank.";
        internal const string ERROR_TITLE = "Hinweis";
        /// <summary>
        /// {0} takes the message number and {1} the text. For example, "REB44053" with
        /// RPC_E_SERVERFAULT_Message gives "#REB44053", a blank line, then the message.
        /// ACCESS_DENIED_Message has its own {0} for the file name, which must be filled in first.
        /// </summary>
        internal const string ERROR_TEXT_TEMPLATE = "#{0}\r\n\r\n{1}";
    }
}
