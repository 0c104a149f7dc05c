using System;
using System.Reflection;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Factory für die Instanzierung des ServiceProviders.
    /// </summary>
    public static class ServiceProviderFactoryInProc
    {
        /// <summary>
        /// Separate cache from the out-of-process factory, so both clients can be loaded side by
        /// side in one process.
        /// </summary>
        private static IServiceProviderFactory serviceProviderFactory;

        /// <summary>
        /// Fabrikmethode zur Instanzierung des ServiceProviders im aufrufenden Prozess.
        /// </summary>
        /// <param name="type">Der angeforderte Typ des Service-Providers.</param>
        /// <returns>Objekt-Instanz des angeforderten Service-Providers.</returns>
        public static object GetObject(Type type)
        {
            if (serviceProviderFactory == null)
            {
                string progId = Constant.ClientNameInProc;
                string location = ServiceProviderFactory.GetClientLocationFromProgId(progId);
                Assembly assembly = Assembly.LoadFile(location);
                serviceProviderFactory = assembly.CreateInstance(Constant.ClientFactoryInProc) as IServiceProviderFactory;
                // Nothing is cached on failure, so each call repeats the registry lookup and
                // assembly load.
                if (serviceProviderFactory == null)
                {
                    return null;
                }
                serviceProviderFactory.ClientLocation = location;
            }
            return serviceProviderFactory.GetObject(type);
        }

        /// <summary>
        /// Den Client-Asammblynamen inkl. Pfad ausgeben,
        /// </summary>
        public static string ClientLocation { get; set; }
    }

    /// <summary>
    /// Factory für die Instanzierung des ServiceProviders.
    /// </summary>
    public static class ServiceProviderFactoryInProc2
    {
        private static IServiceProviderFactory2 serviceProviderFactory;
        /// <summary>
        /// Set only by Start, so Stop leaves a factory alone that GetObject created lazily.
        /// </summary>
        private static bool initByStart = false;

        /// <summary>
        /// Fabrikmethode zur Instanzierung des ServiceProviders im aufrufenden Prozess.
        /// Sofern der ServiceProvider nicht durch direkt Start() Aufruf initialisiert wurde,
        /// wird er durch diese Methode initialisiert.
        /// </summary>
        /// <param name="type">Der angeforderte Typ des Service-Providers.</param>
        /// <returns>Objekt-Instanz des angeforderten Service-Providers.</returns>
        public static object GetObject(Type type)
        {
            if (serviceProviderFactory == null)
            {
                // Initialize throws rather than leaving the field null, so the null branch below
                // only guards against a concurrent Terminate.
                Initialize();
            }
            if (serviceProviderFactory != null)
            {
                return serviceProviderFactory.GetObject(type);
            }
            // Unlike the other factories, a load failure surfaces as an exception from Initialize,
            // not as a null here.
            return null;
        }

        /// <summary>
        /// ServiceProvider starten. Falls dieser bereits gestartet ist, wird er nicht erneut gestartet.
        /// </summary>
        public static void Start()
        {
            // A factory created earlier by GetObject also counts as started, so Start is skipped
            // and initByStart stays false; Stop will then do nothing.
            if (serviceProviderFactory != null)
            {
                return;
            }
            Initialize();
            if (serviceProviderFactory == null)
            {
                return;
            }
            // Start runs only after ClientLocation has been set by Initialize.
            serviceProviderFactory.Start();
            initByStart = true;
        }

        /// <summary>
        /// ServiceProvider starten und Root-Workitem übergeben.
        /// Einige der ServiceProviderProxies prüfen ob an das Root-Workitem ein StateEvent angehängt wurde und
        /// stellen ggf. nach einer Verbindung eine Anfrage.
        /// Falls der ServiceProvider bereits gestartet ist, wird er nicht erneut gestartet.
        /// </summary>
        /// <param name="rootWorkItem">Das Root-Workitem. Falls null, wird nichts übergeben.</param>
        public static void Start(object rootWorkItem)
        {
            if (serviceProviderFactory != null)
            {
                return;
            }
            Initialize();
            if (serviceProviderFactory == null)
            {
                return;
            }
            serviceProviderFactory.Start(rootWorkItem);
            initByStart = true;
        }

        /// <summary>
        /// ServiceProvider stoppen
        /// </summary>
        public static void Stop()
        {
            // Stop is a no-op unless a Start call actually started the provider.
            if (initByStart == false)
            {
                return;
            }
            if (serviceProviderFactory == null)
            {
                return;
            }
            serviceProviderFactory.Stop();
            // Clearing the cache means the next GetObject or Start loads and initializes a new
            // factory instance.
            Terminate();
            initByStart = false;
        }

        private static void Initialize()
        {
            if (serviceProviderFactory != null)
            {
                return;
            }
            string progId = Constant.ClientNameInProc;
            string location = ServiceProviderFactory.GetClientLocationFromProgId(progId);
            Assembly assembly = Assembly.LoadFile(location);
            // The same in-process factory type as ServiceProviderFactoryInProc is used, but it
            // must also implement IServiceProviderFactory2 or initialization fails.
            serviceProviderFactory = assembly.CreateInstance(Constant.ClientFactoryInProc) as IServiceProviderFactory2;
            if (serviceProviderFactory == null)
            {
                throw new Exception("ServiceProviderFactoryInProc2.Start: ERROR Initialize failed.");
            }
            serviceProviderFactory.ClientLocation = location;
        }

        private static void Terminate()
        {
            serviceProviderFactory = null;
        }

        /// <summary>
        /// Den Client-Asammblynamen inkl. Pfad ausgeben,
        /// </summary>
        public static string ClientLocation { get; set; }
    }
}
