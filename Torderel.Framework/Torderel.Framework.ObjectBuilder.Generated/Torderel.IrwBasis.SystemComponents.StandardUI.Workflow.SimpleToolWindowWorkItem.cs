using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowSimpleToolWindowWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            SimpleToolWindowWorkItem returnItem;
            if (alreadyExisting != null)
            {
                returnItem = (SimpleToolWindowWorkItem)alreadyExisting;
            }
            else
            {
                returnItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as SimpleToolWindowWorkItem;
                if (returnItem == null)
                {
                    returnItem = new SimpleToolWindowWorkItem(item.Services.Get<IExtendedActionManager>(true));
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
            const string generatedPublication5 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string generatedPublication6 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            const string generatedPublication7 = "topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode";
            const string generatedSubscription14 = "topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged";
            const string generatedSubscription15 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            WorkItem workItem = returnItem;
            workItem.EventTopics[generatedPublication5].AddPublication(returnItem, "WorkItemRunStarted", workItem, PublicationScope.Global);
            workItem.EventTopics[generatedPublication6].AddPublication(returnItem, "ToolWindowHostAttached", workItem, PublicationScope.Global);
            workItem.EventTopics[generatedPublication7].AddPublication(returnItem, "RequestToggleTheaterMode", workItem, PublicationScope.Global);
            workItem.EventTopics[generatedSubscription14].AddSubscription(returnItem, "OnToolWindowDockedLocationChangedEventSubscription", new Type[]
            {
                typeof(object),
                typeof(EventArgs)
            }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics[generatedSubscription15].AddSubscription(returnItem, "OnToolWindowHostAttached", new Type[]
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
            return returnItem;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            SimpleToolWindowWorkItem returnItem = (SimpleToolWindowWorkItem)item;
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, returnItem, true);
            ((IBuilderAware)returnItem).OnTearingDown();
            const string generatedPublication8 = "topic://Torderel.Irw.Kernel.WorkItemRunStarted";
            const string generatedPublication9 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            const string generatedPublication10 = "topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode";
            const string generatedSubscription18 = "topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged";
            const string generatedSubscription19 = "topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached";
            WorkItem workItem = returnItem;
            workItem.EventTopics[generatedPublication8].RemovePublication(returnItem, "WorkItemRunStarted");
            workItem.EventTopics[generatedPublication9].RemovePublication(returnItem, "ToolWindowHostAttached");
            workItem.EventTopics[generatedPublication10].RemovePublication(returnItem, "RequestToggleTheaterMode");
            workItem.EventTopics[generatedSubscription18].RemoveSubscription(returnItem, "OnToolWindowDockedLocationChangedEventSubscription");
            workItem.EventTopics[generatedSubscription19].RemoveSubscription(returnItem, "OnToolWindowHostAttached");
            return returnItem;
        }
    }
}
