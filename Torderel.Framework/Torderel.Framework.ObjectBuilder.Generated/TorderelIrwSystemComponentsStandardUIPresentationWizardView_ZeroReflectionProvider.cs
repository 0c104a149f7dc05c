namespace Torderel.Framework.ObjectBuilder.Generated
{
    using System;
    using System.Linq;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework;
    using Torderel.Irw.SystemComponents.StandardUI.Presentation;
    using Torderel.Framework.EventModel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationWizardView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            object returnValue;
            WorkItem localizationWorkItem = ZeroReflectionHelper.GetItem<WorkItem>(context);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                var locatorKeyLocate = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKeyLocate, Torderel.Framework.ObjectBuilder.SearchMode.Local))
                {
                    return context.Locator.Get(locatorKeyLocate);
                }
            }
            var result = (alreadyExisting != null) ? (WizardView) alreadyExisting : 
                ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as WizardView ?? new WizardView(localizationWorkItem.Services.Get<IExtendedPresentationManager>(true));
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, result, idToBuild);
            }
            
            CreateNewAttribute createNewAttributeView12Controller = new CreateNewAttribute();
            var createNewAttributeView12ControllerValue = createNewAttributeView12Controller.CreateParameter(typeof(WizardController)).GetValue(context);
            result.Controller = (WizardController) createNewAttributeView12ControllerValue;
            
            result.WorkItem = (Torderel.Framework.PresentationModel.UIWorkItem) localizationWorkItem.Services.Get(typeof(Torderel.Framework.PresentationModel.UIWorkItem), true);
            
            result.InjectionMethod();
            result.InitializeControlProperties();
            Torderel.Framework.WorkItemModel.WorkItem eventTopicOwner = localizationWorkItem;
            eventTopicOwner.EventTopics["topic://Torderel.IrwBasis.SystemComponents.StandardUI.Wizard.RefreshButtonStates"].AddSubscription(result,
                "RefreshButtonStates", new Type[] {
                                                                typeof(object),
                                                                   typeof(System.EventArgs)},
                eventTopicOwner, ThreadOption.UserInterface);
            
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, result, idToBuild, false);
            ((IBuilderAware)result).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, result, false);
            
            IActionManager actionManagerInstanceForId = ZeroReflectionHelper.GetItem<IActionManager>(context);
            IActionSourceHost rootItemManagerInstance = ZeroReflectionHelper.GetItem<IActionSourceHost>(context);
            IActionContext actionContextForLevel = ExtendedZeroReflectionHelper.BuildActionContext(actionManagerInstanceForId, "View", false, "");
            if (actionContextForLevel != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Torderel.Irw.SystemComponents.StandardUI.Wizard.Cancel", result, "ActionStatusWizardCancelButton");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Torderel.Irw.SystemComponents.StandardUI.Wizard.Finish", result, "ActionStatusWizardFinishButton");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Torderel.Irw.SystemComponents.StandardUI.Wizard.Next", result, "ActionStatusWizardNextButton");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Torderel.Irw.SystemComponents.StandardUI.Wizard.Previous", result, "ActionStatusWizardPreviousButton");
                IActionTarget targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop1 =
                    ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerInstanceForId, rootItemManagerInstance,
                    actionContextForLevel, "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DropdownButtonButtonDrop1", result);

                var targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop1Command =
                    targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop1.AddNewCommand(result,
                    "ExtendedButtonFinishDrop1", typeof(CommandExecuter));
                targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop1Command.CanExecuteAsync = false;
                IActionTarget targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop2 =
                    ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerInstanceForId, rootItemManagerInstance,
                    actionContextForLevel, "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DropdownButtonButtonDrop2", result);

                var targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop2Command =
                    targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop2.AddNewCommand(result,
                    "ExtendedButtonFinishDrop2", typeof(CommandExecuter));
                targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop2Command.CanExecuteAsync = false;
                IActionTarget targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop3 =
                    ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerInstanceForId, rootItemManagerInstance,
                    actionContextForLevel, "Torderel.Irw.SystemComponents.StandardUI.InternalShares.DropdownButtonButtonDrop3", result);

                var targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop3Command =
                    targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop3.AddNewCommand(result,
                    "ExtendedButtonFinishDrop3", typeof(CommandExecuter));
                targetTorderelIrwSystemComponentsStandardUIInternalSharesDropdownButtonButtonDrop3Command.CanExecuteAsync = false;
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Edit.Copy", result, "OnActionStatusHandlerCopy");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Edit.Cut", result, "OnActionStatusHandlerCut");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManagerInstanceForId, rootItemManagerInstance, actionContextForLevel,
                    "Edit.Paste", result, "OnActionStatusHandlerPaste");
                IActionTarget targetTorderelIrwSystemComponentsStandardUIWizardCopy =
                    ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerInstanceForId, rootItemManagerInstance,
                    actionContextForLevel, "Edit.Copy", result);

                var targetTorderelIrwSystemComponentsStandardUIWizardCopyCommand =
                    targetTorderelIrwSystemComponentsStandardUIWizardCopy.AddNewCommand(result,
                    "OnActionTargetCopy", typeof(CommandExecuter));
                targetTorderelIrwSystemComponentsStandardUIWizardCopyCommand.CanExecuteAsync = false;
                IActionTarget targetTorderelIrwSystemComponentsStandardUIWizardCut =
                    ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerInstanceForId, rootItemManagerInstance,
                    actionContextForLevel, "Edit.Cut", result);

                var targetTorderelIrwSystemComponentsStandardUIWizardCutCommand =
                    targetTorderelIrwSystemComponentsStandardUIWizardCut.AddNewCommand(result,
                    "OnActionTargetCut", typeof(CommandExecuter));
                targetTorderelIrwSystemComponentsStandardUIWizardCutCommand.CanExecuteAsync = false;
                IActionTarget targetTorderelIrwSystemComponentsStandardUIWizardPaste =
                    ExtendedZeroReflectionHelper.BuildActionTarget(actionManagerInstanceForId, rootItemManagerInstance,
                    actionContextForLevel, "Edit.Paste", result);

                var targetTorderelIrwSystemComponentsStandardUIWizardPasteCommand =
                    targetTorderelIrwSystemComponentsStandardUIWizardPaste.AddNewCommand(result,
                    "OnActionTargetPaste", typeof(CommandExecuter));
                targetTorderelIrwSystemComponentsStandardUIWizardPasteCommand.CanExecuteAsync = false;
            }
            
            returnValue = result;
            
            return returnValue;
        }
        
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            var workItemForObject = (WizardView) item;
            IActionManager actionManagerInstanceForId = ZeroReflectionHelper.GetItem<IActionManager>(context);
            if (actionManagerInstanceForId != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(actionManagerInstanceForId.GetActionContextLevel("View"), workItemForObject);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItemForObject, true);
            ((IBuilderAware)workItemForObject).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, workItemForObject, null, true);
            
            Torderel.Framework.WorkItemModel.WorkItem eventTopicOwnerForWeakEventUnregistration =
                ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context);
            eventTopicOwnerForWeakEventUnregistration.EventTopics["topic://Torderel.IrwBasis.SystemComponents.StandardUI.Wizard.RefreshButtonStates"].RemoveSubscription(workItemForObject, "RefreshButtonStates");
            return workItemForObject;
        }
    }
}
