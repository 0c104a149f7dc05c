using System;

namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    /// Registers a work item class under a key, by which <see cref="IWorkItemManager"/> finds
    /// and creates it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class WorkItemAttribute : Attribute
    {
        /// <summary>Registers the class under the key.</summary>
        public WorkItemAttribute(string registrationKey)
        {
            this.RegistrationKey = registrationKey;
        }

        /// <summary>Registers the class under the full name of <paramref name="keyType"/>.</summary>
        public WorkItemAttribute(Type keyType)
            : this(keyType.FullName)
        {
        }

        /// <summary>Gets the registration key.</summary>
        public string RegistrationKey { get; private set; }

        /// <summary>
        /// Gets or sets whether there is at most one instance per parent work item.
        /// </summary>
        public bool Singleton { get; set; }

        /// <summary>
        /// Gets or sets whether there is at most one instance in the whole application; it lives
        /// below the root work item.
        /// </summary>
        public bool GlobalSingleton { get; set; }
    }

    /// <summary>
    /// Marks an entry point work item: the work item that launches the use cases of a component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class EntryPointWorkItemAttribute : Attribute
    {
    }
}
