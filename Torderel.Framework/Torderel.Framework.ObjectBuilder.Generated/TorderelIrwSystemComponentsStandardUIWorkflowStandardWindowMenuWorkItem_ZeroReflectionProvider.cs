namespace Torderel.Framework.ObjectBuilder.Generated
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Workflow;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowStandardWindowMenuWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem item2 = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool flag = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            DependencyResolutionLocatorKey key;
            if (flag)
            {
                key = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(key, SearchMode.Local))
                {
                    return context.Locator.Get(key);
                }
            }
            StandardWindowMenuWorkItem item = null;
            if (alreadyExisting != null)
            {
                item = (StandardWindowMenuWorkItem) alreadyExisting;
            }
            else
            {
                item = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as StandardWindowMenuWorkItem;
                if (item == null)
                {
                    item = new StandardWindowMenuWorkItem(item2.Services.Get<IKonfigurationsManager>(true), item2.Services.Get<IWorkItemManager>(true), item2.Services.Get<Torderel.Framework.PresentationModel.CommandBars.ICommandBarManager>(true));
                }
            }
            if (flag)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, item, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item2, item);
            item.ActionManager = item2.Services.Get<IActionManager>(true);
            item.InitializeWorkItem();

            #region InitializeWorkItem
            item.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(item, "WorkItemRunStarted", item, PublicationScope.Application);
            #endregion
            if (null == item.Parent)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            ((IBuilderAware) item).OnBuiltUp(idToBuild);

            ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, false);
            IActionManager manager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            IActionSourceHost host = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
            #region Torderel.Framework.ActionModel.ActionModelExtenderStrategy<StandardWindowMenuWorkItem>
            IActionContext actionContext = ExtendedZeroReflectionHelper.BuildActionContext(manager, "WorkItem", false, "");
            if (actionContext != null)
            {
                #region ActionTarget
                IActionTarget target = ExtendedZeroReflectionHelper.BuildActionTarget(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StandardToolBarWindow", item);
                ICommand command = target.AddNewCommand(item, "HandleStandardToolBarMenuItemAction", typeof(CommandExecuter));
                command.CanExecuteAsync = false;
                #endregion
            }
            #endregion
            return item;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            StandardWindowMenuWorkItem item2 = (StandardWindowMenuWorkItem) item;
            IActionManager item2a = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (item2a != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(item2a.GetActionContextLevel("WorkItem"), item);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, true);
            ((IBuilderAware) item2).OnTearingDown();
            #region TearDownWorkItem
            WorkItem item2b = item2;
            item2b.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(item2, "WorkItemRunStarted");
            #endregion
            return item2;
        }
    }
}
