namespace Torderel.Framework.ObjectBuilder.Generated
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Irw.SystemComponents.StandardUI.Workflow;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.PresentationModel.StatusBars;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.Diagnostics;

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowStandardStatusBarWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            StandardStatusBarWorkItem item = null;
            if (alreadyExisting != null)
            {
                item = (StandardStatusBarWorkItem) alreadyExisting;
            }
            else
            {
                item = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as StandardStatusBarWorkItem;
                if (item == null)
                {
                    item = new StandardStatusBarWorkItem(item2.Services.Get<IStatusBarManager>(true), item2.Services.Get<IExtendedPresentationManager>(true), item2.Services.Get<IResourceDataManager>(true), item2.Services.Get<IExtendedActionManager>(true), item2.Services.Get<IExtendedSecurityManager>(true));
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
            item.EventTopics["topic://IActionManager/RemoveActionContext"].AddPublication(item, "RemoveTheActionContext", item, PublicationScope.Application);
            #endregion
            if (null == item.Parent)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            ((IBuilderAware) item).OnBuiltUp(idToBuild);

            ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, false);
            IActionManager manager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            IActionSourceHost host = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
            #region Torderel.Framework.ActionModel.ActionModelExtenderStrategy<StandardStatusBarWorkItem>
            IActionContext actionContext = ExtendedZeroReflectionHelper.BuildActionContext(manager, "WorkItem", false, "");
            if (actionContext != null)
            {
                #region ActionStatus
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar", item, "OnActionStatusViewStandardStatusbar");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem", item, "OnActionStatusViewStandardStatusbar");
                #endregion
                #region ActionTarget
                IActionTarget target = ExtendedZeroReflectionHelper.BuildActionTarget(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.Interface.StandardStatusBar.ToggleViewStatusBar", item);
                ICommand command = target.AddNewCommand(item, "OnActionTargetStandardStatusbar", typeof(CommandExecuter));
                command.CanExecuteAsync = false;
                IActionTarget target2 = ExtendedZeroReflectionHelper.BuildActionTarget(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem", item);
                ICommand command2 = target2.AddNewCommand(item, "OnActionTargetStandardStatusbar", typeof(CommandExecuter));
                command2.CanExecuteAsync = false;
                #endregion
            }
            #endregion
            return item;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            StandardStatusBarWorkItem item2 = (StandardStatusBarWorkItem) item;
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
            item2b.EventTopics["topic://IActionManager/RemoveActionContext"].RemovePublication(item2, "RemoveTheActionContext");
            #endregion
            return item2;
        }
    }
}
