namespace Torderel.Framework.ObjectBuilder.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
	public sealed class TorderelIrwSystemComponentsStandardUIWorkflowUniversalNavigatorWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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

			Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem currentObject;
			if (alreadyExisting != null)
			{
				currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem)alreadyExisting;
			}
			else 
			{
                currentObject = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem;

                if (currentObject == null)
				{
                    currentObject = new Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem();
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

            ((Torderel.Framework.WorkItemModel.WorkItem)currentObject).InitializeWorkItem();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(currentObject, "WorkItemRunStarted" , currentObject ,Torderel.Framework.EventModel.PublicationScope.Global );

            currentObject.EventTopics["Navigation"].AddSubscription(currentObject, "OnNavigated", new System.Type[]{typeof(object), typeof(Torderel.Irw.SystemComponents.StandardUI.Interface.UniNavigatedEventArgs)}, currentObject, Torderel.Framework.EventModel.ThreadOption.UserInterface);

            currentObject.EventTopics["Navigating"].AddSubscription(currentObject, "OnNavigating", new System.Type[]{typeof(object), typeof(Torderel.Irw.SystemComponents.StandardUI.Interface.UniNavigatingCancelEventArgs)}, currentObject, Torderel.Framework.EventModel.ThreadOption.UserInterface);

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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.UniversalNavigatorWorkItem)item;

            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, true);

            ((IBuilderAware)currentObject).OnTearingDown();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(currentObject, "WorkItemRunStarted");

            currentObject.EventTopics["Navigation"].RemoveSubscription(currentObject, "OnNavigated");

            currentObject.EventTopics["Navigating"].RemoveSubscription(currentObject, "OnNavigating");

            return currentObject;
        }
    }
}
