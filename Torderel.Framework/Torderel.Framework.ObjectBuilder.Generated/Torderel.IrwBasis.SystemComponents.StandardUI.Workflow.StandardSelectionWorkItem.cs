using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowStandardSelectionWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            StandardSelectionWorkItem returnItem;
            if (alreadyExisting != null)
            {
                returnItem = (StandardSelectionWorkItem)alreadyExisting;
            }
            else
            {
                returnItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as StandardSelectionWorkItem;
                if (returnItem == null)
                {
                    returnItem = new StandardSelectionWorkItem();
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
            const string subscriberId5 = "Torderel.Irw.SystemComponents.StandardUI.StandardSelection.DialogClosing";
            WorkItem workItem = returnItem;

            workItem.EventTopics[subscriberId4].AddPublication(returnItem, "WorkItemRunStarted", workItem, PublicationScope.Global);
            workItem.EventTopics[subscriberId5].AddSubscription(returnItem, "StandardSelectionDialogClosing", new Type[]
            {
                typeof(object),
                typeof(DataEventArgs<StandardSelectionDialogResult>)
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
            StandardSelectionWorkItem returnItem = (StandardSelectionWorkItem)item;
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, true);
            ((IBuilderAware)returnItem).OnTearingDown();
            const string subscriberId4 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string subscriberId5 = "Torderel.Irw.SystemComponents.StandardUI.StandardSelection.DialogClosing";
            WorkItem workItem = returnItem;

            workItem.EventTopics[subscriberId4].RemovePublication(returnItem, "WorkItemRunStarted");
            workItem.EventTopics[subscriberId5].RemoveSubscription(returnItem, "StandardSelectionDialogClosing");
            return returnItem;
        }
    }
}
