/*
 * A user control pairs a drop-down button with a headline and lets the user pick one of the
 * controller's named filters, a no-filter entry or a temporary filter. The controller's
 * PropertyChanged events drive it: changes to the filter list or parameters rebuild the menus
 * through UpdateButton, and changes to the active filter or text extensions re-check entries and
 * re-read the headline binding. UpdateButton fills an optional external command bar host named by
 * the controller's settings, tracking its added entries in controlTemps so the next rebuild can
 * remove them. It also clears and refills the button's own popup menu. The no-filter, temp and
 * filter entries all bind to one shared FilterClicked action whose parameter is the filter name,
 * or null for no filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Infragistics.Win;
using Infragistics.Win.Misc;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    [TypeOptimizer]
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterSelectionSmartPart")]
    public partial class FilterSelectButtonView : UserControlBase
    {
        /// <summary>
        /// Keys of the no-filter, temp and per-filter entries this view added to the external
        /// command bar host; each rebuild removes them first so no stale filters remain. The
        /// new-filter and manage-filter entries are not recorded, so they stay in the host and are
        /// only added when missing.
        /// </summary>
        private readonly List<string> controlTemps = new List<string>();

        // ReSharper disable once InconsistentNaming
        private const string NoFilterKey = "Torderel.Irw.BusinessComponents.Common.StandardUI.NoFilter";
        // ReSharper disable once InconsistentNaming
        private const string TempFilterKey = "Torderel.Irw.BusinessComponents.Common.StandardUI.tempFilter";

        /// <summary>
        /// Assigned through the Controller property, which also hooks PropertyChanged. Most members
        /// dereference it without a null check, so it must be set before the control is created or
        /// loaded.
        /// </summary>
        private FilterSelectButtonController controller;
        public FilterSelectButtonView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text for the headline, bound in OnLoaded. Example: ActualPresentation empty,
        /// EmptyFilterText "Alle" and NoFilterTextExtension "(3)" give "Alle (3)";
        /// ActualPresentation "Offen" with an empty IndivFilterTextExtension gives just "Offen".
        /// The view raises no change notification for it, so the handler refreshes the binding with
        /// ReadValue.
        /// </summary>
        public string ActualPresentationWithExtension
        {
            get
            {
                StringBuilder filterPresentationText = new StringBuilder();

                // This branch reads FilterSelectButtonParam.EmptyFilterText directly, so the
                // parameter object must be set whenever no filter is active.
                if (string.IsNullOrEmpty(controller.ActualPresentation))
                {
                    filterPresentationText.Append(controller.FilterSelectButtonParam.EmptyFilterText);

                    if (!string.IsNullOrEmpty(controller.NoFilterTextExtension))
                    {
                        filterPresentationText.Append(" ");
                        filterPresentationText.Append(controller.NoFilterTextExtension);
                    }

                    return filterPresentationText.ToString();
                }

                filterPresentationText.Append(controller.ActualPresentation);

                if (!string.IsNullOrEmpty(controller.IndivFilterTextExtension))
                {
                    filterPresentationText.Append(" ");
                    filterPresentationText.Append(controller.IndivFilterTextExtension);
                }

                return filterPresentationText.ToString();
            }
        }

        /// <summary>
        /// Each assignment subscribes Controller_PropertyChanged to the assigned controller's
        /// events.
        /// </summary>
        [CreateNew]
        public FilterSelectButtonController Controller
        {
            get { return this.controller; }
            set
            {
                this.controller = value;
                controller.PropertyChanged += Controller_PropertyChanged;
            }
        }

        /// <summary>
        /// Injected host through which UpdateButton finds or creates the shared FilterClicked
        /// action source; every entry's click binding is added to that source.
        /// </summary>
        [ServiceDependency]
        public IActionSourceHost ActionSourceHost { get; set; }


        /// <summary>
        /// The headline gets the work item before it is bound. Clearing first matters because
        /// WinForms rejects a second binding for the same "Text" property, so a repeated OnLoaded
        /// would otherwise fail.
        /// </summary>
        protected override void OnLoaded(EventArgs e)
        {
            headline.OwnerWorkItem = WorkItem;
            if (headline.DataBindings.Count > 0)
            {
                headline.DataBindings.Clear();
            }
            // The binding reads the property by name from this view, once at bind time and again
            // on each ReadValue call.
            headline.DataBindings.Add("Text", this, "ActualPresentationWithExtension");

            base.OnLoaded(e);
        }

        /// <summary>
        /// Dispatches on the property name: list or parameter changes rebuild both menus, an
        /// active-filter change re-checks the popup entries and refreshes the headline, and
        /// text-extension changes only refresh the headline. Other names are ignored.
        /// </summary>
        private void Controller_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Presentations")
            {
                UpdateButton();
            }
            else if(e.PropertyName == "ActualPresentation")
            {
                ICommandBarHost commandBarHost = extendedDropDownButton1.CommandBarHost;
                foreach (ICommandBarControlTemplate controlTemplate in commandBarHost.ControlTemplates)
                {
                    // An entry is checked when its Name equals the active presentation, or, with
                    // no active filter, when it is the no-filter entry. The temp entry's Name is
                    // the temp presentation text, so it is checked when ActualPresentation equals
                    // that text. Only the popup host is touched; the external host's entries are
                    // left as they are.
                    controlTemplate.IsChecked = ((controlTemplate.Name == controller.ActualPresentation) || ((string.IsNullOrEmpty(controller.ActualPresentation) && (controlTemplate.Key == NoFilterKey))));
                }

                // Index 0 is the binding added in OnLoaded; the count check covers a change that
                // arrives before OnLoaded has run.
                if (headline.DataBindings.Count > 0)
                {
                    Binding binding = headline.DataBindings[0];
                    binding.ReadValue();
                }
            }
            else if(e.PropertyName == "FilterSelectButtonParam")
            {
                this.UpdateButton();
            }
            else if(e.PropertyName == "NoFilterTextExtension" || e.PropertyName == "IndivFilterTextExtension")
            {
                if (headline.DataBindings.Count > 0)
                {
                    Binding binding = headline.DataBindings[0];
                    binding.ReadValue();
                }
            }
        }

        /// <summary>
        /// Sets the button image from the FilterAnwenden presentation, with no image when the
        /// lookup returns null. It then builds the menus for the first time, before
        /// base.OnCreateControl runs.
        /// </summary>
        protected override void OnCreateControl()
        {
            IPresentation presentation = PresentationManager.GetPresentation("Torderel.Irw.Common.Bearbeiten.FilterAnwenden", this.WorkItem);
            extendedDropDownButton1.Image = presentation != null ? presentation.Image : null;
            UpdateButton();
            base.OnCreateControl();
        }

        /// <summary>
        /// Reentrancy guard for UpdateButton: a call that arrives while a build is in progress
        /// returns at once instead of building on a half-filled host.
        /// </summary>
        private bool updating = false;

        /// <summary>
        /// With CommandbarSettings set, entries are first inserted into that host under the parent
        /// template, around the sibling. The button's popup is then cleared and rebuilt. Nothing is
        /// built when the button's InnerControl is null.
        /// </summary>
        private void UpdateButton()
        {
            if (updating)
            {
                return;
            }
            updating = true;
            IExtendedPresentationManager presentationManager = WorkItem.Services.Get<IExtendedPresentationManager>();
            
            ICommandBarManager commandBarServices = WorkItem.Services.Get<ICommandBarManager>();
            IActionManager actionManager = WorkItem.Services.Get<IActionManager>();

            // The entries' action (and its source) are made when missing, as the other views do for their templates.
            if (ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked") == null)
            {
                ActionSourceHost.AddNewActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
            }

            // Later steps dereference the result of GetActionSource without a check, so both
            // creations must happen before any entry is bound.
            if (actionManager.GetAction("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked") == null)
            {
                actionManager.AddNewAction("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
            }

            if (extendedDropDownButton1.InnerControl != null)
            {
                try
                {
                    // The external host is optional; without CommandbarSettings only the popup
                    // below is rebuilt.
                    if (Controller.CommandbarSettings != null)
                    {
                        ICommandBarHost commandBar = CommandBarManager.GetHost(Controller.CommandbarSettings.Host, WorkItem);

                        ICommandBarControlTemplate parent = commandBar.GetControlTemplate(this.Controller.CommandbarSettings.ParentCommandBarTemplate);

                        ICommandBarControlTemplate sibling = commandBar.GetControlTemplate(this.Controller.CommandbarSettings.SiblingCommandBarTemplate);
                        // Removes the previous build's entries, the no-filter entry among them, so
                        // the NoFilterKey check below finds nothing and the host is refilled from
                        // the current Presentations. The removal also runs when parent or sibling
                        // is missing; then nothing is re-added and controlTemps keeps the old
                        // keys.
                        foreach (string ct in controlTemps)
                        {
                            if (commandBar.GetControlTemplate(ct) != null)
                            {
                                commandBar.RemoveControlTemplate(ct);
                            }
                        }
                        commandBar.BeginUpdate();

                        // Building needs both anchors. If an entry with NoFilterKey is still in
                        // the host, nothing is added.
                        if (parent != null && sibling != null && commandBar.GetControlTemplate(NoFilterKey) == null)
                        {
                            controlTemps.Clear();

                            string name = "<Kein Filter>";
                            if (controller.FilterSelectButtonParam != null && !string.IsNullOrEmpty(controller.FilterSelectButtonParam.EmptyFilterText))
                            {
                                name = controller.FilterSelectButtonParam.EmptyFilterText;
                            }
                            // Clicking this entry fires FilterClicked with a null parameter.
                            ICommandBarControlTemplate noFilter = commandBar.AddNewControlTemplate(NoFilterKey, name, CommandBarControlTemplateStyle.ToolbarButton);
                            noFilter.BeginGroup = true;

                            ActionTargetAdapterWithEventMapping noFilterAdapter = new ActionTargetAdapterWithEventMapping(actionManager, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", noFilter, new ActionParameterProvider<string>(null), "Click");
                            IActionSource clickAction = ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
                            clickAction.AddNewActionTargetBinding(noFilterAdapter);

                            // Anchors, traced with sibling S and presentations A and B: no-filter
                            // goes after S, new-filter and manage-filter go before S, A goes after
                            // no-filter and B after A. The temp entry further down is also
                            // anchored after no-filter.
                            parent.AddControlTemplateAfter(noFilter, sibling);
                            ICommandBarControlTemplate newFilter = null;
                            // Even when CannotEditFilterCollection is set, the temp filter entry
                            // below depends on a "new filter" entry being present in the host. So
                            // when editing is not allowed and no such entry exists, the host gets
                            // no temp filter entry.
                            if (commandBar.GetControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter") == null && (Controller.FilterSelectButtonParam == null || !Controller.FilterSelectButtonParam.CannotEditFilterCollection))
                            {
                                newFilter = commandBar.AddNewControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter", "Neuen Filter anlegen...", CommandBarControlTemplateStyle.ToolbarButton);
                                parent.AddControlTemplateBefore(newFilter, sibling);
                            }

                            if (commandBar.GetControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.ManageFilter") == null && (Controller.FilterSelectButtonParam == null || !Controller.FilterSelectButtonParam.CannotEditFilterCollection))
                            {
                                ICommandBarControlTemplate manageFilter = commandBar.AddNewControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.ManageFilter", "Filter verwalten...", CommandBarControlTemplateStyle.ToolbarButton);
                                IPresentation presentation = PresentationManager.GetPresentation("Edit.FilterEdit", this.WorkItem);
                                manageFilter.Image = presentation != null ? presentation.Image : null;
                                parent.AddControlTemplateBefore(manageFilter, sibling);
                            }
                            controlTemps.Add(noFilter.Key);
                            ICommandBarControlTemplate actualControlTemplate = noFilter;
                            // A presentation is skipped when its derived key already exists. For
                            // example, a presentation named "NoFilter" derives the same key as
                            // NoFilterKey. A failed add that throws ArgumentException is skipped
                            // as well; only added entries advance actualControlTemplate and are
                            // recorded in controlTemps.
                            foreach (string pres in Controller.Presentations)
                            {
                                if (commandBar.GetControlTemplate("Torderel.Irw.BusinessComponents.Common.StandardUI." + pres) == null)
                                {
                                    ICommandBarControlTemplate filter = null;
                                    try
                                    {
                                        filter = commandBar.AddNewControlTemplate("Torderel.Irw.BusinessComponents.Common.StandardUI." + pres, pres, CommandBarControlTemplateStyle.ToolbarButton);
                                    }
                                    catch (ArgumentException)
                                    {

                                    }
                                    if (filter != null)
                                    {
                                        // Doubling the ampersand keeps it from being read as a
                                        // mnemonic marker, so "A&B" shows as written.
                                        if (pres.Contains("&"))
                                        {
                                            filter.Text = pres.Replace("&", "&&");
                                        }

                                        // Each filter entry passes its presentation text as the
                                        // click parameter, so clicking "Offen" hands "Offen" to
                                        // the action.
                                        noFilterAdapter = new ActionTargetAdapterWithEventMapping(actionManager, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", filter, new ActionParameterProvider<string>(pres), "Click");
                                        clickAction = ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
                                        clickAction.AddNewActionTargetBinding(noFilterAdapter);

                                        parent.AddControlTemplateAfter(filter, actualControlTemplate);
                                        actualControlTemplate = filter;
                                        controlTemps.Add(filter.Key);
                                    }
                                }
                            }
                            if (commandBar.GetControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter") != null && controller.FilterSelectButtonParam != null && controller.FilterSelectButtonParam.TempFilter != null && commandBar.GetControlTemplate(TempFilterKey) == null)
                            {
                                // The label comes from the temp-filter presentation, while the
                                // click parameter is TempFilter.Name, so the shown text and the
                                // value passed to FilterClicked can differ. GetPresentation's
                                // result is dereferenced, so that presentation must resolve.
                                string temp_filter = presentationManager.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter", "Torderel.Irw.Basis.SystemComponents.StandardUI", this.WorkItem).Text;
                                ICommandBarControlTemplate tempFilterButton = commandBar.AddNewControlTemplate(TempFilterKey, temp_filter, CommandBarControlTemplateStyle.ToolbarButton);
                                noFilterAdapter = new ActionTargetAdapterWithEventMapping(actionManager, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", tempFilterButton, new ActionParameterProvider<string>(controller.FilterSelectButtonParam.TempFilter.Name), "Click");
                                clickAction = ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
                                clickAction.AddNewActionTargetBinding(noFilterAdapter);
                                parent.AddControlTemplateAfter(tempFilterButton, noFilter);
                                controlTemps.Add(tempFilterButton.Key);
                            }
                        }
                        // Runs whether or not entries were added, pairing the BeginUpdate above.
                        commandBar.EndUpdate();
                    }
                    {
                        // This block runs on every call, after the optional external host.
                        // RemoveAllControlTemplates discards the previous popup, so the fixed keys
                        // below start from an empty host.
                        ICommandBarHost commandBarHost = extendedDropDownButton1.CommandBarHost;
                        commandBarHost.RemoveAllControlTemplates();

                        // A fresh Guid gives the popup template a new key on each rebuild; the
                        // second argument is its name.
                        ICommandBarControlTemplate menu = commandBarHost.AddNewControlTemplate(Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.Common.StandardUI.PopupMenu", CommandBarControlTemplateStyle.PopupMenu);
                        // New-filter and manage-filter entries appear only when no parameter
                        // object is set or editing the filter collection is allowed. They get no
                        // FilterClicked binding here.
                        if (Controller.FilterSelectButtonParam == null || !Controller.FilterSelectButtonParam.CannotEditFilterCollection)
                        {
                            ICommandBarControlTemplate newFilter = commandBarHost.AddNewControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter", "Neuen Filter anlegen...", CommandBarControlTemplateStyle.ToolbarButton);
                            menu.AddControlTemplate(newFilter);
                        }
                        if (Controller.FilterSelectButtonParam == null || !Controller.FilterSelectButtonParam.CannotEditFilterCollection)
                        {
                            ICommandBarControlTemplate manageFilter = commandBarHost.AddNewControlTemplate("Torderel.Irw.Common.StandardUI.FilterSelection.ManageFilter", "Filter verwalten...", CommandBarControlTemplateStyle.ToolbarButton);
                            IPresentation presentation = PresentationManager.GetPresentation("Edit.FilterEdit", this.WorkItem);
                            manageFilter.Image = presentation != null ? presentation.Image : null;
                            menu.AddControlTemplate(manageFilter);
                        }
                        string name = "<Kein Filter>";
                        if (controller.FilterSelectButtonParam != null && !string.IsNullOrEmpty(controller.FilterSelectButtonParam.EmptyFilterText))
                        {
                            name = controller.FilterSelectButtonParam.EmptyFilterText;
                        }

                        ICommandBarControlTemplate noFilter = commandBarHost.AddNewControlTemplate(NoFilterKey, name, CommandBarControlTemplateStyle.ToolbarButtonChecked);
                        ActionTargetAdapterWithEventMapping noFilterAdapter = new ActionTargetAdapterWithEventMapping(actionManager, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", noFilter, new ActionParameterProvider<string>(null), "Click");
                        IActionSource clickAction = ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
                        noFilter.BeginGroup = true;
                        // Starts unchecked; the check after the filter loop marks it when no
                        // filter is active.
                        noFilter.IsChecked = false;
                        clickAction.AddNewActionTargetBinding(noFilterAdapter);
                        menu.AddControlTemplate(noFilter);

                        // Read even without a temp filter, because the comparison after the loop
                        // needs this text.
                        string temp_filter = presentationManager.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter", "Torderel.Irw.Basis.SystemComponents.StandardUI", this.WorkItem).Text;
                        if (controller.FilterSelectButtonParam != null && controller.FilterSelectButtonParam.TempFilter != null)
                        {
                            ICommandBarControlTemplate tempFilterButton = commandBarHost.AddNewControlTemplate(TempFilterKey, temp_filter, CommandBarControlTemplateStyle.ToolbarButtonChecked);

                            noFilterAdapter = new ActionTargetAdapterWithEventMapping(actionManager, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", tempFilterButton, new ActionParameterProvider<string>(controller.FilterSelectButtonParam.TempFilter.Name), "Click");
                            clickAction = ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
                            tempFilterButton.IsChecked = false;
                            clickAction.AddNewActionTargetBinding(noFilterAdapter);
                            menu.AddControlTemplate(tempFilterButton);
                        }

                        foreach (string pres in Controller.Presentations)
                        {
                            ICommandBarControlTemplate filter = null;
                            try
                            {
                                filter = commandBarHost.AddNewControlTemplate("Torderel.Irw.BusinessComponents.Common.StandardUI." + pres, pres, CommandBarControlTemplateStyle.ToolbarButtonChecked);
                            }
                            catch(ArgumentException)
                            {
                                // A presentation whose template cannot be added is left out of the
                                // popup and gets no binding.
                                continue;
                            }

                            if (pres.Contains("&"))
                            {
                                filter.Text = pres.Replace("&", "&&");
                            }
                            
                            noFilterAdapter = new ActionTargetAdapterWithEventMapping(actionManager, "Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked", filter, new ActionParameterProvider<string>(pres), "Click");
                            clickAction = ActionSourceHost.GetActionSource("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");
                            clickAction.AddNewActionTargetBinding(noFilterAdapter);

                            // Example: with ActualPresentation "Offen", only the entry named
                            // "Offen" starts checked.
                            filter.IsChecked = filter.Name == controller.ActualPresentation;
                            menu.AddControlTemplate(filter);
                        }

                        // With ActualPresentation null or empty, the no-filter entry is checked;
                        // any non-empty value leaves it unchecked.
                        if (string.IsNullOrEmpty(controller.ActualPresentation))
                        {
                            ICommandBarControlTemplate p = commandBarHost.GetControlTemplate(NoFilterKey);
                            if (p != null)
                            {
                                p.IsChecked = true;
                            }
                        }

                        // A temp filter counts as active when ActualPresentation equals the temp
                        // presentation text. When no temp entry was added, the lookup finds
                        // nothing and no entry changes.
                        if (controller.ActualPresentation == temp_filter)
                        {
                            ICommandBarControlTemplate p = commandBarHost.GetControlTemplate(TempFilterKey);
                            if (p != null)
                            {
                                p.IsChecked = true;
                            }
                        }

                        ((UltraDropDownButton)extendedDropDownButton1.InnerControl).PopupItem = (IPopupItem)menu.PlatformObject;
                        // Runs after the menu is attached to the inner UltraDropDownButton, once
                        // all entries and their click bindings exist, refreshing this view's
                        // action target and status routes.
                        ActionManager.UpdateActionTargetRoutes(this);
                        ActionManager.UpdateActionStatusRoutes(this);
                    }
                }
                catch (InvalidOperationException)
                {

                }
            }
            // Reached after a normal build, after an InvalidOperationException caught above, and
            // when InnerControl is null.
            updating = false;
        }

        /// <summary>
        /// Replaces the designer's Transparent back color with Color.Empty, which in WinForms makes
        /// the control take its parent's back color. This happens before base.OnLoad runs.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.BackColor = Color.Empty;
            base.OnLoad(e);
        }
    }
}
