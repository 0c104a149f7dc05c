// Stands in for the maker's out-of-process service provider client (ProgID
// Torderel.Irw.SystemComponents.ServiceProvider.Client.ServiceProviderClient4) and its Xcut client (ProgID
// Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut.ServiceProviderClient), programs not in the sources. The
// service provider loaders (ServiceProviderFactory, ServiceProviderFactoryXcut, ServiceProviderFactoryXcutLocal) create
// their client factories from the assembly their ProgID is registered with; these plain factories serve the services
// asked for in the calling process, from a DynamicServiceProvider with the kernel's direct-start plug-in whose
// assemblies are searched in the client's folder.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Torderel.Irw.SystemComponents.ServiceProvider;
using Torderel.Irw.SystemComponents.ServiceProvider.Interface;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Client
{
    /// <summary>
    /// The client factory of the out-of-process client (its ProgID's class).
    /// </summary>
    [Guid("0E6A4C2B-93D1-4F57-8B2E-5C1D7A9F3E60")]
    public class ClientFactory : IServiceProviderFactory
    {
        private IDynamicServiceProvider provider;

        /// <inheritdoc/>
        public string ClientLocation { get; set; }

        /// <inheritdoc/>
        public object GetObject(Type type)
        {
            if (this.provider == null)
            {
                this.provider = DynamicServiceProvider.CreateInstance(Path.GetDirectoryName(this.ClientLocation), null, "Torderel.Irw.Kernel.DirectStart", null);
                this.provider.Start();
            }

            return typeof(IDynamicServiceProvider).GetMethod("Get").MakeGenericMethod(type).Invoke(this.provider, null);
        }
    }
}

namespace Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut
{
    /// <summary>
    /// The Xcut client's factory that serves through its host (ServiceProviderFactoryXcut).
    /// </summary>
    [Guid("7F3B9E14-2C6A-4D85-A1F0-6B8E2D4C9A37")]
    public class ClientFactory : Client.ClientFactory
    {
    }

    /// <summary>
    /// The Xcut client's factory that serves without its host (ServiceProviderFactoryXcutLocal).
    /// </summary>
    public class ClientFactoryLocal : Client.ClientFactory
    {
    }
}
