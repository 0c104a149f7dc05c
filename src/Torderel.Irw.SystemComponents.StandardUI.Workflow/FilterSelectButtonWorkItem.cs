/*
 * Keeps a keyed dictionary of filters, stores it in user settings and lets the user pick, create,
 * edit and delete filters, reporting each outcome to subscribers through events. Run or
 * ChangeParams must come first: they clone the caller's parameters into fsParam, prepare the temp
 * filter, load the stored filters and publish the presentation state, and nearly every other
 * member reads fsParam. Picking a filter goes through FilterClicked or SelectFilter into
 * NewFilterSet. That method raises the selection events for a filter that is not editable, and for
 * an editable one it first opens the filter dialog work item, whose OK handler feeds the result
 * back. The fields currentFilter, selectedFilterKey, resetFilterBuffer, lastFilterClicked and the
 * isOK flags carry state between these calls and the dialog's callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.MicroParts.Interface;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Work item behind a filter selection button. It registers the button's presentation data in
    /// State, opens a dialog work item to edit filters, opens a management list in its own shell
    /// workspace, and persists the filter dictionary under fsParam.SettingsKey.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.Interface.Workflow.FilterSelectButtonWorkItem")]
    [ActionContext("WorkItem")]
    [TypeOptimizer]
    // <summary>
    /// Standard Control for FilterSelection (IFilterSelectButtonWorkItem)
    /// </summary>
    public class FilterSelectButtonWorkItem : WorkItemBase, IFilterSelectButtonWorkItem
    {
        //# Settings
        private IDictionary<string, IFilter> filterList = new Dictionary<string, IFilter>();

        // const
        private const string SettingsKey = "Torderel.Irw.SystemComponents.StandardUI.WorkItem.FilterSelectButtonWorkItem";

        /// <summary>
        /// Injected filter manager. FilterLoadedFilterList deserializes through this instance,
        /// while WriteSettings fetches its own IFilterManager from Services.
        /// </summary>
        private readonly IFilterManager _filterMgr;
        /// <summary>
        /// Used only to look up the command bar host whose control templates
        /// RemoveCommandbarTemplates clears.
        /// </summary>
        private readonly ICommandBarManager commMgr;
        //# Settings Filter list for extended filter
        //## This filter is the readable and editable Filter in which we
        //## Put the prefilled data and control it with this filter
        private ReadableFilter completeEditableFilter = new ReadableFilter();

        //## This is for manipulating the Temp-Filter
        private IFilter resetFilterBuffer;

        //# Control-Variables

        // Continuity Fields
        private IFilter currentFilter;

        /// <summary>
        /// Set to true only while NewFilterSet has the read-only dialog open for an editable
        /// filter. OnOkFilterEdit reads it to choose temp-filter handling over adding or updating a
        /// stored filter.
        /// </summary>
        private bool additionalInput;
        /// <summary>
        /// When true, ReadSettings and WriteSettings return at once. CheckIfSettingsEnabled sets it
        /// from fsParam.SettingsKey, and the FilterListCopy setter forces it on.
        /// </summary>
        private bool disableSettings;
        /// <summary>
        /// The dialog work item opened most recently. EditableFilterReset compares the event sender
        /// with its ExtendedFilterWI, so it answers only requests from this dialog.
        /// </summary>
        private IFilterDialogWorkItem filterEditWorkItem;
        /// <summary>
        /// Management list shown by ManageFilter. It is null while no list is open, and
        /// ShellWsShellWorkspaceClosed sets it back to null.
        /// </summary>
        private IFilterListControl filterListCtrl;
        private ISmartPart filterModalSmartPart;
        private ISmartPart filterSelectionSmartPart;
        private FilterSelectButtonParams fsParam;
        private FilterSelectionProperties fsProperty;
        /// <summary>
        /// Dictionary key of the filter being worked on, or the fixed temp-filter key. A null value
        /// makes OnOkFilterEdit add the dialog result as a new filter instead of updating one.
        /// </summary>
        private string selectedFilterKey;
        private IWorkspace workspace;

        //# Presentations
        // Link to the IPresentationManager
        private IExtendedPresentationManager presentationMgr;

        /// <summary>
        /// Shell workspace that hosts the management dialog. FilterOkClicked and
        /// FilterCancelClicked close it.
        /// </summary>
        private IShellWorkspace shellWs;

        /// <summary>
        /// Holds the filter Name of the last click, not its dictionary key. FilterClicked compares
        /// it with the next click, and SendEmptyFilter clears it.
        /// </summary>
        private string lastFilterClicked;
        /// <summary>
        /// Clone of the temp filter as the caller passed it. Merges, resets and the first
        /// temp-filter click start again from this copy.
        /// </summary>
        private IFilter originTempFilter;
        /// <summary>
        /// isOK is set by OnOkFilterEdit, and isAlreadyOK records that it was already set when OK
        /// fired again. ShowExtendedFilterControl reads both after the dialog returns and then
        /// resets them.
        /// </summary>
        private bool isOK;
        private bool isAlreadyOK;
        /// <summary>
        /// Name of the current filter just before a click. If the dialog opened by that click is
        /// not confirmed, it decides which filter is restored.
        /// </summary>
        private string lastFilterName;
        /// <summary>
        /// Cached "Edit.Filter" popup template. Removed entries are also taken out of its child
        /// list.
        /// </summary>
        private ICommandBarControlTemplate editFilterPopupTemplate;
        /// <summary>
        /// True only while a double-click in the management list has the dialog open.
        /// EditableFilterReset then answers with a fresh empty filter.
        /// </summary>
        private bool manageFilter;

        #region Events

        /// <summary>
        /// A filter was selected
        /// </summary>
        public event EventHandler<DataEventArgs<IFilter>> OnFilterSelected;

        /// <summary>
        /// A extended filter or null has been choosen
        /// </summary>
        public event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnExtendedFilterSelected;

        /// <summary>
        /// A filter was created
        /// </summary>
        public event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterCreated;

        /// <summary>
        /// The OK Button was clicked
        /// </summary>
        public event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterManagerOk;

        /// <summary>
        /// A filter was deleted
        /// </summary>
        public event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterDeleted;

        /// <summary>
        /// The edit button was clicked
        /// </summary>
        public event EventHandler<DataEventArgs<KeyValuePair<string, IFilter>>> OnFilterEdit;

        #endregion Events

        # region WorkItem Verhalten

        #region Construction

        // <summary>
        /// General constructor
        /// </summary>
        [InjectionConstructor]
        public FilterSelectButtonWorkItem([ServiceDependency] IFilterManager fMgr,
                                          [ServiceDependency] ICommandBarManager cMgr,
                                          [ServiceDependency] IExtendedPresentationManager pMgr)
        {
            // Only the services are stored here. fsParam stays null until Run or ChangeParams
            // runs.
            _filterMgr = fMgr;
            commMgr = cMgr;
            presentationMgr = pMgr;
        }

        /// <summary>
        /// Stored filters by key. Filters loaded from settings are keyed by their Name, while
        /// filters added in the dialog get a GUID key. That is why several lookups first try the
        /// key and then the display name.
        /// </summary>
        internal IDictionary<string, IFilter> FilterList
        {
            get { return filterList; }
            set { filterList = value; }
        }

        /// <summary>
        /// Passed only to the dialog parameters built for creating or editing a filter.
        /// </summary>
        public Dictionary<string, string> FieldTypeReplacements { get; set; }

        #endregion Construction

        #region Workflow Handling

        // <summary>
        /// Activate the work item
        /// </summary>
        protected override void OnUseCaseActivated()
        {
            base.OnUseCaseActivated();
            // Republishes the names and command bar settings in State without raising any
            // selection event.
            CreatePresentations(false);
        }

        /// <summary>
        /// Terminate the work item
        /// </summary>
        /// <param name="args"></param>
        protected override void OnTerminating(CancelEventArgs args)
        {
            // Templates are removed before the base termination runs, while fsParam and the host
            // are still available.
            RemoveCommandbarTemplates();
            base.OnTerminating(args);
        }

        /// <summary>
        /// Detaches itself and drops the list control, so the next ManageFilter builds a fresh list
        /// instead of reusing a closed one.
        /// </summary>
        private void ShellWsShellWorkspaceClosed(object sender, WorkspaceEventArgs e)
        {
            IShellWorkspace shell = sender as IShellWorkspace;
            if (shell != null)
            {
                shell.ShellWorkspaceClosed -= ShellWsShellWorkspaceClosed;
            }
            filterListCtrl = null;
        }

        #endregion Workflow Handling

        #region Commandbars

        /// <summary>
        /// Remove Template from the Commandbar
        /// </summary>
        // <remarks>Propably a bug in Infragistics UI-Fw, templates stay in Host
        // so if removed here, entries don't show up anymore in Ilist in Windows</remarks>
        private void RemoveCommandbarTemplates()
        {
            // Before Run or ChangeParams there are no parameters and no host, so there is nothing
            // to remove.
            if (fsParam != null)
            {
                ICommandBarHost host = commMgr.GetHost(fsParam.CommandBar.Host, this);
                if (host != null)
                {
                    // Looked up once and then reused by later calls.
                    if (editFilterPopupTemplate == null)
                    {
                        editFilterPopupTemplate = host.GetControlTemplate("Edit.Filter");
                    }

                    // Fixed entries are removed first. Stored filters follow, and their keys are
                    // built from each filter's Name, not from its dictionary key.
                    RemoveControlTemplate(host, editFilterPopupTemplate, "Torderel.Irw.BusinessComponents.Common.StandardUI.NoFilter");
                    RemoveControlTemplate(host, editFilterPopupTemplate, "Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter");
                    RemoveControlTemplate(host, editFilterPopupTemplate, "Torderel.Irw.Common.StandardUI.FilterSelection.ManageFilter");
                    RemoveControlTemplate(host, editFilterPopupTemplate, "Torderel.Irw.BusinessComponents.Common.StandardUI.tempFilter");

                    foreach (string filterkeys in FilterList.Keys)
                    {
                        RemoveControlTemplate(host, editFilterPopupTemplate,
                                              "Torderel.Irw.BusinessComponents.Common.StandardUI." + FilterList[filterkeys].Name);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a template from the host and also from the popup template's children when it is
        /// listed there. A null host, an empty key or a template the host does not know are
        /// ignored.
        /// </summary>
        private static void RemoveControlTemplate(ICommandBarHost host,
                                                  ICommandBarControlTemplate editFilterPopupTemplate, string key)
        {
            if (host != null && !String.IsNullOrEmpty(key))
            {
                ICommandBarControlTemplate templateOnBar = host.GetControlTemplate(key);
                if (templateOnBar != null)
                {
                    host.RemoveControlTemplate(templateOnBar);
                    if (editFilterPopupTemplate != null && editFilterPopupTemplate.ControlTemplates.Contains(templateOnBar))
                    {
                        editFilterPopupTemplate.RemoveControlTemplate(templateOnBar);
                    }
                }
            }
        }

        #endregion Commandbars

        #region Extended Filter Handling

        /// <summary>
        /// Gets a fresh dialog work item, wires its OK and Execute events, picks the filter it
        /// shows and runs it. The code after Run reads isOK, which the OkClicked handler sets, so
        /// it relies on Run returning once the dialog has closed.
        /// </summary>
        private void ShowExtendedFilterControl(string filterKey, FilterDialogParams dialogParams, bool filterReadOnly)
        {
            IWorkItemManager wm = Services.Get<IWorkItemManager>();

            WorkItemBase filterEditorCtrl = (WorkItemBase) wm.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.FilterDialogWorkItem");

            filterEditWorkItem = filterEditorCtrl as IFilterDialogWorkItem;

            if (filterEditWorkItem != null)
            {
                // The handlers are attached to this dialog instance, and the instance is
                // terminated at the end of the method.
                filterEditWorkItem.OkClicked += OnOkFilterEdit;
                filterEditWorkItem.ExecuteClicked += OnExecuteFilterEdit;

                filterEditorCtrl.DefaultWorkspaceKey = ("Torderel.Irw.SystemComponents.StandardUI.Workspaces.FilterModalView");
                filterEditorCtrl.Context = Context;

                filterEditWorkItem.ExtendedFilterWI.NRShowConditions = fsParam.NRShowConditions;
                filterEditWorkItem.ExtendedFilterWI.FilterContext = fsParam.FilterContext;

                // For the temp filter the dialog gets the edited copy in resetFilterBuffer when
                // one exists, and the caller's temp filter otherwise.
                if (fsParam.TempFilter != null && filterKey == "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter")
                {
                    // use the temp filter copy or original filter if required
                    filterEditWorkItem.ExtendedFilterWI.CurrentFilter = resetFilterBuffer != null
                                                                            ? resetFilterBuffer
                                                                            : fsParam.TempFilter;
                }
                else if (filterKey != null && FilterList[filterKey].Editable)
                {
                    // An editable stored filter is cloned once into resetFilterBuffer, so the
                    // dialog edits the copy and the FilterList entry stays unchanged until OK.
                    // Because this branch needs Editable to be true, the read-only flag below
                    // simply follows filterReadOnly.
                    if (resetFilterBuffer == null)
                    {
                        resetFilterBuffer = FilterList[filterKey].Clone();
                    }
                    filterEditWorkItem.ExtendedFilterWI.CurrentFilter = resetFilterBuffer;
                    filterEditWorkItem.ExtendedFilterWI.FilterFieldReadOnly = (filterReadOnly && FilterList[filterKey].Editable);
                }
                else if (filterKey != null)
                {
                    // A filter that is not editable is passed as the stored instance itself. In
                    // new-filter mode (filterKey null) no current filter is set at all.
                    filterEditWorkItem.ExtendedFilterWI.CurrentFilter = FilterList[filterKey];
                }

                filterEditWorkItem.Run(dialogParams);

                // RESET TO NOFILTER IF DIALOG WAS NOT CONFIRMED
                // RESTORE PREVIOUS FILTER IF DIALOG WAS NOT CONFIRMED
                try
                {
                    // Handles a dialog that was not confirmed. With no previous name the empty
                    // filter is sent. With a previous name that is a key of an editable filter,
                    // the empty filter is also sent. With a previous name that is a key of a
                    // non-editable filter, that filter is selected again through NewFilterSet,
                    // which for such a filter only raises events.
                    if (!isOK && !isAlreadyOK)
                    {
                        if (String.IsNullOrEmpty(lastFilterName))
                        {
                            SendEmptyFilter();
                        }
                        else if (filterList != null && filterList.Count > 0
                                 && filterList.ContainsKey(lastFilterName))
                        {
                            if (filterList[lastFilterName].Editable)
                            {
                                SendEmptyFilter();
                            }
                            else
                            {
                                currentFilter = filterList[lastFilterName];
                                NewFilterSet();
                            }
                        }
                    }
                }
                finally
                {
                    // The flags are reset so the next dialog starts clean. isOK stays true only if
                    // OkClicked fired while it was already set. Example: two OK events in one
                    // session leave isAlreadyOK true, so isOK survives this reset.
                    lastFilterName = String.Empty;

                    if (!isAlreadyOK)
                    {
                        isOK = false;
                    }
                    isAlreadyOK = false;
                }

                // Ends the dialog work item once its result has been handled.
                filterEditorCtrl.Terminate();
            }
        }

        /// <summary>
        /// Builds the dialog parameters and then delegates to the overload above. ExistingFilter
        /// collects the names of all stored filters, the temp filter name and the empty-filter
        /// text, and is passed to the dialog.
        /// </summary>
        private void ShowExtendedFilterControl(string filterKey, bool filterReadOnly)
        {
            FilterDialogParams dialogParams = new FilterDialogParams(false, "Neuen Filter anlegen",
                                                                     FilterDialogButtons.Save | FilterDialogButtons.Find)
                                                  {
                                                      ExistingFilter = new List<string>(),
                                                      MultiChoice = fsParam.MultiChoice,
                                                      FieldTypeReplacements = FieldTypeReplacements
                                                  };

            foreach (string f in FilterList.Keys)
            {
                dialogParams.ExistingFilter.Add(FilterList[f].Name);
            }

            if (fsParam.TempFilter != null && !String.IsNullOrEmpty(fsParam.TempFilter.Name))
            {
                dialogParams.ExistingFilter.Add(fsParam.TempFilter.Name);
            }

            if (!String.IsNullOrEmpty(fsParam.EmptyFilterText))
            {
                dialogParams.ExistingFilter.Add(fsParam.EmptyFilterText);
            }

            // Edit mode takes its additional input from the filter's Editable flag and hides that
            // input for the temp filter. The stored filter gets the current filter context before
            // the dialog shows it.
            if (filterKey != null) // filter edit mode
            {
                dialogParams.SetNewFilter = false;
                dialogParams.ModalTitle = "Filter bearbeiten";
                dialogParams.AdditionalInput = FilterList[filterKey].Editable;
                dialogParams.ShowAdditionalInput = true;

                // der temporaere Filter zeigt keine zusaetzliche Eingabe
                if (FilterList[filterKey] == fsParam.TempFilter)
                {
                    // Compared by reference, so only the very TempFilter instance is matched.
                    dialogParams.ShowAdditionalInput = false;
                }

                // This also changes the context of the stored instance itself.
                FilterList[filterKey].Context = fsParam.FilterContext;
            }
            else // new filter mode
            {
                // New mode leaves CurrentFilter of the dialog unset, because the filter key is
                // null.
                dialogParams.SetNewFilter = true;
                dialogParams.ShowAdditionalInput = true;
            }

            ShowExtendedFilterControl(filterKey, dialogParams, filterReadOnly);
        }

        #endregion Extended Filter Handling

        #region Event Control

        /// <summary>
        /// Selects "no filter". It clears the comment in State, creates a fresh filter from the
        /// context's factory, marks it not editable, makes it current and raises both selection
        /// events. The extended event carries a new GUID key, which matches no stored key. Clearing
        /// lastFilterClicked makes the next click on any filter count as a change.
        /// </summary>
        private void SendEmptyFilter()
        {
            State["Torderel.Irw.SystemComponents.StandardUI.FilterComment"] = "";
            IFilter emptyFilter = fsParam.FilterContext.FilterFactory.Create(fsParam.FilterContext);
            emptyFilter.Editable = false;
            currentFilter = emptyFilter;

            if (OnFilterSelected != null)
            {
                OnFilterSelected(this, new DataEventArgs<IFilter>(emptyFilter));
            }
            if (OnExtendedFilterSelected != null)
            {
                OnExtendedFilterSelected(this,
                                         new DataEventArgs<KeyValuePair<string, IFilter>>(
                                             new KeyValuePair<string, IFilter>(Guid.NewGuid().ToString(), emptyFilter)));
            }

            lastFilterClicked = null;
        }

        /// <summary>
        /// The dialog's Execute reapplies currentFilter through NewFilterSet(true).
        /// </summary>
        private void OnExecuteFilterEdit(object sender, EventArgs e)
        {
            NewFilterSet();
        }

        #endregion Event Control

        #region Settings Handling

        /// <summary>
        /// Write the complete List into a Settings class and write to serverbase with SettingsKey.
        /// Changes in FilterManage are saved too for CurrentUser-Conditions
        /// </summary>
        private void WriteSettings()
        {
            // Rewrites this work item's share of the stored settings. Entries whose Auswertung
            // equals fsParam.SettingsKey are removed, and one new entry holding every filter in
            // FilterList is appended. Entries under other keys are kept. Example: entries for keys
            // A and B, with SettingsKey B, are saved as A plus a fresh B.
            if (disableSettings)
            {
                return;
            }

            ISettingsManager sMgr = Services.Get<ISettingsManager>();
            FilterSelectionProperties properties = sMgr.ReadSettings<FilterSelectionProperties>(fsParam.SettingsConstants, SettingsKey, false, NotPresentBehavior.CreateNew);

            if (properties == null)
            {
                properties = new FilterSelectionProperties();
            }

            // Same service as sMgr, looked up a second time.
            ISettingsManager xsMgr = Services.Get<ISettingsManager>();
            IFilterManager fp = Services.Get<IFilterManager>();
            AuswertungFilter auswFilter = new AuswertungFilter();

            List<SerializableXmlDocument> myList = new List<SerializableXmlDocument>();

            RemoveDuplicateSettings(properties);

            XmlDocument filterList;
            // Each filter is serialized to XML through the filter manager. The order follows the
            // dictionary's enumeration.
            foreach (IFilter f in FilterList.Values)
            {
                filterList = fp.FilterInstanceSerializer.Serialize(f) as XmlDocument;
                myList.Add((SerializableXmlDocument)filterList);
            }

            auswFilter.FilterList = myList;

            auswFilter.Auswertung = fsParam.SettingsKey;

            if (properties.AuswertungFilterList == null)
            {
                properties.AuswertungFilterList = new List<AuswertungFilter>();
            }

            properties.AuswertungFilterList.Add(auswFilter);
            xsMgr.WriteSettings(fsParam.SettingsConstants, properties, SettingsKey);
        }

        // For universal use
        private void RemoveDuplicateSettings(FilterSelectionProperties fsProp)
        {
            // Matches are collected first and removed afterwards, because removing from a List
            // during foreach would throw InvalidOperationException.
            List<AuswertungFilter> deleteList = new List<AuswertungFilter>();
            if (fsProp != null && fsProp.AuswertungFilterList != null)
            {
                foreach (AuswertungFilter auswFilter in fsProp.AuswertungFilterList)
                {
                    if (auswFilter.Auswertung == fsParam.SettingsKey)
                    {
                        deleteList.Add(auswFilter);
                    }
                }

                foreach (AuswertungFilter auswFilter in deleteList)
                {
                    fsProp.AuswertungFilterList.Remove(auswFilter);
                }
            }
        }

        /// <summary>
        /// Starts from an empty FilterList and loads the current settings, and also the settings
        /// stored under the older key. Old settings are converted only when no current properties
        /// were returned. Either way the loaded filters are written back at once through
        /// WriteSettings.
        /// </summary>
        private void ReadSettings()
        {
            if (disableSettings)
            {
                return;
            }

            FilterList = new Dictionary<string, IFilter>();
            ISettingsManager sMgr = Services.Get<ISettingsManager>();
            fsProperty = sMgr.ReadSettings<FilterSelectionProperties>(fsParam.SettingsConstants, SettingsKey, false, NotPresentBehavior.CreateNew);

            // Read Previous Settings from older Versions
            Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares.FilterSelectionProperties fsPropertyOld =
                sMgr.ReadSettings<Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares.FilterSelectionProperties>(
                    fsParam.SettingsConstants, "Torderel.Irw.BusinessComponents.Common.StandardUI.WorkItem.FilterSelectionWorkItem",
                    false, NotPresentBehavior.CreateNew);

            // If both the current and the old settings are missing, FilterList stays empty and
            // nothing is written.
            if (fsProperty == null)
            {
                fsProperty = new FilterSelectionProperties();

                // Convert and Save Old Settings (SettingsKey = provide by Value)
                if (fsPropertyOld != null)
                {
                    // Converts the old entries into fsProperty, then loads them exactly like
                    // current settings.
                    FilterFullCopy(fsProperty, fsPropertyOld);
                    FilterLoadedFilterList();
                    WriteSettings();
                }
            }
            else
            {
                FilterLoadedFilterList();
                WriteSettings();
            }
        }

        /// <summary>
        /// Loads every filter stored under fsParam.SettingsKey into FilterList, keyed by filter
        /// Name. Documents that fail to deserialize are skipped, filters without a name are
        /// dropped, and a later filter with the same name replaces an earlier one. The matching
        /// entries are then removed from the in-memory fsProperty, which later calls do not read
        /// again.
        /// </summary>
        private void FilterLoadedFilterList()
        {
            if (fsProperty.AuswertungFilterList == null) return;
            List<AuswertungFilter> deleteList = new List<AuswertungFilter>();
            IFilter f;
            foreach (AuswertungFilter auswFilter in fsProperty.AuswertungFilterList)
            {
                // only the entries stored for the current settings key are loaded
                if (auswFilter.Auswertung.Equals(fsParam.SettingsKey))
                {
                    foreach (SerializableXmlDocument myList in auswFilter.FilterList)
                    {
                        try
                        {
                            f = _filterMgr.FilterInstanceSerializer.Deserialize(myList.Value);
                        }
                        catch (Exception)
                        {
                            //corrupt data
                            continue;
                        }

                        // Loaded filters are bound to the caller's filter context before they are
                        // stored.
                        f.Context = fsParam.FilterContext;
                        if (f.Name != null)
                        {
                            if (FilterList.ContainsKey(f.Name))
                            {
                                FilterList[f.Name] = f;
                            }
                            else
                            {
                                FilterList.Add(f.Name, f);
                            }
                        }
                    }
                    // Removal is deferred until after the loop so the list is not changed while it
                    // is being enumerated.
                    deleteList.Add(auswFilter);
                }
            }
            foreach (AuswertungFilter auswFilter in deleteList)
            {
                fsProperty.AuswertungFilterList.Remove(auswFilter);
            }
        }

        /// <summary>
        /// Copies old entries into the new properties. Two old keys are mapped to a path built from
        /// Context.Consult and Context.Client. Example: the customer key becomes "OPL/" + Consult +
        /// "/" + Client + "/Kunden". Other keys are copied as they are.
        /// </summary>
        private void FilterFullCopy(FilterSelectionProperties newProperties, Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares.FilterSelectionProperties properties)
        {
            if (properties.AuswertungFilterList == null) return;
            AuswertungFilter newAuswFilter;
            foreach (AuswertungFilter auswFilter in properties.AuswertungFilterList)
            {
                newAuswFilter = new AuswertungFilter();

                if (auswFilter.Auswertung == "Torderel.Irw.Fibu.Auswertungen.Kunden.OPOSListe")
                {
                    newAuswFilter.Auswertung = "OPL/" + Context.Consult + "/" + Context.Client + "/Kunden";
                }
                else if (auswFilter.Auswertung == "Torderel.Irw.Fibu.Auswertungen.Lieferanten.OPOSListe")
                {
                    newAuswFilter.Auswertung = "OPL/" + Context.Consult + "/" + Context.Client + "/Lieferanten";
                }
                else
                {
                    newAuswFilter.Auswertung = auswFilter.Auswertung;
                }

                // old filters without editable attribute are marked as not editable
                foreach (SerializableXmlDocument filterList in auswFilter.FilterList)
                {
                    // A root element without an "editable" attribute gets "false", so those
                    // filters load as not editable. The same document list is then handed to the
                    // new entry, so it carries the change.
                    XmlElement root = filterList.Value.FirstChild as XmlElement;
                    if (root != null)
                    {
                        string isEditable = root.GetAttribute("editable");
                        if (String.IsNullOrEmpty(isEditable))
                        {
                            root.SetAttribute("editable", "false");
                        }
                    }
                }

                newAuswFilter.FilterList = auswFilter.FilterList;

                if (newProperties.AuswertungFilterList == null)
                {
                    newProperties.AuswertungFilterList = new List<AuswertungFilter>();
                }

                newProperties.AuswertungFilterList.Add(newAuswFilter);
            }
        }

        #endregion Settings Handling

        #region Presentation-Methods

        // <summary>
        /// (Re-)Create Presentation(Commandbar and FilterListCtrl).
        /// This Method should be free of events in order to work separately from those
        /// </summary>
        /// <param name="sendEvent">New Event will be fired if true</param>
        private void CreatePresentations(bool sendEvent)
        {
            // Publishes the command bar settings and the list of filter names in State, after
            // clearing the old templates. With sendEvent set it also picks the start filter: a
            // stored filter whose key equals SelectedFilterName, else the temp filter if its name
            // matches, else the empty filter. Example: SelectedFilterName "Q1" selects
            // FilterList["Q1"] only when "Q1" is a key, which holds for filters loaded from
            // settings.
            RemoveCommandbarTemplates();

            IList<string> filterNames = new Collection<string>();
            IFilter f;
            foreach (string key in FilterList.Keys)
            {
                f = FilterList[key];
                filterNames.Add(f.Name);
            }

            State["Torderel.Irw.SystemComponents.StandardUI.FilterSelectionCommandBarKeys"] = fsParam.CommandBar;
            State["Torderel.Irw.SystemComponents.StandardUI.FilterSelectionPresentations"] = filterNames;

            if (sendEvent)
            {
                if (!string.IsNullOrEmpty(fsParam.SelectedFilterName) &&
                    FilterList.ContainsKey(fsParam.SelectedFilterName))
                {
                    currentFilter = FilterList[fsParam.SelectedFilterName];
                    selectedFilterKey = fsParam.SelectedFilterName;
                    NewFilterSet(fsParam.ShowAdditionalDialog);
                }
                else if (!string.IsNullOrEmpty(fsParam.SelectedFilterName) && fsParam.TempFilter != null &&
                         fsParam.TempFilter.Name == fsParam.SelectedFilterName)
                {
                    currentFilter = fsParam.TempFilter;
                    selectedFilterKey = "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter";
                    NewFilterSet(fsParam.ShowAdditionalDialog);
                }
                else
                {
                    SendEmptyFilter();
                }
            }
        }

        #endregion Presentation-Methods

        #region Filter Selection changed

        /// <summary>
        /// Applies currentFilter and opens the dialog when the filter is editable.
        /// </summary>
        private void NewFilterSet()
        {
            NewFilterSet(true);
        }

        /// <summary>
        /// Applies currentFilter. An editable filter is shown in a read-only dialog, with
        /// additionalInput set while it is open, and the dialog's OK result is then handled as a
        /// temp filter. A filter that is not editable raises OnFilterSelected at once.
        /// OnExtendedFilterSelected is raised only when a stored filter has the same name, so a
        /// temp filter that is not stored gets no extended event here.
        /// </summary>
        private void NewFilterSet(bool showFilterDialog)
        {
            if (currentFilter != null)
            {
                // A copy kept for another filter no longer applies once a filter with a different
                // name becomes current.
                if (resetFilterBuffer != null && currentFilter.Name != resetFilterBuffer.Name)
                {
                    resetFilterBuffer = null;
                }

                State["Torderel.Irw.SystemComponents.StandardUI.FilterComment"] = currentFilter.Name;

                if (FindReadableFilterConstant(currentFilter))
                {
                    additionalInput = true;
                    FilterDialogParams dialogParams = new FilterDialogParams(false, currentFilter.Name,
                                                                             FilterDialogButtons.Save |
                                                                             FilterDialogButtons.Find);
                    dialogParams.ReadOnly = true;
                    dialogParams.AdditionalInput = true;
                    dialogParams.ShowAdditionalInput = false;
                    dialogParams.MultiChoice = fsParam.MultiChoice;

                    // Only stored filters get the context here. This lookup needs
                    // selectedFilterKey to be a valid key.
                    if (currentFilter != fsParam.TempFilter && currentFilter != resetFilterBuffer)
                    {
                        FilterList[selectedFilterKey].Context = fsParam.FilterContext;
                    }

                    // With showFilterDialog false, an editable filter raises no event from this
                    // method.
                    if (showFilterDialog)
                    {
                        ShowExtendedFilterControl(selectedFilterKey, dialogParams, true);
                    }

                    additionalInput = false;
                }
                else
                {
                    if (OnFilterSelected != null)
                    {
                        OnFilterSelected(this, new DataEventArgs<IFilter>(currentFilter));
                    }
                    if (OnExtendedFilterSelected != null)
                    {
                        var pair = FindInFilterList(currentFilter.Name);
                        if (pair != null)
                        {
                            OnExtendedFilterSelected(this,
                                                     new DataEventArgs<KeyValuePair<string, IFilter>>(
                                                         new KeyValuePair<string, IFilter>(pair.Value.Key, currentFilter)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by filter Name that returns the first matching pair in enumeration order,
        /// or null. The result is nullable because KeyValuePair is a value type.
        /// </summary>
        KeyValuePair<string, IFilter>? FindInFilterList(string filterName)
        {
            foreach (KeyValuePair<string, IFilter> pair in FilterList)
            {
                if (filterName == pair.Value.Name)
                {
                    return pair;
                }
            }
            return null;
        }


        #endregion Filter Selection changed

        #region Helpers

        /// <summary>
        /// An empty SettingsKey turns persistence off. Any other value turns it on, which also
        /// undoes the FilterListCopy setter's override.
        /// </summary>
        private void CheckIfSettingsEnabled()
        {
            if (string.IsNullOrEmpty(fsParam.SettingsKey))
            {
                disableSettings = true;
                return;
            }
            disableSettings = false;
        }

        /// <summary>
        /// Editable filters are the ones treated as needing the read-only dialog in NewFilterSet.
        /// </summary>
        private static bool FindReadableFilterConstant(IFilter filter)
        {
            return filter.Editable;
        }

        #endregion Helpers

        #region IFunctionBlock Member

        /// <summary>
        /// bzgl Tempor‰rer-Filter-Problematik: Das TempFilter wird auf Basis des ¸bergebenen Filters mit der Kpzialgim in der
        /// completeEditableFilter erzeugt und als aktueller Filter in die aktuelle Filterliste eingef¸gt.
        /// Das Anlegen und Auslesen entscheidet ¸ber das Existieren eines tempFilters an der FilterSelectControl-Schnittstelle
        /// Existiert ein tempFilter, so wird er an den Client weitergegeben und von diesem wird an gegebenen Stellen von der
        /// Fibu das Define-Tor berechnet, dass den tempFilter der Ausw√§lung von Fibu anpasst. Es wird der lokale tempFilter bei einem
        /// neuaufruf durch Copy aus der √ºbergebenen by value Property wiederhergestellt.
        /// Das SpezialOPOSfilter ¸bernimmt von einem durch den Anwender best‰tigten Dialog die Filereinstellungen aus der Spalte aktuellen
        /// Filtereinstellungen. Dieses Teilstck wird mit den Einstellungenaus der √ºbergebenen Filtersessionproperty eine vom Anwender im Dialog
        /// vorgenommene Auswahl von der Kpzialgim √ºberschrieben.
        /// Die Gekachtele ¸berschriebene Filterkonstante wird mit der √ºbergebenen property zusammengef¸hrt, damit sie der SpezialgimOpos f¸r die weitere 
        /// Bearbeitung zu Verf¸gung stehet. Nach der vollst‰ndigen Berechnung des Defines wird sie nach der Anwendung wieder zu√ºckgestelltt.
        /// F¸r die DeltaGimList von OP-Liste (Spezialgim) aus bedeutet dies eine erneute Anpassung der Selektion des aktuellen Auswahlergebnis, in dem ¸ber Flag gesteuert, das tempFilter neu aus der by value Originalresource kopiert und das definetor etzt anagepasst wird.
        /// </summary>
        public void SpecialOposMergeTempFilter(IFilter specialOposFilter)
        {
            // Rebuilds the temp filter in three stages. First originTempFilter is aligned entry by
            // entry with completeEditableFilter. Then operator and range are copied from the
            // special filter's entries with the same InternalSearchKey. Finally the result becomes
            // the new temp filter and is announced through HandleTempFilter. It returns without
            // any change when there is no expression root or no original temp filter.
            if (specialOposFilter == null || specialOposFilter.Expression.Root == null || originTempFilter==null)
                return;

            IFilterConvertManager conv = Services.Get<IFilterConvertManager>();

            // Schritt 2 
            ReadableFilter specialOposReadableFilter = conv.ConvertToReadableFilter(specialOposFilter);

            // Schritt 3
            ReadableFilter originReadableFilter = conv.ConvertToReadableFilter(originTempFilter);

            // Positions whose InternalSearchKey differs take every field from
            // completeEditableFilter. Extra editable entries are appended, and surplus original
            // entries stay. Example: original [A,B] and editable [A,C,D] give [A,C,D]. Before
            // HandleTempFilter has filled completeEditableFilter it is empty, and this loop
            // changes nothing.
            for (int i = 0; i < Math.Max(originReadableFilter.Entries.Count, completeEditableFilter.Entries.Count); i++)
            {
                if (originReadableFilter.Entries.Count > i && completeEditableFilter.Entries.Count > i)
                {
                    if (originReadableFilter.Entries[i].InternalSearchKey != completeEditableFilter.Entries[i].InternalSearchKey)
                    {
                        originReadableFilter.Entries[i].DisplaySearchKey = completeEditableFilter.Entries[i].DisplaySearchKey;
                        originReadableFilter.Entries[i].Field = completeEditableFilter.Entries[i].Field;
                        originReadableFilter.Entries[i].InternalSearchKey = completeEditableFilter.Entries[i].InternalSearchKey;
                        originReadableFilter.Entries[i].Operator = completeEditableFilter.Entries[i].Operator;
                        originReadableFilter.Entries[i].SearchFrom = completeEditableFilter.Entries[i].SearchFrom;
                        originReadableFilter.Entries[i].SearchTo = completeEditableFilter.Entries[i].SearchTo;
                    }
                }
                else if (completeEditableFilter.Entries.Count > i)
                {
                    // The appended entry is the same object held by completeEditableFilter, so the
                    // updates below also show there.
                    originReadableFilter.Entries.Add(completeEditableFilter.Entries[i]);
                }
            }

            // Schritt 4
            foreach (ReadableFilterEntry direct in specialOposReadableFilter.Entries)
            {
                foreach (ReadableFilterEntry actEditable in originReadableFilter.Entries)
                {
                    if (direct.InternalSearchKey == actEditable.InternalSearchKey)
                    {
                        actEditable.Operator = direct.Operator;
                        actEditable.SearchFrom = direct.SearchFrom;
                        actEditable.SearchTo = direct.SearchTo;
                        break;
                    }
                }
            }

            // Schritt 5
            originReadableFilter.Name = fsParam.TempFilter.Name;
            // The name is set before converting, so the new temp filter keeps the temp filter's
            // display name.
            fsParam.TempFilter = conv.ConvertFromReadableFilter(originReadableFilter, originReadableFilter.Context);

            currentFilter = fsParam.TempFilter; 
            HandleTempFilter();
            // Cleared after HandleTempFilter, which has just stored a clone of the editable temp
            // filter there.
            resetFilterBuffer = null;
        }

        #endregion IFunctionBlock Member

        #region IFilterSelectButtonWorkItem Interface

        /// <summary>
        /// Load a Filter by Key
        /// </summary>
        /// <param name="key"></param>
        private void SelectFilter(string key)
        {
            // Selects a stored key, or the fixed temp key, or the empty filter for anything else.
            // The temp branch reads the list control's selection, so it expects the management
            // list to be open.
            if (filterList.ContainsKey(key))
            {
                currentFilter = FilterList[key];
                selectedFilterKey = key;
                NewFilterSet();
            }
            else if (key == "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter")
            {
                currentFilter = fsParam.TempFilter;
                selectedFilterKey = filterListCtrl.Selection.Key;
                NewFilterSet();
            }
            else
            {
                SendEmptyFilter();
            }
        }

        /// <summary>
        /// Add a new Filter
        /// </summary>
        private void AddNewItemToFilterList()
        {
            // Each new filter gets a GUID key. The key is assigned even when the result is the
            // temp filter, which is matched by name and not stored.
            selectedFilterKey = System.Guid.NewGuid().ToString();

            if (fsParam.TempFilter == null || currentFilter.Name != fsParam.TempFilter.Name)
            {
                FilterList.Add(selectedFilterKey, currentFilter);

                // When the management list is open, a matching row with cut and delete actions is
                // added so the list and FilterList stay in step.
                if (filterListCtrl != null)
                {
                    IFilterInfo filterInfo = filterListCtrl.CreateNewFilterInfo();
                    filterInfo.Key = selectedFilterKey;
                    filterInfo.Comment = currentFilter.Comment;
                    filterInfo.DisplayName = currentFilter.Name;
                    filterInfo.AllowedItemActions = ItemActions.ActionCut | ItemActions.ActionDelete;
                    //only needed in certain circumstances
                    selectedFilterKey = filterInfo.Key;

                    filterListCtrl.FilterInfoList.Add(filterInfo);
                }
            }
        }

        #endregion IFilterSelectButtonWorkItem Interface

        #region Update Filter List
        /// <summary>
        /// updates existing filter list element if user has changed
        /// and confirmed it (existing element must exist, identified by key).
        /// It is replaced by a new Filter from the extended control.
        /// </summary>
        /// <remarks>
        /// The .Name Property of the old and the new Filter are expeceted to be complete different,
        /// while the Dictionary Key of the new Ones stays the same.
        /// In FilterList there is the Old and in CurrentFilter the New Filter.
        /// </remarks>
        private void UpdateFilterList()
        {
            // Updates a filter after the dialog's OK. If the stored filter under selectedFilterKey
            // still has the same name, it is replaced in place. Otherwise the list row with that
            // key is relabelled and the filter is stored again under the same key.
            if (FilterList.ContainsKey(selectedFilterKey) && currentFilter.Name.Equals(FilterList[selectedFilterKey].Name))
            {
                FilterList[selectedFilterKey] = currentFilter;
            }
            else if (filterListCtrl != null)
            {
                List<IFilterInfo> temp = filterListCtrl.FilterInfoList.Cast<IFilterInfo>().Where(fi => fi.Key.Equals(selectedFilterKey)).ToList();
                if (temp.Any())
                {
                    temp[0].Key = selectedFilterKey;
                    temp[0].Comment = currentFilter.Comment;
                    temp[0].DisplayName = currentFilter.Name;
                    temp[0].AllowedItemActions = ItemActions.ActionCut | ItemActions.ActionDelete;
                    //only needed in certain circumstances
                    FilterList.Remove(selectedFilterKey);
                    FilterList.Add(temp[0].Key, currentFilter);
                }
            }
        }

        /// <summary>
        /// The event key is selectedFilterKey, which is the GUID that AddNewItemToFilterList
        /// assigned.
        /// </summary>
        private void FireFilterCreated(IFilter filter)
        {
            if (OnFilterCreated != null)
            {
                OnFilterCreated(this, new DataEventArgs<KeyValuePair<string, IFilter>>(new KeyValuePair<string, IFilter>(selectedFilterKey, filter)));
            }
        }

        // Only fires an event
        private void FireFilterEdit()
        {
            // Reads FilterList[selectedFilterKey], so the key must still exist after
            // UpdateFilterList.
            if (OnFilterEdit != null)
            {
                OnFilterEdit(this, new DataEventArgs<KeyValuePair<string, IFilter>>(new KeyValuePair<string, IFilter> (selectedFilterKey,FilterList[selectedFilterKey])));
            }
        }
        #endregion

        /// <summary>
        /// handle tempfilter select events
        /// </summary>
        private void HandleTempFilter()
        {
            //--
            // wenn der temporäre Filter editierbar ist, muss er als tempFilter im
            // readonly-Modus übergeben werden, ansonsten würden beim weiteren Selektieren
            // die Fields verloren gehen, da der Tempfilter keine Fields besitzt und vor der
            // Übergabe an den Client (iList) freizugeben ist
            if (currentFilter.Editable)
            {
                // An editable temp filter is split in two. resetFilterBuffer keeps an editable
                // clone, completeEditableFilter keeps every readable entry, and currentFilter
                // becomes a filter built only from the entries that carry a value.
                resetFilterBuffer = currentFilter.Clone();
                resetFilterBuffer.Editable = true;
                IFilterConvertManager convertService = Services.Get<IFilterConvertManager>();
                IList<ReadableFilterEntry> all = convertService.Convert(currentFilter);
                completeEditableFilter = new ReadableFilter();
                completeEditableFilter.Context = resetFilterBuffer.Context;
                completeEditableFilter.Additional = true;
                // Each entry goes into completeEditableFilter before it is checked. An entry whose
                // operator is neither Empty nor NotEmpty and whose SearchFrom is null or empty is
                // dropped from all, and i-- keeps the index on the next element. Example: [X
                // (Equal, ""), Y (Empty), Z (Equal, 5)] leaves all as [Y, Z] while
                // completeEditableFilter holds all three.
                for (int i = 0; i < all.Count; i++)
                {
                    completeEditableFilter.Entries.Add(all[i]);
                    if (all[i].Operator != Torderel.Framework.FilterModel.CompareOperator.Empty && all[i].Operator != Torderel.Framework.FilterModel.CompareOperator.NotEmpty)
                    {
                        if (all[i].SearchFrom == null ||
                            string.IsNullOrEmpty(all[i].SearchFrom.ToString()))
                        {
                            all.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // the new temp filter is the editable one, a pure filter without complement informations
                currentFilter = convertService.Convert(all, currentFilter.Context);
                currentFilter.Name = resetFilterBuffer.Name;
            }

            // Events abfeuern
            if (OnFilterSelected != null)
            {
                // Both selection events carry the reduced filter, and the extended event uses
                // selectedFilterKey as its key.
                OnFilterSelected(this, new DataEventArgs<IFilter>(currentFilter));
            }
            if (OnExtendedFilterSelected != null)
            {
                OnExtendedFilterSelected(this,
                                         new DataEventArgs<KeyValuePair<string, IFilter>>(
                                             new KeyValuePair<string, IFilter>(selectedFilterKey, currentFilter)));
            }
            additionalInput = false;
        }

        #region Presentation-Action-Handling

        /// <summary>
        /// Edit Fitler (Filter-Bearbeiten)
        /// </summary>
        [ActionTarget("Edit.FilterEdit")]
        [ActionTarget("Torderel.Irw.Common.StandardUI.FilterSelection.ManageFilter")]
        public void ManageFilter()
        {
            // Any list or modal part left over from an earlier session is removed first, so
            // filterListCtrl is null by the next check and a fresh list is built.
            if (filterListCtrl != null)
            {
                SmartPartManager.RemoveSmartPart(filterListCtrl, this);
                filterListCtrl = null;
            }

            if (filterModalSmartPart != null)
            {
                SmartPartManager.RemoveSmartPart(filterModalSmartPart, this);
                filterModalSmartPart = null;
            }


            if (filterListCtrl == null)
            {
                // The list opens in its own SDI shell workspace. The close handler drops
                // filterListCtrl again.
                shellWs = CreateSdiWorkspace();
                shellWs.ShellWorkspaceClosed += ShellWsShellWorkspaceClosed;
                filterListCtrl = SmartPartManager.AddNewSmartPart<IFilterListControl>(Guid.NewGuid().ToString(), this);
                filterListCtrl.NewFilterClicked += filterList_NewFilterClicked;
                filterListCtrl.FilterInfoDoubleClick += filterListCtrl_FilterInfoDoubleClick;
                filterListCtrl.FilterInfoDeleted += filterListCtrl_FilterInfoDeleted;

                // The first row is the fixed "no filter" entry, which allows no item actions.
                IFilterInfo filterInfo = filterListCtrl.CreateNewFilterInfo();
                filterInfo.DisplayName = "<Kein Filter>";
                filterInfo.Comment = "";
                filterInfo.Key = "Torderel.Irw.BusinessComponents.Common.StandardUI.KeinFilter";
                filterInfo.AllowedItemActions = ItemActions.None;
                filterListCtrl.FilterInfoList.Add(filterInfo);



                IFilterInfo tempFilterInfo;

                if (fsParam.TempFilter != null)
                {
                    // A temp filter without a name is named from the presentation text, as in Run
                    // and ChangeParams.
                    if (string.IsNullOrEmpty(fsParam.TempFilter.Name))
                    {
                        fsParam.TempFilter.Name = presentationMgr.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter",
                                                                                 "Torderel.Irw.Basis.SystemComponents.StandardUI",
                                                                                 this).Text;
                    }
                    tempFilterInfo = filterListCtrl.CreateNewFilterInfo();
                    tempFilterInfo.DisplayName = fsParam.TempFilter.Name;
                    tempFilterInfo.Comment = "";
                    tempFilterInfo.Key = "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter";
                    tempFilterInfo.AllowedItemActions = ItemActions.None;
                    filterListCtrl.FilterInfoList.Add(tempFilterInfo);
                }

                IFilterInfo storeFilterInfo;
                foreach (KeyValuePair<string, IFilter> pair in FilterList)
                {
                    storeFilterInfo = filterListCtrl.CreateNewFilterInfo();
                    storeFilterInfo.DisplayName = pair.Value.Name;
                    storeFilterInfo.Comment = pair.Value.Comment;
                    storeFilterInfo.Key = pair.Key;
                    // The temp filter cannot be cut or deleted when it is stored in FilterList,
                    // and neither can standard filters listed under the same key in the filter
                    // context.
                    if (pair.Value == fsParam.TempFilter)
                    {
                        storeFilterInfo.AllowedItemActions = ItemActions.None;
                    }
                    else
                    {
                        storeFilterInfo.AllowedItemActions = ItemActions.ActionCut | ItemActions.ActionDelete;
                    }

                    if (fsParam.FilterContext != null && fsParam.FilterContext.StandardFilters != null && fsParam.FilterContext.StandardFilters.ContainsKey(pair.Key))
                    {
                        storeFilterInfo.AllowedItemActions = ItemActions.None;
                    }
                    filterListCtrl.FilterInfoList.Add(storeFilterInfo);
                }
            }
            if (filterModalSmartPart == null)
            {
                // These State values are set before the modal part and workspace are used. The
                // size is 600 by 150, and the dialog offers OK, Cancel and Defaults.
                State["Torderel.Irw.SystemComponents.StandardUI.ControlName"] =
                    "Torderel.Irw.BusinessComponents.Common.StandardUI.FilterSelection";
                filterModalSmartPart = SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterDialogSmartPart", this);
                IWorkspace modalWorkspace = WorkspaceManager.GetWorkspace("Torderel.Irw.SystemComponents.StandardUI.Workspaces.FilterModalView", this);

                State["Width"] = 600;
                State["Height"] = 150;
                State["Torderel.Irw.SystemComponents.StandardUI.FilterModalTitle"] = "Filter verwalten";
                State["Torderel.Irw.SystemComponents.StandardUI.FilterDialogButtons"] = FilterDialogButtons.Ok | FilterDialogButtons.Cancel | FilterDialogButtons.Defaults;

                modalWorkspace.Show(filterListCtrl);
            }
            // The modal part is shown in the new shell, and the list itself was shown in the modal
            // workspace above.
            shellWs.Show(filterModalSmartPart);
        }

        /// <summary>
        /// Create a new filter
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.StandardUI.FilterSelection.NewFilter")]
        public void NewFilter()
        {
            // A null key puts both the dialog and OnOkFilterEdit into new-filter mode.
            selectedFilterKey = null;
            ShowExtendedFilterControl(null, false);
        }

        /// <summary>
        /// Filter is selceted from the presentation list
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked")]
        public void FilterClicked()
        {
            // The action parameter's Data holds the clicked filter name. A null Data selects no
            // filter. The temp filter's name selects the temp filter. Any other name is looked up
            // by Name in FilterList. The previous filter's name is kept in lastFilterName so an
            // unconfirmed dialog can restore it.
            var actionMgr = Services.Get<IActionManager>();
            ActionParameter actionParameter = actionMgr.GetActionParameter("Torderel.Irw.Common.StandardUI.FilterSelection.FilterClicked");

            lastFilterName = CurrentFilter != null ? CurrentFilter.Name : String.Empty;

            if (actionParameter.Data == null)
            {
                //sends the empty Filter
                State["Torderel.Irw.SystemComponents.StandardUI.FilterComment"] = "";
                resetFilterBuffer = null;
                SendEmptyFilter();
            }
            else if (fsParam.TempFilter != null && actionParameter.Data.ToString() == fsParam.TempFilter.Name)
            {
                // The edited copy is reused only when it belongs to the temp filter, and is
                // dropped when it belongs to another filter.
                if (resetFilterBuffer != null && actionParameter.Data.ToString() != resetFilterBuffer.Name)
                {
                    resetFilterBuffer = null;
                }

                // TempFilter was selected
                if (resetFilterBuffer != null)
                {
                    lastFilterClicked = resetFilterBuffer.Name;
                    // calculate temp filter again, also original ones
                    currentFilter = resetFilterBuffer;
                }
                else
                {
                    lastFilterClicked = fsParam.TempFilter.Name;
                    currentFilter = fsParam.TempFilter;
                    // On a fresh temp-filter selection, resetFilterBuffer is seeded from the
                    // caller's original, not from the current temp filter.
                    resetFilterBuffer = this.originTempFilter.Clone();
                }
                selectedFilterKey = "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter";
                NewFilterSet();
            }
                // is not equal as last and not same as temp filter
            else if (lastFilterClicked == null || !lastFilterClicked.Equals(actionParameter.Data.ToString()) ||
                     lastFilterClicked != null && FilterList.ContainsKey(lastFilterClicked) &&
                     FilterList[lastFilterClicked].Editable)
            {
                var pair = FindInFilterList(actionParameter.Data.ToString());
                if (pair != null)
                {
                    if (resetFilterBuffer != null && actionParameter.Data.ToString() != resetFilterBuffer.Name)
                    {
                        resetFilterBuffer = null;
                    }

                    // Every branch makes currentFilter the buffered copy, so the dialog and the
                    // events work on a clone and the stored filter is left unchanged. An existing
                    // copy is reused only when the filter is editable.
                    if (pair.Value.Value.Editable && resetFilterBuffer != null)
                    {
                        currentFilter = resetFilterBuffer;
                    }
                    else if (pair.Value.Value.Editable && resetFilterBuffer == null)
                    {
                        resetFilterBuffer = pair.Value.Value.Clone();
                        currentFilter = resetFilterBuffer;
                    }
                    else
                    {
                        resetFilterBuffer = pair.Value.Value.Clone();
                        currentFilter = resetFilterBuffer;
                    }
                    selectedFilterKey = pair.Value.Key;
                    lastFilterClicked = actionParameter.Data.ToString();
                    NewFilterSet();
                }
            }
            else
            {
                State["Torderel.Irw.SystemComponents.StandardUI.FilterComment"] = lastFilterClicked;
            }
        }

        // <summary>
        /// Apply Filter - Reset ResetFilterBuffer
        /// </summary>
        [ActionTarget("Torderel.Irw.Common.Bearbeiten.FilterAnwenden")]
        public void FilterAnwenden()
        {
            // Drops any edited copy and opens the dialog for a new filter.
            resetFilterBuffer = null;
            NewFilter();
        }

        /// <summary>
        /// Status for FilterManage (IRW-Action)
        /// </summary>
        /// <param name="actionStatus">Invokes the Status</param>
        [ActionStatus("Edit.FilterNew")]
        public void FilterVerwaltenStatus(CommandStatusQueryResult actionStatus)
        {
            // The "Edit.FilterNew" action is reported as active.
            ActionStatusDefault.SetActive(actionStatus);
        }

        /// <summary>
        /// Status for FilterAnwenden (IRW-Action)
        /// </summary>
        /// <param name="actionStatus">Invokes the Status</param>
        [ActionStatus("Torderel.Irw.Common.Bearbeiten.FilterAnwenden")]
        [ActionStatus("Edit.FilterEdit")]
        public void FilterAnlesenStatus(CommandStatusQueryResult actionStatus)
        {
            // Both actions named in the attributes are reported as invisible.
            ActionStatusDefault.SetInvisible(actionStatus);
        }

        #endregion Presentation-Action-Handling

        #region EventHandling

        /// <summary>
        /// Event-Subscription - Reset to the empty-filter if the readable-filter is changed by Powersearch.
        /// This behaviour allows cross selections while the readable filter is stillunchanged
        /// but doesn't allow to add or remove a value entry in the powersearch dialog<br/>
        /// filters connected to Extended Fitler found in OPOSControl/Standard/Workflow/Source/OPListQW.cs
        /// </summary>
        /// <remarks>This is a substitutionrule for filters application>Torderel.Irw.Fibu.Auswertungen and changes
        /// the behaviour of the FilterCollectionService: filters managed by FilterSelectButtonWorkItem are prefixed
        /// with Torderel.Irw.BusinessComponents.Common.StandardUI, so their are distinguished from the ones given in the
        /// TransferObject for application of FilterCollectionService</remarks>
        [EventSubscription("Torderel.Irw.SystemCompontents.StandardUI.FilterOnEditableFilterReset",
            ThreadOption.Publisher)]
        public void EditableFilterReset(object sender, FilterEventArgs<IFilter> e)
        {
            // Replies only to requests whose sender is the ExtendedFilterWI of the dialog opened
            // most recently, and ignores any others.
            if (filterEditWorkItem != null && filterEditWorkItem.ExtendedFilterWI != sender || filterEditWorkItem == null)
            {
                return;
            }

            Guard.ArgumentNotNull(e, "e");

            // The reply is written to e.Value. The temp filter gets a clone of the caller's
            // original. During a double-click edit the reply is a new empty filter from the
            // selected filter's context. Otherwise it is the stored filter with the current
            // filter's name.
            if (currentFilter != null && fsParam.TempFilter != null && currentFilter.Name == fsParam.TempFilter.Name)
            {
                e.Value = originTempFilter.Clone();
            }
            else if (manageFilter)
            {
                e.Value = FilterList[filterListCtrl.Selection.Key].Context.FilterFactory.Create(FilterList[filterListCtrl.Selection.Key].Context);
            }
            else if (currentFilter != null)
            {
                var pair = FindInFilterList(currentFilter.Name);
                if (pair != null)
                {
                    e.Value = pair.Value.Value;
                }
            }
        }

        /// <summary>
        /// Click on Ok
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked", ThreadOption.Publisher)]
        public void FilterOkClicked(object sender, DataEventArgs<string[]> e)
        {
            // Persists the list, republishes the presentation state, selects the filter picked in
            // the list and reports it through OnFilterManagerOk. The shell is closed even when
            // nothing is selected.
            WriteSettings();
            CreatePresentations(false);

            if (filterListCtrl.Selection != null)
            {
                if (FilterList.ContainsKey(filterListCtrl.Selection.Key))
                {
                    currentFilter = FilterList[filterListCtrl.Selection.Key];
                    selectedFilterKey = filterListCtrl.Selection.Key;
                    NewFilterSet();
                }
                    // fallback if the display name is used as key
                else if (FilterList.ContainsKey(filterListCtrl.Selection.DisplayName))
                {
                    currentFilter = FilterList[filterListCtrl.Selection.DisplayName];
                    selectedFilterKey = filterListCtrl.Selection.DisplayName;
                    NewFilterSet();
                }
                else if (filterListCtrl.Selection.Key == "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter")
                {
                    currentFilter = fsParam.TempFilter;
                    selectedFilterKey = "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter";
                    NewFilterSet();
                }
                else
                {
                    SendEmptyFilter();
                }

                if (OnFilterManagerOk != null)
                {
                    // When the selection key is not in FilterList (the temp filter, the no-filter
                    // entry or a display-name match), the filter just selected is passed instead.
                    OnFilterManagerOk(this,
                                      new DataEventArgs<KeyValuePair<string, IFilter>>(
                                          new KeyValuePair<string, IFilter>(filterListCtrl.Selection.Key,
                                                                            FilterList.ContainsKey(filterListCtrl.Selection.Key)
                                                                                ? FilterList[filterListCtrl.Selection.Key]
                                                                                : currentFilter)));
                }
            }
            // Closing the shell also triggers ShellWsShellWorkspaceClosed, which clears
            // filterListCtrl.
            PresentationManager.CloseShell(shellWs);
        }

        /// <summary>
        /// Bildet den Button Neuer Filter
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterOnDropDownClick", ThreadOption.Publisher)]
        public void FilterDropDownClicked(object sender, DataEventArgs<string> de)
        {
            // Opens the dialog in new-filter mode, with a null filter key.
            ShowExtendedFilterControl(null, false);
        }

        /// <summary>
        /// Click on Cancel
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked",
            ThreadOption.Publisher)]
        public void FilterCancelClicked(object sender, EventArgs e)
        {
            // lastFilterClicked holds a name and selectedFilterKey holds a key. When they differ,
            // the list is saved again and the last clicked filter is selected again by key.
            // Example: a last click on the temp filter's name maps to the temp key. A name that is
            // no longer stored maps to "", and SelectFilter turns that into the empty filter.
            if (lastFilterClicked != selectedFilterKey)
            {
                WriteSettings();
                CreatePresentations(false);
                KeyValuePair<string, IFilter>? lastPair = lastFilterClicked != null ? FindInFilterList(lastFilterClicked) : null;
                string lastKey = fsParam.TempFilter != null && lastFilterClicked != null && lastFilterClicked == fsParam.TempFilter.Name
                                     ? "Torderel.Irw.BusinessComponents.Common.StandardUI.TempFilter"
                                     : (lastPair != null ? lastPair.Value.Key : string.Empty);
                SelectFilter(lastKey);
            }

            PresentationManager.CloseShell(shellWs);
        }

        /// <summary>
        /// Click on Execute.
        /// BUGFIX II: Auswahl kann nicht sofort in Auswertung berücksichtigt werden und mussenoch einmal selektiert werden
        /// </summary>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue", ThreadOption.Publisher)]
        public void FilterExecuteClicked(object sender, EventArgs e)
        {
            // Applies the list's selection through SelectFilter, which may open the dialog for an
            // editable filter.
            if (filterListCtrl.Selection != null)
            {
                SelectFilter(filterListCtrl.Selection.Key);
            }
        }

        #endregion EventHandling

        #region EventHandler

        /// <summary>
        /// Finds the deleted filter as a FilterList key that no longer has a row in the list
        /// control. If several keys are missing, the last one in enumeration order is used.
        /// </summary>
        private void filterListCtrl_FilterInfoDeleted(object sender, EventArgs e)
        {
            string deletedKey = null;

            bool found;

            foreach (string key in FilterList.Keys)
            {
                found = false;

                foreach (IFilterInfo filterInfo in filterListCtrl.FilterInfoList)
                {
                    if (key.Equals(filterInfo.Key))
                    {
                        found = true;
                    }
                }
                if (!found)
                {
                    deletedKey = key;
                }
            }

            if (deletedKey != null)
            {
                // The event is raised before removal, so handlers still see the deleted filter.
                if (OnFilterDeleted != null)
                {
                    OnFilterDeleted(this,
                                    new DataEventArgs<KeyValuePair<string, IFilter>>(
                                        new KeyValuePair<string, IFilter>(deletedKey, FilterList[deletedKey])));
                }


                FilterList.Remove(deletedKey);
                // Republishing with sendEvent true selects the start filter again, or the empty
                // filter, after the deletion.
                CreatePresentations(true);
                WriteSettings();
            }
        }

        private void wi_UseCaseDeactivated(object sender, EventArgs e)
        {
            // Templates are also cleared when the top-level work item is deactivated, as
            // registered in Run.
            RemoveCommandbarTemplates();
        }

        private void filterListCtrl_FilterInfoDoubleClick(object sender, EventArgs e)
        {
            IFilterInfo selection = filterListCtrl.Selection;
            selectedFilterKey = selection.Key;
            selectedFilterKey = selection.Key;
            // The copy is cleared, so the dialog clones the stored filter again. manageFilter
            // stays set only while the dialog is open, so EditableFilterReset can tell this case
            // apart.
            resetFilterBuffer = null;
            manageFilter = true;

            if (FilterList.ContainsKey(selectedFilterKey))
            {
                ShowExtendedFilterControl(selectedFilterKey, false);
            }

            else if (FilterList.ContainsKey(selection.DisplayName))
            {
                ShowExtendedFilterControl(selection.DisplayName, false);
            }

            manageFilter = false;
        }

        private void filterList_NewFilterClicked(object sender, EventArgs e)
        {
            // A null key makes the OK result an added filter.
            selectedFilterKey = null;
            ShowExtendedFilterControl(null, false);
        }

        private void OnOkFilterEdit(object sender, DataEventArgs<IFilter> e)
        {
            // isAlreadyOK records that OK had already fired in this dialog session, as read by
            // ShowExtendedFilterControl.
            isAlreadyOK = isOK;
            isOK = true;

            currentFilter = e.Data;

            // A dialog opened by NewFilterSet for an editable filter returns here. Its result is
            // treated as the temp filter and announced through HandleTempFilter, and FilterList is
            // left unchanged.
            if (additionalInput)
            {
                // user pressed filter again in OPOS
                resetFilterBuffer = currentFilter;
                HandleTempFilter();
            }
            else
            {
                // temp filter deactivated
                resetFilterBuffer = null;

                // With a key the stored filter is updated, saved, applied and reported through
                // OnFilterEdit. Without a key the result is added under a new GUID key, saved and
                // reported through OnFilterCreated.
                if (selectedFilterKey != null)
                {
                    // UPDATE!
                    UpdateFilterList();
                    CreatePresentations(false);
                    WriteSettings();
                    NewFilterSet();
                    FireFilterEdit();
                }
                else
                {
                    // ADD!
                    AddNewItemToFilterList();
                    CreatePresentations(false);

                    State["Torderel.Irw.SystemComponents.StandardUI.FilterComment"] = currentFilter.Name;

                    WriteSettings();
                    FireFilterCreated(currentFilter);
                }


                // The final selection events go out only for results that are not editable.
                if (OnFilterSelected != null && !e.Data.Editable)
                {
                    OnFilterSelected(this, new DataEventArgs<IFilter>(currentFilter));
                }

                if (OnExtendedFilterSelected != null && !e.Data.Editable)
                {
                    OnExtendedFilterSelected(this,
                                             new DataEventArgs<KeyValuePair<string, IFilter>>(
                                                 new KeyValuePair<string, IFilter>(selectedFilterKey, currentFilter)));
                }
            }
        }

        private void wi_Terminated(object sender, EventArgs e)
        {
            // Unsubscribes from the top-level work item once it has terminated.
            WorkItemBase wi = sender as WorkItemBase;
            if (wi != null)
            {
                wi.UseCaseDeactivated -= wi_UseCaseDeactivated;
                wi.Terminated -= wi_Terminated;
            }
        }

        #endregion EventHandler

        #region IFilterSelectButtonWorkItem Member

        /// <summary>
        /// Reconfigures a running instance with new parameters and reloads the stored filters. A
        /// null argument is ignored. When settings are used, a SettingsConstants value of
        /// "Torderel" fails the guard before any state changes.
        /// </summary>
        public void ChangeParams(FilterSelectButtonParams param)
        {
            if (param != null)
            {
                if (!string.IsNullOrEmpty(param.SettingsKey))
                {
                    // When settings are used, the constant "Torderel" is rejected as the settings
                    // scope.
                    Guard.ArgumentMatchesCondition(param.SettingsConstants != "Torderel", @"SettingsConstants");
                }

                fsParam = (FilterSelectButtonParams)param.Clone();

                State["Torderel.Irw.SystemComponents.StandardUI.FilterSelectButtonParams"] = fsParam;

                // A copy kept from the previous parameters no longer applies.
                resetFilterBuffer = null;

                if (fsParam.TempFilter != null)
                {
                    if (String.IsNullOrEmpty(fsParam.TempFilter.Name))
                    {
                        fsParam.TempFilter.Name =
                            presentationMgr.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter",
                                                            "Torderel.Irw.Basis.SystemComponents.StandardUI", this).Text;
                    }

                    // The original is cloned from the caller's object before Editable is forced on
                    // fsParam's copy, so it keeps the caller's Editable value and name.
                    originTempFilter = param.TempFilter.Clone();

                    fsParam.TempFilter.Editable = true;
                }

                // This runs before the SettingsConstants default is filled in, and it depends only
                // on SettingsKey.
                CheckIfSettingsEnabled();

                if (string.IsNullOrEmpty(fsParam.SettingsConstants))
                {
                    fsParam.SettingsConstants = "UserBeraterMandant";
                }

                if (fsParam.CommandBar == null)
                {
                    fsParam.CommandBar = new FilterCommandBarHostSettings();
                }

                // The filters are reloaded and the start filter is selected again, with events.
                ReadSettings();
                CreatePresentations(true);
            }
        }

        /// <summary>
        /// Swaps in a new temp filter, stored as a clone with the same naming and Editable handling
        /// as in Run. It neither refreshes presentations nor raises events, and a null argument is
        /// ignored.
        /// </summary>
        public void ChangeTempFilter(IFilter tempFilter)
        {
            if (tempFilter != null)
            {
                fsParam.TempFilter = tempFilter.Clone();

                if (String.IsNullOrEmpty(fsParam.TempFilter.Name))
                {
                    fsParam.TempFilter.Name =
                        presentationMgr.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter",
                                                        "Torderel.Irw.Basis.SystemComponents.StandardUI", this).Text;
                }

                originTempFilter = tempFilter.Clone();

                fsParam.TempFilter.Editable = true;
            }
        }

        public IDictionary<string, IFilter> FilterListCopy
        {
            get
            {
                // Before Run or ChangeParams nothing has been loaded, so reading the copy throws.
                if (fsParam == null)
                {
                    throw new InvalidOperationException(
                        "Call Run-Function first, so I can Read the Settings");
                }
                // A new dictionary is returned with the same filter instances, so adding or
                // removing keys does not affect FilterList.
                IDictionary<string, IFilter> myDic = new Dictionary<string, IFilter>();
                foreach (KeyValuePair<string, IFilter> pair in FilterList)
                {
                    myDic.Add(pair);
                }

                return myDic;
            }
            set
            {
                if (value != null)
                {
                    // Assigning a list turns persistence off until Run or ChangeParams calls
                    // CheckIfSettingsEnabled again. The list then replaces FilterList, and the
                    // start filter is selected with events. A null value is ignored.
                    disableSettings = true;
                    IDictionary<string, IFilter> myDic = value;

                    FilterList = new Dictionary<string, IFilter>();
                    foreach (KeyValuePair<string, IFilter> pair in myDic)
                    {
                        FilterList.Add(pair);
                    }
                    CreatePresentations(true);
                }
            }
        }

        public void AppendFilterList(IDictionary<string, IFilter> filtersToAppend)
        {
            // Null or empty input fails the guards. Keys already present keep their filter, and
            // the method neither refreshes presentations nor saves settings.
            Guard.ArgumentNotNull(filtersToAppend, @"filtersToAppend");
            Guard.ArgumentMatchesCondition(filtersToAppend.Count > 0, @"filtersToAppend");

            foreach (KeyValuePair<string, IFilter> pair in filtersToAppend)
            {
                if (!FilterList.ContainsKey(pair.Key))
                {
                    FilterList.Add(pair.Key, pair.Value);
                }
            }
        }

        public bool SelectFilterByName(string filterName)
        {
            // An empty name selects the empty filter and returns true. Otherwise the first stored
            // filter with that exact name becomes current without opening the dialog, so an
            // editable match raises no event. A name that is not found returns false and leaves
            // the selection unchanged.
            Guard.ArgumentNotNull(filterName, @"filterName");

            if (filterName == String.Empty)
            {
                SendEmptyFilter();
                return true;
            }

            foreach (KeyValuePair<string, IFilter> pair in FilterList)
            {
                if (!String.IsNullOrEmpty(pair.Value.Name) && pair.Value.Name == filterName)
                {
                    currentFilter = pair.Value;
                    selectedFilterKey = pair.Key;
                    NewFilterSet(false);
                    return true;
                }
            }
            return false;
        }

        public void Run(FilterSelectButtonParams param)
        {
            // Checks the parameters and the workspace key, then clones the parameters. The rest
            // follows a fixed order: prepare the temp filter, turn settings on or off, show the
            // selection part, load the settings, select the start filter, and finally run the work
            // item.
            Guard.ArgumentNotNull(param, "param");
            Guard.ArgumentNotNull(param.FilterContext, "FilterContext");
            Guard.ArgumentNotNull(DefaultWorkspaceKey, "DefaultsWorkspaceKey");

            if (!string.IsNullOrEmpty(param.SettingsKey))
            {
                Guard.ArgumentMatchesCondition(param.SettingsConstants != "Torderel", @"SettingsConstants");
            }

            // We have to Register our work item
            WorkItemBase wi = GetTopLevelWorkItem(this) as WorkItemBase;
            // The top-level work item's deactivation removes the templates, and its termination
            // removes both handlers.
            if (wi != null)
            {
                wi.UseCaseDeactivated += wi_UseCaseDeactivated;
                wi.Terminated += wi_Terminated;
            }

            fsParam = (FilterSelectButtonParams)param.Clone();

            State["Torderel.Irw.SystemComponents.StandardUI.FilterSelectButtonParams"] = fsParam;

            if (fsParam.TempFilter != null)
            {
                // The original temp filter is cloned before the name and Editable flag are changed
                // on fsParam's copy.
                originTempFilter = param.TempFilter.Clone();

                if (String.IsNullOrEmpty(fsParam.TempFilter.Name))
                {
                    fsParam.TempFilter.Name = presentationMgr.GetPresentation("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButton.TempFilter", "Torderel.Irw.Basis.SystemComponents.StandardUI", this).Text;
                }
                fsParam.TempFilter.Editable = true;                
            }

            if (fsParam.CommandBar == null)
            {
                fsParam.CommandBar = new FilterCommandBarHostSettings();
            }

            // When SettingKey is given, the FilterManage is enabled
            // Otherwise the defaultfilters are substituted with the filters from transferobject
            // Which means: New-filter and Manage filter doesn't work
            CheckIfSettingsEnabled();

            if (string.IsNullOrEmpty(fsParam.SettingsConstants))
            {
                fsParam.SettingsConstants = "UserBeraterMandant";
            }

            if (!String.IsNullOrEmpty(fsParam.WorkspaceKey))
            {
                DefaultWorkspaceKey = fsParam.WorkspaceKey;
            }


            // DefaultWorkspaceKey is non-null here because of the guard above. The key comes from
            // the parameters when they provide one.
            if (DefaultWorkspaceKey.Length == 0)
            {
                throw new DefaultWorkspaceKeyEmptyException("RunExtendedFilterControlWorkItem");
            }

            workspace = Workspaces.Get(DefaultWorkspaceKey);

            if (workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }

            // The selection smart part is created before the settings are read, and shown only
            // after CreatePresentations has filled State.
            filterSelectionSmartPart = SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterSelectionSmartPart", "Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterSelectionSmartPart", this);

            ReadSettings();

            // Prepare the ILIST for the first time and provide the IFilter
            CreatePresentations(true);

            // The smart part is registered with the workspace before it is shown there.
            RegisterTerminatingResponsibleItems(workspace, filterSelectionSmartPart);
            workspace.Show(filterSelectionSmartPart);
            Run();
        }

        public string IndivFilterTextExtension
        {
            // Write-only. The value goes straight into State.
            set { State["Torderel.Irw.SystemComponents.StandardUI.IndivFilterTextExtension"] = value; }
        }

        public string NoFilterTextExtension
        {
            set { State["Torderel.Irw.SystemComponents.StandardUI.NoFilterTextExtension"] = value; }
        }

        /// <summary>
        /// The filter last applied. For an editable temp filter this is the reduced filter built by
        /// HandleTempFilter.
        /// </summary>
        public IFilter CurrentFilter { get { return currentFilter; } }

        #endregion IFilterSelectButtonWorkItem Member
    }

    #endregion Workflow Handling
}
