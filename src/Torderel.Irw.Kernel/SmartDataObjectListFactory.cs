using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Creates smart data object lists by their interface (registered by the lists' static
    /// constructors, which are run on demand) or by their class.
    /// </summary>
    public static class SmartDataObjectListFactory
    {
        private static readonly Dictionary<Type, Func<IBaseList>> creators = new Dictionary<Type, Func<IBaseList>>();

        private static readonly HashSet<Type> fallbacks = new HashSet<Type>();

        private static Func<IBaseList> Lookup(Type type)
        {
            Func<IBaseList> creator;
            lock (creators)
            {
                creators.TryGetValue(type, out creator);
            }
            return creator;
        }

        /// <summary>
        /// The list classes register in their static constructors: runs those of the classes that
        /// implement the list interface.
        /// </summary>
        internal static void RunRegistrations(Type listInterface)
        {
            foreach (Type candidate in AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => !t.IsAbstract && !t.IsInterface && listInterface.IsAssignableFrom(t) && typeof(IBaseList).IsAssignableFrom(t)))
            {
                RuntimeHelpers.RunClassConstructor(candidate.TypeHandle);
            }
        }

        /// <summary>Registers how a list of the interface type is created.</summary>
        internal static void Register(Type listInterface, Func<IBaseList> creator)
        {
            lock (creators)
            {
                creators[listInterface] = creator;
                fallbacks.Remove(listInterface);
            }
        }

        /// <summary>
        /// Registers a mapped list as the list of the interface type where no smart list of the type
        /// registers (a smart list registered before or after takes precedence).
        /// </summary>
        internal static void RegisterFallback(Type listInterface, Func<IBaseList> creator)
        {
            lock (creators)
            {
                if (!creators.ContainsKey(listInterface))
                {
                    creators[listInterface] = creator;
                    fallbacks.Add(listInterface);
                }
            }
        }

        /// <summary>
        /// A new empty list of the type: a class is instantiated, an interface is created by the
        /// creator registered for it.
        /// </summary>
        /// <typeparam name="TList">The list class or interface.</typeparam>
        public static TList Create<TList>()
        {
            Type type = typeof(TList);
            if (!type.IsInterface && !type.IsAbstract)
            {
                return (TList)Activator.CreateInstance(type);
            }
            Func<IBaseList> creator = Lookup(type);
            bool fallback;
            lock (creators)
            {
                fallback = fallbacks.Contains(type);
            }

            if (creator == null || fallback)
            {
                RunRegistrations(type);
                creator = Lookup(type);
            }
            if (creator == null)
            {
                throw new InvalidOperationException("No list is registered for " + type.FullName);
            }
            return (TList)creator();
        }
    }
}
