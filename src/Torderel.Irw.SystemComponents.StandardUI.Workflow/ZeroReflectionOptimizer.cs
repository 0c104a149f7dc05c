// The builder finds optimizers by the simple class name in any namespace; this one stands apart
// from the presentation part's optimizer so that both are found.
namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
  using System;
  using System.CodeDom.Compiler;
  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.SystemComponents.StandardUI.Workflow;

  [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe","4.0.0.0")]
  public static class ZeroReflectionOptimizer
  {
    public static Torderel.Framework.ObjectBuilder.IZeroReflectionProvider GetZeroReflectionProvider(System.Type reflectedType)
    {
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.ContextLinkExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowContextLinkExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowDataQualityExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowDetailsExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowDetailsNavigatorWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowExtendedFilterWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterDialogWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowFilterDialogWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.FilterSelectButtonWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowFilterSelectButtonWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.HelpExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowHelpExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.MoveFocusWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowMoveFocusWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowNotepadWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.NoticeExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowNoticeExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowPropertyExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowPropertyNavigatorWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.RotationModeWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowRotationModeWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.SimpleToolWindowWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowSimpleToolWindowWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.StammdatenDetailsExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowStammdatenDetailsExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.StandardEditWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowStandardEditWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.StandardSelectionWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowStandardSelectionWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.StandardStatusBarWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowStandardStatusBarWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.StandardWindowMenuDefaultStatusWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowStandardWindowMenuDefaultStatusWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.StandardWindowMenuWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowStandardWindowMenuWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowTemplateWizardWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowTheatreModeWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowUniversalNavigatorWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowValidHistoryExplorerWorkItem_ZeroReflectionProvider();
      if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem)) return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowWizardWorkItem_ZeroReflectionProvider();
      return null;
    }
  }
}
namespace Torderel.Framework.ObjectBuilder.Generated
{
  using System;
  using System.CodeDom.Compiler;
  using Torderel.Framework;
  using Torderel.Framework.ActionModel;
  using Torderel.Framework.EventModel;
  using Torderel.Framework.ObjectBuilder;
  using Torderel.Framework.PresentationModel.ToolWindows;
  using Torderel.Framework.ServiceModel;
  using Torderel.Framework.WorkItemModel;
  using Torderel.Irw.Kernel;
  using Torderel.Irw.SystemComponents.AppFrame.Interface;
  using Torderel.Irw.SystemComponents.StandardUI.Interface;
  using Torderel.Irw.SystemComponents.StandardUI.Workflow;

