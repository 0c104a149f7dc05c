namespace Torderel.Framework.ObjectBuilder.Generated
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Skinning;
    using Torderel.Framework.WorkItemModel;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Security.Permissions;

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStandardBrowsingView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView(workItem.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager>(true));
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            CreateNewAttribute createNewAttribute = new CreateNewAttribute();
            object controller = createNewAttribute.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingController)).GetValue(context);
            view.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingController)(controller);
            view.WorkItem = workItem.Services.Get<UIWorkItem>(true);
            view.CreateCompleted();
            view.InitializeControlProperties();
            WorkItem topicWorkItem = workItem;
            topicWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GetSelection"].AddSubscription(view, "OnGetSelection", new Type[] { typeof(object), typeof(DataEventArgs<ICollection<object>>) }, topicWorkItem, ThreadOption.UserInterface);
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ((IBuilderAware)(view)).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            IActionManager actionManager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            IActionSourceHost actionSourceHost = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
            IActionContext actionContext = ExtendedZeroReflectionHelper.BuildActionContext(actionManager, "View", false, "");
            if (actionContext != null)
            {
                IActionTarget deleteRowTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Torderel.Irw.Common.DeleteRow", view);
                ICommand deleteRowCommand = deleteRowTarget.AddNewCommand(view, "OnClickContextMenuGridRowDelete", typeof(CommandExecuter));
                deleteRowCommand.CanExecuteAsync = false;
                IActionTarget editDeleteTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Delete", view);
                ICommand editDeleteCommand = editDeleteTarget.AddNewCommand(view, "OnClickContextMenuGridRowDelete", typeof(CommandExecuter));
                editDeleteCommand.CanExecuteAsync = false;
                IActionTarget refreshListTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Torderel.Irw.Common.RefreshList", view);
                ICommand refreshListCommand = refreshListTarget.AddNewCommand(view, "OnClickContextMenuRefreshList", typeof(CommandExecuter));
                refreshListCommand.CanExecuteAsync = false;
                IActionTarget viewRefreshTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "View.Refresh", view);
                ICommand viewRefreshCommand = viewRefreshTarget.AddNewCommand(view, "OnClickContextMenuRefreshList", typeof(CommandExecuter));
                viewRefreshCommand.CanExecuteAsync = false;
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.Common.DeleteAllRows", view, "QueryDeleteAllRows");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.Common.DeleteRow", view, "QueryDeleteRow");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Delete", view, "QueryDeleteRow");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.Common.DeleteSelectedRows", view, "QueryDeleteSelectedRows");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected", view, "QueryModify");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Torderel.Irw.Common.RefreshList", view, "RefreshListItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "View.Refresh", view, "RefreshListItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Copy", view, "OnActionStatusHandlerCopy");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Cut", view, "OnActionStatusHandlerCut");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Paste", view, "OnActionStatusHandlerPaste");

                IActionTarget copyTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Copy", view);
                ICommand copyCommand = copyTarget.AddNewCommand(view, "OnActionTargetCopy", typeof(CommandExecuter));
                copyCommand.CanExecuteAsync = false;
                IActionTarget cutTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Cut", view);
                ICommand cutCommand = cutTarget.AddNewCommand(view, "OnActionTargetCut", typeof(CommandExecuter));
                cutCommand.CanExecuteAsync = false;
                IActionTarget pasteTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Paste", view);
                ICommand pasteCommand = pasteTarget.AddNewCommand(view, "OnActionTargetPaste", typeof(CommandExecuter));
                pasteCommand.CanExecuteAsync = false;
            }
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView)(item);
            IActionManager actionManager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (actionManager != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(actionManager.GetActionContextLevel("View"), view);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ((IBuilderAware)(view)).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            workItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GetSelection"].RemoveSubscription(view, "OnGetSelection");
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStandardEditView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            CreateNewAttribute createNewAttribute = new CreateNewAttribute();
            object controller = createNewAttribute.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditController)).GetValue(context);
            view.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditController)(controller);
            view.WorkItem = workItem.Services.Get<UIWorkItem>(true);
            view.CreateCompleted();
            view.InitializeControlProperties();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ((IBuilderAware)(view)).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView)(item);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ((IBuilderAware)(view)).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStandardSelectionView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            CreateNewAttribute createNewAttribute = new CreateNewAttribute();
            object controller = createNewAttribute.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionController)).GetValue(context);
            view.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionController)(controller);
            view.WorkItem = workItem.Services.Get<UIWorkItem>(true);
            view.InitializeControlProperties();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ((IBuilderAware)(view)).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView)(item);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ((IBuilderAware)(view)).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStatusBarBusinessInfoView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView(workItem.Services.Get<ISkinningManager>(true));
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView)(item);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStatusBarCurrencyView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView)(item);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStatusBarWaitSymbolView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView)(item);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationStausBarProgressView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView(workItem.Services.Get<ISkinningManager>(true));
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView)(item);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationTemplateWizardAutoConfigSmartPartView_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem workItem = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool isSingleton = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                DependencyResolutionLocatorKey locatorKey = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(locatorKey, SearchMode.Local))
                {
                    return context.Locator.Get(locatorKey);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView view;
            if (alreadyExisting != null)
            {
                view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView)(alreadyExisting);
            }
            else
            {
                view = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView;
                if (view == null)
                {
                    view = new Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView();
                }
            }
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, view, idToBuild);
            }
            CreateNewAttribute createNewAttribute = new CreateNewAttribute();
            object controller = createNewAttribute.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartController)).GetValue(context);
            view.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartController)(controller);
            view.WorkItem = workItem.Services.Get<UIWorkItem>(true);
            view.InjectionMethod();
            view.InitializeControlProperties();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, view, idToBuild, false);
            ((IBuilderAware)(view)).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, false);
            IActionManager actionManager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            IActionSourceHost actionSourceHost = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
            IActionContext actionContext = ExtendedZeroReflectionHelper.BuildActionContext(actionManager, "View", false, "");
            if (actionContext != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Copy", view, "OnActionStatusHandlerCopy");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Cut", view, "OnActionStatusHandlerCut");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager, actionSourceHost, actionContext, "Edit.Paste", view, "OnActionStatusHandlerPaste");

                IActionTarget copyTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Copy", view);
                ICommand copyCommand = copyTarget.AddNewCommand(view, "OnActionTargetCopy", typeof(CommandExecuter));
                copyCommand.CanExecuteAsync = false;
                IActionTarget cutTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Cut", view);
                ICommand cutCommand = cutTarget.AddNewCommand(view, "OnActionTargetCut", typeof(CommandExecuter));
                cutCommand.CanExecuteAsync = false;
                IActionTarget pasteTarget = ExtendedZeroReflectionHelper.BuildActionTarget(actionManager, actionSourceHost, actionContext, "Edit.Paste", view);
                ICommand pasteCommand = pasteTarget.AddNewCommand(view, "OnActionTargetPaste", typeof(CommandExecuter));
                pasteCommand.CanExecuteAsync = false;
            }
            return view;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView view = (Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView)(item);
            IActionManager actionManager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (actionManager != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(actionManager.GetActionContextLevel("View"), view);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, view, true);
            ((IBuilderAware)(view)).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, view, null, true);
            return view;
        }
    }
}
