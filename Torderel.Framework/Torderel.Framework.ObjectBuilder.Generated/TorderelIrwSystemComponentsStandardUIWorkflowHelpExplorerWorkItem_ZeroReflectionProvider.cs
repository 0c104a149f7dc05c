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
using Torderel.Irw.SystemComponents.AppFrame.Interface;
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
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowHelpExplorerWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem _zero_defaultCreatedObject =
                ((alreadyExisting != null)
                    ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem)alreadyExisting)
                    : ((ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) is Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem _zero_distributedObject_6
                        && _zero_distributedObject_6 != null)
                        ? ((global::Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem)_zero_distributedObject_6)
                        : new Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem(_zero_workItem_1.Services.Get<IExtendedActionManager>(true), _zero_workItem_1.Services.Get<IHelpManager>(true))));
            if (_zero_hasBuildPlan_2)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, (object)_zero_defaultCreatedObject, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, _zero_workItem_1, _zero_defaultCreatedObject);
            _zero_defaultCreatedObject.ActionManager = _zero_workItem_1.Services.Get<IActionManager>(true);
            _zero_defaultCreatedObject.ActionSourceHost = _zero_workItem_1.Services.Get<IActionSourceHost>(true);
            _zero_defaultCreatedObject.ToolWindowManager = _zero_workItem_1.Services.Get<IToolWindowManager>(true);
            _zero_defaultCreatedObject.ShellManager = _zero_workItem_1.Services.Get<IShellManager>(true);
            _zero_defaultCreatedObject.InitializeWorkItem();
            WorkItem _zero_parentWorkItem_15 = _zero_defaultCreatedObject;
            _zero_parentWorkItem_15.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(_zero_defaultCreatedObject, "WorkItemRunStarted", _zero_parentWorkItem_15, PublicationScope.Global);
            _zero_parentWorkItem_15.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddPublication(_zero_defaultCreatedObject, "ToolWindowHostAttached", _zero_parentWorkItem_15, PublicationScope.Global);
            _zero_parentWorkItem_15.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].AddPublication(_zero_defaultCreatedObject, "RequestToggleTheaterMode", _zero_parentWorkItem_15, PublicationScope.Global);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].AddSubscription(_zero_defaultCreatedObject, "OnToolWindowDockedLocationChangedEventSubscription", new Type[] {typeof(object),typeof(EventArgs)}, _zero_parentWorkItem_15, ThreadOption.UserInterface);
            ((WorkItem)_zero_defaultCreatedObject).EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddSubscription(_zero_defaultCreatedObject, "OnToolWindowHostAttached", new Type[] {typeof(object),typeof(DataEventArgs<IToolWindowHost>)}, _zero_parentWorkItem_15, ThreadOption.UserInterface);
            if (_zero_defaultCreatedObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((IBuilderAware)_zero_defaultCreatedObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_defaultCreatedObject, false);
            Torderel.Framework.ActionModel.IActionManager _zero_actionManager_16 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            Torderel.Framework.ActionModel.IActionSourceHost _zero_actionSourceHost_17 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, null);
            Torderel.Framework.ActionModel.IActionContext _zero_wiCmdContext_18 = ExtendedZeroReflectionHelper.BuildActionContext(_zero_actionManager_16, "WorkItem", false, "");
            if (_zero_wiCmdContext_18 != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "View.KnowledgeNavigatorPanel", _zero_defaultCreatedObject, "OnActionStatusHelp");
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Torderel.Irw.View.ShowOrHideHelpPanel", _zero_defaultCreatedObject, "OnActionStatusShowOrHideHelpPanel");
                IActionTarget _zero_ta_24 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "View.KnowledgeNavigatorPanel", _zero_defaultCreatedObject);
                ICommand _zero_cmd_38 = _zero_ta_24.AddNewCommand(_zero_defaultCreatedObject, "OnShowHelpToolWindow", typeof(CommandExecuter));
                _zero_cmd_38.CanExecuteAsync = false;
                IActionTarget _zero_ta_29 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Torderel.Irw.View.ShowOrHideHelpPanel", _zero_defaultCreatedObject);
                ICommand _zero_cmd_43 = _zero_ta_29.AddNewCommand(_zero_defaultCreatedObject, "OnShowOrHideHelp", typeof(CommandExecuter));
                _zero_cmd_43.CanExecuteAsync = false;
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Window.AutoHide", _zero_defaultCreatedObject, "OnActionStatusAutoHide");
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Window.Floating", _zero_defaultCreatedObject, "OnActionStatusFloating");
                ExtendedZeroReflectionHelper.BuildActionStatus(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Window.Hide", _zero_defaultCreatedObject, "OnActionStatusHide");
                IActionTarget _zero_ta_41 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Window.AutoHide", _zero_defaultCreatedObject);
                ICommand _zero_cmd_57 = _zero_ta_41.AddNewCommand(_zero_defaultCreatedObject, "OnActionTargetAutoHide", typeof(CommandExecuter));
                _zero_cmd_57.CanExecuteAsync = false;
                IActionTarget _zero_ta_46 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Window.Floating", _zero_defaultCreatedObject);
                ICommand _zero_cmd_62 = _zero_ta_46.AddNewCommand(_zero_defaultCreatedObject, "OnActionTargetFloating", typeof(CommandExecuter));
                _zero_cmd_62.CanExecuteAsync = false;
                IActionTarget _zero_ta_51 = ExtendedZeroReflectionHelper.BuildActionTarget(_zero_actionManager_16, _zero_actionSourceHost_17, _zero_wiCmdContext_18, "Window.Hide", _zero_defaultCreatedObject);
                ICommand _zero_cmd_67 = _zero_ta_51.AddNewCommand(_zero_defaultCreatedObject, "OnActionTargetHide", typeof(CommandExecuter));
                _zero_cmd_67.CanExecuteAsync = false;
            }
            return _zero_defaultCreatedObject;
        }
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem _zero_typedItem_1 = (global::Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem)item;
            Torderel.Framework.ActionModel.IActionManager _zero_actionManager_5 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            if (_zero_actionManager_5 != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(_zero_actionManager_5.GetActionContextLevel("WorkItem"), _zero_typedItem_1);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, _zero_typedItem_1, true);
            ((IBuilderAware)_zero_typedItem_1).OnTearingDown();
            WorkItem _zero_parentWorkItem_19 = _zero_typedItem_1;
            _zero_parentWorkItem_19.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(_zero_typedItem_1, "WorkItemRunStarted");
            _zero_parentWorkItem_19.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemovePublication(_zero_typedItem_1, "ToolWindowHostAttached");
            _zero_parentWorkItem_19.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].RemovePublication(_zero_typedItem_1, "RequestToggleTheaterMode");
            _zero_parentWorkItem_19.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].RemoveSubscription(_zero_typedItem_1, "OnToolWindowDockedLocationChangedEventSubscription");
            _zero_parentWorkItem_19.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemoveSubscription(_zero_typedItem_1, "OnToolWindowHostAttached");
            return _zero_typedItem_1;
        }
    }
}
