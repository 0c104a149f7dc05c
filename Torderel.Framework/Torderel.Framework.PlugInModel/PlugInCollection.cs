using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torderel.Framework.ConfigurationModel;

namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// A loaded plug-in: its name, the classes it brings and whether it was activated.
    /// </summary>
    public sealed class PlugInInfo
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public PlugInInfo(string name, IList<Type> types, IConfigurationContext configurationContext)
        {
            this.Name = name;
            this.Types = new ReadOnlyCollection<Type>(types);
            this.ConfigurationContext = configurationContext;
        }

        /// <summary>Gets the name the plug-in was loaded by.</summary>
        public string Name { get; private set; }

        /// <summary>Gets the classes of the plug-in.</summary>
        public ReadOnlyCollection<Type> Types { get; private set; }

        /// <summary>Gets the configuration context given at loading, or null.</summary>
        public IConfigurationContext ConfigurationContext { get; private set; }

        /// <summary>Gets a value indicating whether the plug-in's <see cref="IPlugIn"/> classes were connected.</summary>
        public bool IsActivated { get; internal set; }

        /// <summary>Gets the connected <see cref="IPlugIn"/> objects.</summary>
        internal List<IPlugIn> Connected { get; } = new List<IPlugIn>();

        /// <inheritdoc/>
        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// The loaded plug-ins, by name (case-insensitive).
    /// </summary>
    public sealed class PlugInCollection : KeyedCollection<string, PlugInInfo>
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public PlugInCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <inheritdoc/>
        protected override string GetKeyForItem(PlugInInfo item)
        {
            return item.Name;
        }
    }
}
