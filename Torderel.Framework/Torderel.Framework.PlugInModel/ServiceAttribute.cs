using System;

namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// Marks a class as a service of its plug-in. When the plug-in is loaded, the class is registered
    /// in the root work item's services under <see cref="RegisterAs"/>: built at once, or, with
    /// <see cref="AddOnDemand"/>, at the first time the service is asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        /// <summary>
        /// Registers the class under its own type.
        /// </summary>
        public ServiceAttribute()
        {
        }

        /// <summary>
        /// Registers the class under <paramref name="registerAs"/>.
        /// </summary>
        /// <param name="registerAs">The type the service is asked for by, usually its interface.</param>
        public ServiceAttribute(Type registerAs)
        {
            this.RegisterAs = registerAs;
        }

        /// <summary>
        /// Gets the type the service is registered as; null means the class itself.
        /// </summary>
        public Type RegisterAs { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the service is built at its first use instead of
        /// when the plug-in is loaded.
        /// </summary>
        public bool AddOnDemand { get; set; }
    }
}
