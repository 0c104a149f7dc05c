/*
 * Supplies fallback command status for many standard application commands. It also keeps the
 * top-level popup entries of the standard menu bar and toolbar in step with the configuration
 * manager. OnRunStarted reads from the application profile whether a desktop context is required,
 * and the status handlers combine that flag with the main context to hide or disable commands.
 * Four event subscriptions all call SetMainPopUpMenusVisbleOrInvisible, which first collects the
 * popup templates through GetPopUpCommandBarControlTemplates and then asks the configuration
 * manager about each one. The template lists are built once, when the command bar host is first
 * obtained, and are not rebuilt afterwards.
 */
using System;
using System.Collections.Generic;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.InternalShares;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Registered as a global singleton work item in the application action context; each
    /// ActionStatus attribute below binds a command key to the method it decorates, which fills in
    /// the supplied CommandStatusQueryResult.
    /// </summary>
    [ActionContext("Application")]
    [WorkItem("Torderel.Irw.AppFrame.DefaultActionStatusWorkItem", GlobalSingleton = true)]
    public sealed class DefaultActionStatusWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Held as the internal interface so the visible and enabled checks on command bar
        /// templates are reachable; a null value makes the popup update a no-op.
        /// </summary>
        private readonly IKonfigurationsManagerInternal konfigurationManager;
        private readonly IMainContextManager mainContextManager;
        /// <summary>
        /// Stays false unless OnRunStarted finds a profile that asks for a desktop context; when
        /// true, the first status handler hides its commands while no main context is set.
        /// </summary>
        private bool needValidContext;
        /// <summary>
        /// Cached host; a non-null value also marks the template lists as already collected.
        /// </summary>
        private ICommandBarHost standardCommandBarHost;
        /// <summary>
        /// Distinct Popup-style templates taken from the standard menu bar.
        /// </summary>
        private readonly List<ICommandBarControlTemplate> topLevelPopUpListMenu = new List<ICommandBarControlTemplate>();
        /// <summary>
        /// Distinct Popup or DropdownToolMenuButton templates taken from the standard toolbar; a
        /// template may also appear in the menu list.
        /// </summary>
        private readonly List<ICommandBarControlTemplate> topLevelPopUpListToolbar = new List<ICommandBarControlTemplate>();

        [InjectionConstructor]
        public DefaultActionStatusWorkItem(
          [ServiceDependency] IMainContextManager mainContextManager,
          [ServiceDependency] IKonfigurationsManager konfigurationManager)
        {
            this.mainContextManager = mainContextManager;
            // The explicit cast throws InvalidCastException if the injected service does not
            // implement the internal interface, so construction fails rather than leaving a null
            // manager.
            this.konfigurationManager = (IKonfigurationsManagerInternal) konfigurationManager;
        }

        protected override void OnRunStarted()
        {
            // When no profile matches, needValidContext keeps its default of false and commands
            // are only disabled, never hidden.
            IApplicationProfile applicationProfile = Services.Get<IApplicationProfileManager>().GetApplicationProfile(ApplicationInstance.Profile);
            if (applicationProfile != null)
                needValidContext = applicationProfile.CreateDesktopContext;
            // The flag is set before the base run starts, so status queries made from then on
            // already see it.
            base.OnRunStarted();
        }

        [ActionStatus("View.Refresh")]
        [ActionStatus("Torderel.Irw.Common.PrintList")]
        [ActionStatus("Torderel.Irw.Common.RefreshList")]
        [ActionStatus("View.ViewSettings")]
        [ActionStatus("Torderel.Irw.Common.Ansicht.Zuruecksetzen")]
        [ActionStatus("GotoSmartPart.GotoDialog")]
        [ActionStatus("Torderel.Irw.Common.NewNote")]
        [ActionStatus("View.SearchPanel")]
        [ActionStatus("Edit.FilterNew")]
        [ActionStatus("Torderel.Irw.Common.Bearbeiten.FilterAnwenden")]
        [ActionStatus("Edit.FilterEdit")]
        [ActionStatus("File.Preview")]
        [ActionStatus("File.Print")]
        [ActionStatus("View.GroupPanel")]
        [ActionStatus("View.PropertiesPanel")]
        [ActionStatus("View.DetailsPanel")]
        [ActionStatus("View.ContextualLinksPanel")]
        [ActionStatus("View.HistoryPanel")]
        [ActionStatus("View.DataQualityPanel")]
        [ActionStatus("File.Save")]
        [ActionStatus("View.NotePanel")]
        [ActionStatus("Torderel.Irw.Common.DigiBelegAnzeigen")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportPDF")]
        [ActionStatus("View.KnowledgeNavigatorPanel")]
        [ActionStatus("File.Export")]
        [ActionStatus("View.Sort")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportDokOrg")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToExcel")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToStarWriter")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportASCII")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportExcel")]
        [ActionStatus("Torderel.Irw.Common.Report.PassToWord")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportBelegverwaltung")]
        [ActionStatus("Window.HidePanel")]
        [ActionStatus("View.GoToSheetOrPanel")]
        [ActionStatus("View.GoToNextPanel")]
        [ActionStatus("View.ToggleSearch")]
        [ActionStatus("View.MoveFocusToSearch")]
        [ActionStatus("Torderel.Irw.View.AusgabesteuerungPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideAusgabesteuerungPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideHelpPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideContextLinksPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideValidHistoryPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideDataQualityPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideNotePanel")]
        [ActionStatus("Torderel.Irw.Common.Report.ExportRTF")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideDetailsPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel")]
        [ActionStatus("Torderel.Irw.View.ShowOrHidePropertyPanel")]
        [ActionStatus("Torderel.Irw.Common.Report.Email")]
        [ActionStatus("Torderel.Framework.Windows.Controls.ExpandAll")]
        [ActionStatus("Torderel.Framework.Windows.Controls.CollapseAll")]
        [ActionStatus("Torderel.Irw.Common.CopyRow")]
        [ActionStatus("Torderel.Irw.Common.DeleteRow")]
        [ActionStatus("Torderel.Irw.Common.UnselectAll")]
        [ActionStatus("Torderel.Framework.Windows.Controls.CheckAll")]
        [ActionStatus("Torderel.Framework.Windows.Controls.UncheckAll")]
        [ActionStatus("Torderel.Irw.Common.CopyAllRows")]
        [ActionStatus("Torderel.Irw.Common.PasteRowOrRows")]
        [ActionStatus("Torderel.Irw.Common.CopySelectedRows")]
        [ActionStatus("Torderel.Irw.Common.DeleteAllRows")]
        [ActionStatus("Torderel.Irw.Common.DeleteSelectedRows")]
        public void ActionStatusStandardActionsInactive(CommandStatusQueryResult status)
        {
            if (status == null)
                return;
            // Example: with a profile that requires a desktop context and an empty main context,
            // File.Print is hidden; once a context is loaded the same query leaves it shown but
            // inactive.
            if (needValidContext && (mainContextManager.MainContext == null || mainContextManager.MainContext.IsEmpty()))
            {
                ActionStatusDefault.SetInvisible(status);
            }
            else
            {
                ActionStatusDefault.SetInactive(status);
                // Clears the checked state as well, so toggle-style panel commands never show as
                // checked while inactive.
                status.IsChecked = false;
            }
        }

        /// <summary>
        /// These commands are hidden in every case, independent of the profile flag or the main
        /// context.
        /// </summary>
        [ActionStatus("Torderel.Framework.Windows.Controls.SelectAll")]
        [ActionStatus("Torderel.Irw.Common.FirstEditExtenderPointIndividual")]
        [ActionStatus("Torderel.Irw.Common.DetailsStammdaten")]
        [ActionStatus("Torderel.Irw.Common.FirstEditExtenderPointIndividualPositionOne")]
        [ActionStatus("Torderel.Irw.Questionmark.HilfedatenErfassen")]
        [ActionStatus("Torderel.Irw.Common.EditNote")]
        [ActionStatus("GotoSmartPart.Next")]
        [ActionStatus("Torderel.Irw.Common.EditFilterExtenderPointIndividual")]
        [ActionStatus("Torderel.Irw.Common.SecondEditExtenderPointIndividual")]
        [ActionStatus("Torderel.Irw.Common.FirstViewExtenderPointIndividual")]
        [ActionStatus("Torderel.Irw.Common.FirstViewExtenderPointIndividualPositionOne")]
        [ActionStatus("Torderel.Irw.Common.SecondViewExtenderPointIndividual")]
        [ActionStatus("Torderel.Irw.Common.FirstOthersExtenderPointIndividual")]
        [ActionStatus("Torderel.Irw.Common.FirstOthersExtenderPointIndividualPositionOne")]
        [ActionStatus("Torderel.Irw.Common.SecondOthersExtenderPointIndividual")]
        public void ActionStatusStandardActionsInvisible(CommandStatusQueryResult status)
        {
            if (status == null)
                return;
            ActionStatusDefault.SetInvisible(status);
        }

        /// <summary>
        /// Unlike the first handler, these help commands ignore needValidContext and the main
        /// context and are only marked inactive.
        /// </summary>
        [ActionStatus("Help.WorkshopsAndWorkpapers")]
        [ActionStatus("Help.NewsOnline")]
        [ActionStatus("Help.TrainingEfficientWorkflows")]
        [ActionStatus("Help.ThematicPortal")]
        public void ActionStatusStandardActionsInactiveNoContext(
          CommandStatusQueryResult status)
        {
            if (status == null)
                return;
            ActionStatusDefault.SetInactive(status);
        }

        /// <summary>
        /// Menu popups fold enabled state into visibility, while toolbar-only popups get visibility
        /// and enablement set separately.
        /// </summary>
        private void SetMainPopUpMenusVisbleOrInvisible()
        {
            // Template collection runs before the manager check, so the host is cached even when
            // no configuration manager is present.
            GetPopUpCommandBarControlTemplates();
            if (konfigurationManager == null)
                return;
            foreach (ICommandBarControlTemplate commandBarControlTemplate in topLevelPopUpListMenu)
            {
                // Example: a menu popup with visible items but none enabled is first set visible,
                // then hidden by the enabled check; the three excluded keys keep their visibility
                // from the visible check alone.
                commandBarControlTemplate.Visible = konfigurationManager.CheckCommandBarControlTemplateForVisibleItem(commandBarControlTemplate);
                // The enabled check runs only for popups that are already visible, so it can hide
                // one but never re-show a popup the visible check has hidden.
                if (commandBarControlTemplate.Key != "Torderel.Irw.Common.Bearbeiten" && commandBarControlTemplate.Key != "Window.Group" && (commandBarControlTemplate.Key != "View.Group" && commandBarControlTemplate.Visible))
                    commandBarControlTemplate.Visible = konfigurationManager.CheckCommandBarControlTemplateForEnabledItem(commandBarControlTemplate);
            }
            foreach (ICommandBarControlTemplate commandBarControlTemplate in topLevelPopUpListToolbar)
            {
                // Templates shared with the menu bar were already handled above and are skipped so
                // their result is not overwritten.
                if (!topLevelPopUpListMenu.Contains(commandBarControlTemplate))
                {
                    commandBarControlTemplate.Visible = konfigurationManager.CheckCommandBarControlTemplateForVisibleItem(commandBarControlTemplate);
                    commandBarControlTemplate.Enabled = konfigurationManager.CheckCommandBarControlTemplateForEnabledItem(commandBarControlTemplate);
                }
            }
        }

        private void GetPopUpCommandBarControlTemplates()
        {
            // Returns at once after the first successful host lookup, so controls added to either
            // bar later are not picked up.
            if (standardCommandBarHost != null)
                return;
            IShellManager shellManager = Services.Get<IShellManager>();
            if (shellManager == null)
                return;
            // If the shell returns no host, the field stays null and the lookup is retried on the
            // next update.
            standardCommandBarHost = shellManager.GetStandartCommandBarHost();
            if (standardCommandBarHost != null)
            {
                ICommandBar commandBar = standardCommandBarHost.GetCommandBar("Torderel.Irw.StandardMenuBar");
                if (commandBar != null)
                {
                    // The list is cleared before refilling, so a rebuild cannot duplicate entries.
                    topLevelPopUpListMenu.Clear();
                    foreach (ICommandBarControl control in commandBar.Controls)
                    {
                        // Only top-level Popup controls are kept; plain buttons on the menu bar
                        // are not managed here.
                        if (control.ControlTemplate != null && control.ControlTemplate.Style == CommandBarControlTemplateStyle.Popup && !topLevelPopUpListMenu.Contains(control.ControlTemplate))
                            topLevelPopUpListMenu.Add(control.ControlTemplate);
                    }
                }
                ICommandBar commandBar1 = standardCommandBarHost.GetCommandBar("Torderel.Irw.StandardToolBar");
                if (commandBar1 != null)
                {
                    topLevelPopUpListToolbar.Clear();
                    foreach (ICommandBarControl control in commandBar1.Controls)
                    {
                        if (control.ControlTemplate != null)
                        {
                            // The toolbar also accepts dropdown tool menu buttons, since they open
                            // a popup like menu entries do.
                            if (control.ControlTemplate.Style == CommandBarControlTemplateStyle.Popup || control.ControlTemplate.Style == CommandBarControlTemplateStyle.DropdownToolMenuButton)
                            {
                                if (!topLevelPopUpListToolbar.Contains(control.ControlTemplate))
                                    topLevelPopUpListToolbar.Add(control.ControlTemplate);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This handler and the three below share one reaction: every context change, shell init,
        /// MDI tab change or explicit request recomputes popup states on the user interface thread.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Kernel.AfterMainContextChanged", ThreadOption.UserInterface)]
        public void OnAfterMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            SetMainPopUpMenusVisbleOrInvisible();
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.AfterShellInitCompleted", ThreadOption.UserInterface)]
        public void OnAfterShellInitCompleted(object sender, EventArgs e)
        {
            SetMainPopUpMenusVisbleOrInvisible();
        }

        [EventSubscription("topic://Torderel.Framework.PresentationModel/StandardShellMdiTabChangesOccured", ThreadOption.UserInterface)]
        public void OnStandardShellMdiTabChangesOccured(object sender, EventArgs e)
        {
            SetMainPopUpMenusVisbleOrInvisible();
        }

        [EventSubscription("topic://Torderel.Irw.Kernel.RequestUpdateMainPopUpStatis", ThreadOption.UserInterface)]
        public void OnRequestUpdateMainPopUpStatis(object sender, EventArgs e)
        {
            SetMainPopUpMenusVisbleOrInvisible();
        }
    }
}
