using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowRotationModeWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem returnItem;
            if (alreadyExisting != null)
            {
                returnItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem)alreadyExisting;
            }
            else
            {
                returnItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem;
                if (returnItem == null)
                {
                    returnItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, returnItem, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, returnItem);
            returnItem.ActionManager = item.Services.Get<IActionManager>(true);
            ((WorkItem)returnItem).InitializeWorkItem();
            const string subscriberId5 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            WorkItem workItem = returnItem;

            workItem.EventTopics[subscriberId5].AddPublication(returnItem, "WorkItemRunStarted", workItem, PublicationScope.Global);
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
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerR, actionSourceHostR, actionContext, "View.GoToSheetOrPanel", returnItem, "OnActionStatusGotoSheetOrPanel");
                IActionTarget actionTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerR, actionSourceHostR, actionContext, "View.GoToSheetOrPanel", returnItem);
                ICommand commandExecuter0 = actionTarget.AddNewCommand(returnItem, "OnGotoSheetOrPanel", typeof(CommandExecuter));
                commandExecuter0.CanExecuteAsync = false;
            }
            return returnItem;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem returnItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem)item;
            IActionManager itemAction = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (itemAction != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(itemAction.GetActionContextLevel("WorkItem"), returnItem);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, true);
            ((IBuilderAware)returnItem).OnTearingDown();
            const string subscriberId5 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            WorkItem workItem = returnItem;

            workItem.EventTopics[subscriberId5].RemovePublication(returnItem, "WorkItemRunStarted");
            return returnItem;
        }
    }
}
