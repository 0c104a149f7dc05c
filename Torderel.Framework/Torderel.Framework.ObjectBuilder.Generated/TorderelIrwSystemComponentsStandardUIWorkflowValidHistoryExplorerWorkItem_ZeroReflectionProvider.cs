namespace Torderel.Framework.ObjectBuilder.Generated
{
    [System.CodeDom.Compiler.GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
	public sealed class TorderelIrwSystemComponentsStandardUIWorkflowValidHistoryExplorerWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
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

			Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem currentObject;
			if (alreadyExisting != null)
			{
				currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem)alreadyExisting;
			}
			else 
			{
                currentObject = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem;

                if (currentObject == null)
				{
                    Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager extendedActionManager = rootWorkItem.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager>(true);
                    currentObject = new Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem(extendedActionManager);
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
            currentObject.ActionSourceHost = rootWorkItem.Services.Get<Torderel.Framework.ActionModel.IActionSourceHost>(true);
            currentObject.ToolWindowManager = rootWorkItem.Services.Get<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager>(true);
            currentObject.ShellManager = rootWorkItem.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager>(true);

            ((Torderel.Framework.WorkItemModel.WorkItem)currentObject).InitializeWorkItem();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(currentObject, "WorkItemRunStarted" , currentObject ,Torderel.Framework.EventModel.PublicationScope.Global );

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddPublication(currentObject, "ToolWindowHostAttached" , currentObject ,Torderel.Framework.EventModel.PublicationScope.Global );

            currentObject.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].AddPublication(currentObject, "RequestToggleTheaterMode" , currentObject ,Torderel.Framework.EventModel.PublicationScope.Global );

            currentObject.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].AddSubscription(currentObject, "OnToolWindowDockedLocationChangedEventSubscription", new System.Type[]{typeof(object), typeof(System.EventArgs)}, currentObject, Torderel.Framework.EventModel.ThreadOption.UserInterface);

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddSubscription(currentObject, "OnToolWindowHostAttached", new System.Type[]{typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowHost>)}, currentObject, Torderel.Framework.EventModel.ThreadOption.UserInterface);

            // Check for already-existing types that are parents to this one
            if (currentObject.Parent == null)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            ((IBuilderAware)currentObject).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, false);

            Torderel.Framework.ActionModel.IActionManager actionManager = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);

            Torderel.Framework.ActionModel.IActionSourceHost actionSourceHost = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, null);

            Torderel.Framework.ActionModel.IActionContext context278 = ExtendedZeroReflectionHelper.BuildActionContext(actionManager, "WorkItem", false, "");
            if (context278 != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, context278, "Window.AutoHide", currentObject, "OnActionStatusAutoHide");

                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, context278, "Window.Floating", currentObject, "OnActionStatusFloating");

                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, context278, "Window.Hide", currentObject, "OnActionStatusHide");

                Torderel.Framework.ActionModel.IActionTarget target3 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, context278, "Window.AutoHide", currentObject);

                Torderel.Framework.ActionModel.ICommand command128 = target3.AddNewCommand(currentObject, "OnActionTargetAutoHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));

                command128.CanExecuteAsync = false;

                Torderel.Framework.ActionModel.IActionTarget target4 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, context278, "Window.Floating", currentObject);

                Torderel.Framework.ActionModel.ICommand command129 = target4.AddNewCommand(currentObject, "OnActionTargetFloating", typeof(Torderel.Framework.ActionModel.CommandExecuter));

                command129.CanExecuteAsync = false;

                Torderel.Framework.ActionModel.IActionTarget target5 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, context278, "Window.Hide", currentObject);

                Torderel.Framework.ActionModel.ICommand command130 = target5.AddNewCommand(currentObject, "OnActionTargetHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));

                command130.CanExecuteAsync = false;

                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, context278, "View.HistoryPanel", currentObject, "OnActionStatusHistory");

                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, context278, "Torderel.Irw.View.ShowOrHideValidHistoryPanel", currentObject, "OnActionStatusShowOrHideHistory");

                Torderel.Framework.ActionModel.IActionTarget target11 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, context278, "View.HistoryPanel", currentObject);

                Torderel.Framework.ActionModel.ICommand command216 = target11.AddNewCommand(currentObject, "OnShowHistory", typeof(Torderel.Framework.ActionModel.CommandExecuter));

                command216.CanExecuteAsync = false;

                Torderel.Framework.ActionModel.IActionTarget target12 = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, context278, "Torderel.Irw.View.ShowOrHideValidHistoryPanel", currentObject);

                Torderel.Framework.ActionModel.ICommand command217 = target12.AddNewCommand(currentObject, "OnShowOrHideHistory", typeof(Torderel.Framework.ActionModel.CommandExecuter));

                command217.CanExecuteAsync = false;
            }

            return currentObject;
        }

        /// <summary>
        /// TearDown
        /// </summary>
        public object TearDown(IBuilderContext context, object item, System.Type type)
        { 
            Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem currentObject = (Torderel.Irw.SystemComponents.StandardUI.Workflow.ValidHistoryExplorerWorkItem)item;

            Torderel.Framework.ActionModel.IActionManager actionManager = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            if(null != actionManager)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(actionManager.GetActionContextLevel("WorkItem"), currentObject);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, currentObject, true);

            ((IBuilderAware)currentObject).OnTearingDown();

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(currentObject, "WorkItemRunStarted");

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemovePublication(currentObject, "ToolWindowHostAttached");

            currentObject.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].RemovePublication(currentObject, "RequestToggleTheaterMode");

            currentObject.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].RemoveSubscription(currentObject, "OnToolWindowDockedLocationChangedEventSubscription");

            currentObject.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemoveSubscription(currentObject, "OnToolWindowHostAttached");

            return currentObject;
        }
    }
}
