using System;
using Torderel.Framework.Collections;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Registers the class in the type catalog under a key, for an interface type, or for an enum
    /// value (key: the enum's full name, a dot and the value's name).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class IrwTypeCatalogEntryAttribute : TypeCatalogEntryAttribute
    {
        /// <summary>Registers the class under the key.</summary>
        public IrwTypeCatalogEntryAttribute(string key)
            : base(key)
        {
        }

        /// <summary>Registers the class for the type (key: its full name).</summary>
        public IrwTypeCatalogEntryAttribute(Type keyType)
            : base(keyType)
        {
        }

        /// <summary>Registers the class for the enum value (key: "Enum.Full.Name.Value").</summary>
        public IrwTypeCatalogEntryAttribute(object enumValue)
            : base(enumValue == null ? null : enumValue.GetType().FullName + "." + enumValue)
        {
        }
    }
}
