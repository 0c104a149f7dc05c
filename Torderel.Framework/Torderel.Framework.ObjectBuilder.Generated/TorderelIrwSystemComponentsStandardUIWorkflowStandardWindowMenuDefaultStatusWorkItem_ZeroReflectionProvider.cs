namespace Torderel.Framework.ObjectBuilder.Generated
{
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.SystemComponents.StandardUI.Workflow;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;

    [GeneratedCode("DFL Zero Reflection Optimizer mgen.exe", "4.0.0.0")]
    public sealed class TorderelIrwSystemComponentsStandardUIWorkflowStandardWindowMenuDefaultStatusWorkItem_ZeroReflectionProvider : IZeroReflectionProvider
    {
        public object BuildUp(IBuilderContext context, Type typeToBuild, object alreadyExisting, string idToBuild)
        {
            WorkItem item2 = ZeroReflectionHelper.GetItem<WorkItem>(context, null);
            bool flag = ZeroReflectionHelper.IsSingleton(context, typeToBuild, idToBuild);
            DependencyResolutionLocatorKey key;
            if (flag)
            {
                key = new DependencyResolutionLocatorKey(typeToBuild, idToBuild);
                if (context.Locator.Contains(key, SearchMode.Local))
                {
                    return context.Locator.Get(key);
                }
            }
            StandardWindowMenuDefaultStatusWorkItem item = null;
            if (alreadyExisting != null)
            {
                item = (StandardWindowMenuDefaultStatusWorkItem) alreadyExisting;
            }
            else
            {
                item = ZeroReflectionHelper.HandleRemoteServiceCreation(context, typeToBuild, idToBuild) as StandardWindowMenuDefaultStatusWorkItem;
                if (item == null)
                {
                    item = new StandardWindowMenuDefaultStatusWorkItem();
                }
            }
            if (flag)
            {
                ZeroReflectionHelper.RegisterObject(context, typeToBuild, item, idToBuild);
            }
            ZeroReflectionHelper.HandleWorkItemParentInitialization(context, typeToBuild, idToBuild, item2, item);
            item.ActionManager = item2.Services.Get<IActionManager>(true);
            item.InitializeWorkItem();

            #region InitializeWorkItem
            item.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].AddPublication(item, "WorkItemRunStarted", item, PublicationScope.Application);
            #endregion
            if (null == item.Parent)
            {
                ZeroReflectionHelper.HandleRootWorkItemInitialization(context);
            }

            ((IBuilderAware) item).OnBuiltUp(idToBuild);

            ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, false);
            IActionManager manager = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            IActionSourceHost host = ZeroReflectionHelper.GetItem<IActionSourceHost>(context, null);
            #region Torderel.Framework.ActionModel.ActionModelExtenderStrategy<StandardWindowMenuDefaultStatusWorkItem>
            IActionContext actionContext = ExtendedZeroReflectionHelper.BuildActionContext(manager, "UseCase", false, "");
            if (actionContext != null)
            {
                #region ActionStatus
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "StandardWindowMenu_Special_Hidden_Entry", item, "HandleExtenderStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.FurtherTutorialOffers", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.HelpThemes", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.Info", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.LegalNotice", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.NewsOnline", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.NewsProgram", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.Service", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.ServiceTan", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.VerfuegbarkeitRZ", item, "HandleHelpStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.ActiveWindow", item, "HandleHelpStandardWindowToolItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.KnowledgeNavigatorPanel", item, "HandleHelpStandardWindowToolItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Help.WoFindeIchWas.FibuJA", item, "HandleHideStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.Common.EditNote", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Copy", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Cut", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Delete", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.EditEntry", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.FilterEdit", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Goto", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.NewEntry", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Paste", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Redo", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Edit.Undo", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.Close", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.New", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.Preview", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.Print", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.Save", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.SaveAndClose", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.SaveAndNew", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.SaveAndNewWithData", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.SaveAndNewWithoutData", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Others.Calculator", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Others.ForeignCurrenciesCurrenciesCalculator", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Others.ForeignCurrenciesCurrenciesTable", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Others.ForeignCurrenciesExchangeRateTable", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Others.ForeignCurrenciesSettings", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "Others.Settings", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.ContextualLinksPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.DataQualityPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.DetailsPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.GoToNextPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.GoToSheetOrPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.GroupPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.HistoryPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.NotePanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.OverviewPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.PropertiesPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.Refresh", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.Reset", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.SearchPanel", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.Sort", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.ToggleOverview", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.ToggleSearch", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.ViewSettings", item, "HandleStandardWindowMenuItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.Open", item, "HandleStandardWindowToolItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.SaveAndClose", item, "HandleStandardWindowToolItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "File.SaveAndNew", item, "HandleStandardWindowToolItemActionStatus");
                ExtendedZeroReflectionHelper.BuildActionStatus(manager, host, actionContext, "View.NotePanel", item, "HandleStandardWindowToolItemActionStatus");
                #endregion
            }
            #endregion
            return item;
        }

        public object TearDown(IBuilderContext context, object item, Type type)
        {
            StandardWindowMenuDefaultStatusWorkItem item2 = (StandardWindowMenuDefaultStatusWorkItem) item;
            IActionManager item2a = ZeroReflectionHelper.GetItem<IActionManager>(context, null);
            if (item2a != null)
            {
                ExtendedZeroReflectionHelper.RemoveActionContext(item2a.GetActionContextLevel("UseCase"), item);
            }
            ZeroReflectionHelper.HandleObjectBuiltNotification(context, item, true);
            ((IBuilderAware) item2).OnTearingDown();
            #region TearDownWorkItem
            WorkItem item2b = item2;
            item2b.EventTopics["topic://Torderel.Irw.Kernel.WorkItemRunStarted"].RemovePublication(item2, "WorkItemRunStarted");
            #endregion
            return item2;
        }
    }
}
