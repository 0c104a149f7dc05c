/*
 * Hosts an extended filter control in a workspace and exposes its settings and commands to
 * callers. Run(param) stores the parameters and then calls Run. When the run starts, OnRunStarted
 * checks the default workspace, puts the parameters into State and registers their field type
 * replacements with the filter convert manager. It then creates the control's smart part and shows
 * it. Most properties read and write named State entries, while CurrentFilter,
 * NRUsedFilterConditions and the reset, row-enabling and focus commands publish broker events
 * whose subscribers do the work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// This class is the WorkItem for the ExtendedFilter.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterWorkItem")]
    [TypeOptimizer]
    public class ExtendedFilterWorkItem : WorkItemBase, IExtendedFilterWorkItem, ISupportContextRefresh
    {
        /// <summary>
        /// Looked up from DefaultWorkspaceKey on each run; the smart part is shown in it and tied
        /// to it for termination.
        /// </summary>
        private IWorkspace workspace;
        /// <summary>
        /// Set only by RunExtendedFilterControl and cleared on disposal, so
        /// RefreshBecauseOfContextChanged works only between a run and disposal.
        /// </summary>
        private ISmartPart extendedFilterControlSmartPart;

        /// <summary>
        /// The constructor does nothing; filterParam already starts as an empty
        /// ExtendedFilterParams, so a plain Run without parameters still has a parameter object to
        /// publish.
        /// </summary>
        [InjectionConstructor]
        public ExtendedFilterWorkItem()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The reference is dropped only on explicit disposal and only once, while base.Dispose
            // is still called in every case.
            if (disposing && !IsDisposed)
            {
                extendedFilterControlSmartPart = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // The base start logic runs first, then the control is created and shown.
            RunExtendedFilterControl();
        }

        protected override void OnTerminated()
        {
            // No extra cleanup happens here; termination is left entirely to the base class.
            base.OnTerminated();
        }

        /// <summary>
        /// Check for valid workspace key
        /// and run
        /// </summary>
        private void RunExtendedFilterControl()
        {
            // An empty key stops the run before any lookup, State write or smart part creation.
            if (DefaultWorkspaceKey.Length == 0)
            {
                throw new DefaultWorkspaceKeyEmptyException("RunExtendedFilterControlWorkItem");
            }

            workspace = Workspaces.Get(DefaultWorkspaceKey);
            // The key is set but names no registered workspace, so the control has nowhere to be
            // shown.
            if (workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }

            // The parameters are written before the smart part is created, so they are already in
            // State when the control is built with this work item as its owner.
            State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterParams"] = filterParam;
            // Field type replacements are also registered before the control exists.
            SetReplacementsToFilterConvertManager();

            // The smart part is created by type name under a fixed key, with this work item passed
            // as its owner.
            extendedFilterControlSmartPart = SmartPartManager.AddNewSmartPart(
                "superkey",
                "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ExtendedFilterControlSmartPart",
                this);

            // Registering both items ties the workspace and the new smart part to this work item's
            // termination; the part is shown only after that.
            RegisterTerminatingResponsibleItems(workspace, extendedFilterControlSmartPart);
            workspace.Show(extendedFilterControlSmartPart);
        }

        /// <summary>
        /// Replaced wholesale by Run(param), which also accepts null;
        /// SetReplacementsToFilterConvertManager tolerates null, and State then holds null.
        /// </summary>
        private ExtendedFilterParams filterParam = new ExtendedFilterParams();

        /// <summary>
        /// Aufruf des ExtendedFilters.
        /// </summary>
        /// <param name="param">Die Übergabeparameter für den ExtendedFilter</param>
        public void Run(ExtendedFilterParams param)
        {
            // The field must be assigned before Run, because the run-start path reads it.
            filterParam = param;
            Run();
        }

        private void SetReplacementsToFilterConvertManager()
        {
            // The service is fetched even when there is nothing to register.
            IFilterConvertManager filterConvertManager = Services.Get<IFilterConvertManager>();

            if (filterParam != null
                && filterParam.FieldTypeReplacements != null
                && filterParam.FieldTypeReplacements.Count > 0)
            {
                // Each key and value pair is handed to the manager unchanged, in dictionary
                // enumeration order.
                foreach (KeyValuePair<string, string> pair in filterParam.FieldTypeReplacements)
                {
                    filterConvertManager.AddFieldTypeReplacement(pair.Key, pair.Value);
                }
            }
        }

        #region IExtendedFilterControl Members
        /// <summary>
        /// Published to this work item and its descendants; subscribers fill in the ReadableFilter
        /// carried by the event args.
        /// </summary>
        [EventPublication(
            "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.GetCurrentFilter",
            PublicationScope.WorkItemAndDescendants)]
        public event EventHandler<EventArgs> GetCurrentFilter;

        /// <summary>
        /// Getting the current (extended) filter.
        /// </summary>
        public IFilter CurrentFilter
        {
            get
            {
                try
                {
                    // Starts empty; only event subscribers add conditions to it.
                    var readableFilter = new ReadableFilter();

                    // With no subscribers, the empty readable filter is still converted and
                    // returned.
                    if (GetCurrentFilter != null)
                    {
                        GetCurrentFilter(this, new FilterEventArgs<ReadableFilter>(readableFilter));
                    }

                    IFilterConvertManager filterConvertManager = Services.Get<IFilterConvertManager>();
                    // The context used comes from the readable filter the subscribers filled, not
                    // from the FilterContext property.
                    IFilter filter = filterConvertManager.ConvertFromReadableFilter(readableFilter, readableFilter.Context);

                    return filter;
                }
                catch (EventTopicException ET)
                {
                    // Subscriber exceptions arrive wrapped in EventTopicException. They are
                    // scanned in order, and the first FilterErrorException found is thrown by
                    // itself.
                    ReadOnlyCollection<Exception> exceptions = ET.Exceptions;

                    foreach (Exception e in exceptions)
                    {
                        FilterErrorException fee = e as FilterErrorException;

                        if (fee != null)
                        {
                            throw fee; // FilterErrorExceptions muessen ungeaendert weitergereicht werden
                        }
                    }

                    // When no FilterErrorException is present, the original EventTopicException is
                    // rethrown with its stack intact.
                    throw;
                }
            }

            set
            {
                // When TryFilterToFilterContext is set, the filter is converted into the current
                // FilterContext before storing. A null value is ignored and leaves the previous
                // entry as it was. Otherwise the value, null included, is stored as given.
                if (TryFilterToFilterContext)
                {
                    IFilterConvertManager filterConvertManager = Services.Get<IFilterConvertManager>();

                    if (value != null)
                    {
                        IFilter filterConverted = filterConvertManager.FilterToFilterContext(value, FilterContext);
                        State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.SetCurrentFilter"] = filterConverted;
                    }
                }
                else
                {
                    State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.SetCurrentFilter"] = value;
                }
            }
        }

        /// <summary>
        /// Getter & Setter for the current filter context.
        /// </summary>
        public IFilterContext FilterContext
        {
            get
            {
                // The entry is cast straight to IFilterContext, so it returns whatever was last
                // stored under this key.
                return (IFilterContext)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterContext"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterContext"] = value;
            }
        }

        /// <summary>
        /// Getter & Setter for control Count Rows.
        /// </summary>
        public int NRShowConditions
        {
            get
            {
                // An unset entry reads as 0 instead of failing the unboxing cast to int.
                if (State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NRShowConditions"] == null)
                {
                    return 0;
                }

                return (int)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NRShowConditions"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NRShowConditions"] = value;
            }
        }

        /// <summary>
        /// Getter & Setter for control height.
        /// </summary>
        public int ControlHeight
        {
            get
            {
                // Same null-to-0 fallback as NRShowConditions.
                if (State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlHeight"] == null)
                {
                    return 0;
                }

                return (int)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlHeight"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlHeight"] = value;
            }
        }

        /// <summary>
        /// Getter & Setter for control width.
        /// </summary>
        public int ControlWidth
        {
            get
            {
                // Same null-to-0 fallback as NRShowConditions.
                if (State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlWidth"] == null)
                {
                    return 0;
                }

                return (int)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlWidth"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlWidth"] = value;
            }
        }

        /// <summary>
        /// Getter for NrUsedFilter.
        /// </summary>
        public int NRUsedFilterConditions
        {
            get
            {
                // Value defaults to 0 when there are no subscribers. Subscribers overwrite it, and
                // with several of them the last write wins.
                FilterEventArgs<int> filterEventArgs = new FilterEventArgs<int>();
                filterEventArgs.Value = 0;
                if (NRUsedFilter != null)
                {
                    NRUsedFilter(this, filterEventArgs);
                }

                return filterEventArgs.Value;
            }

            // Writes a State entry for the control, while reads go through the NRUsedFilter event
            // instead.
            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterCondition"] = value;
            }
        }

        /// <summary>
        /// No scope is given here, so the attribute's default publication scope applies.
        /// </summary>
        [EventPublication(
            "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterConditionEvent")]
        public event EventHandler<FilterEventArgs<int>> NRUsedFilter;

        /// <summary>
        /// Getter & Setter for AdditionalInfo.
        /// </summary>
        public string AdditionalInfo
        {
            get
            {
                // The cast to string yields null when the entry holds null.
                return (string)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInfo"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInfo"] = value;
            }
        }

        /// <summary>
        /// Local scope keeps the reset request within this work item.
        /// </summary>
        [EventPublication(
            "Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter",
            PublicationScope.Local)]
        public event System.EventHandler<System.EventArgs> StartResetFilter;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void ResetFilter()
        {
            if (StartResetFilter != null)
            {
                StartResetFilter(this, new EventArgs());
            }
        }

        [EventPublication(
            "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.DisableFilterRows",
            PublicationScope.Local)]
        public event EventHandler<DataEventArgs<bool>> StartDisableFilterRows;

        /// <summary>
        /// The flag is passed through unchanged as the event data.
        /// </summary>
        public void EnableFilterRows(bool enable)
        {
            if (StartDisableFilterRows != null)
                StartDisableFilterRows(this, new DataEventArgs<bool>(enable));
        }

        [EventPublication(
            "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.SetFocus",
            PublicationScope.Local)]
        public event EventHandler<EventArgs> StartSetFocus;

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void SetFocus()
        {
            if (StartSetFocus != null)
            {
                StartSetFocus(this, new EventArgs());
            }
        }

        /// <summary>
        /// Auto property that defaults to false; it only decides whether the CurrentFilter setter
        /// converts the filter into FilterContext.
        /// </summary>
        public bool TryFilterToFilterContext { get; set; }

        /// <summary>
        /// Getter & Setter for show AdditionalInput.
        /// </summary>
        public bool AdditionalInput
        {
            get
            {
                // The entry must be set before it is read, because a null entry cannot be unboxed
                // to bool.
                return (bool)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInput"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInput"] = value;
            }
        }

        /// <summary>
        /// Getter & Setter for Show Column Header.
        /// </summary>
        public bool ShowColumnHeaders
        {
            get
            {
                // Same precondition: the entry must hold a bool before it is read.
                return (bool)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterColumnHeader"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterColumnHeader"] = value;
            }
        }

        /// <summary>
        /// Getter & Setter for field names ReadOnly.
        /// </summary>
        public bool FilterFieldReadOnly
        {
            get
            {
                // Same precondition: the entry must hold a bool before it is read.
                return (bool)State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterReadOnly"];
            }

            set
            {
                State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterReadOnly"] = value;
            }
        }

        /// <summary>
        /// Refresh for the Context.
        /// </summary>
        /// <param name="contextChangeInfo">Information about the cause of the context change.</param>
        public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            // Forwards the refresh to the hosted control. This needs the smart part to exist and
            // its PlatformObject to implement ISupportContextRefresh.
            ISupportContextRefresh extendedFilterControl = extendedFilterControlSmartPart.PlatformObject as ISupportContextRefresh;
            extendedFilterControl.RefreshBecauseOfContextChanged(contextChangeInfo);
        }
        #endregion

        #region IExtendedFilterWorkItem Members

        /// <summary>
        /// Runs this WorkItem.
        /// </summary>
        void IExtendedFilterWorkItem.Run()
        {
            // Calls the base Run without touching filterParam, so the parameters from an earlier
            // Run(param), or the initial empty instance, are used.
            Run();
        }

        #endregion
    }
}
