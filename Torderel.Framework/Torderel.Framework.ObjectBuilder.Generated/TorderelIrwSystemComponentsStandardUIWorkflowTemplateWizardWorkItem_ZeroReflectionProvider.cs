namespace Torderel.Framework.ObjectBuilder.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
	public sealed class TorderelIrwSystemComponentsStandardUIWorkflowTemplateWizardWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
	{
        /// <summary>
        /// BuildUp
        /// </summary>
        public object BuildUp(IBuilderContext context, System.Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            // Get item
            Torderel.Framework.WorkItemModel.WorkItem rootWorkItem = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, null);

            // Check if type is singleton
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);

            // Is it singleton and already existing?
            if( isSingleton )
            {
                DependencyResolutionLocatorKey dependencyResolutionLocatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (((IReadableLocator)context.Locator).Contains(dependencyResolutionLocatorKey, SearchMode.Local))
				{
                    return ((IReadableLocator)context.Locator).Get(dependencyResolutionLocatorKey);
				}
			}

			Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem currentObject;
			if (alreadyExisting != null)
			{
				currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem)alreadyExisting;
			}
			else 
			{
                currentObject = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem;

                if (currentObject == null)
				{
                    currentObject = new Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem();
				}
			}


			// Is type a singleton?
			if( isSingleton )
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, currentObject, idToBuild);
            }

            // We know we are dealing only with work items
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, rootWorkItem, currentObject);

            currentObject.ActionManager = rootWorkItem.Services.Get<Torderel.Framework.ActionModel.IActionManager>(true);
            currentObject.WorkItemManager = rootWorkItem.Services.Get<Torderel.Framework.WorkItemModel.IWorkItemManager>(true);

            ((Torderel.Framework.WorkItemModel.WorkItem)currentObject).InitializeWorkItem();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(currentObject, "WorkItemRunStarted" , currentObject ,Torderel.Framework.EventModel.PublicationScope.Global );

            currentObject.EventTopics["Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoStepCheckedChanged"].AddSubscription(currentObject, "OnAutoStepCheckedChanged", new System.Type[]{typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Irw.SystemComponents.StandardUI.Interface.AutoConfigStep>)}, currentObject, Torderel.Framework.EventModel.ThreadOption.Publisher);

            currentObject.EventTopics["Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardStepsChanged"].AddSubscription(currentObject, "OnStepsChanged", new System.Type[]{typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<System.Collections.Specialized.StringCollection>)}, currentObject, Torderel.Framework.EventModel.ThreadOption.Publisher);

            // Check for already-existing types that are parents to this one
            if (currentObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            ((IBuilderAware)currentObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, false);

            return currentObject;
        }

        /// <summary>
        /// TearDown
        /// </summary>
        public object TearDown(IBuilderContext context, object item, System.Type type)
        { 
            Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.TemplateWizardWorkItem)item;

            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, true);

            ((IBuilderAware)currentObject).OnTearingDown();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(currentObject, "WorkItemRunStarted");

            currentObject.EventTopics["Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.AutoStepCheckedChanged"].RemoveSubscription(currentObject, "OnAutoStepCheckedChanged");

            currentObject.EventTopics["Torderel.Irw.SystemComponents.StandardUI.TemplateWizard.TemplateWizardStepsChanged"].RemoveSubscription(currentObject, "OnStepsChanged");

            return currentObject;
        }
    }
}
