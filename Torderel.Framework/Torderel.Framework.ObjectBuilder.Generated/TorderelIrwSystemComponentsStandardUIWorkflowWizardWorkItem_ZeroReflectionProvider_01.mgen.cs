namespace Torderel.Framework.ObjectBuilder.Generated {
    using System;
    using System.CodeDom.Compiler;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.Diagnostics;
    
    // Class Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIWorkflowWizardWorkItem_ZeroReflectionProvider
    /// <summary>Zero-Reflection provider for Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem</summary>
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowWizardWorkItem_ZeroReflectionProvider : IZeroReflectionProvider {
        
        #region IZeroReflectionProvider Members
        
        /// <summary>Implements .NET dynamic building for the class Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem</summary>
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild) {
            // Gets the parent work item
            Torderel.Framework.WorkItemModel.WorkItem GenVar_UIWorkItem_VAR_1 = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, (string)null);

            // checks whether this is a singleton to retrieve a possibly already built object
            bool GenVar_IsSingleton_VAR_2 = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            
            if (GenVar_IsSingleton_VAR_2)
            {
                DependencyResolutionLocatorKey key = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(key, SearchMode.Local)) {
                    return context.Locator.Get(key);
                }
            }
            
            // Initializing the to be build up instance 
            Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem GenVar_TypedNewObject_VAR;
            
            if (alreadyExisting != null) {
                GenVar_TypedNewObject_VAR = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem)(alreadyExisting));
            }
            else {
                // checks whether the object should be taken from the remote service invocation context otherwise continues in the normal way
                GenVar_TypedNewObject_VAR = (ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem);
                
                if (GenVar_TypedNewObject_VAR == null) {
                    GenVar_TypedNewObject_VAR = new Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem();
                }
                // end remote service startup
            }
            
            if (GenVar_IsSingleton_VAR_2)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, GenVar_TypedNewObject_VAR, idToBuild);
            }

            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, GenVar_UIWorkItem_VAR_1, GenVar_TypedNewObject_VAR);
            GenVar_TypedNewObject_VAR.ActionManager = GenVar_UIWorkItem_VAR_1.Services.Get<Torderel.Framework.ActionModel.IActionManager>(true);
            ((Torderel.Framework.WorkItemModel.WorkItem)(GenVar_TypedNewObject_VAR)).InitializeWorkItem();
            
                Torderel.Framework.WorkItemModel.WorkItem wi = GenVar_TypedNewObject_VAR;
                wi.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(GenVar_TypedNewObject_VAR, "WorkItemRunStarted", wi, Torderel.Framework.EventModel.PublicationScope.Global);
                wi.EventTopics["topic://Torderel.IrwBasis.SystemComponents.StandardUI.Wizard.RefreshButtonStates"].AddPublication(GenVar_TypedNewObject_VAR, "PublishRefreshButtonStates", wi, Torderel.Framework.EventModel.PublicationScope.WorkItem);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxCloseCheckedChanged"].AddSubscription(GenVar_TypedNewObject_VAR, "OnCheckBoxCloseCheckedChanged", new Type[] { typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<bool>) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated"].AddSubscription(GenVar_TypedNewObject_VAR, "OnShellWorkspaceActivated", new Type[] { typeof(object), typeof(Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepSelected"].AddSubscription(GenVar_TypedNewObject_VAR, "OnStepSelected", new Type[] { typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<string>) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepValidating"].AddSubscription(GenVar_TypedNewObject_VAR, "OnValidating", new Type[] { typeof(object), typeof(Torderel.Irw.SystemComponents.StandardUI.Interface.StepCancelEventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardCanceled"].AddSubscription(GenVar_TypedNewObject_VAR, "OnWizardCanceled", new Type[] { typeof(object), typeof(System.EventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardDropDownButtonClicked"].AddSubscription(GenVar_TypedNewObject_VAR, "OnWizardDropDownButtonClicked", new Type[] { typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<string>) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFinished"].AddSubscription(GenVar_TypedNewObject_VAR, "OnWizardFinished", new Type[] { typeof(object), typeof(System.EventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardOnLoaded"].AddSubscription(GenVar_TypedNewObject_VAR, "OnWizardOnLoaded", new Type[] { typeof(object), typeof(System.EventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSaved"].AddSubscription(GenVar_TypedNewObject_VAR, "OnWizardSaved", new Type[] { typeof(object), typeof(System.EventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardUserButtonClicked"].AddSubscription(GenVar_TypedNewObject_VAR, "OnWizardUserButtonClicked", new Type[] { typeof(object), typeof(System.EventArgs) }, wi, Torderel.Framework.EventModel.ThreadOption.UserInterface);
            
            if (GenVar_TypedNewObject_VAR.Parent == null) {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            
            ((IBuilderAware)GenVar_TypedNewObject_VAR).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, GenVar_TypedNewObject_VAR, false);
            return GenVar_TypedNewObject_VAR;
        }
        
        /// <summary>Implements .NET dynamic tear down for class Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem</summary>
        public object TearDown(IBuilderContext context, object item, Type type) {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem TypedItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.WizardWorkItem)(item));
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TypedItem, true);
            ((IBuilderAware)TypedItem).OnTearingDown();
            
                Torderel.Framework.WorkItemModel.WorkItem wi = TypedItem;
                wi.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(TypedItem, "WorkItemRunStarted");
                wi.EventTopics["topic://Torderel.IrwBasis.SystemComponents.StandardUI.Wizard.RefreshButtonStates"].RemovePublication(TypedItem, "PublishRefreshButtonStates");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxCloseCheckedChanged"].RemoveSubscription(TypedItem, "OnCheckBoxCloseCheckedChanged");
                wi.EventTopics["topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated"].RemoveSubscription(TypedItem, "OnShellWorkspaceActivated");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepSelected"].RemoveSubscription(TypedItem, "OnStepSelected");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepValidating"].RemoveSubscription(TypedItem, "OnValidating");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardCanceled"].RemoveSubscription(TypedItem, "OnWizardCanceled");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardDropDownButtonClicked"].RemoveSubscription(TypedItem, "OnWizardDropDownButtonClicked");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFinished"].RemoveSubscription(TypedItem, "OnWizardFinished");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardOnLoaded"].RemoveSubscription(TypedItem, "OnWizardOnLoaded");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSaved"].RemoveSubscription(TypedItem, "OnWizardSaved");
                wi.EventTopics["topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardUserButtonClicked"].RemoveSubscription(TypedItem, "OnWizardUserButtonClicked");
            return TypedItem;
        }
        #endregion
    }
}
