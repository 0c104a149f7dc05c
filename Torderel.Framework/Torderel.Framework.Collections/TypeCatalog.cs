using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// Decides whether a catalog entry is wanted.
    /// </summary>
    /// <param name="key">The key of the entry.</param>
    /// <param name="type">The registered type.</param>
    /// <returns>True when the entry is wanted.</returns>
    public delegate bool TypeCatalogPredicate(string key, Type type);

    /// <summary>
    /// The catalog of types registered under keys, so that code can find an implementation by the
    /// name or interface it is registered for.
    /// </summary>
    public interface ITypeCatalog
    {
        /// <summary>
        /// Registers a type under a key; a later registration of the key replaces the earlier one.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        void Register(string key, Type type);

        /// <summary>
        /// Registers every type of an assembly that carries a <see cref="TypeCatalogEntryAttribute"/>.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        void RegisterAssembly(Assembly assembly);

        /// <summary>
        /// Gives the type registered under a key, or null.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The type, or null.</returns>
        Type GetRegisteredType(string key);

        /// <summary>
        /// Gives the type registered under a key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="throwIfNotFound">True to throw <see cref="KeyNotFoundException"/> when nothing is registered.</param>
        /// <returns>The type, or null.</returns>
        Type GetRegisteredType(string key, bool throwIfNotFound);

        /// <summary>
        /// Gives the type registered for an interface or base type (its full name is the key), or null.
        /// </summary>
        /// <param name="keyType">The type registered for.</param>
        /// <returns>The type, or null.</returns>
        Type GetRegisteredType(Type keyType);

        /// <summary>
        /// Gives the type registered for an interface or base type (its full name is the key).
        /// </summary>
        /// <param name="keyType">The type registered for.</param>
        /// <param name="throwIfNotFound">True to throw <see cref="KeyNotFoundException"/> when nothing is registered.</param>
        /// <returns>The type, or null.</returns>
        Type GetRegisteredType(Type keyType, bool throwIfNotFound);

        /// <summary>
        /// Gives the keys of the entries that <paramref name="match"/> accepts.
        /// </summary>
        /// <param name="match">The predicate.</param>
        /// <returns>The keys, in key order.</returns>
        IList<string> FindAll(TypeCatalogPredicate match);
    }

    /// <summary>
    /// Registers the class it is put on in the <see cref="ITypeCatalog"/>, under a key or for a type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class TypeCatalogEntryAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TypeCatalogEntryAttribute"/> class with a key.
        /// </summary>
        /// <param name="key">The key.</param>
        public TypeCatalogEntryAttribute(string key)
        {
            this.RegistrationKey = key;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeCatalogEntryAttribute"/> class for a type;
        /// its full name is the key.
        /// </summary>
        /// <param name="keyType">The type registered for.</param>
        public TypeCatalogEntryAttribute(Type keyType)
            : this(keyType == null ? null : keyType.FullName)
        {
        }

        /// <summary>
        /// Gets the key the class is registered under.
        /// </summary>
        public string RegistrationKey { get; private set; }
    }

    /// <summary>
    /// Registers the class it is put on in the <see cref="ITypeCatalog"/> as the business extender
    /// of the filter fields of a data element.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class FilterFieldBusinessExtenderTypeCatalogEntryAttribute : TypeCatalogEntryAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterFieldBusinessExtenderTypeCatalogEntryAttribute"/> class.
        /// </summary>
        /// <param name="dataelementId">The id of the data element.</param>
        public FilterFieldBusinessExtenderTypeCatalogEntryAttribute(int dataelementId)
            : base(BuildRegistrationKey(dataelementId))
        {
        }

        /// <summary>
        /// Gives the key the extender of a data element is registered under.
        /// </summary>
        /// <param name="dataelementId">The id of the data element.</param>
        /// <returns>The key.</returns>
        public static string BuildRegistrationKey(int dataelementId)
        {
            return "FilterFieldBusinessExtender." + dataelementId.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The type catalog, a service of the root work item.
    /// </summary>
    public class TypeCatalog : ITypeCatalog
    {
        /// <summary>
        /// The entries by key. The diagnostics form reads this field by name.
        /// </summary>
        private readonly Dictionary<string, Registration> catalog = new Dictionary<string, Registration>(StringComparer.Ordinal);

        /// <inheritdoc/>
        public void Register(string key, Type type)
        {
            Diagnostics.Guard.ArgumentNotNullOrEmptyString(key, "key");
            Diagnostics.Guard.ArgumentNotNull(type, "type");
            lock (this.catalog)
            {
                this.catalog[key] = new Registration(key, type);
            }
        }

        /// <inheritdoc/>
        public void RegisterAssembly(Assembly assembly)
        {
            Diagnostics.Guard.ArgumentNotNull(assembly, "assembly");
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = Array.FindAll(ex.Types, t => t != null);
            }

            foreach (Type type in types)
            {
                foreach (TypeCatalogEntryAttribute entry in type.GetCustomAttributes(typeof(TypeCatalogEntryAttribute), false))
                {
                    if (!string.IsNullOrEmpty(entry.RegistrationKey))
                    {
                        this.Register(entry.RegistrationKey, type);
                    }
                }
            }
        }

        /// <inheritdoc/>
        public Type GetRegisteredType(string key)
        {
            return this.GetRegisteredType(key, false);
        }

        /// <inheritdoc/>
        public Type GetRegisteredType(string key, bool throwIfNotFound)
        {
            Registration registration = null;
            if (key != null)
            {
                lock (this.catalog)
                {
                    this.catalog.TryGetValue(key, out registration);
                }
            }

            if (registration == null && throwIfNotFound)
            {
                throw new KeyNotFoundException(string.Format(CultureInfo.CurrentCulture, "No type is registered in the type catalog under '{0}'.", key));
            }

            return registration == null ? null : registration.Type;
        }

        /// <inheritdoc/>
        public Type GetRegisteredType(Type keyType)
        {
            return this.GetRegisteredType(keyType, false);
        }

        /// <inheritdoc/>
        public Type GetRegisteredType(Type keyType, bool throwIfNotFound)
        {
            Diagnostics.Guard.ArgumentNotNull(keyType, "keyType");
            return this.GetRegisteredType(keyType.FullName, throwIfNotFound);
        }

        /// <inheritdoc/>
        public IList<string> FindAll(TypeCatalogPredicate match)
        {
            Diagnostics.Guard.ArgumentNotNull(match, "match");
            var keys = new List<string>();
            Registration[] registrations;
            lock (this.catalog)
            {
                registrations = new Registration[this.catalog.Count];
                this.catalog.Values.CopyTo(registrations, 0);
            }

            foreach (Registration registration in registrations)
            {
                if (match(registration.Key, registration.Type))
                {
                    keys.Add(registration.Key);
                }
            }

            keys.Sort(StringComparer.Ordinal);
            return keys;
        }

        /// <summary>
        /// One entry of the catalog.
        /// </summary>
        private sealed class Registration
        {
            public Registration(string key, Type type)
            {
                this.Key = key;
                this.Type = type;
            }

            public string Key { get; private set; }

            public Type Type { get; private set; }

            public string TypeName
            {
                get { return this.Type.AssemblyQualifiedName; }
            }

            public string PlugInRef
            {
                get { return this.Type.Assembly.GetName().Name; }
            }

            public string ConfigurationContextRef
            {
                get { return string.Empty; }
            }
        }
    }
}
