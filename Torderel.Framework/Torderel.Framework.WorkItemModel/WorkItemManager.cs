/*
 * Finds work item classes by registration key or by type and creates them under a parent. Lookup
 * scans the loaded assemblies lazily for concrete WorkItem subclasses whose WorkItemAttribute
 * carries a key, and it caches key to type. Each assembly is scanned once. A cache miss scans
 * again, so assemblies loaded later are still found. Create returns a live Singleton or
 * GlobalSingleton when one exists, and otherwise adds a new child.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    /// The <see cref="IWorkItemManager"/> of the application: it knows the [WorkItem] classes of
    /// the loaded assemblies and creates them as children of the parent asked for. A
    /// GlobalSingleton lives once below the root work item, a Singleton once per parent; an
    /// instance that was terminated is replaced by a new one.
    /// </summary>
    public class WorkItemManager : IWorkItemManager
    {
        /// <summary>
        /// This lock guards both scanned and typesByKey; Create runs outside it.
        /// </summary>
        private readonly object sync = new object();
        private readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        /// <summary>
        /// The ordinal comparer makes keys case-sensitive, and the first type found for a key keeps
        /// it.
        /// </summary>
        private readonly Dictionary<string, Type> typesByKey = new Dictionary<string, Type>(StringComparer.Ordinal);

        /// <inheritdoc/>
        public WorkItem GetWorkItem(WorkItem parentWorkItem, string registrationKey)
        {
            if (parentWorkItem == null)
            {
                throw new ArgumentNullException("parentWorkItem");
            }

            // An unknown or empty key yields null rather than an exception.
            Type type = this.FindType(registrationKey);
            return type == null ? null : Create(parentWorkItem, type);
        }

        /// <inheritdoc/>
        public WorkItem GetWorkItem(WorkItem parentWorkItem, Type workItemType)
        {
            if (parentWorkItem == null)
            {
                throw new ArgumentNullException("parentWorkItem");
            }

            if (workItemType == null)
            {
                throw new ArgumentNullException("workItemType");
            }

            Type type = null;
            // A concrete WorkItem type is created directly, even without an attribute or key. An
            // interface or abstract type is instead matched against the registered types.
            if (typeof(WorkItem).IsAssignableFrom(workItemType) && !workItemType.IsAbstract)
            {
                type = workItemType;
            }
            else
            {
                lock (this.sync)
                {
                    this.ScanLoadedAssemblies();
                    // Only types registered under a key are candidates, and the first assignable
                    // one found is taken.
                    foreach (Type candidate in this.typesByKey.Values)
                    {
                        if (workItemType.IsAssignableFrom(candidate))
                        {
                            type = candidate;
                            break;
                        }
                    }
                }
            }

            return type == null ? null : Create(parentWorkItem, type);
        }

        /// <inheritdoc/>
        public TWorkItem GetWorkItem<TWorkItem>(WorkItem parentWorkItem)
            where TWorkItem : class
        {
            // The as cast returns null when nothing was found.
            return this.GetWorkItem(parentWorkItem, typeof(TWorkItem)) as TWorkItem;
        }

        private static WorkItem Create(WorkItem parentWorkItem, Type type)
        {
            // With inherit set to false, an attribute declared on a base class does not count.
            WorkItemAttribute attribute = (WorkItemAttribute)Attribute.GetCustomAttribute(type, typeof(WorkItemAttribute), false);
            WorkItem parent = parentWorkItem;
            string id = null;
            if (attribute != null && (attribute.GlobalSingleton || attribute.Singleton))
            {
                if (attribute.GlobalSingleton)
                {
                    // A GlobalSingleton is looked up and added under the root, whatever parent was
                    // passed in.
                    parent = parentWorkItem.RootWorkItem;
                }

                // The registration key serves as the child's id, so a later request finds the same
                // instance.
                id = attribute.RegistrationKey;
                WorkItem existing = parent.WorkItems.Get(id);
                // An existing item is reused only while it is not terminated and is of the
                // requested type; otherwise a new one is added under the same id.
                if (existing != null && existing.Status != WorkItemStatus.Terminated && type.IsInstanceOfType(existing))
                {
                    return existing;
                }
            }

            return parent.WorkItems.AddNew(type, id);
        }

        private Type FindType(string registrationKey)
        {
            if (string.IsNullOrEmpty(registrationKey))
            {
                return null;
            }

            lock (this.sync)
            {
                Type type;
                // A cache hit skips the scan; a miss scans the assemblies not yet seen and tries
                // again once.
                if (!this.typesByKey.TryGetValue(registrationKey, out type))
                {
                    this.ScanLoadedAssemblies();
                    this.typesByKey.TryGetValue(registrationKey, out type);
                }

                return type;
            }
        }

        private void ScanLoadedAssemblies()
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies are skipped. HashSet.Add returns false for an assembly
                // already scanned, so each assembly is processed once.
                if (assembly.IsDynamic || !this.scanned.Add(assembly))
                {
                    continue;
                }

                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // When some types fail to load, the exception's Types array still holds the
                    // loaded ones, with nulls in place of the failures; the check below skips
                    // those nulls.
                    types = ex.Types;
                }

                foreach (Type type in types)
                {
                    if (type == null || type.IsAbstract || !typeof(WorkItem).IsAssignableFrom(type))
                    {
                        continue;
                    }

                    WorkItemAttribute attribute = (WorkItemAttribute)Attribute.GetCustomAttribute(type, typeof(WorkItemAttribute), false);
                    // Types without a key are not registered, and for a duplicate key the earlier
                    // type stays.
                    if (attribute != null && !string.IsNullOrEmpty(attribute.RegistrationKey) && !this.typesByKey.ContainsKey(attribute.RegistrationKey))
                    {
                        this.typesByKey.Add(attribute.RegistrationKey, type);
                    }
                }
            }
        }
    }
}
