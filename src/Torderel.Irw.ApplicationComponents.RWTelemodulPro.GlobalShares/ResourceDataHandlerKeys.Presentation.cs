namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    /// Die Klasse ResourceDataHandlerKeys dient der Schlüsselung der ResourcedataHandler[,] unter denen die einzelnen Ressourcendaten
    /// der CCT gestammt sind.
    /// </summary>
    internal class ResourceDataHandlerKeys
    {
        /// <summary>
        /// Der Schlüssel der Ressourcendatei für alle Controls der Komponente RWTelemodulPro.
        /// </summary>
        internal const string RWTelemodulPro = "RWTelemodulPro.ResourceData";
        /// <summary>
        /// Der Schlüssel der Ressourcendatei für alle Controls der Komponente Common - Textbausteine, DPVDialog.
        /// </summary>
        internal const string Common = "Common.ResourceData";
        /// <summary>
        /// Der Schlüssel der Ressourcendatei für den Dialog in IRW-Stammdaten - Gemeinde.
        /// </summary>
        internal const string Stammdaten = "Stammdaten.ResourceData";

        /// <summary>
        /// The private constructor keeps this holder of key constants from being instantiated; the
        /// keys are only reached as constants.
        /// </summary>
        private ResourceDataHandlerKeys()
        {
        }
    }
}
