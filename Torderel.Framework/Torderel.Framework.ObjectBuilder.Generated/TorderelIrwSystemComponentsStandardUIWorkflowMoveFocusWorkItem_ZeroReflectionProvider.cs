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
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowMoveFocusWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem _zero_defaultCreatedObject =
                ((alreadyExisting != null)
                    ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem)alreadyExisting)
                    : ((ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) is Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem _zero_distributedObject_6
                        && _zero_distributedObject_6 != null)
                        ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem)_zero_distributedObject_6)
                        : new Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem()));
            if (_zero_hasBuildPlan_2)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, (object)_zero_defaultCreatedObject, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, _zero_workItem_1, _zero_defaultCreatedObject);
            _zero_defaultCreatedObject.ActionManager = _zero_workItem_1.Services.Get<IActionManager>(true);
            _zero_defaultCreatedObject.InitializeWorkItem();
            WorkItem _zero_parentWorkItem_10 = _zero_defaultCreatedObject;
            _zero_parentWorkItem_10.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(_zero_defaultCreatedObject, "WorkItemRunStarted", _zero_parentWorkItem_10, PublicationScope.Global);
            if (_zero_defaultCreatedObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((IBuilderAware)_zero_defaultCreatedObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_defaultCreatedObject, false);
            Torderel.Framework.ActionModel.IActionManager _zero_actionManager_11 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            Torderel.Framework.ActionModel.IActionSourceHost _zero_actionSourceHost_12 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, null);
            Torderel.Framework.ActionModel.IActionContext _zero_wiCmdContext_13 = ExtendedZeroReflectionHelper.BuildActionContext(_zero_actionManager_11, "WorkItem", false, "");
            if (_zero_wiCmdContext_13 != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_11, _zero_actionSourceHost_12, _zero_wiCmdContext_13, "View.GoToNextPanel", _zero_defaultCreatedObject, "OnActionMoveFocusStatus");
                IActionTarget _zero_ta_14 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_11, _zero_actionSourceHost_12, _zero_wiCmdContext_13, "View.GoToNextPanel", _zero_defaultCreatedObject);
                ICommand _zero_cmd_17 = _zero_ta_14.AddNewCommand(_zero_defaultCreatedObject, "OnMoveFocus", typeof(CommandExecuter));
                _zero_cmd_17.CanExecuteAsync = false;
            }
            return _zero_defaultCreatedObject;
        }
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem _zero_typedItem_1 = (global::Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem)item;
            Torderel.Framework.ActionModel.IActionManager _zero_actionManager_5 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            if (_zero_actionManager_5 != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(_zero_actionManager_5.GetActionContextLevel("WorkItem"), _zero_typedItem_1);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_typedItem_1, true);
            ((IBuilderAware)_zero_typedItem_1).OnTearingDown();
            WorkItem _zero_parentWorkItem_13 = _zero_typedItem_1;
            _zero_parentWorkItem_13.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(_zero_typedItem_1, "WorkItemRunStarted");
            return _zero_typedItem_1;
        }
    }
}
