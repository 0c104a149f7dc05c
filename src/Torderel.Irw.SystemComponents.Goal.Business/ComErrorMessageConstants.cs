using System;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    /// <summary>
    /// Message numbers shown in front of the texts in ComErrorMessage. Each number belongs to the
    /// entry with the same prefix there.
    /// </summary>
    class ComErrorMessageConstants
    {
        /// <summary>
        /// Fehlermeldung wenn Excel nicht installiert
        /// </summary>
        internal const string REGDB_E_CLASSNOTREG_Nr = "REB44045";
        /// <summary>
        /// Meldung bei unzureichenden Zugriffsrechten
        /// </summary>
        internal const string ACCESS_DENIED_Nr = "REB44050";
        /// <summary>
        /// Meldung, Job abgebrochen
        /// </summary>
        internal const string VBA_E_IGNORE_Nr = "REB44051";
        /// <summary>
        /// Meldung, wenn Version nicht ermittelt werden kann
        /// </summary>
        internal const string EXCEL_VERSION_ERROR_Nr = "REB44052";
        /// <summary>
        /// Unlike the other numbers, this one is unique to its message.
        /// </summary>
        internal const string RPC_E_SERVERFAULT_Nr = "REB44053";
        /// <summary>
        /// Meldung bei unbekanntem Interface
        /// </summary>
        internal const string UNKNOWN_INTERFACE_Nr = "REB44045";
    }

}
