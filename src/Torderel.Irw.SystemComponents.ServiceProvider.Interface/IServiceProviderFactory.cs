using System;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Interface für die Instanzierung des ServiceProviders.
    /// </summary>
    public interface IServiceProviderFactory
    {
        /// <summary>
        /// Fabrikmethode zur Instanzierung des Service-Providers.
        /// </summary>
        /// <param name="type">Der angeforderte Typ des Service-Providers.</param>
        /// <returns>Objekt-Instanz des angeforderten Service-Providers.</returns>
        object GetObject(Type type);

        /// <summary>
        /// Den Client-Asammblynamen inkl. Pfad ausgeben.
        /// </summary>
        string ClientLocation { get; set; }
    }

    /// <summary>
    /// Interface für die Instanzierung des ServiceProviders.
    /// Mit dieser Interface kann der ServiceProvider gestartet und gestoppt werden.
    /// Der ServiceProvider prüft bei Factory-Aufruf ob der ServiceProvider bereits via Start initialisiert wurde,
    /// wenn nicht wird er durch den ersten Aufruf initialisiert.
    /// Es muss sichergestellt werden das der ServiceProvider vor der Nutzung gestoppt wird, ggf. mit Dispose.
    /// </summary>

    public interface IServiceProviderFactory2 : IServiceProviderFactory
    {
        /// <summary>
        /// ServiceProvider starten
        /// </summary>
        void Start();

        /// <summary>
        /// ServiceProvider starten und Root-Workitem übergeben.
        /// Einige der ServiceProviderProxies prüfen ob an das Root-Workitem ein StateEvent angehängt wurde und
        /// stellen ggf. nach einer Verbindung eine Anfrage.
        /// </summary>
        /// <param name="rootWorkItem">Das Root-Workitem. Falls null, wird nichts übergeben.</param>
        void Start(object rootWorkItem);

        /// <summary>
        /// ServiceProvider stoppen
        /// </summary>
        void Stop();
    }
}
