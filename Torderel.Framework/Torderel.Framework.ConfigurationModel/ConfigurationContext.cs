using System;
using Torderel.Framework.Collections;

namespace Torderel.Framework.ConfigurationModel
{
    /// <summary>
    /// A configuration context: a file of configuration sections (laid out like the program's
    /// configuration file) that a component brings.
    /// </summary>
    public interface IConfigurationContext : IKeyedObject
    {
        /// <summary>Gets the path of the context's file.</summary>
        string Location { get; }

        /// <summary>Gets what the context was made from (for display).</summary>
        object ConfigurationProfile { get; }
    }

    /// <summary>
    /// A configuration context kept in a file.
    /// </summary>
    public sealed class ConfigurationContext : IConfigurationContext
    {
        /// <summary>Initializes a new instance.</summary>
        public ConfigurationContext(string key, string location)
        {
            this.Key = key;
            this.Location = location;
        }

        /// <inheritdoc/>
        public string Key { get; private set; }

        /// <inheritdoc/>
        public string Location { get; private set; }

        /// <inheritdoc/>
        public object ConfigurationProfile
        {
            get { return this; }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.Key;
        }
    }

    /// <summary>
    /// Data of the event raised when a configuration context was added.
    /// </summary>
    public sealed class ConfigurationContextEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance for the context.</summary>
        public ConfigurationContextEventArgs(IConfigurationContext configurationContext)
        {
            this.ConfigurationContext = configurationContext;
        }

        /// <summary>Gets the context that was added.</summary>
        public IConfigurationContext ConfigurationContext { get; private set; }
    }
}