  [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe","4.0.0.0")]
  public sealed class TorderelIrwSystemComponentsStandardUIWorkflowContextLinkExplorerWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
  {
    public object BuildUp(IBuilderContext context, System.Type typeToBuild, object alreadyExisting, string idToBuild)
    {
      WorkItem containerWorkItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
      bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
      if (isSingleton)
      {
        DependencyResolutionLocatorKey serviceKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
        if (context.Locator.Contains(serviceKey,SearchMode.Local))
        {
          return context.Locator.Get(serviceKey);
        }
      }
      ContextLinkExplorerWorkItem ptr;
      if (alreadyExisting != null) {
        ptr = ((ContextLinkExplorerWorkItem)(alreadyExisting));
      }
      else {
        ptr = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as ContextLinkExplorerWorkItem;
        if (ptr == null) ptr = new ContextLinkExplorerWorkItem();
      }
      if (isSingleton)
      {
        ZeroReflectionHelper.RegisterObject(context, typeToBuild, ptr, idToBuild);
      }
      ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, containerWorkItem, ptr);
      ptr.ActionManager = containerWorkItem.Services.Get<IActionManager>(true);
      ptr.ExtendedActionManager = containerWorkItem.Services.Get<IExtendedActionManager>(true);
      ptr.ContextLinkManager = containerWorkItem.Services.Get<IContextLinkManager>(true);
      ptr.ActionSourceHost = containerWorkItem.Services.Get<IActionSourceHost>(true);
      ptr.ToolWindowManager = containerWorkItem.Services.Get<IToolWindowManager>(true);
      ptr.ShellManager = containerWorkItem.Services.Get<IShellManager>(true);
      ptr.InitializeWorkItem();
      ptr.Initialize();
      WorkItem ptr1 = ptr;
      ptr1.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(ptr,"WorkItemRunStarted",ptr1,PublicationScope.Global);
      ptr1.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddPublication(ptr,"ToolWindowHostAttached",ptr1,PublicationScope.Global);
      ptr1.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].AddPublication(ptr,"RequestToggleTheaterMode",ptr1,PublicationScope.Global);
      ptr1.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorer.BeforeActionExecuted"].AddSubscription(ptr,"OnBeforeActionExecuted",new System.Type[]{typeof(object), typeof(DataEventArgs<String>)},ptr1,ThreadOption.UserInterface);
      ptr1.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].AddSubscription(ptr,"OnToolWindowDockedLocationChangedEventSubscription",new System.Type[]{typeof(object), typeof(System.EventArgs)},ptr1,ThreadOption.UserInterface);
      ptr1.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddSubscription(ptr,"OnToolWindowHostAttached",new System.Type[]{typeof(object), typeof(DataEventArgs<IToolWindowHost>)},ptr1,ThreadOption.UserInterface);
      if (ptr.Parent == null)
      {
        ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
      }
      ((IBuilderAware)(ptr)).OnBuiltUp(idToBuild);
      ZeroReflectionHelper.HandleObjectBuiltNotification(context, ptr, false);
      IActionManager actionManagerForActionTargets = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
      IActionSourceHost actionSourceHostForActionTargets = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
      IActionContext actionContextForActionTargets = ExtendedZeroReflectionHelper.BuildActionContext(actionManagerForActionTargets, "WorkItem", false, "");
      if (actionContextForActionTargets != null)
      {
        ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "View.ContextualLinksPanel", ptr, "OnActionStatusContextLinks");
        ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Torderel.Irw.View.ShowOrHideContextLinksPanel", ptr, "OnActionStatusShowOrHideContextLinksPanel");
        IActionTarget actionTarget3456 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "View.ContextualLinksPanel", ptr);
        ICommand command4252 = actionTarget3456.AddNewCommand(ptr,"OnShowContextLinks",typeof(CommandExecuter));
        command4252.CanExecuteAsync=false;
        IActionTarget actionTarget4253 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Torderel.Irw.View.ShowOrHideContextLinksPanel", ptr);
        ICommand command4254 = actionTarget4253.AddNewCommand(ptr,"OnShowOrHideContextLinks",typeof(CommandExecuter));
        command4254.CanExecuteAsync=false;
        ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Window.AutoHide", ptr, "OnActionStatusAutoHide");
        ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Window.Floating", ptr, "OnActionStatusFloating");
        ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Window.Hide", ptr, "OnActionStatusHide");
        IActionTarget actionTarget5677 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Window.AutoHide", ptr);
        ICommand command5678 = actionTarget5677.AddNewCommand(ptr,"OnActionTargetAutoHide",typeof(CommandExecuter));
        command5678.CanExecuteAsync=false;
        IActionTarget actionTarget5679 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Window.Floating", ptr);
        ICommand command5680 = actionTarget5679.AddNewCommand(ptr,"OnActionTargetFloating",typeof(CommandExecuter));
        command5680.CanExecuteAsync=false;
        IActionTarget actionTarget5681 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerForActionTargets, actionSourceHostForActionTargets, actionContextForActionTargets, "Window.Hide", ptr);
        ICommand command5682 = actionTarget5681.AddNewCommand(ptr,"OnActionTargetHide",typeof(CommandExecuter));
        command5682.CanExecuteAsync=false;
      }
      return ptr;
    }

    public object TearDown(IBuilderContext context, object item, System.Type type)
    {
      ContextLinkExplorerWorkItem containerWorkItem = ((ContextLinkExplorerWorkItem)(item));
      IActionManager actionManagerForActionTargets = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
      if (actionManagerForActionTargets != null)
      {
        ExtendedZeroReflectionHelper.RemoveActionContext(actionManagerForActionTargets.GetActionContextLevel("WorkItem"), containerWorkItem);
      }
      ZeroReflectionHelper.HandleObjectBuiltNotification(context, containerWorkItem, true);
      ((IBuilderAware)(containerWorkItem)).OnTearingDown();
      WorkItem ptr = containerWorkItem;
      ptr.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(containerWorkItem,"WorkItemRunStarted");
      ptr.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemovePublication(containerWorkItem,"ToolWindowHostAttached");
      ptr.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].RemovePublication(containerWorkItem,"RequestToggleTheaterMode");
      ptr.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.ContextLinkExplorer.BeforeActionExecuted"].RemoveSubscription(containerWorkItem,"OnBeforeActionExecuted");
      ptr.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].RemoveSubscription(containerWorkItem,"OnToolWindowDockedLocationChangedEventSubscription");
      ptr.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemoveSubscription(containerWorkItem,"OnToolWindowHostAttached");
      return containerWorkItem;
    }
  }
}
