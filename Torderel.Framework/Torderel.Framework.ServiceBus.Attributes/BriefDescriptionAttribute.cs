using System;

namespace Torderel.Framework.ServiceBus.Attributes
{
    /// <summary>
    /// A short description of a process step, shown where the steps of a process are listed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class BriefDescriptionAttribute : Attribute
    {
        /// <summary>Initializes a new instance.</summary>
        public BriefDescriptionAttribute(string description)
        {
            this.Description = description;
        }

        /// <summary>Gets the description.</summary>
        public string Description { get; private set; }
    }
}
