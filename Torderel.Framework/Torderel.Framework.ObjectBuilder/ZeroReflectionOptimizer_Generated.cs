using System;
using System.CodeDom.Compiler;

namespace Torderel.Framework.ObjectBuilder
{

    /// <summary>
    /// Type optimizer.
    /// </summary>
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public static class ZeroReflectionOptimizer
    {

        /// <summary>
        /// Return the zero reflection provider for the given type.
        /// </summary>
        /// <param name="reflectedType">System.Type the optimizer requested a provider for.</param>        
        /// <returns>Zero reflection provider for the given type.</returns>
        public static IZeroReflectionProvider GetZeroReflectionProvider(Type reflectedType)
        {            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.EmptyView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationEmptyView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.ExtendedFilterView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationExtendedFilterView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.FilterDialogView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationFilterDialogView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.FilterSelectButtonView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationFilterSelectButtonView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.NoDataView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationNoDataView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.PropertyNavigatorView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationPropertyNavigatorView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardBrowsingView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStandardBrowsingView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardEditView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStandardEditView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StandardSelectionView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStandardSelectionView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarBusinessInfoView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStatusBarBusinessInfoView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarCurrencyView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStatusBarCurrencyView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StatusBarWaitSymbolView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStatusBarWaitSymbolView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.StausBarProgressView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationStausBarProgressView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.TemplateWizardAutoConfigSmartPartView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationTemplateWizardAutoConfigSmartPartView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.UniversalNavigator.UniversalNavigatorView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationUniversalNavigatorUniversalNavigatorView_ZeroReflectionProvider();
            }            
            if (reflectedType == typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.WizardView))
            {
                return new Torderel.Framework.ObjectBuilder.Generated.TorderelIrwSystemComponentsStandardUIPresentationWizardView_ZeroReflectionProvider();
            }            
            return null;
        }
    }
}

namespace Torderel.Framework.ObjectBuilder.Generated
{

