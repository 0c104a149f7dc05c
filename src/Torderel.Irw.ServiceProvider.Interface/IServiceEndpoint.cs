using System;

namespace Torderel.Irw.ServiceProvider.Interface
{
    /// <summary>
    /// Beschreibt die Zieladresse für die extern delegierte Anfrage.
    /// </summary>
    public interface IServiceEndpoint
    {
        /// <summary>
        /// Name des angeforderten Plugin-Dienstes.
        /// </summary>
        string PlugIn { get; set; }

        /// <summary>
        /// Die angeforderte Plugin-Version.
        /// </summary>
        string PlugInVersion { get; set; }

        /// <summary>
        /// Name des Servers.
        /// </summary>
        string Server { get; set; }

        /// <summary>
        /// Communication-Binding
        /// </summary>
        string Binding { get; set; }

        /// <summary>
        /// Communication-Protocol
        /// </summary>
        string Protocol { get; set; }

        /// <summary>
        /// Communication-WebAppPath
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Communication-WebService
        /// </summary>
        string Service { get; set; }
    }
}
