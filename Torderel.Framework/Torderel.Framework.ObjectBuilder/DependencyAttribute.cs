using System;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Asks the builder for the object registered in the locator under the member's type and
    /// <see cref="Name"/> (without a name, the service of the member's type first); what is
    /// injected when there is none, <see cref="NotPresentBehavior"/> says.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class DependencyAttribute : ParameterAttribute
    {
        /// <summary>
        /// Creates the attribute; a missing object is built new.
        /// </summary>
        public DependencyAttribute()
        {
            this.SearchMode = SearchMode.Up;
            this.NotPresentBehavior = NotPresentBehavior.CreateNew;
        }

        /// <summary>Gets or sets the name the object is registered under; null for none.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets whether the parent work items' locators are searched too.</summary>
        public SearchMode SearchMode { get; set; }

        /// <summary>Gets or sets what is injected when no object is registered.</summary>
        public NotPresentBehavior NotPresentBehavior { get; set; }

        /// <inheritdoc/>
        public override IParameter CreateParameter(Type memberType)
        {
            return new DependencyParameter(memberType, this);
        }

        private sealed class DependencyParameter : IParameter
        {
            private readonly Type type;
            private readonly DependencyAttribute attribute;

            public DependencyParameter(Type type, DependencyAttribute attribute)
            {
                this.type = type;
                this.attribute = attribute;
            }

            public Type GetParameterType(IBuilderContext context)
            {
                return this.type;
            }

            public object GetValue(IBuilderContext context)
            {
                object value = context.Locator.Get(new DependencyResolutionLocatorKey(this.type, this.attribute.Name), this.attribute.SearchMode);
                if (value == null && this.attribute.Name == null && context.WorkItem != null)
                {
                    value = context.WorkItem.Services.Get(this.type);
                }

                if (value != null)
                {
                    return value;
                }

                switch (this.attribute.NotPresentBehavior)
                {
                    case NotPresentBehavior.CreateNew:
                    case NotPresentBehavior.CreateObject:
                    case NotPresentBehavior.UseDefaultOrCreateNewInstance:
                        return context.Builder.BuildUp(context.WorkItem, this.type, null, this.attribute.Name, false);
                    case NotPresentBehavior.Warn:
                        Tracer.Warning(TraceCategories.Default, "No {0} named '{1}' is registered.", this.type.FullName, this.attribute.Name);
                        return this.DefaultValue();
                    case NotPresentBehavior.Exception:
                        throw new InvalidOperationException(string.Format("No {0} named '{1}' is registered.", this.type.FullName, this.attribute.Name));
                    default:
                        return this.DefaultValue();
                }
            }

            private object DefaultValue()
            {
                return this.type.IsValueType ? Activator.CreateInstance(this.type) : null;
            }
        }
    }
}
