using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowStammdatenDetailsExplorerWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem item = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(key, SearchMode.Local))
                {
                    return context.Locator.Get(key);
                }
            }
            StammdatenDetailsExplorerWorkItem returnItem;
            if (alreadyExisting != null)
            {
                returnItem = (StammdatenDetailsExplorerWorkItem)alreadyExisting;
            }
            else
            {
                returnItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as StammdatenDetailsExplorerWorkItem;
                if (returnItem == null)
                {
                    returnItem = new StammdatenDetailsExplorerWorkItem(item.Services.Get<IExtendedActionManager>(true));
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, returnItem, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, returnItem);
            returnItem.ActionManager = item.Services.Get<IActionManager>(true);
            returnItem.ActionSourceHost = item.Services.Get<IActionSourceHost>(true);
            returnItem.ToolWindowManager = item.Services.Get<IToolWindowManager>(true);
            returnItem.ShellManager = item.Services.Get<IShellManager>(true);
            ((WorkItem)returnItem).InitializeWorkItem();
            const string generatedPublication14 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string generatedPublication15 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            const string generatedPublication16 = "topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode";
            const string generatedSubscription32 = "topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged";
            const string generatedSubscription33 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            WorkItem workItem = returnItem;
            workItem.EventTopics[generatedPublication14].AddPublication(returnItem, "WorkItemRunStarted", workItem, PublicationScope.Global);
            workItem.EventTopics[generatedPublication15].AddPublication(returnItem, "ToolWindowHostAttached", workItem, PublicationScope.Global);
            workItem.EventTopics[generatedPublication16].AddPublication(returnItem, "RequestToggleTheaterMode", workItem, PublicationScope.Global);
            workItem.EventTopics[generatedSubscription32].AddSubscription(returnItem, "OnToolWindowDockedLocationChangedEventSubscription", new Type[]
            {
                typeof(object),
                typeof(EventArgs)
            }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics[generatedSubscription33].AddSubscription(returnItem, "OnToolWindowHostAttached", new Type[]
            {
                typeof(object),
                typeof(DataEventArgs<IToolWindowHost>)
            }, workItem, ThreadOption.UserInterface);
            if (((WorkItem)returnItem).Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((IBuilderAware)returnItem).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, false);
            IActionManager actionManagerR = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            IActionSourceHost actionSourceHostR = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
            IActionContext actionContext = ExtendedZeroReflectionHelper.BuildActionContext(actionManagerR, "WorkItem", false, "");
            if (actionContext != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerR, actionSourceHostR, actionContext, "Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel", returnItem, "OnActionStatusShowOrHideStammdatenDetails");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerR, actionSourceHostR, actionContext, "Torderel.Irw.Common.DetailsStammdaten", returnItem, "OnActionStatusStammdatenDetails");
                IActionTarget actionTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerR, actionSourceHostR, actionContext, "Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel", returnItem);
                ICommand commandExecuter0 = actionTarget.AddNewCommand(returnItem, "OnShowOrHideStammdatenDetails", typeof(CommandExecuter));
                commandExecuter0.CanExecuteAsync = false;
                IActionTarget actionTarget1 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerR, actionSourceHostR, actionContext, "Torderel.Irw.Common.DetailsStammdaten", returnItem);
                ICommand commandExecuter1 = actionTarget1.AddNewCommand(returnItem, "OnShowStammdatenDetails", typeof(CommandExecuter));
                commandExecuter1.CanExecuteAsync = false;
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerR, actionSourceHostR, actionContext, "Window.AutoHide", returnItem, "OnActionStatusAutoHide");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerR, actionSourceHostR, actionContext, "Window.Floating", returnItem, "OnActionStatusFloating");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerR, actionSourceHostR, actionContext, "Window.Hide", returnItem, "OnActionStatusHide");
                IActionTarget actionTarget2 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerR, actionSourceHostR, actionContext, "Window.AutoHide", returnItem);
                ICommand commandExecuter2 = actionTarget2.AddNewCommand(returnItem, "OnActionTargetAutoHide", typeof(CommandExecuter));
                commandExecuter2.CanExecuteAsync = false;
                IActionTarget actionTarget3 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerR, actionSourceHostR, actionContext, "Window.Floating", returnItem);
                ICommand commandExecuter3 = actionTarget3.AddNewCommand(returnItem, "OnActionTargetFloating", typeof(CommandExecuter));
                commandExecuter3.CanExecuteAsync = false;
                IActionTarget actionTarget4 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerR, actionSourceHostR, actionContext, "Window.Hide", returnItem);
                ICommand commandExecuter4 = actionTarget4.AddNewCommand(returnItem, "OnActionTargetHide", typeof(CommandExecuter));
                commandExecuter4.CanExecuteAsync = false;
            }
            return returnItem;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            StammdatenDetailsExplorerWorkItem returnItem = (StammdatenDetailsExplorerWorkItem)item;
            IActionManager itemAction = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (itemAction != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(itemAction.GetActionContextLevel("WorkItem"), returnItem);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, true);
            ((IBuilderAware)returnItem).OnTearingDown();
            const string generatedPublication14 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string generatedPublication15 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            const string generatedPublication16 = "topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode";
            const string generatedSubscription37 = "topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged";
            const string generatedSubscription38 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            WorkItem workItem = returnItem;
            workItem.EventTopics[generatedPublication14].RemovePublication(returnItem, "WorkItemRunStarted");
            workItem.EventTopics[generatedPublication15].RemovePublication(returnItem, "ToolWindowHostAttached");
            workItem.EventTopics[generatedPublication16].RemovePublication(returnItem, "RequestToggleTheaterMode");
            workItem.EventTopics[generatedSubscription37].RemoveSubscription(returnItem, "OnToolWindowDockedLocationChangedEventSubscription");
            workItem.EventTopics[generatedSubscription38].RemoveSubscription(returnItem, "OnToolWindowHostAttached");
            return returnItem;
        }
    }
}
