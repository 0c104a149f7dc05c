using System;
using System.Collections.Generic;
using Torderel.Framework.Collections;

namespace Torderel.Framework.ConfigurationModel
{
    /// <summary>
    /// Reads setup objects from configuration sections: of the program's configuration file, of the
    /// storage providers' files and of the configuration contexts the components add.
    /// </summary>
    public interface IConfigurationManager
    {
        /// <summary>Gets the configuration contexts, in the order they were added.</summary>
        ICollection<IConfigurationContext> ConfigurationContexts { get; }

        /// <summary>Adds a configuration context kept in the file at <paramref name="location"/>.</summary>
        IConfigurationContext AddConfigurationContext(string key, string location);

        /// <summary>Returns the first context that matches, or null.</summary>
        IConfigurationContext FindConfigurationContext(Predicate<IConfigurationContext> match);

        /// <summary>Returns the storage provider setups (the context is not used: they are program-wide).</summary>
        IKeyedObjectCollection<IStorageProviderSetup> GetStorageProviders(IConfigurationContext configurationContext);

        /// <summary>
        /// Reads the setup of the type from the section named by the type (and configuration key),
        /// in the context, or when it is null in the configuration file and then every context.
        /// </summary>
        /// <returns>The setup, or null when the section is not configured.</returns>
        object Read(Type setupType, string configurationKey, IConfigurationContext configurationContext);

        /// <summary>Reads the setup; throws <see cref="ConfigurationException"/> when it is not configured.</summary>
        TSetup Read<TSetup>();

        /// <summary>Reads the setup from the context (or everywhere when it is null).</summary>
        bool TryRead<TSetup>(out TSetup setup, IConfigurationContext configurationContext);

        /// <summary>Reads the setup stored under the configuration key from the context (or everywhere).</summary>
        bool TryRead<TSetup>(out TSetup setup, string configurationKey, IConfigurationContext configurationContext);

        /// <summary>Replaces <paramref name="setup"/> with the configured one, when there is one.</summary>
        bool TryRead<TSetup>(ref TSetup setup);
    }
}
