namespace Torderel.Framework.ObjectBuilder.Generated
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.ObjectBuilder;
    using System;
    using Torderel.Irw.Kernel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowPropertyExplorerWorkItem_ZeroReflectionProvider : Torderel.Framework.ObjectBuilder.IZeroReflectionProvider
    {
        
        public Object BuildUp(Torderel.Framework.ObjectBuilder.IBuilderContext context, System.Type typeToBuild, Object alreadyExisting, string idToBuild)
        {
            WorkItem item = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<WorkItem>(context);
            bool isSingleton = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                Torderel.Framework.ObjectBuilder.DependencyResolutionLocatorKey key = (new Torderel.Framework.ObjectBuilder.DependencyResolutionLocatorKey(typeToBuild, idToBuild));
                if (((Torderel.Framework.ObjectBuilder.IReadableLocator)context.Locator).Contains(key, Torderel.Framework.ObjectBuilder.SearchMode.Local))
                {
                    return ((Torderel.Framework.ObjectBuilder.IReadableLocator)context.Locator).Get(key);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem propertyExplorerWorkItem;
            if ((alreadyExisting != null))
            {
                propertyExplorerWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem)(alreadyExisting));
            }
            else
            {
                propertyExplorerWorkItem = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem;
                if ((propertyExplorerWorkItem == null))
                    propertyExplorerWorkItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem(((Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager)(item.Services.Get(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager), true))));
                
            }
            if (isSingleton)
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.RegisterObject(context, typeToBuild, propertyExplorerWorkItem, idToBuild);
            }
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, propertyExplorerWorkItem);
            propertyExplorerWorkItem.ActionManager = ((Torderel.Framework.ActionModel.IActionManager)(item.Services.Get(typeof(Torderel.Framework.ActionModel.IActionManager), true)));
            propertyExplorerWorkItem.ActionSourceHost = ((Torderel.Framework.ActionModel.IActionSourceHost)(item.Services.Get(typeof(Torderel.Framework.ActionModel.IActionSourceHost), true)));
            propertyExplorerWorkItem.ToolWindowManager = ((Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager)(item.Services.Get(typeof(Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager), true)));
            propertyExplorerWorkItem.ShellManager = ((Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager)(item.Services.Get(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager), true)));
            ((Torderel.Framework.WorkItemModel.WorkItem)(propertyExplorerWorkItem)).InitializeWorkItem();
            var pub_1 = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            pub_1.AddPublication(propertyExplorerWorkItem, "WorkItemRunStarted", propertyExplorerWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var pub_2 = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            pub_2.AddPublication(propertyExplorerWorkItem, "ToolWindowHostAttached", propertyExplorerWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var pub_3 = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"];
            pub_3.AddPublication(propertyExplorerWorkItem, "RequestToggleTheaterMode", propertyExplorerWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var sub_DockLocationChanged = propertyExplorerWorkItem.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"];
            sub_DockLocationChanged.AddSubscription(propertyExplorerWorkItem, "OnToolWindowDockedLocationChangedEventSubscription", new Type[] {
                        typeof(System.Object),
                        typeof(System.EventArgs)}, propertyExplorerWorkItem, Torderel.Framework.EventModel.ThreadOption.UserInterface);
            var sub_ToolWindowHostAttached = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            sub_ToolWindowHostAttached.AddSubscription(propertyExplorerWorkItem, "OnToolWindowHostAttached", new Type[] {
                        typeof(System.Object),
                        typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowHost>)}, propertyExplorerWorkItem, Torderel.Framework.EventModel.ThreadOption.UserInterface);
            if ((propertyExplorerWorkItem.Parent == null))
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(propertyExplorerWorkItem)).OnBuiltUp(idToBuild);
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, propertyExplorerWorkItem, false);
            Torderel.Framework.ActionModel.IActionManager actionManager = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context);
            Torderel.Framework.ActionModel.IActionSourceHost actionSourceHost = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context);
            Torderel.Framework.ActionModel.IActionContext actionContext = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionContext(actionManager, "WorkItem", false, "");
            if ((actionContext != null))
            {
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "View.PropertiesPanel", propertyExplorerWorkItem, "OnActionStatusProperties");
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.View.ShowOrHidePropertyPanel", propertyExplorerWorkItem, "OnActionStatusShowOrHidePropertyPanel");
                Torderel.Framework.ActionModel.IActionTarget actionTarget = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Torderel.Irw.View.ShowOrHidePropertyPanel", propertyExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget_OnShowOrHidePropertyPanel = actionTarget.AddNewCommand(propertyExplorerWorkItem, "OnShowOrHidePropertyPanel", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget_OnShowOrHidePropertyPanel.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget1 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "View.PropertiesPanel", propertyExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget1_OnShowProperties = actionTarget1.AddNewCommand(propertyExplorerWorkItem, "OnShowProperties", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget1_OnShowProperties.CanExecuteAsync = false;
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Window.AutoHide", propertyExplorerWorkItem, "OnActionStatusAutoHide");
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Window.Floating", propertyExplorerWorkItem, "OnActionStatusFloating");
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Window.Hide", propertyExplorerWorkItem, "OnActionStatusHide");
                Torderel.Framework.ActionModel.IActionTarget actionTarget2 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Window.AutoHide", propertyExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget2_OnActionTargetAutoHide = actionTarget2.AddNewCommand(propertyExplorerWorkItem, "OnActionTargetAutoHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget2_OnActionTargetAutoHide.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget3 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Window.Floating", propertyExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget3_OnActionTargetFloating = actionTarget3.AddNewCommand(propertyExplorerWorkItem, "OnActionTargetFloating", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget3_OnActionTargetFloating.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget4 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Window.Hide", propertyExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget4_OnActionTargetHide = actionTarget4.AddNewCommand(propertyExplorerWorkItem, "OnActionTargetHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget4_OnActionTargetHide.CanExecuteAsync = false;
            }
            return propertyExplorerWorkItem;
        }
        
        public Object TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext context, Object item, System.Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem propertyExplorerWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem)(item));
            Torderel.Framework.ActionModel.IActionManager actionManager = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context);
            if ((actionManager != null))
            {
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.RemoveActionContext(actionManager.GetActionContextLevel("WorkItem"), propertyExplorerWorkItem);
            }
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, propertyExplorerWorkItem, true);
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(propertyExplorerWorkItem)).OnTearingDown();
            var sub_WorkItemRunStarted = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            sub_WorkItemRunStarted.RemovePublication(propertyExplorerWorkItem, "WorkItemRunStarted");
            var sub_ToolWindowHostAttached = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            sub_ToolWindowHostAttached.RemovePublication(propertyExplorerWorkItem, "ToolWindowHostAttached");
            var sub_RequestToggleTheaterMode = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"];
            sub_RequestToggleTheaterMode.RemovePublication(propertyExplorerWorkItem, "RequestToggleTheaterMode");
            var sub_DockLocationChanged = propertyExplorerWorkItem.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"];
            sub_DockLocationChanged.RemoveSubscription(propertyExplorerWorkItem, "OnToolWindowDockedLocationChangedEventSubscription");
            var sub_ToolWindowHostAttached1 = propertyExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            sub_ToolWindowHostAttached1.RemoveSubscription(propertyExplorerWorkItem, "OnToolWindowHostAttached");
            return propertyExplorerWorkItem;
        }
    }
}
