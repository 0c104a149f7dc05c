namespace Torderel.Framework.ObjectBuilder.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
	public sealed class TorderelIrwSystemComponentsStandardUIWorkflowTheatreModeWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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

			Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem currentObject;
			if (alreadyExisting != null)
			{
				currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem)alreadyExisting;
			}
			else 
			{
                currentObject = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem;

                if (currentObject == null)
				{
                    Torderel.Framework.Collections.ITypeCatalog typeCatalog = rootWorkItem.Services.Get<Torderel.Framework.Collections.ITypeCatalog>(true);
                    currentObject = new Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem(typeCatalog);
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

            currentObject.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].AddSubscription(currentObject, "OnRequestUntoggleTheaterMode", new System.Type[]{typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Irw.SystemComponents.StandardUI.InternalShares.RequestUntoggleTheaterModeEventArgs>)}, currentObject, Torderel.Framework.EventModel.ThreadOption.UserInterface);

            // Check for already-existing types that are parents to this one
            if (currentObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            ((IBuilderAware)currentObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, false);

            Torderel.Framework.ActionModel.IActionManager actionManager = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);

            Torderel.Framework.ActionModel.IActionSourceHost actionSourceHost = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, null);

            Torderel.Framework.ActionModel.IActionContext context25 = ExtendedZeroReflectionHelper.BuildActionContext(actionManager, "WorkItem", false, "");
            if (context25 != null)
            {
                Torderel.Framework.ActionModel.IActionTarget target0 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, context25, "Window.HidePanel", currentObject);

                Torderel.Framework.ActionModel.ICommand command41 = target0.AddNewCommand(currentObject, "OnToggleTheatreMode", typeof(Torderel.Framework.ActionModel.CommandExecuter));

                command41.CanExecuteAsync = false;

                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, context25, "Window.HidePanel", currentObject, "ToggleTheatreModeActionStatus");
            }

            return currentObject;
        }

        /// <summary>
        /// TearDown
        /// </summary>
        public object TearDown(IBuilderContext context, object item, System.Type type)
        { 
            Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.TheatreModeWorkItem)item;

            Torderel.Framework.ActionModel.IActionManager actionManager = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            if(null != actionManager)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(actionManager.GetActionContextLevel("WorkItem"), currentObject);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, true);

            ((IBuilderAware)currentObject).OnTearingDown();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(currentObject, "WorkItemRunStarted");

            currentObject.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].RemoveSubscription(currentObject, "OnRequestUntoggleTheaterMode");

            return currentObject;
        }
    }
}
