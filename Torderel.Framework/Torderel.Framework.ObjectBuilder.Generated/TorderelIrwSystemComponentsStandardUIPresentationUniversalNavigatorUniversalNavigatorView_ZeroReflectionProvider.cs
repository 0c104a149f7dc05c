namespace Torderel.Framework.ObjectBuilder.Generated
{
    using System;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework;
    using Torderel.Irw.SystemComponents.StandardUI.Presentation.UniversalNavigator;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIPresentationUniversalNavigatorUniversalNavigatorView_ZeroReflectionProvider : IZeroReflectionProvider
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
            var result = (alreadyExisting != null) ? (UniversalNavigatorView) alreadyExisting : 
                ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as UniversalNavigatorView ?? new UniversalNavigatorView();
            if (isSingleton)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, result, idToBuild);
            }
            
            result.ResourceManager = (Torderel.Framework.ResourceDataModel.IResourceDataManager) localizationWorkItem.Services.Get(typeof(Torderel.Framework.ResourceDataModel.IResourceDataManager), true);
            
            CreateNewAttribute createNewAttributeView12Controller = new CreateNewAttribute();
            var createNewAttributeView12ControllerValue = createNewAttributeView12Controller.CreateParameter(typeof(Torderel.Irw.SystemComponents.StandardUI.Presentation.UniversalNavigatorController)).GetValue(context);
            result.Controller = (Torderel.Irw.SystemComponents.StandardUI.Presentation.UniversalNavigatorController) createNewAttributeView12ControllerValue;
            
            result.WorkItem = (Torderel.Framework.PresentationModel.UIWorkItem) localizationWorkItem.Services.Get(typeof(Torderel.Framework.PresentationModel.UIWorkItem), true);
            
            result.InitializeControlProperties();
            
            ExtendedZeroReflectionHelper.HandleSmartPart(context, typeToBuild, result, idToBuild, false);
            ((IBuilderAware)result).OnBuiltUp(idToBuild);
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, result, false);
            
            returnValue = result;
            
            return returnValue;
        }
        
        public object TearDown(IBuilderContext context, object item, Type type)
        {
            var workItemForObject = (UniversalNavigatorView) item;
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, workItemForObject, true);
            ((IBuilderAware)workItemForObject).OnTearingDown();
            ExtendedZeroReflectionHelper.HandleSmartPart(context, type, workItemForObject, null, true);
            
            return workItemForObject;
        }
    }
}
