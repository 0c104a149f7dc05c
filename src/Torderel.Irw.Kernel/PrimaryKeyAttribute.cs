using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Marks a property of a smart data object as part of the primary key, with its position in it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class PrimaryKeyAttribute : Attribute
    {
        /// <summary>Marks the property as key part at the position.</summary>
        /// <param name="order">Position of the property in the key (1 = first).</param>
        public PrimaryKeyAttribute(int order)
        {
            this.Order = order;
        }

        /// <summary>Position of the property in the key (1 = first).</summary>
        public int Order { get; private set; }
    }
}
