using System;
using System.IO;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The base of the plug-ins of a component that has its own configuration: the component's
    /// configuration file (named after the component, next to the program) becomes the
    /// configuration context that the component's setups are read from
    /// (<see cref="ConfigurationDependencyAttribute.ConfigurationContextKey"/>).
    /// </summary>
    public abstract class ComponentSpecificConfigurationPlugIn
    {
        private const string IrwPrefix = "Torderel.Irw.";
        private const string IrwBasisPrefix = "Torderel.IrwBasis.";

        /// <summary>Gets or sets the configuration manager the context is added to.</summary>
        [ServiceDependency(Required = false)]
        public IConfigurationManager ConfigurationManager { get; set; }

        /// <summary>
        /// Gets the key of the component's configuration context: the namespace of the plug-in,
        /// named as the configuration names the basis components ("Torderel.IrwBasis....").
        /// </summary>
        protected virtual string ComponentConfigurationKey
        {
            get
            {
                string component = this.GetType().Namespace ?? string.Empty;
                return component.StartsWith(IrwPrefix, StringComparison.Ordinal)
                    ? IrwBasisPrefix + component.Substring(IrwPrefix.Length)
                    : component;
            }
        }

        /// <summary>
        /// Adds the component's configuration context when its file ("&lt;key&gt;.config" in the
        /// program's folder) exists; without a file the setups of the component keep their defaults.
        /// </summary>
        protected void PopulateComponentSpecificConfigurationContext()
        {
            if (this.ConfigurationManager == null)
            {
                return;
            }

            string key = this.ComponentConfigurationKey;
            string location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, key + ".config");
            if (File.Exists(location))
            {
                this.ConfigurationManager.AddConfigurationContext(key, location);
            }
        }
    }
}
