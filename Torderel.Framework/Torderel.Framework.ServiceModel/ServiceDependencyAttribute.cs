using System;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Framework.ServiceModel
{
    /// <summary>
    /// Fills a constructor parameter or property with a service of the work item the object is
    /// built into, searching up through the parent work items.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ServiceDependencyAttribute : ParameterAttribute
    {
        /// <summary>
        /// Creates the attribute; the service is required and is looked up by the member's type.
        /// </summary>
        public ServiceDependencyAttribute()
        {
            this.Required = true;
        }

        /// <summary>
        /// Gets or sets the type the service is registered as; null means the member's type.
        /// </summary>
        public Type Type { get; set; }

        /// <summary>
        /// Gets or sets whether a missing service is an error; when false, null is injected.
        /// </summary>
        public bool Required { get; set; }

        /// <inheritdoc/>
        public override IParameter CreateParameter(Type memberType)
        {
            return new ServiceDependencyParameter(this.Type ?? memberType, this.Required);
        }

        private sealed class ServiceDependencyParameter : IParameter
        {
            private readonly Type serviceType;
            private readonly bool required;

            public ServiceDependencyParameter(Type serviceType, bool required)
            {
                this.serviceType = serviceType;
                this.required = required;
            }

            public Type GetParameterType(IBuilderContext context)
            {
                return this.serviceType;
            }

            public object GetValue(IBuilderContext context)
            {
                return context.WorkItem.Services.Get(this.serviceType, this.required);
            }
        }
    }
}
