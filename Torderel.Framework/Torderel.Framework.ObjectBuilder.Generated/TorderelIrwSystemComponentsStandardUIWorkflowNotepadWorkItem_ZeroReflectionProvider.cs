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
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowNotepadWorkItem_ZeroReflectionProvider : Torderel.Framework.ObjectBuilder.IZeroReflectionProvider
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
            Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem notepadWorkItem;
            if ((alreadyExisting != null))
            {
                notepadWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem)(alreadyExisting));
            }
            else
            {
                notepadWorkItem = Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem;
                if ((notepadWorkItem == null))
                    notepadWorkItem = new Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem();
                
            }
            if (isSingleton)
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.RegisterObject(context, typeToBuild, notepadWorkItem, idToBuild);
            }
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item, notepadWorkItem);
            notepadWorkItem.ActionManager = ((Torderel.Framework.ActionModel.IActionManager)(item.Services.Get(typeof(Torderel.Framework.ActionModel.IActionManager), true)));
            ((Torderel.Framework.WorkItemModel.WorkItem)(notepadWorkItem)).InitializeWorkItem();
            var pub_1 = notepadWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            pub_1.AddPublication(notepadWorkItem, "WorkItemRunStarted", notepadWorkItem, Torderel.Framework.EventModel.PublicationScope.Local);
            if ((notepadWorkItem.Parent == null))
            {
                Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(notepadWorkItem)).OnBuiltUp(idToBuild);
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, notepadWorkItem, false);
            return notepadWorkItem;
        }
        
        public Object TearDown(Torderel.Framework.ObjectBuilder.IBuilderContext context, Object item, System.Type type)
        {
            Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem notepadWorkItem = ((Torderel.Irw.SystemComponents.StandardUI.Workflow.NotepadWorkItem)(item));
            Torderel.Framework.ObjectBuilder.ZeroReflectionHelper.HandleObjectBuiltNotification(context, notepadWorkItem, true);
            ((Torderel.Framework.ObjectBuilder.IBuilderAware)(notepadWorkItem)).OnTearingDown();
            var sub_WorkItemRunStarted = notepadWorkItem.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"];
            sub_WorkItemRunStarted.RemovePublication(notepadWorkItem, "WorkItemRunStarted");
            return notepadWorkItem;
        }
    }
}
