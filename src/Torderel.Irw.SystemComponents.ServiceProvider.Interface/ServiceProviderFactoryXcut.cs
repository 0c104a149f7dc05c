using System;
using System.Reflection;
using System.Xml.XPath;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Factory für die Instanzierung des ServiceProviders.
    /// </summary>
    public static class ServiceProviderFactoryXcut
    {
        /// <summary>
        /// Cached after the first successful load, so the host-disabled setting is read only once
        /// per process.
        /// </summary>
        private static IServiceProviderFactory serviceProviderFactory;

        /// <summary>
        /// Fabrikmethode zur Instanzierung des Service-Providers
        /// </summary>
        /// <param name="type">Der angeforderte Typ des Service-Providers.</param>
        /// <returns>Objekt-Instanz des angeforderten Service-Providers.</returns>
        public static object GetObject(Type type)
        {
            if (serviceProviderFactory == null)
            {
                string factoryName = Constant.ClientFactoryXcut;
                string progId = Constant.ClientNameXcut;
                //Forwarder-Verhalten testen 
                string location = ServiceProviderFactory.GetClientLocationFromProgId(progId);
                try
                {
                    // The setting is read from the client assembly's own config file, located by
                    // appending ".config" to the assembly path.
                    XPathDocument doc =
                        new XPathDocument(
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}.config", location));
                    XPathNavigator nav =
                        doc.CreateNavigator().SelectSingleNode(Constant.ClientXcutXPathHostDisabled);

                    // The comparison is case-insensitive, so "True" or "TRUE" also switches to the
                    // host-based client.
                    if (nav != null && nav.InnerXml.ToLower() == "true")
                    {
                        // Dabei wird der XCut-Client einfach durch den OWC4:Host-Client ersetzt
                        factoryName = Constant.ClientFactoryOutProc;
                        // ProgID, factory name and location are all swapped together so the
                        // host-based factory is loaded from its own assembly.
                        progId = Constant.ClientNameOutProc;
                        location = ServiceProviderFactory.GetClientLocationFromProgId(progId);
                    }
                }
                catch
                {
                    //absorb
                }

                Assembly assembly = Assembly.LoadFile(location);
                serviceProviderFactory = assembly.CreateInstance(factoryName) as IServiceProviderFactory;
                if (serviceProviderFactory == null)
                {
                    return null;
                }
                serviceProviderFactory.ClientLocation = location;
            }
            return serviceProviderFactory.GetObject(type);
        }
  
        /// <summary>
        /// Den Client-Asammblynamen inkl. Pfad ausgeben.
        /// </summary>
        public static string ClientLocation { get; set; }
    }

    /// <summary>
    /// Factory für die Instanzierung des ServiceProviders.
    /// </summary>
    public static class ServiceProviderFactoryXcutLocal
    {
        private static IServiceProviderFactory serviceProviderFactory;

        /// <summary>
        /// Fabrikmethode zur Instanzierung des Service-Providers
        /// </summary>
        /// <param name="type">Der angeforderte Typ des Service-Providers.</param>
        /// <returns>Objekt-Instanz des angeforderten Service-Providers.</returns>
        public static object GetObject(Type type)
        {
            // This variant never consults the host-disabled setting; it always loads the local
            // factory from the Xcut assembly.
            if (serviceProviderFactory == null)
            {
                string factoryName = Constant.ClientFactoryXcutLocal;
                string progId = Constant.ClientNameXcut;
                string location = ServiceProviderFactory.GetClientLocationFromProgId(progId);
                Assembly assembly = Assembly.LoadFile(location);
                serviceProviderFactory = assembly.CreateInstance(factoryName) as IServiceProviderFactory;
                if (serviceProviderFactory == null)
                {
                    return null;
                }
                serviceProviderFactory.ClientLocation = location;
            }
            return serviceProviderFactory.GetObject(type);
        }

        /// <summary>
        /// Den Client-Asammblynamen inkl. Pfad ausgeben.
        /// </summary>
        public static string ClientLocation { get; set; }
    }
}
