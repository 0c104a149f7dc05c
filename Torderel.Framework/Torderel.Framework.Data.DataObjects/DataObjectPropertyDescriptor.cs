using System;
using System.ComponentModel;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// The descriptor of a property of a data object that carries the name the property is shown under (its
    /// <see cref="DisplayName"/>), which exports use as the column header instead of the property name.
    /// </summary>
    public abstract class DataObjectPropertyDescriptor : PropertyDescriptor
    {
        private readonly string displayName;

        /// <summary>
        /// Initializes a new instance for the property with the name, shown under the display name (the name when
        /// the display name is null or empty).
        /// </summary>
        protected DataObjectPropertyDescriptor(string name, string displayName, Attribute[] attributes)
            : base(name, attributes)
        {
            this.displayName = string.IsNullOrEmpty(displayName) ? name : displayName;
        }

        /// <inheritdoc/>
        public override string DisplayName
        {
            get { return this.displayName; }
        }
    }
}
