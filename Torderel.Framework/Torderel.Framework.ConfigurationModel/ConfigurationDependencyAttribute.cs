using System;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Framework.ConfigurationModel
{
    /// <summary>
    /// Fills a property or constructor parameter with the setup object read from the configuration
    /// (<see cref="IConfigurationManager"/> of the work item the object is built into).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ConfigurationDependencyAttribute : ParameterAttribute
    {
        /// <summary>
        /// Initializes a new instance for the setup class.
        /// </summary>
        public ConfigurationDependencyAttribute(Type setupType)
        {
            this.SetupType = setupType;
            this.NotPresentBehavior = NotPresentBehavior.CreateNew;
        }

        /// <summary>Gets the setup class.</summary>
        public Type SetupType { get; private set; }

        /// <summary>Gets or sets what is injected when the section is not configured.</summary>
        public NotPresentBehavior NotPresentBehavior { get; set; }

        /// <summary>Gets or sets the key of the configuration context to read from; null for all.</summary>
        public string ConfigurationContextKey { get; set; }

        /// <summary>Gets or sets the configuration key of the section; null for the setup class's name.</summary>
        public string ConfigurationKey { get; set; }

        /// <inheritdoc/>
        public override IParameter CreateParameter(Type memberType)
        {
            return new ConfigurationParameter(this, this.SetupType ?? memberType);
        }

        private sealed class ConfigurationParameter : IParameter
        {
            private readonly ConfigurationDependencyAttribute attribute;
            private readonly Type setupType;

            public ConfigurationParameter(ConfigurationDependencyAttribute attribute, Type setupType)
            {
                this.attribute = attribute;
                this.setupType = setupType;
            }

            public Type GetParameterType(IBuilderContext context)
            {
                return this.setupType;
            }

            public object GetValue(IBuilderContext context)
            {
                var manager = context.WorkItem.Services.Get<IConfigurationManager>();
                object setup = null;
                if (manager != null)
                {
                    IConfigurationContext configurationContext = null;
                    if (!string.IsNullOrEmpty(this.attribute.ConfigurationContextKey))
                    {
                        configurationContext = manager.FindConfigurationContext(c => c.Key == this.attribute.ConfigurationContextKey);
                    }

                    setup = manager.Read(this.setupType, this.attribute.ConfigurationKey, configurationContext);
                }

                if (setup != null)
                {
                    return setup;
                }

                switch (this.attribute.NotPresentBehavior)
                {
                    case NotPresentBehavior.CreateNew:
                    case NotPresentBehavior.CreateObject:
                    case NotPresentBehavior.UseDefaultOrCreateNewInstance:
                        return Activator.CreateInstance(this.setupType);
                    case NotPresentBehavior.Warn:
                        Tracer.Warning(TraceCategories.Default, "No configuration for {0}.", this.setupType.FullName);
                        return null;
                    case NotPresentBehavior.Exception:
                        throw new ConfigurationException("No configuration for " + this.setupType.FullName + ".");
                    default:
                        return null;
                }
            }
        }
    }
}
