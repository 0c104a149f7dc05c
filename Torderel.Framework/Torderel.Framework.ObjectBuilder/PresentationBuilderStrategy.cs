using Torderel.Framework.ActionModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// The reflection builder's counterpart of the presentation steps the generated providers do
    /// themselves: a [SmartPart] object is kept as smart part of its work item, and the action
    /// manager of the work item registers the object's [ActionTarget] and [ActionStatus] methods
    /// (removed again on tear-down). Objects with a generated provider are left to it.
    /// </summary>
    public sealed class PresentationBuilderStrategy : IBuilderStrategy
    {
        /// <inheritdoc/>
        public void BuildUp(IBuilderContext context, object item, string id)
        {
            if (Builder.GetZeroReflectionProvider(item.GetType()) != null)
            {
                return;
            }

            ExtendedZeroReflectionHelper.HandleSmartPart(context, item.GetType(), item, id, false);
            IActionManager actionManager = ActionManagerOf(context, item);
            if (actionManager != null)
            {
                actionManager.UpdateActionTargetRoutes(item);
                actionManager.UpdateActionStatusRoutes(item);
            }
        }

        /// <inheritdoc/>
        public void TearDown(IBuilderContext context, object item)
        {
            if (Builder.GetZeroReflectionProvider(item.GetType()) != null)
            {
                return;
            }

            ExtendedZeroReflectionHelper.HandleSmartPart(context, item.GetType(), item, null, true);
            IActionManager actionManager = ActionManagerOf(context, item);
            if (actionManager != null)
            {
                foreach (IActionContextLevel level in actionManager.ActionContextLevels)
                {
                    ExtendedZeroReflectionHelper.RemoveActionContext(level, item);
                }
            }
        }

        private static IActionManager ActionManagerOf(IBuilderContext context, object item)
        {
            WorkItem workItem = context.WorkItem;
            return workItem == null || item is IActionManager ? null : workItem.Services.Get<IActionManager>();
        }
    }
}
