using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowStandardEditWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            StandardEditWorkItem returnItem;
            if (alreadyExisting != null)
            {
                returnItem = (StandardEditWorkItem)alreadyExisting;
            }
            else
            {
                returnItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as StandardEditWorkItem;
                if (returnItem == null)
                {
                    returnItem = new StandardEditWorkItem();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, returnItem, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, returnItem);
            returnItem.ActionManager = item.Services.Get<IActionManager>(true);
            ((WorkItem)returnItem).InitializeWorkItem();
            const string subscriberId4 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string subscriberId5 = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.CancelClicked";
            const string subscriberId6 = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SaveClicked";
            const string subscriberId7 = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SavingClicked";
            const string subscriberId8 = "topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed";
            const string subscriberId9 = "topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closing";
            WorkItem workItem = returnItem;

            workItem.EventTopics[subscriberId4].AddPublication(returnItem, "WorkItemRunStarted", workItem, PublicationScope.Global);
            workItem.EventTopics[subscriberId5].AddSubscription(returnItem, "OnCancelClicked", new Type[]
            {
                typeof(object),
                typeof(EventArgs)
            }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics[subscriberId6].AddSubscription(returnItem, "OnSaveClicked", new Type[]
            {
                typeof(object),
                typeof(DataEventArgs<object>)
            }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics[subscriberId7].AddSubscription(returnItem, "OnSavingClicked", new Type[]
            {
                typeof(object),
                typeof(SelectionChangingCancelEventArgs)
            }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics[subscriberId8].AddSubscription(returnItem, "OnShellWorkspaceClosed", new Type[]
            {
                typeof(object),
                typeof(EventArgs)
            }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics[subscriberId9].AddSubscription(returnItem, "OnShellWorkspaceClosing", new Type[]
            {
                typeof(object),
                typeof(WorkspaceCancelEventArgs)
            }, workItem, ThreadOption.UserInterface);
            if (((WorkItem)returnItem).Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((IBuilderAware)returnItem).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, false);
            return returnItem;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            StandardEditWorkItem returnItem = (StandardEditWorkItem)item;
            IActionManager itemAction = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (itemAction != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(itemAction.GetActionContextLevel("WorkItem"), returnItem);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, true);
            ((IBuilderAware)returnItem).OnTearingDown();
            const string subscriberId4 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string subscriberId5 = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.CancelClicked";
            const string subscriberId6 = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SaveClicked";
            const string subscriberId7 = "topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SavingClicked";
            const string subscriberId8 = "topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closed";
            const string subscriberId9 = "topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Closing";
            WorkItem workItem = returnItem;

            workItem.EventTopics[subscriberId4].RemovePublication(returnItem, "WorkItemRunStarted");
            workItem.EventTopics[subscriberId5].RemoveSubscription(returnItem, "OnCancelClicked");
            workItem.EventTopics[subscriberId6].RemoveSubscription(returnItem, "OnSaveClicked");
            workItem.EventTopics[subscriberId7].RemoveSubscription(returnItem, "OnSavingClicked");
            workItem.EventTopics[subscriberId8].RemoveSubscription(returnItem, "OnShellWorkspaceClosed");
            workItem.EventTopics[subscriberId9].RemoveSubscription(returnItem, "OnShellWorkspaceClosing");
            return returnItem;
        }
    }
}
