/*
 * Resolves a key to a type through a table of [SmartPart] types that is built once and shared by
 * all instances, falling back to a plain type-name lookup. It then has the work item create the
 * instance and records it both in the work item's smart part collection and in this manager's own
 * list. Any keyed workspaces nested in the new part's control tree are registered with the same
 * work item. Lookups walk up the chain of parent work items, and removal undoes the creation steps
 * and then disposes the part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.PlugInModel;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// Creates smart parts by their [SmartPart] key through the work item (so their dependencies are injected),
    /// keeps them in <see cref="UIWorkItem.SmartParts"/>, and hands them out as <see cref="IWindow"/> adapters.
    /// </summary>
    [Service(typeof(ISmartPartManager))]
    public class SmartPartManager : ISmartPartManager
    {
        private static readonly object Sync = new object();
        /// <summary>
        /// The table is static and filled only on first access, so assemblies loaded after that
        /// first access are never scanned.
        /// </summary>
        private static Dictionary<string, Type> registry;
        private readonly List<ISmartPart> created = new List<ISmartPart>();

        /// <inheritdoc />
        public IList<ISmartPart> SmartParts
        {
            get { return this.created.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the types with [SmartPart] in the loaded assemblies by key (the attribute's key, else the type's full name).
        /// </summary>
        private static Dictionary<string, Type> Registry
        {
            get
            {
                lock (Sync)
                {
                    // The build runs inside the lock, so callers arriving at the same moment wait
                    // for it and then share the one table.
                    if (registry == null)
                    {
                        registry = new Dictionary<string, Type>();
                        // Dynamic assemblies are skipped because GetTypes is not supported on
                        // them.
                        foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                        {
                            Type[] types;
                            try
                            {
                                types = assembly.GetTypes();
                            }
                            catch (System.Reflection.ReflectionTypeLoadException e)
                            {
                                // When an assembly loads only partly, the types that did load are
                                // kept and the null entries for the failed ones are dropped.
                                types = e.Types.Where(t => t != null).ToArray();
                            }

                            foreach (Type type in types)
                            {
                                // Because inherit is false, a subclass of an attributed type is
                                // registered only if it carries the attribute itself.
                                var attribute = (SmartPartAttribute)Attribute.GetCustomAttribute(type, typeof(SmartPartAttribute), false);
                                if (attribute != null)
                                {
                                    // A duplicate key is not an error: the type scanned later
                                    // replaces the earlier one.
                                    registry[attribute.Key ?? type.FullName] = type;
                                }
                            }
                        }
                    }

                    return registry;
                }
            }
        }

        /// <inheritdoc />
        public ISmartPart AddNewSmartPart(string key, string smartPartTypeKey, UIWorkItem workItem)
        {
            Type type;
            if (!Registry.TryGetValue(smartPartTypeKey, out type))
            {
                // An unregistered key is tried as a type name, first through Type.GetType and then
                // against every loaded assembly, so such a type need not carry the attribute.
                type = Type.GetType(smartPartTypeKey) ?? AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(smartPartTypeKey, false)).FirstOrDefault(t => t != null);
            }

            if (type == null)
            {
                throw new ArgumentException("No smart part is registered under " + smartPartTypeKey, "smartPartTypeKey");
            }

            return Wrap(key, this.Build(key, type, workItem));
        }

        /// <inheritdoc />
        public T AddNewSmartPart<T>(string key, UIWorkItem workItem)
        {
            // Interfaces count as abstract and are skipped; when several types qualify, the pick
            // follows the dictionary's enumeration order.
            Type type = Registry.Values.FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
            if (type == null)
            {
                throw new ArgumentException("No smart part implements " + typeof(T).FullName);
            }

            object part = this.Build(key, type, workItem);
            return (T)(part is T ? part : (object)Wrap(key, part));
        }

        /// <inheritdoc />
        public ISmartPart GetSmartPart(string key, UIWorkItem workItem)
        {
            // The nearest work item wins, so a child can hide an ancestor's part that has the same
            // key; the walk stops at a parent that is not a UIWorkItem.
            for (var current = workItem; current != null; current = current.Parent as UIWorkItem)
            {
                object part = current.SmartParts.Get(key);
                if (part != null)
                {
                    return Wrap(key, part);
                }
            }

            return null;
        }

        /// <inheritdoc />
        public void RemoveSmartPart(object smartPart, UIWorkItem workItem)
        {
            // A string argument is looked up only in this work item, not in its parents; a missing
            // key or a null argument makes the call do nothing.
            object part = Workspaces.WorkspaceComposer.Unwrap(smartPart is string ? workItem.SmartParts.Get((string)smartPart) : smartPart);
            if (part == null)
            {
                return;
            }

            workItem.SmartParts.Remove(part);
            workItem.Items.Remove(part);
            // Entries are matched by reference after the same Unwrap call, so an adapter in the
            // list is removed together with the object it was made for.
            this.created.RemoveAll(p => ReferenceEquals(Workspaces.WorkspaceComposer.Unwrap(p), part));
            var disposable = part as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        private object Build(string key, Type type, UIWorkItem workItem)
        {
            // The part is added to Items under the key, then to SmartParts, then to the list; a
            // part that is not a Control skips the workspace scan.
            object part = workItem.Items.AddNew(type, key);
            workItem.SmartParts.Add(part, key);
            this.created.Add(Wrap(key, part));
            AddWorkspaces(part as System.Windows.Forms.Control, workItem);
            return part;
        }

        /// <summary>
        /// The workspaces a smart part holds (its deck and tab workspaces, by their keys) are workspaces of the
        /// work item the smart part is built in.
        /// </summary>
        private static void AddWorkspaces(System.Windows.Forms.Control control, UIWorkItem workItem)
        {
            foreach (System.Windows.Forms.Control child in control == null ? new System.Windows.Forms.Control[0] : control.Controls.Cast<System.Windows.Forms.Control>())
            {
                var workspace = child as Workspaces.IWorkspace;
                var keyed = child as Collections.IKeyedObject;
                // A workspace already in the collection is skipped, and the recursion goes on into
                // workspaces too, so nested ones are found as well.
                if (workspace != null && keyed != null && !string.IsNullOrEmpty(keyed.Key) && !workItem.Workspaces.Contains(workspace))
                {
                    workItem.Workspaces.Add(workspace, keyed.Key);
                }

                AddWorkspaces(child, workItem);
            }
        }

        private static ISmartPart Wrap(string key, object part)
        {
            // A part that is already an ISmartPart is returned as it is; any other part gets a new
            // adapter on every call.
            return part as ISmartPart ?? new SmartPartAdapter(key, part);
        }
    }
}
