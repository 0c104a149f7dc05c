namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// The strings this namespace reads: settings file sections and messages (Resource.resx beside this file).
    /// </summary>
    internal static class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The resource manager of Resource.resx.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The culture used for the lookups; null means the current UI culture.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up "TM DÜ Rechnungswesen".
        /// </summary>
        internal static string OptionenProxyUserSettings_decryptStringFromBytes_AES_TM_DÜ_Rechnungswesen
        {
            get { return ResourceManager.GetString("OptionenProxyUserSettings_decryptStringFromBytes_AES_TM_DÜ_Rechnungswesen", Culture); }
        }

        /// <summary>
        /// Looks up "Passwortfehler! Bitte hinterlegen Sie Ihr Passwort neu.".
        /// </summary>
        internal static string OptionenProxyUserSettings_decryptStringFromBytes_AES__Passwortfehler__Bitte_hinterlegen_Sie_Ihr_Passwort_neu_
        {
            get { return ResourceManager.GetString("OptionenProxyUserSettings_decryptStringFromBytes_AES__Passwortfehler__Bitte_hinterlegen_Sie_Ihr_Passwort_neu_", Culture); }
        }
    }
}
