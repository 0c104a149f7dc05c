using System;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// Registers a control as the smart part with the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class SmartPartAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance without a key (the full type name is used).
        /// </summary>
        public SmartPartAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance with the key.
        /// </summary>
        public SmartPartAttribute(string key)
        {
            this.Key = key;
        }

        /// <summary>Gets the key.</summary>
        public string Key { get; private set; }
    }
}