    /// <summary>
    /// Provider class for type Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView.
    /// </summary>
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_ZeroReflectionProvider : IZeroReflectionProvider
    {

        /// <summary>
        /// <see cref="Torderel.Framework.ObjectBuilder.IZeroReflectionProvider.BuildUp(Torderel.Framework.ObjectBuilder.IBuilderContext, Type, System.Object, System.String)"/>
        /// </summary>
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {            
            Torderel.Framework.WorkItemModel.WorkItem workItem1 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, null);
            bool isSingleton1 = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            DependencyResolutionLocatorKey singletonKey_56 = null;
            if (isSingleton1)
            {
                singletonKey_56 = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if( ((IReadableLocator)context.Locator).Contains(singletonKey_56,SearchMode.Local) )
                {
                    return ((IReadableLocator)context.Locator).Get(singletonKey_56);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56;
            if (alreadyExisting != null) 
            {
                TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56 = (Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView)alreadyExisting;
            }
            else
            {
                TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56 = 
                	ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView;
                if (TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56 == null)
                {
                    TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56 = new Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView();
                }
            }
            if (isSingleton1)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, idToBuild);
            }
            CreateNewAttribute CreateNew_189 = new CreateNewAttribute();
            object controllerProperty_189 = 
            	CreateNew_189.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerController)).GetValue(context);
            TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerController)controllerProperty_189;
            TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56.WorkItem = workItem1.Services.Get<Torderel.Framework.PresentationModel.UIWorkItem>(true);
            TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56.InitializeView();
            TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56.InitializeControlProperties();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, idToBuild, false);
            ((IBuilderAware)TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56);
            Torderel.Framework.ActionModel.IActionManager actionManager_189 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            Torderel.Framework.ActionModel.IActionSourceHost actionSourceHost_189 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionSourceHost>(context, null);
            Torderel.Framework.ActionModel.IActionContext actionContext_189 = 
            	ExtendedZeroReflectionHelper.BuildActionContext(actionManager_189, "View", false, "");
            if(actionContext_189 != null)
            {
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager_189, actionSourceHost_189, actionContext_189, "Edit.Copy", TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, "OnActionStatusHandlerCopy");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager_189, actionSourceHost_189, actionContext_189, "Edit.Cut", TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, "OnActionStatusHandlerCut");
                ExtendedZeroReflectionHelper.BuildActionStatus(actionManager_189, actionSourceHost_189, actionContext_189, "Edit.Paste", TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, "OnActionStatusHandlerPaste");
                Torderel.Framework.ActionModel.IActionTarget actionTarget_241 = 
                	ExtendedZeroReflectionHelper.BuildActionTarget(actionManager_189, actionSourceHost_189, actionContext_189, "Edit.Copy", TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56);
                Torderel.Framework.ActionModel.ICommand command_231 = 
                	actionTarget_241.AddNewCommand(TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, "OnActionTargetCopy", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                command_231.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget_242 = 
                	ExtendedZeroReflectionHelper.BuildActionTarget(actionManager_189, actionSourceHost_189, actionContext_189, "Edit.Cut", TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56);
                Torderel.Framework.ActionModel.ICommand command_232 = 
                	actionTarget_242.AddNewCommand(TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, "OnActionTargetCut", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                command_232.CanExecuteAsync = false;
                Torderel.Framework.ActionModel.IActionTarget actionTarget_243 = 
                	ExtendedZeroReflectionHelper.BuildActionTarget(actionManager_189, actionSourceHost_189, actionContext_189, "Edit.Paste", TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56);
                Torderel.Framework.ActionModel.ICommand command_233 = 
                	actionTarget_243.AddNewCommand(TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56, "OnActionTargetPaste", typeof(Torderel.Framework.ActionModel.CommandExecuter));
                command_233.CanExecuteAsync = false;
            }
            return TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_56;
        }

        /// <summary>
        /// <see cref="Torderel.Framework.ObjectBuilder.IZeroReflectionProvider.TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext, System.Object, System.Type)"/>
        /// </summary>
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_294 = 
            	(Torderel.Irw.SystemComponents.StandardUI.Presentation.ContextLinkExplorerView)item;
            Torderel.Framework.ActionModel.IActionManager actionManager_295 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.ActionModel.IActionManager>(context, null);
            if(actionManager_295 != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(actionManager_295.GetActionContextLevel("View"), TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_294);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_294, true);
            ((IBuilderAware)TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_294).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_294, null, true);
            return TorderelIrwSystemComponentsStandardUIPresentationContextLinkExplorerView_294;
        }
    }

    /// <summary>
    /// Provider class for type Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView.
    /// </summary>
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_ZeroReflectionProvider : IZeroReflectionProvider
    {

        /// <summary>
        /// <see cref="Torderel.Framework.ObjectBuilder.IZeroReflectionProvider.BuildUp(Torderel.Framework.ObjectBuilder.IBuilderContext, Type, System.Object, System.String)"/>
        /// </summary>
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {            
            Torderel.Framework.WorkItemModel.WorkItem workItem2 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, null);
            bool isSingleton2 = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            DependencyResolutionLocatorKey singletonKey_1 = null;
            if (isSingleton2)
            {
                singletonKey_1 = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if( ((IReadableLocator)context.Locator).Contains(singletonKey_1,SearchMode.Local) )
                {
                    return ((IReadableLocator)context.Locator).Get(singletonKey_1);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1;
            if (alreadyExisting != null) 
            {
                TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1 = (Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView)alreadyExisting;
            }
            else
            {
                TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1 = 
                	ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView;
                if (TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1 == null)
                {
                    TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1 = new Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView(workItem2.Services.Get<Torderel.Framework.PresentationModel.UIWorkItem>(true));
                }
            }
            if (isSingleton2)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1, idToBuild);
            }
            TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1.SmartPartManager = workItem2.Services.Get<Torderel.Framework.PresentationModel.SmartParts.ISmartPartManager>(true);
            TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1.WorkItem = workItem2.Services.Get<Torderel.Framework.PresentationModel.UIWorkItem>(true);
            TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1.InitializeControlProperties();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1, idToBuild, false);
            ((IBuilderAware)TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1);
            return TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_1;
        }

        /// <summary>
        /// <see cref="Torderel.Framework.ObjectBuilder.IZeroReflectionProvider.TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext, System.Object, System.Type)"/>
        /// </summary>
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_295 = 
            	(Torderel.Irw.SystemComponents.StandardUI.Presentation.DeckWorkspaceView)item;
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_295, true);
            ((IBuilderAware)TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_295).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_295, null, true);
            return TorderelIrwSystemComponentsStandardUIPresentationDeckWorkspaceView_295;
        }
    }

    /// <summary>
    /// Provider class for type Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView.
    /// </summary>
    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_ZeroReflectionProvider : IZeroReflectionProvider
    {

        /// <summary>
        /// <see cref="Torderel.Framework.ObjectBuilder.IZeroReflectionProvider.BuildUp(Torderel.Framework.ObjectBuilder.IBuilderContext, Type, System.Object, System.String)"/>
        /// </summary>
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {            
            Torderel.Framework.WorkItemModel.WorkItem workItem3 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, null);
            bool isSingleton3 = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            DependencyResolutionLocatorKey singletonKey_61 = null;
            if (isSingleton3)
            {
                singletonKey_61 = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if( ((IReadableLocator)context.Locator).Contains(singletonKey_61,SearchMode.Local) )
                {
                    return ((IReadableLocator)context.Locator).Get(singletonKey_61);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61;
            if (alreadyExisting != null) 
            {
                TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61 = (Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView)alreadyExisting;
            }
            else
            {
                TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61 = 
                	ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView;
                if (TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61 == null)
                {
                    TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61 = new Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView(workItem3.Services.Get<Torderel.Irw.SystemComponents.AppFrame.Interface.IExtendedPresentationManager>(true), workItem3.Services.Get<Torderel.Framework.PresentationModel.Skinning.ISkinningManager>(true));
                }
            }
            if (isSingleton3)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61, idToBuild);
            }
            CreateNewAttribute CreateNew_193 = new CreateNewAttribute();
            object controllerProperty_193 = 
            	CreateNew_193.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorController)).GetValue(context);
            TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorController)controllerProperty_193;
            TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61.WorkItem = workItem3.Services.Get<Torderel.Framework.PresentationModel.UIWorkItem>(true);
            TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61.InitializeControlProperties();
            Torderel.Framework.WorkItemModel.WorkItem workItem_588 = workItem3;
            workItem_588.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail"].AddSubscription(TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61, "OnSelectDetail", new Type[] { typeof(System.Object), typeof(Torderel.Irw.SystemComponents.StandardUI.Interface.DetailsNavigatorSelectedDetailEventArgs) }, workItem_588, Torderel.Framework.EventModel.ThreadOption.Main);
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61, idToBuild, false);
            ((IBuilderAware)TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61);
            return TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_61;
        }

        /// <summary>
        /// <see cref="Torderel.Framework.ObjectBuilder.IZeroReflectionProvider.TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext, System.Object, System.Type)"/>
        /// </summary>
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_305 = 
            	(Torderel.Irw.SystemComponents.StandardUI.Presentation.DetailsNavigatorView)item;
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_305, true);
            ((IBuilderAware)TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_305).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_305, null, true);
            Torderel.Framework.WorkItemModel.WorkItem workItem_589 = 
            	ZeroReflectionHelper.GetItem<Torderel.Framework.WorkItemModel.WorkItem>(context, null);
            workItem_589.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectDetail"].RemoveSubscription(TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_305, "OnSelectDetail");
            return TorderelIrwSystemComponentsStandardUIPresentationDetailsNavigatorView_305;
        }
    }
}
