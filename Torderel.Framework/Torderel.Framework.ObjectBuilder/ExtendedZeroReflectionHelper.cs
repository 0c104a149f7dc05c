using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// The presentation steps of the generated zero reflection providers: a view is kept as smart
    /// part of its work item, and the [ActionTarget]/[ActionStatus] methods of an object are
    /// registered with the action manager.
    /// </summary>
    public static class ExtendedZeroReflectionHelper
    {
        /// <summary>
        /// On build, adds a [SmartPart] object to the smart parts of the nearest UI work item
        /// (under its id, else the attribute's key, else a new key); on tear-down
        /// (<paramref name="tearDown"/> true) removes it again.
        /// </summary>
        public static void HandleSmartPart(IBuilderContext context, Type type, object item, string id, bool tearDown)
        {
            SmartPartAttribute attribute = (SmartPartAttribute)Attribute.GetCustomAttribute(type, typeof(SmartPartAttribute), true);
            UIWorkItem workItem = NearestUIWorkItem(context.WorkItem);
            if (attribute == null || workItem == null)
            {
                return;
            }

            if (tearDown)
            {
                workItem.SmartParts.Remove(item);
            }
            else if (!workItem.SmartParts.Contains(item))
            {
                workItem.SmartParts.Add(item, id ?? attribute.Key ?? Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Creates an action context on the level (the default level when the manager does not
        /// know it); null when there is no action manager. The generated providers always pass
        /// false and an empty name for the shared-context options, which this program does not use.
        /// </summary>
        public static IActionContext BuildActionContext(IActionManager actionManager, string actionContextLevel, bool sharedContext, string sharedContextName)
        {
            if (actionManager == null)
            {
                return null;
            }

            IActionContextLevel level = actionManager.GetActionContextLevel(actionContextLevel)
                ?? actionManager.GetActionContextLevel(ActionManager.DefaultActionContextLevel);
            return level == null ? null : level.AddNewActionContext();
        }

        /// <summary>
        /// Registers the method <paramref name="methodName"/> of <paramref name="target"/> as the
        /// status query of the action in the context.
        /// </summary>
        public static IActionStatus BuildActionStatus(IActionManager actionManager, IActionSourceHost actionSourceHost, IActionContext actionContext, string actionKey, object target, string methodName)
        {
            IActionStatus status = actionContext.AddNewActionStatus(actionKey, methodName, target);
            status.AddNewCommandStatus(target, methodName);
            return status;
        }

        /// <summary>
        /// Registers <paramref name="target"/> as a target of the action in the context; the
        /// generated code adds its commands to the target returned.
        /// </summary>
        public static IActionTarget BuildActionTarget(IActionManager actionManager, IActionSourceHost actionSourceHost, IActionContext actionContext, string actionKey, object target)
        {
            return actionContext.AddNewActionTarget(actionKey, actionKey, target);
        }

        /// <summary>
        /// Removes from the level the action contexts owned by the object or holding its targets
        /// and status queries.
        /// </summary>
        public static void RemoveActionContext(IActionContextLevel actionContextLevel, object item)
        {
            if (actionContextLevel == null)
            {
                return;
            }

            List<IActionContext> contexts = actionContextLevel.ActionContexts.Where(c =>
                ReferenceEquals(c.Owner, item)
                || c.ActionTargets.Any(t => ReferenceEquals(t.BoundTarget, item))
                || c.ActionStatuses.Any(s => ReferenceEquals(s.Target, item))).ToList();
            foreach (IActionContext context in contexts)
            {
                actionContextLevel.RemoveActionContext(context);
            }
        }

        private static UIWorkItem NearestUIWorkItem(WorkItem workItem)
        {
            for (WorkItem current = workItem; current != null; current = current.Parent)
            {
                UIWorkItem uiWorkItem = current as UIWorkItem;
                if (uiWorkItem != null)
                {
                    return uiWorkItem;
                }
            }

            return null;
        }
    }
}
