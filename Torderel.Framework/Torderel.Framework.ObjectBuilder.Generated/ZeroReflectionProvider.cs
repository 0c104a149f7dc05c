namespace Torderel.Framework.ObjectBuilder.Generated
{
	using System;
	using Torderel.Framework.PresentationModel.ToolWindows;
	using Torderel.Irw.Kernel;
	using Torderel.Irw.SystemComponents.StandardUI.Workflow;
	using Torderel.Irw.Windows.Forms.ViewBinding;
	using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
		public sealed class TorderelIrwSystemComponentsStandardUIWorkflowDataQualityExplorerWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
		{
			public object BuildUp(IBuilderContext context, System.Type typeToBuild, object alreadyExisting, string idToBuild)
			{
				Torderel.Framework.WorkItemModel.WorkItem workItemTypeComponent = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, (string)null);
				bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
				Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem workItem;
				DependencyResolutionLocatorKey bindingKey;
				if (isSingleton)
				{
					bindingKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
					if (context.Locator.Contains(bindingKey, SearchMode.Local))
					{
						return context.Locator.Get(bindingKey);
					}
				}
				if (alreadyExisting == null)
				{
					workItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem;
					if (workItem == null)
					{
						workItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem();
					}
				}
				else
				{
					workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem)alreadyExisting;
				}
				if (isSingleton)
				{
					ZeroReflectionHelper.RegisterObject(context, typeToBuild, workItem, idToBuild);
				}
				ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, workItemTypeComponent, workItem);
				workItem.ActionManager = workItemTypeComponent.Services.Get<Torderel.Framework.ActionModel.IActionManager>(true);
				workItem.ActionSourceHost = workItemTypeComponent.Services.Get<Torderel.Framework.ActionModel.IActionSourceHost>(true);
				workItem.ToolWindowManager = workItemTypeComponent.Services.Get<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager>(true);
				workItem.ShellManager = workItemTypeComponent.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager>(true);
				workItem.InitializeWorkItem();
				Torderel.Framework.WorkItemModel.WorkItem wi11 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi11.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(workItem, "WorkItemRunStarted", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddPublication(workItem, "ToolWindowHostAttached", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].AddPublication(workItem, "RequestToggleTheaterMode", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Messages/LinkExecuteRequest"].AddSubscription(workItem, "MessageLink", new System.Type[] { typeof(object), typeof(Torderel.Framework.Messages.LinkExecuteRequestEventArgs) }, wi11, Torderel.Framework.EventModel.ThreadOption.Publisher);
				wi11.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].AddSubscription(workItem, "OnToolWindowDockedLocationChangedEventSubscription", new System.Type[] { typeof(object), typeof(System.EventArgs) }, wi11, Torderel.Framework.EventModel.ThreadOption.UserInterface);
				wi11.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddSubscription(workItem, "OnToolWindowHostAttached", new System.Type[] { typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowHost>) }, wi11, Torderel.Framework.EventModel.ThreadOption.UserInterface);
				if (workItem.Parent == null)
				{
					ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
				}
				((IBuilderAware)workItem).OnBuiltUp(idToBuild);
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, false);
				{
					Torderel.Framework.ActionModel.IActionManager GeneratedActivityCode_ActionManager__8 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, (string)null);
					Torderel.Framework.ActionModel.IActionSourceHost GeneratedActivityCode_ActionSourceHost__9 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, (string)null);
					Torderel.Framework.ActionModel.IActionContext GeneratedActivityCode_ActionContext__10 = ExtendedZeroReflectionHelper.BuildActionContext(GeneratedActivityCode_ActionManager__8, "WorkItem", false, "");
					if (GeneratedActivityCode_ActionContext__10 != null)
					{
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "View.DataQualityPanel", workItem, "OnActionStatusDataQuality");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "GotoSmartPart.GotoDialog", workItem, "OnActionStatusGotoDialog");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Torderel.Irw.View.ShowOrHideDataQualityPanel", workItem, "OnActionStatusShowOrHideDataQualityPanel");
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__27 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "View.DataQualityPanel", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnShowDataQuality__40 = GeneratedActivityCode_ActionTarget__27.AddNewCommand(workItem, "OnShowDataQuality", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnShowDataQuality__40.CanExecuteAsync = false;
							}
						}
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__28 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Torderel.Irw.View.ShowOrHideDataQualityPanel", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnShowOrHideDataQualityPanel__42 = GeneratedActivityCode_ActionTarget__28.AddNewCommand(workItem, "OnShowOrHideDataQualityPanel", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnShowOrHideDataQualityPanel__42.CanExecuteAsync = false;
							}
						}
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.AutoHide", workItem, "OnActionStatusAutoHide");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Floating", workItem, "OnActionStatusFloating");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Hide", workItem, "OnActionStatusHide");
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__29 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.AutoHide", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnActionTargetAutoHide__43 = GeneratedActivityCode_ActionTarget__29.AddNewCommand(workItem, "OnActionTargetAutoHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnActionTargetAutoHide__43.CanExecuteAsync = false;
							}
						}
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__30 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Floating", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnActionTargetFloating__44 = GeneratedActivityCode_ActionTarget__30.AddNewCommand(workItem, "OnActionTargetFloating", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnActionTargetFloating__44.CanExecuteAsync = false;
							}
						}
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__31 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Hide", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnActionTargetHide__45 = GeneratedActivityCode_ActionTarget__31.AddNewCommand(workItem, "OnActionTargetHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnActionTargetHide__45.CanExecuteAsync = false;
							}
						}
					}
				}
				return workItem;
			}

			public object TearDown(IBuilderContext context, object item, System.Type type)
			{
				Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.DataQualityExplorerWorkItem)item;
				{
					Torderel.Framework.ActionModel.IActionManager GeneratedActivityCode_ActionManager__46 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, (string)null);
					if (GeneratedActivityCode_ActionManager__46 != null)
					{
						ExtendedZeroReflectionHelper.RemoveActionContext(GeneratedActivityCode_ActionManager__46.GetActionContextLevel("WorkItem"), workItem);
					}
				}
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, true);
				((IBuilderAware)workItem).OnTearingDown();
				Torderel.Framework.WorkItemModel.WorkItem wi48 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi48.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(workItem, "WorkItemRunStarted");
				wi48.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemovePublication(workItem, "ToolWindowHostAttached");
				wi48.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].RemovePublication(workItem, "RequestToggleTheaterMode");
				wi48.EventTopics["topic://Messages/LinkExecuteRequest"].RemoveSubscription(workItem, "MessageLink");
				wi48.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].RemoveSubscription(workItem, "OnToolWindowDockedLocationChangedEventSubscription");
				wi48.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemoveSubscription(workItem, "OnToolWindowHostAttached");
				return workItem;
			}
		}
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
		public sealed class TorderelIrwSystemComponentsStandardUIWorkflowDetailsExplorerWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
		{
			public object BuildUp(IBuilderContext context, System.Type typeToBuild, object alreadyExisting, string idToBuild)
			{
				Torderel.Framework.WorkItemModel.WorkItem workItemTypeComponent = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, (string)null);
				bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
				Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem workItem;
				DependencyResolutionLocatorKey bindingKey;
				if (isSingleton)
				{
					bindingKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
					if (context.Locator.Contains(bindingKey, SearchMode.Local))
					{
						return context.Locator.Get(bindingKey);
					}
				}
				if (alreadyExisting == null)
				{
					workItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem;
					if (workItem == null)
					{
						workItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem(workItemTypeComponent.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedActionManager>(true), workItemTypeComponent.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager>(true));
					}
				}
				else
				{
					workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem)alreadyExisting;
				}
				if (isSingleton)
				{
					ZeroReflectionHelper.RegisterObject(context, typeToBuild, workItem, idToBuild);
				}
				ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, workItemTypeComponent, workItem);
				workItem.ActionManager = workItemTypeComponent.Services.Get<Torderel.Framework.ActionModel.IActionManager>(true);
				workItem.ActionSourceHost = workItemTypeComponent.Services.Get<Torderel.Framework.ActionModel.IActionSourceHost>(true);
				workItem.ToolWindowManager = workItemTypeComponent.Services.Get<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowManager>(true);
				workItem.ShellManager = workItemTypeComponent.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IShellManager>(true);
				workItem.InitializeWorkItem();
				Torderel.Framework.WorkItemModel.WorkItem wi11 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi11.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(workItem, "WorkItemRunStarted", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddPublication(workItem, "ToolWindowHostAttached", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].AddPublication(workItem, "RequestToggleTheaterMode", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].AddSubscription(workItem, "OnToolWindowDockedLocationChangedEventSubscription", new System.Type[] { typeof(object), typeof(System.EventArgs) }, wi11, Torderel.Framework.EventModel.ThreadOption.UserInterface);
				wi11.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].AddSubscription(workItem, "OnToolWindowHostAttached", new System.Type[] { typeof(object), typeof(Torderel.Framework.EventModel.DataEventArgs<Torderel.Framework.PresentationModel.ToolWindows.IToolWindowHost>) }, wi11, Torderel.Framework.EventModel.ThreadOption.UserInterface);
				if (workItem.Parent == null)
				{
					ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
				}
				((IBuilderAware)workItem).OnBuiltUp(idToBuild);
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, false);
				{
					Torderel.Framework.ActionModel.IActionManager GeneratedActivityCode_ActionManager__8 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, (string)null);
					Torderel.Framework.ActionModel.IActionSourceHost GeneratedActivityCode_ActionSourceHost__9 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, (string)null);
					Torderel.Framework.ActionModel.IActionContext GeneratedActivityCode_ActionContext__10 = ExtendedZeroReflectionHelper.BuildActionContext(GeneratedActivityCode_ActionManager__8, "WorkItem", false, "");
					if (GeneratedActivityCode_ActionContext__10 != null)
					{
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "View.DetailsPanel", workItem, "OnActionStatusDetails");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Torderel.Irw.View.ShowOrHideDetailsPanel", workItem, "OnActionStatusShowOrHideDetailsPanel");
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__27 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "View.DetailsPanel", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnShowDetails__40 = GeneratedActivityCode_ActionTarget__27.AddNewCommand(workItem, "OnShowDetails", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnShowDetails__40.CanExecuteAsync = false;
							}
						}
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__28 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Torderel.Irw.View.ShowOrHideDetailsPanel", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnShowOrHideDetails__42 = GeneratedActivityCode_ActionTarget__28.AddNewCommand(workItem, "OnShowOrHideDetails", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnShowOrHideDetails__42.CanExecuteAsync = false;
							}
						}
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.AutoHide", workItem, "OnActionStatusAutoHide");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Floating", workItem, "OnActionStatusFloating");
						ExtendedZeroReflectionHelper.BuildActionStatus(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Hide", workItem, "OnActionStatusHide");
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__29 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.AutoHide", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnActionTargetAutoHide__43 = GeneratedActivityCode_ActionTarget__29.AddNewCommand(workItem, "OnActionTargetAutoHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnActionTargetAutoHide__43.CanExecuteAsync = false;
							}
						}
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__30 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Floating", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnActionTargetFloating__44 = GeneratedActivityCode_ActionTarget__30.AddNewCommand(workItem, "OnActionTargetFloating", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnActionTargetFloating__44.CanExecuteAsync = false;
							}
						}
						{
							Torderel.Framework.ActionModel.IActionTarget GeneratedActivityCode_ActionTarget__31 = ExtendedZeroReflectionHelper.BuildActionTarget(GeneratedActivityCode_ActionManager__8, GeneratedActivityCode_ActionSourceHost__9, GeneratedActivityCode_ActionContext__10, "Window.Hide", workItem);
							{
								Torderel.Framework.ActionModel.ICommand GeneratedActivityCode_CommandOnActionTargetHide__45 = GeneratedActivityCode_ActionTarget__31.AddNewCommand(workItem, "OnActionTargetHide", typeof(Torderel.Framework.ActionModel.CommandExecuter));
								GeneratedActivityCode_CommandOnActionTargetHide__45.CanExecuteAsync = false;
							}
						}
					}
				}
				return workItem;
			}

			public object TearDown(IBuilderContext context, object item, System.Type type)
			{
				Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsExplorerWorkItem)item;
				{
					Torderel.Framework.ActionModel.IActionManager GeneratedActivityCode_ActionManager__46 = ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, (string)null);
					if (GeneratedActivityCode_ActionManager__46 != null)
					{
						ExtendedZeroReflectionHelper.RemoveActionContext(GeneratedActivityCode_ActionManager__46.GetActionContextLevel("WorkItem"), workItem);
					}
				}
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, true);
				((IBuilderAware)workItem).OnTearingDown();
				Torderel.Framework.WorkItemModel.WorkItem wi48 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi48.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(workItem, "WorkItemRunStarted");
				wi48.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemovePublication(workItem, "ToolWindowHostAttached");
				wi48.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.ToolWindows.RequestUntoggleTheaterMode"].RemovePublication(workItem, "RequestToggleTheaterMode");
				wi48.EventTopics["topic://Torderel.Framework.PresentationModel.ToolWindows/DockLocationChanged"].RemoveSubscription(workItem, "OnToolWindowDockedLocationChangedEventSubscription");
				wi48.EventTopics["topic://Torderel.Irw.Kernel.ToolWindowExplorerWorkItemBase.ToolWindowHostAttached"].RemoveSubscription(workItem, "OnToolWindowHostAttached");
				return workItem;
			}
		}
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
		public sealed class TorderelIrwSystemComponentsStandardUIWorkflowDetailsNavigatorWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
		{
			public object BuildUp(IBuilderContext context, System.Type typeToBuild, object alreadyExisting, string idToBuild)
			{
				Torderel.Framework.WorkItemModel.WorkItem workItemTypeComponent = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, (string)null);
				bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
				Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem workItem;
				DependencyResolutionLocatorKey bindingKey;
				if (isSingleton)
				{
					bindingKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
					if (context.Locator.Contains(bindingKey, SearchMode.Local))
					{
						return context.Locator.Get(bindingKey);
					}
				}
				if (alreadyExisting == null)
				{
					workItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem;
					if (workItem == null)
					{
						workItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem();
					}
				}
				else
				{
					workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem)alreadyExisting;
				}
				if (isSingleton)
				{
					ZeroReflectionHelper.RegisterObject(context, typeToBuild, workItem, idToBuild);
				}
				ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, workItemTypeComponent, workItem);
				workItem.ActionManager = workItemTypeComponent.Services.Get<Torderel.Framework.ActionModel.IActionManager>(true);
				workItem.InitializeWorkItem();
				Torderel.Framework.WorkItemModel.WorkItem wi11 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi11.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(workItem, "WorkItemRunStarted", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail"].AddPublication(workItem, "SelectDetailsEventHandler", wi11, Torderel.Framework.EventModel.PublicationScope.WorkItem);
				wi11.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailSelected"].AddSubscription(workItem, "OnDetailSelected", new System.Type[] { typeof(object), typeof(Torderel.Irw.SystemComponents.StandardUI.Interface.DetailsNavigatorSelectedDetailEventArgs) }, wi11, Torderel.Framework.EventModel.ThreadOption.UserInterface);
				if (workItem.Parent == null)
				{
					ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
				}
				((IBuilderAware)workItem).OnBuiltUp(idToBuild);
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, false);
				return workItem;
			}

			public object TearDown(IBuilderContext context, object item, System.Type type)
			{
				Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.DetailsNavigatorWorkItem)item;
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, true);
				((IBuilderAware)workItem).OnTearingDown();
				Torderel.Framework.WorkItemModel.WorkItem wi46 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi46.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(workItem, "WorkItemRunStarted");
				wi46.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail"].RemovePublication(workItem, "SelectDetailsEventHandler");
				wi46.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.DetailSelected"].RemoveSubscription(workItem, "OnDetailSelected");
				return workItem;
			}
		}
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
		public sealed class TorderelIrwSystemComponentsStandardUIWorkflowExtendedFilterWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
		{
			public object BuildUp(IBuilderContext context, System.Type typeToBuild, object alreadyExisting, string idToBuild)
			{
				Torderel.Framework.WorkItemModel.WorkItem workItemTypeComponent = ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, (string)null);
				bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
				Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem workItem;
				DependencyResolutionLocatorKey bindingKey;
				if (isSingleton)
				{
					bindingKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
					if (context.Locator.Contains(bindingKey, SearchMode.Local))
					{
						return context.Locator.Get(bindingKey);
					}
				}
				if (alreadyExisting == null)
				{
					workItem = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem;
					if (workItem == null)
					{
						workItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem();
					}
				}
				else
				{
					workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem)alreadyExisting;
				}
				if (isSingleton)
				{
					ZeroReflectionHelper.RegisterObject(context, typeToBuild, workItem, idToBuild);
				}
				ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, workItemTypeComponent, workItem);
				workItem.ActionManager = workItemTypeComponent.Services.Get<Torderel.Framework.ActionModel.IActionManager>(true);
				workItem.InitializeWorkItem();
				Torderel.Framework.WorkItemModel.WorkItem wi11 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi11.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(workItem, "WorkItemRunStarted", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.DisableFilterRows"].AddPublication(workItem, "StartDisableFilterRows", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterConditionEvent"].AddPublication(workItem, "NRUsedFilter", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.GetCurrentFilter"].AddPublication(workItem, "GetCurrentFilter", wi11, Torderel.Framework.EventModel.PublicationScope.WorkItem);
				wi11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter"].AddPublication(workItem, "StartResetFilter", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				wi11.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.SetFocus"].AddPublication(workItem, "StartSetFocus", wi11, Torderel.Framework.EventModel.PublicationScope.Global);
				if (workItem.Parent == null)
				{
					ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
				}
				((IBuilderAware)workItem).OnBuiltUp(idToBuild);
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, false);
				return workItem;
			}

			public object TearDown(IBuilderContext context, object item, System.Type type)
			{
				Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem workItem = (Torderel.Irw.SystemComponents.StandardUI.Workflow.ExtendedFilterWorkItem)item;
				ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItem, true);
				((IBuilderAware)workItem).OnTearingDown();
				Torderel.Framework.WorkItemModel.WorkItem wi46 = (Torderel.Framework.WorkItemModel.WorkItem)workItem;
				wi46.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(workItem, "WorkItemRunStarted");
				wi46.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.DisableFilterRows"].RemovePublication(workItem, "StartDisableFilterRows");
				wi46.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterConditionEvent"].RemovePublication(workItem, "NRUsedFilter");
				wi46.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.GetCurrentFilter"].RemovePublication(workItem, "GetCurrentFilter");
				wi46.EventTopics["Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter"].RemovePublication(workItem, "StartResetFilter");
				wi46.EventTopics["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.SetFocus"].RemovePublication(workItem, "StartSetFocus");
				return workItem;
			}
		}
}
