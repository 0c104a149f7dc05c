namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Headerklasse für die Konstanten des Service-Providers.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Konstante Name des COM-ServiceProviders.
        /// </summary>
        public const string ClientNameOutProc = "Torderel.Irw.SystemComponents.ServiceProvider.Client.ServiceProviderClient4";

        /// <summary>
        /// Konstante Name des COM-ServiceProviders.
        /// </summary>
        public const string ClientFactoryOutProc = "Torderel.Irw.SystemComponents.ServiceProvider.Client.ClientFactory";

        /// <summary>
        /// Konstante Name des ServiceProviders der die Dienste direkt im aufrufenden Prozess lädt.
        /// </summary>
        public const string ClientNameInProc = "Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc.ServiceProviderClient";

        /// <summary>
        /// Konstante Name des ServiceProviders der die Dienste direkt im aufrufenden Prozess lädt.
        /// </summary>
        public const string ClientFactoryInProc = "Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc.ClientFactory";

        /// <summary>
        /// Konstante Name des COM-ServiceProviders der wie der Vorgänger ServiceProviderClient4 nutzte,
        /// aber erlaubt dazu verschiedene Verhalten zu greifen, wenn z.B. auf einem Rechner in der Registrierung 
        /// ein alter oder ein neuer ServiceProvider eingetragen ist.
        /// </summary>
        public const string ClientNameXcut = "Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut.ServiceProviderClient";
        
        /// <summary>
        /// Konstante Name des COM-ServiceProviders der wie der Vorgänger ServiceProviderClient4 nutzte,
        /// aber erlaubt dazu verschiedene Verhalten zu greifen, wenn z.B. auf einem Rechner in der Registrierung 
        /// ein alter oder ein neuer ServiceProvider eingetragen ist.
        /// </summary>
        public const string ClientFactoryXcut = "Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut.ClientFactory";

        /// <summary>
        /// Konstante Name des COM-ServiceProviders der wie der Vorgänger ServiceProviderClient4 nutzte,
        /// aber erlaubt dazu verschiedene Verhalten zu greifen, wenn z.B. auf einem Rechner in der Registrierung 
        /// ein alter oder ein neuer ServiceProvider eingetragen ist.
        /// </summary>
        public const string ClientFactoryXcutLocal = "Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut.ClientFactoryLocal";

        /// <summary>
        /// XPath Konstante aus App.Config der ServiceProvider-Client-Assemblies (inproc und xcut) 
        /// mit der festgelegt wird ob der XCut Client verwendet wird oder der alte Master-Weg.
        /// </summary>
        public const string ClientXcutXPathHostDisabled = "/configuration/applicationSettings/Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut.Properties.Settings/setting[@name='HostDisabled']/value";

    }
}
