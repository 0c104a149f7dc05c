#region Using-Direktiven


#endregion

namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    ///   Die ResourceDataHandlerKeys-Klasse ist für TeleModulPro spezifisch
    ///   stellt Schlüssel für das ResourceData-Singleton bereit.
    /// </summary>
    internal class ResourceDataHandlerKeys
    {
        /// <summary>
        ///   Schlüssel für RWTelemodulPro.
        /// </summary>
        internal const string RWTelemodulPro = "RWTelemodulPro.ResourceData";

        /// <summary>
        ///   Schlüssel für Common.
        /// </summary>
        internal const string Common = "Common.ResourceData";
       
        /// <summary>
        ///   Schlüssel für Stammdaten.
        /// </summary>
        internal const string Stammdaten = "Stammdaten.ResourceData";

        /// <summary>
        /// Initialisiert eine neue Instanz der ResourceDataHandlerKeys Klasse.
        /// </summary>
         private ResourceDataHandlerKeys()
        { }
    }
}
