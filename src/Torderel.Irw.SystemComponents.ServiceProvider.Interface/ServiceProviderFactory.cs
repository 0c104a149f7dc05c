/*
 * Loads the out-of-process client assembly on first use, finding its path in the local machine
 * registry by ProgID, and then forwards each GetObject call to the factory it creates there. That
 * factory is held in a static field, so the lookup and load run only until a factory has been
 * created. The other factory classes reuse GetClientLocationFromProgId.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Factory für die Instanzierung des ServiceProviders.
    /// </summary>
    public static class ServiceProviderFactory
    {
        private static IServiceProviderFactory serviceProviderFactory;

        /// <summary>
        /// Fabrikmethode zur Instanzierung des ServiceProviders
        /// </summary>
        /// <param name="type">Der angeforderte Typ des Service-Providers.</param>
        /// <returns>Objekt-Instanz des angeforderten Service-Providers.</returns>
        public static object GetObject(Type type)
        {
            if (serviceProviderFactory == null)
            {
                string progId = Constant.ClientNameOutProc;
                string location = GetClientLocationFromProgId(progId);
                Assembly assembly = Assembly.LoadFile(location);
                serviceProviderFactory = assembly.CreateInstance(Constant.ClientFactoryOutProc) as IServiceProviderFactory;
                // The field stays null if the created object is not an IServiceProviderFactory, so
                // null is returned and the next call tries the load again.
                if (serviceProviderFactory == null)
                {
                    return null;
                }
                serviceProviderFactory.ClientLocation = location;
            }
            return serviceProviderFactory.GetObject(type);
        }

        /// <summary>
        /// Assemblynamen inkl. Pfad aus der Registrierung lesen
        /// </summary>
        /// <param name="progId">ProgID in der Registrierung (z.B device)</param>
        /// <returns></returns>
        internal static string GetClientLocationFromProgId(string progId)
        {
            string location = null;
            // Reads the CLSID from the ProgID key's default value, then looks for InprocServer32
            // first under Wow6432Node and then under the plain Classes key.
            RegistryKey progKey = Registry.LocalMachine.OpenSubKey("Software\\Classes\\" + progId + "\\CLSID");
            if (progKey != null)
            {
                string guid = progKey.GetValue("").ToString();
                progKey.Close();
                progKey = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Classes\\CLSID\\" + guid + "\\InprocServer32");
                if (progKey == null)
                {
                    progKey = Registry.LocalMachine.OpenSubKey("Software\\Classes\\CLSID\\" + guid + "\\InprocServer32");
                }
            }
            // progKey is null if the ProgID key or both InprocServer32 keys are missing, and that
            // case ends in the exception below.
            if (progKey != null)
            {
                location = progKey.GetValue("CodeBase").ToString();
                progKey.Close();
                location = location.Trim();
                if (location.StartsWith("file:///", StringComparison.OrdinalIgnoreCase))
                {
                    location = new Uri(location).LocalPath;
                }
                return location;
            }
            throw new Exception("Assembly Location not found for ProgID: " + progId);
        }

        /// <summary>
        /// Den Client-Asammblynamen inkl. Pfad ausgeben.
        /// </summary>
        public static string ClientLocation { get; set; }
    }
}
