using System;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// The steps the generated zero reflection providers share with the reflection builder.
    /// </summary>
    public static class ZeroReflectionHelper
    {
        /// <summary>Gets the object registered under <typeparamref name="T"/> (no id), else the service of that type.</summary>
        public static T GetItem<T>(IBuilderContext context)
        {
            return GetItem<T>(context, null);
        }

        /// <summary>
        /// Gets the object registered under <typeparamref name="T"/> and the id in the context's
        /// locator or its parents; without id, a service of that type answers too.
        /// </summary>
        public static T GetItem<T>(IBuilderContext context, string id)
        {
            object item = context.Locator.Get(new DependencyResolutionLocatorKey(typeof(T), id), SearchMode.Up);
            if (item == null && id == null && context.WorkItem != null)
            {
                item = context.WorkItem.Services.Get(typeof(T));
            }

            return item is T ? (T)item : default(T);
        }

        /// <summary>Tells whether the object being built is kept in the locator under its type and id.</summary>
        public static bool IsSingleton(IBuilderContext context, Type typeToBuild, string idToBuild)
        {
            BuilderContext builderContext = context as BuilderContext;
            return builderContext != null && builderContext.IsSingleton;
        }

        /// <summary>
        /// Gets an instance supplied by a remote service host for the type. This program hosts no
        /// remote services, so the object is always constructed locally (null is returned).
        /// </summary>
        public static object HandleRemoteServiceCreation(IBuilderContext context, Type typeToBuild, string idToBuild)
        {
            return null;
        }

        /// <summary>Registers the object in the context's locator under its type and id.</summary>
        public static void RegisterObject(IBuilderContext context, Type typeToBuild, object item, string idToBuild)
        {
            context.Locator.Add(new DependencyResolutionLocatorKey(typeToBuild, idToBuild), item);
        }

        /// <summary>Makes <paramref name="parent"/> the parent of the work item being built.</summary>
        public static void HandleWorkItemParentInitialization(IBuilderContext context, Type typeToBuild, string idToBuild, WorkItem parent, WorkItem workItem)
        {
            if (parent != null && parent != workItem)
            {
                workItem.SetParent(parent);
            }

            if (idToBuild != null)
            {
                workItem.ID = idToBuild;
            }
        }

        /// <summary>
        /// Asks the builder to make the work item being built a root work item (it has no parent)
        /// once the provider returns it.
        /// </summary>
        public static void HandleRootWorkItemInitialization(IBuilderContext context)
        {
            BuilderContext builderContext = context as BuilderContext;
            if (builderContext != null)
            {
                builderContext.RootInitializationRequested = true;
            }
        }

        /// <summary>Runs the builder's further steps for an object that was built.</summary>
        public static void HandleObjectBuiltNotification(IBuilderContext context, object item)
        {
            HandleObjectBuiltNotification(context, item, false);
        }

        /// <summary>
        /// Runs the builder's further steps for the object: on build (<paramref name="tearDown"/>
        /// false) or tear-down (true).
        /// </summary>
        public static void HandleObjectBuiltNotification(IBuilderContext context, object item, bool tearDown)
        {
            context.Builder.RunStrategies(context, item, null, tearDown);
        }
    }
}
