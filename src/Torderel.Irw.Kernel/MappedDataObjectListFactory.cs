using System;
using System.Collections.Generic;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Creates mapped data object lists by their interface in a data objects context; the lists
    /// register their creators in their static constructors
    /// (<see cref="ExtendedMappedDataObjectList{T}"/>.AddCreator), which are run on demand.
    /// </summary>
    public static class MappedDataObjectListFactory
    {
        private static readonly Dictionary<Type, Func<IDataObjectsContext, IBaseList>> creators = new Dictionary<Type, Func<IDataObjectsContext, IBaseList>>();
        private static readonly HashSet<Type> searched = new HashSet<Type>();

        /// <summary>Registers how a list of the interface type is created in a context.</summary>
        internal static void Register(Type listInterface, Func<IDataObjectsContext, IBaseList> creator)
        {
            lock (creators)
            {
                creators[listInterface] = creator;
            }
        }

        /// <summary>
        /// A new empty list of the interface type in the context (null: the list's own), or null
        /// (default) when no list registered for the type, so that the caller can ask the type catalog.
        /// </summary>
        /// <typeparam name="T">The list interface.</typeparam>
        /// <param name="context">The data objects context, or null.</param>
        public static T Create<T>(IDataObjectsContext context)
        {
            Type type = typeof(T);
            Func<IDataObjectsContext, IBaseList> creator = Lookup(type);
            if (creator == null)
            {
                bool first;
                lock (creators)
                {
                    first = searched.Add(type);
                }
                if (first)
                {
                    SmartDataObjectListFactory.RunRegistrations(type);
                    creator = Lookup(type);
                }
            }
            return creator == null ? default(T) : (T)creator(context);
        }

        private static Func<IDataObjectsContext, IBaseList> Lookup(Type type)
        {
            Func<IDataObjectsContext, IBaseList> creator;
            lock (creators)
            {
                creators.TryGetValue(type, out creator);
            }
            return creator;
        }
    }
}
