namespace Torderel.Framework.ObjectBuilder.Generated
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.ObjectBuilder;
    using System;
    using Torderel.Irw.Kernel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SOLVERIA Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowPropertyNavigatorWorkItem_ZeroReflectionProvider : Torderel.Framework.ObjectBuilder.IZeroReflectionProvider
    {
        
        public Object BuildUp(Torderel.Framework.ObjectBuilder.IBuilderContext context, System.Type typeToBuild, Object alreadyExisting, string idToBuild)
        {
            WorkItem item = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.GetItem<WorkItem>(context);
            bool isSingleton = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            if (isSingleton)
            {
                Torderel.Framework.ObjectBuilder.DependencyResolutionLocatorKey key = (new Torderel.Framework.ObjectBuilder.DependencyResolutionLocatorKey(typeToBuild, idToBuild));
                if (((Torderel.Framework.ObjectBuilder.IReadableLocator)context.Locator).Contains(key, Torderel.Framework.ObjectBuilder.SearchMode.Local))
                {
                    return ((Torderel.Framework.ObjectBuilder.IReadableLocator)context.Locator).Get(key);
                }
            }
            Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem propertyNavigatorWorkItem;
            if ((alreadyExisting != null))
            {
                propertyNavigatorWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem)(alreadyExisting));
            }
            else
            {
                propertyNavigatorWorkItem = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem;
                if ((propertyNavigatorWorkItem == null))
                    propertyNavigatorWorkItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem();
                
            }
            if (isSingleton)
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.RegisterObject(context, typeToBuild, propertyNavigatorWorkItem, idToBuild);
            }
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, propertyNavigatorWorkItem);
            propertyNavigatorWorkItem.ActionManager = ((Torderel.Framework.ActionModel.IActionManager)(item.Services.Get(typeof(Torderel.Framework.ActionModel.IActionManager), true)));
            ((Torderel.Framework.WorkItemModel.WorkItem)(propertyNavigatorWorkItem)).InitializeWorkItem();
            var pub_WorkItemRunStarted = propertyNavigatorWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            pub_WorkItemRunStarted.AddPublication(propertyNavigatorWorkItem, "WorkItemRunStarted", propertyNavigatorWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            var pub_SelectProperty = propertyNavigatorWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectProperty"];
            pub_SelectProperty.AddPublication(propertyNavigatorWorkItem, "SelectPropertyEventHandler", propertyNavigatorWorkItem, Torderel.Framework.EventModel.PublicationScope.Global);
            var sub_PropertySelected = propertyNavigatorWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertySelected"];
            sub_PropertySelected.AddSubscription(propertyNavigatorWorkItem, "OnPropertySelected", new Type[] {
                        typeof(System.Object),
                        typeof(Torderel.Irw.SystemComponents.StandardUI.Interface.PropertyNavigatorSelectedPropertyEventArgs)}, propertyNavigatorWorkItem, Torderel.Framework.EventModel.ThreadOption.UserInterface);
            if ((propertyNavigatorWorkItem.Parent == null))
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(propertyNavigatorWorkItem)).OnBuiltUp(idToBuild);
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, propertyNavigatorWorkItem, false);
            return propertyNavigatorWorkItem;
        }
        
        public Object TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext context, Object item, System.Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem propertyNavigatorWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.PropertyNavigatorWorkItem)(item));
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, propertyNavigatorWorkItem, true);
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(propertyNavigatorWorkItem)).OnTearingDown();
            var sub_WorkItemRunStarted = propertyNavigatorWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            sub_WorkItemRunStarted.RemovePublication(propertyNavigatorWorkItem, "WorkItemRunStarted");
            var sub_SelectProperty = propertyNavigatorWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.SelectProperty"];
            sub_SelectProperty.RemovePublication(propertyNavigatorWorkItem, "SelectPropertyEventHandler");
            var sub_PropertySelected = propertyNavigatorWorkItem.EventTopics["topic://Torderel.Irw.SystemComponents.StandardUI.InternalShares.PropertySelected"];
            sub_PropertySelected.RemoveSubscription(propertyNavigatorWorkItem, "OnPropertySelected");
            return propertyNavigatorWorkItem;
        }
    }
}
