using System;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Names of a list type: the mapped object (database alias) its items stand for, and its key
    /// in the type catalog.
    /// </summary>
    public static class BaseListHelper
    {
        /// <summary>
        /// The mapped object of the list type: the alias of its <see cref="DbInfoAttribute"/>, else
        /// the type name without the interface "I" and the "List" ending ("IKontenList": "Konten").
        /// </summary>
        public static string GetMappedObjectName<T>() where T : IBaseList
        {
            var dbInfo = (DbInfoAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(DbInfoAttribute), false);
            if (dbInfo != null && !string.IsNullOrEmpty(dbInfo.Alias))
            {
                return dbInfo.Alias;
            }

            string name = typeof(T).Name;
            if (typeof(T).IsInterface && name.Length > 1 && name[0] == 'I' && char.IsUpper(name[1]))
            {
                name = name.Substring(1);
            }

            if (name.EndsWith("SmartList", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - "SmartList".Length);
            }
            else if (name.EndsWith("List", StringComparison.Ordinal))
            {
                name = name.Substring(0, name.Length - "List".Length);
            }

            return name;
        }

        /// <summary>The key the smart list of the list type is registered under in the type catalog (the type's full name).</summary>
        public static string GetSmartListTypeCatalogKey<T>() where T : IBaseList
        {
            return typeof(T).FullName;
        }
    }
}
