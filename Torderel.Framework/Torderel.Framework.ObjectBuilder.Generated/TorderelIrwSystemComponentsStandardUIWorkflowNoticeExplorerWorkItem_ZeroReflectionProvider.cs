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
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowNoticeExplorerWorkItem_ZeroReflectionProvider : Torderel.Framework.ObjectBuilder.IZeroReflectionProvider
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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem noticeExplorerWorkItem;
            if ((alreadyExisting != null))
            {
                noticeExplorerWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem)(alreadyExisting));
            }
            else
            {
                noticeExplorerWorkItem = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem;
                if ((noticeExplorerWorkItem == null))
                    noticeExplorerWorkItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem(((Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager)(item.Services.Get(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager), true))), ((Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager)(item.Services.Get(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager), true))));
                
            }
            if (isSingleton)
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.RegisterObject(context, typeToBuild, noticeExplorerWorkItem, idToBuild);
            }
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, noticeExplorerWorkItem);
            noticeExplorerWorkItem.ActionManager = ((Torderel.Framework.ActionModel.IActionManager)(item.Services.Get(typeof(Torderel.Framework.ActionModel.IActionManager), true)));
            noticeExplorerWorkItem.ActionSourceHost = ((Torderel.Framework.ActionModel.IActionSourceHost)(item.Services.Get(typeof(Torderel.Framework.ActionModel.IActionSourceHost), true)));
            noticeExplorerWorkItem.ToolWindowManager = ((Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager)(item.Services.Get(typeof(Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager), true)));
            noticeExplorerWorkItem.ShellManager = ((Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager)(item.Services.Get(typeof(Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager), true)));
            ((Torderel.Framework.WorkItemModel.WorkItem)(noticeExplorerWorkItem)).InitializeWorkItem();
            var pub_1 = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            pub_1.AddPublication(noticeExplorerWorkItem, "WorkItemRunStarted", noticeExplorerWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var pub_2 = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            pub_2.AddPublication(noticeExplorerWorkItem, "ToolWindowHostAttached", noticeExplorerWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var pub_3 = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"];
            pub_3.AddPublication(noticeExplorerWorkItem, "RequestToggleTheaterMode", noticeExplorerWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var sub_DockLocationChanged = noticeExplorerWorkItem.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"];
            sub_DockLocationChanged.AddSubscription(noticeExplorerWorkItem, "OnToolWindowDockedLocationChangedEventSubscription", new Type[] {
                        typeof(System.Object),
                        typeof(System.EventArgs)}, noticeExplorerWorkItem, Torderel.Framework.EventModel.ThreadOption.UserInterface);
            var sub_ToolWindowHostAttached = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            sub_ToolWindowHostAttached.AddSubscription(noticeExplorerWorkItem, "OnToolWindowHostAttached", new Type[] {
                        typeof(System.Object),
                        typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowHost>)}, noticeExplorerWorkItem, Torderel.Framework.EventModel.ThreadOption.UserInterface);
            if ((noticeExplorerWorkItem.Parent == null))
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(noticeExplorerWorkItem)).OnBuiltUp(idToBuild);
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, noticeExplorerWorkItem, false);
            Torderel.Framework.ActionModel.IActionManager actionManager = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context);
            Torderel.Framework.ActionModel.IActionSourceHost actionSourceHost = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context);
            Torderel.Framework.ActionModel.IActionContext actionContext = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionContext(actionManager, "WorkItem", false, "");
            if ((actionContext != null))
            {
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "View.NotePanel", noticeExplorerWorkItem, "OnActionStatusNote");
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.View.ShowOrHideNotePanel", noticeExplorerWorkItem, "OnActionStatusShowOrHideNotePanel");
                Torderel.Framework.ActionModel.IActionTarget actionTarget = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "View.NotePanel", noticeExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget_OnShowNote = actionTarget.AddNewCommand(noticeExplorerWorkItem, "OnShowNote", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget_OnShowNote.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget1 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Torderel.Irw.View.ShowOrHideNotePanel", noticeExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget1_OnShowOrHideNotePanel = actionTarget1.AddNewCommand(noticeExplorerWorkItem, "OnShowOrHideNotePanel", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget1_OnShowOrHideNotePanel.CanExecuteAsync = false;
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Window.AutoHide", noticeExplorerWorkItem, "OnActionStatusAutoHide");
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Window.Floating", noticeExplorerWorkItem, "OnActionStatusFloating");
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Window.Hide", noticeExplorerWorkItem, "OnActionStatusHide");
                Torderel.Framework.ActionModel.IActionTarget actionTarget2 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Window.AutoHide", noticeExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget2_OnActionTargetAutoHide = actionTarget2.AddNewCommand(noticeExplorerWorkItem, "OnActionTargetAutoHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget2_OnActionTargetAutoHide.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget3 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Window.Floating", noticeExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget3_OnActionTargetFloating = actionTarget3.AddNewCommand(noticeExplorerWorkItem, "OnActionTargetFloating", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget3_OnActionTargetFloating.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget4 = Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Window.Hide", noticeExplorerWorkItem);
                Torderel.Framework.ActionModel.ICommand actionTarget4_OnActionTargetHide = actionTarget4.AddNewCommand(noticeExplorerWorkItem, "OnActionTargetHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                actionTarget4_OnActionTargetHide.CanExecuteAsync = false;
            }
            return noticeExplorerWorkItem;
        }
        
        public Object TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext context, Object item, System.Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem noticeExplorerWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem)(item));
            Torderel.Framework.ActionModel.IActionManager actionManager = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context);
            if ((actionManager != null))
            {
                Torderel.Framework.ObjectBuilder.ExtendedZeroReflectionHelper.RemoveActionContext(actionManager.GetActionContextLevel("WorkItem"), noticeExplorerWorkItem);
            }
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, noticeExplorerWorkItem, true);
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(noticeExplorerWorkItem)).OnTearingDown();
            var sub_WorkItemRunStarted = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            sub_WorkItemRunStarted.RemovePublication(noticeExplorerWorkItem, "WorkItemRunStarted");
            var sub_ToolWindowHostAttached = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            sub_ToolWindowHostAttached.RemovePublication(noticeExplorerWorkItem, "ToolWindowHostAttached");
            var sub_RequestToggleTheaterMode = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"];
            sub_RequestToggleTheaterMode.RemovePublication(noticeExplorerWorkItem, "RequestToggleTheaterMode");
            var sub_DockLocationChanged = noticeExplorerWorkItem.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"];
            sub_DockLocationChanged.RemoveSubscription(noticeExplorerWorkItem, "OnToolWindowDockedLocationChangedEventSubscription");
            var sub_ToolWindowHostAttached1 = noticeExplorerWorkItem.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"];
            sub_ToolWindowHostAttached1.RemoveSubscription(noticeExplorerWorkItem, "OnToolWindowHostAttached");
            return noticeExplorerWorkItem;
        }
    }
}
