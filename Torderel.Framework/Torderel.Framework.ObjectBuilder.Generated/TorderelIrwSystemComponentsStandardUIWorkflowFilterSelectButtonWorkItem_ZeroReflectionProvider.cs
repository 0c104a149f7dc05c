using System;
using System.CodeDom.Compiler;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.StandardUI;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Workflow;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace Torderel.Framework.ObjectBuilder.Generated
{
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowFilterSelectButtonWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem _zero_defaultCreatedObject =
                ((alreadyExisting != null)
                    ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem)alreadyExisting)
                    : ((ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) is Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem _zero_distributedObject_6
                        && _zero_distributedObject_6 != null)
                        ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem)_zero_distributedObject_6)
                        : new Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem(_zero_workItem_1.Services.Get<IFilterManager>(true), _zero_workItem_1.Services.Get<ICommandBarManager>(true), _zero_workItem_1.Services.Get<IExtendedPresentationManager>(true))));
            if (_zero_hasBuildPlan_2)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, (object)_zero_defaultCreatedObject, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, _zero_workItem_1, _zero_defaultCreatedObject);
            _zero_defaultCreatedObject.ActionManager = _zero_workItem_1.Services.Get<IActionManager>(true);
            _zero_defaultCreatedObject.InitializeWorkItem();
            WorkItem _zero_parentWorkItem_10 = _zero_defaultCreatedObject;
            _zero_parentWorkItem_10.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(_zero_defaultCreatedObject, "WorkItemRunStarted", _zero_parentWorkItem_10, PublicationScope.Global);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemCompontents.StandardUI.FilterOnEditableFilterReset"].AddSubscription(_zero_defaultCreatedObject, "EditableFilterReset", new Type[] {typeof(object),typeof(FilterEventArgs<IFilter>)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked"].AddSubscription(_zero_defaultCreatedObject, "FilterCancelClicked", new Type[] {typeof(object),typeof(EventArgs)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterOnDropDownClick"].AddSubscription(_zero_defaultCreatedObject, "FilterDropDownClicked", new Type[] {typeof(object),typeof(DataEventArgs<string>)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue"].AddSubscription(_zero_defaultCreatedObject, "FilterExecuteClicked", new Type[] {typeof(object),typeof(EventArgs)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked"].AddSubscription(_zero_defaultCreatedObject, "FilterOkClicked", new Type[] {typeof(object),typeof(DataEventArgs<string[]>)}, _zero_parentWorkItem_10, ThreadOption.UserInterface);
            if (_zero_defaultCreatedObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((IBuilderAware)_zero_defaultCreatedObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_defaultCreatedObject, false);
            Torderel.Framework.ActionModel.IActionManager _zero_actionManager_12 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            Torderel.Framework.ActionModel.IActionSourceHost _zero_actionSourceHost_13 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, null);
            Torderel.Framework.ActionModel.IActionContext _zero_wiCmdContext_14 = ExtendedZeroReflectionHelper.BuildActionContext(_zero_actionManager_12, "WorkItem", false, "");
            if (_zero_wiCmdContext_14 != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Torderel.Irw.Common.Bearbeiten.FilterAnwenden", _zero_defaultCreatedObject, "FilterAnlesenStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Edit.FilterEdit", _zero_defaultCreatedObject, "FilterAnlesenStatus");
                IActionTarget _zero_ta_19 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Torderel.Irw.Common.Bearbeiten.FilterAnwenden", _zero_defaultCreatedObject);
                ICommand _zero_cmd_29 = _zero_ta_19.AddNewCommand(_zero_defaultCreatedObject, "FilterAnwenden", typeof(CommandExecuter));
                _zero_cmd_29.CanExecuteAsync = false;
                IActionTarget _zero_ta_24 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", _zero_defaultCreatedObject);
                ICommand _zero_cmd_34 = _zero_ta_24.AddNewCommand(_zero_defaultCreatedObject, "FilterClicked", typeof(CommandExecuter));
                _zero_cmd_34.CanExecuteAsync = false;
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Edit.FilterNew", _zero_defaultCreatedObject, "FilterVerwaltenStatus");
                IActionTarget _zero_ta_29 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Torderel.Irw.Common.StandardUI.FilterSelection.ManageFilter", _zero_defaultCreatedObject);
                ICommand _zero_cmd_39 = _zero_ta_29.AddNewCommand(_zero_defaultCreatedObject, "ManageFilter", typeof(CommandExecuter));
                _zero_cmd_39.CanExecuteAsync = false;
                IActionTarget _zero_ta_34 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Edit.FilterEdit", _zero_defaultCreatedObject);
                ICommand _zero_cmd_44 = _zero_ta_34.AddNewCommand(_zero_defaultCreatedObject, "ManageFilter", typeof(CommandExecuter));
                _zero_cmd_44.CanExecuteAsync = false;
                IActionTarget _zero_ta_39 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_12, _zero_actionSourceHost_13, _zero_wiCmdContext_14, "Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter", _zero_defaultCreatedObject);
                ICommand _zero_cmd_49 = _zero_ta_39.AddNewCommand(_zero_defaultCreatedObject, "NewFilter", typeof(CommandExecuter));
                _zero_cmd_49.CanExecuteAsync = false;
            }
            return _zero_defaultCreatedObject;
        }
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem _zero_typedItem_1 = (global::Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem)item;
            Torderel.Framework.ActionModel.IActionManager _zero_actionManager_5 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            if (_zero_actionManager_5 != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(_zero_actionManager_5.GetActionContextLevel("WorkItem"), _zero_typedItem_1);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_typedItem_1, true);
            ((IBuilderAware)_zero_typedItem_1).OnTearingDown();
            WorkItem _zero_parentWorkItem_13 = _zero_typedItem_1;
            _zero_parentWorkItem_13.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(_zero_typedItem_1, "WorkItemRunStarted");
            _zero_parentWorkItem_13.EventTopics["Torderel.Irw.SystemCompontents.StandardUI.FilterOnEditableFilterReset"].RemoveSubscription(_zero_typedItem_1, "EditableFilterReset");
            _zero_parentWorkItem_13.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked"].RemoveSubscription(_zero_typedItem_1, "FilterCancelClicked");
            _zero_parentWorkItem_13.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterOnDropDownClick"].RemoveSubscription(_zero_typedItem_1, "FilterDropDownClicked");
            _zero_parentWorkItem_13.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue"].RemoveSubscription(_zero_typedItem_1, "FilterExecuteClicked");
            _zero_parentWorkItem_13.EventTopics["Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked"].RemoveSubscription(_zero_typedItem_1, "FilterOkClicked");
            return _zero_typedItem_1;
        }
    }
}
