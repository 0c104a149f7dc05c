using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// Creates a data object of a type over a row (the signature of the generated classes' static <c>Create</c>).
    /// </summary>
    /// <typeparam name="T">The type created.</typeparam>
    /// <param name="dataContainer">The row that holds the values.</param>
    /// <param name="typeName">The type name (alias of the database object).</param>
    /// <param name="context">The context, or null for the type's own.</param>
    public delegate T SingleCreator<T>(DataRow dataContainer, string typeName, IDataObjectsContext context);

    /// <summary>
    /// Marks the static method of a data object class that creates its objects (see <see cref="DataObjectFactory"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public sealed class DataObjectCreatorAttribute : Attribute
    {
    }

    /// <summary>
    /// Creates data objects by their class: each class registers its creator in its static
    /// <c>RegisterCreators</c>, which the factory calls itself the first time the class is asked for.
    /// </summary>
    public static class DataObjectFactory
    {
        private static readonly Dictionary<Type, SingleCreator<IDataObject>> creators = new Dictionary<Type, SingleCreator<IDataObject>>();

        /// <summary>Registers the creator of the class (a later one replaces an earlier one).</summary>
        public static void RegisterCreator(Type type, SingleCreator<IDataObject> creator)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            lock (creators)
            {
                creators[type] = creator;
            }
        }

        /// <summary>Registers the creator of the class <typeparamref name="T"/>.</summary>
        public static void RegisterCreator<T>(SingleCreator<IDataObject> creator)
        {
            RegisterCreator(typeof(T), creator);
        }

        /// <summary>
        /// A data object of the class over the row. When no creator is registered, the class's
        /// static <c>RegisterCreators</c> is called first; without one the call fails.
        /// </summary>
        public static IDataObject Create(Type type, DataRow dataContainer, string typeName, IDataObjectsContext context)
        {
            SingleCreator<IDataObject> creator = Lookup(type);
            if (creator == null)
            {
                MethodInfo register = type.GetMethod("RegisterCreators", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (register != null)
                {
                    register.Invoke(null, null);
                    creator = Lookup(type);
                }
            }

            if (creator == null)
            {
                throw new InvalidOperationException("No data object creator is registered for " + type.FullName + ".");
            }

            return creator(dataContainer, typeName, context);
        }

        private static SingleCreator<IDataObject> Lookup(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            SingleCreator<IDataObject> creator;
            lock (creators)
            {
                creators.TryGetValue(type, out creator);
            }

            return creator;
        }
    }
}
