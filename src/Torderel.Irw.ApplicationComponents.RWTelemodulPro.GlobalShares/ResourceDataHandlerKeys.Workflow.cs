namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares
{
    /// <summary>
    /// Helper class to group all ResourceHandlerKeys for the Common component.
    /// All ResourceData that is registered with one of this keys as the sourceKey is delivered from the ResourceHandlers registered with the same.
    /// An example for the sourceKey usage is &quot;resourceDataManager.Get("AkkSammlung", "EorAppComp.Common.ResourceData");&quot;
    /// </summary>
    internal class ResourceDataHandlerKeys
    {
        /// <summary>
        /// Private constructor, so the class serves only as a holder of key constants and is never
        /// instantiated.
        /// </summary>
        private ResourceDataHandlerKeys()
        {
        }

        /// <summary> General ResourceData for the RWTelemodulPro component. </summary>
        internal const string RWTelemodulPro = "RWTelemodulPro.ResourceData";

        /// <summary> Common ResourceData for the RWTelemodulPro component. </summary>
        internal const string Common = "Common.ResourceData";

        /// <summary> Master data ResourceData for the RWTelemodulPro component. </summary>
        internal const string Stammdaten = "Stammdaten.ResourceData";
    }
}
