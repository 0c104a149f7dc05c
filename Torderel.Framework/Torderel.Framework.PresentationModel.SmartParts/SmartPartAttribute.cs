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

        /// <summary>
        /// Initializes a new instance with the full name of the type (usually the smart part's interface) as key.
        /// </summary>
        public SmartPartAttribute(Type keyType)
            : this(keyType == null ? null : keyType.FullName)
        {
        }

        /// <summary>Gets the key.</summary>
        public string Key { get; private set; }
    }
}
