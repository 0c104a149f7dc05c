using System;
using System.CodeDom.Compiler;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.StandardUI;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowFilterDialogWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            global::Torderel.Framework.WorkItemModel.WorkItem _zero_workItem_1 = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, null);
            bool _zero_hasBuildPlan_2 = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            DependencyResolutionLocatorKey _zero_buildKey_3;
            if (_zero_hasBuildPlan_2)
            {
                _zero_buildKey_3 = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (((IReadableLocator)context.Locator).Contains(_zero_buildKey_3, SearchMode.Local))
                {
                    return context.Locator.Get(_zero_buildKey_3);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem _zero_defaultCreatedObject =
                ((alreadyExisting != null)
                    ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem)alreadyExisting)
                    : ((ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) is Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem _zero_distributedObject_6
                        && _zero_distributedObject_6 != null)
                        ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem)_zero_distributedObject_6)
                        : new Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem(_zero_workItem_1.Services.Get<global::Torderel.Framework.WorkItemModel.IWorkItemManager>(true))));
            if (_zero_hasBuildPlan_2)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, (object)_zero_defaultCreatedObject, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, _zero_workItem_1, _zero_defaultCreatedObject);
            _zero_defaultCreatedObject.ActionManager = _zero_workItem_1.Services.Get<IActionManager>(true);
            _zero_defaultCreatedObject.InitializeWorkItem();
            WorkItem _zero_parentWorkItem_10 = _zero_defaultCreatedObject;
            _zero_parentWorkItem_10.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(_zero_defaultCreatedObject, "WorkItemRunStarted", _zero_parentWorkItem_10, PublicationScope.Global);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked"].AddSubscription(_zero_defaultCreatedObject, "FilterCancelClicked", new Type[] {typeof(object),typeof(EventArgs)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue"].AddSubscription(_zero_defaultCreatedObject, "FilterExecuteClicked", new Type[] {typeof(object),typeof(EventArgs)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked"].AddSubscription(_zero_defaultCreatedObject, "FilterOkClicked", new Type[] {typeof(object),typeof(DataEventArgs<string[]>)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter"].AddSubscription(_zero_defaultCreatedObject, "OnResetFilter", new Type[] {typeof(object),typeof(EventArgs)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            if (_zero_defaultCreatedObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((IBuilderAware)_zero_defaultCreatedObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_defaultCreatedObject, false);
            return _zero_defaultCreatedObject;
        }
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem _zero_typedItem_1 = (global::Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem)item;
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_typedItem_1, true);
            ((IBuilderAware)_zero_typedItem_1).OnTearingDown();
            WorkItem _zero_parentWorkItem_11 = _zero_typedItem_1;
            _zero_parentWorkItem_11.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(_zero_typedItem_1, "WorkItemRunStarted");
            _zero_parentWorkItem_11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked"].RemoveSubscription(_zero_typedItem_1, "FilterCancelClicked");
            _zero_parentWorkItem_11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue"].RemoveSubscription(_zero_typedItem_1, "FilterExecuteClicked");
            _zero_parentWorkItem_11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked"].RemoveSubscription(_zero_typedItem_1, "FilterOkClicked");
            _zero_parentWorkItem_11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter"].RemoveSubscription(_zero_typedItem_1, "OnResetFilter");
            return _zero_typedItem_1;
        }
    }
}
