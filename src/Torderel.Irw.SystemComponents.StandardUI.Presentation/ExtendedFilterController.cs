/*
 * Presentation controller for the extended filter view: it mirrors a set of named state values
 * into its properties and turns a newly set filter into a ReadableFilter for listeners. Properties
 * marked State are tied to keys under the ExtendedFilterView prefix, and matching StateChanged
 * handlers, marked for the user-interface thread option, copy each new value in. Setting
 * CurrentFilter converts the filter through the injected IFilterConvertManager and raises
 * newFilter. Changes to the filter context or the shown-condition count raise newFilter again with
 * the already converted filter. AdditionalInfo and AdditionalInput also raise PropertyChanged, and
 * both events use lock-free compare-and-swap accessors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Extenders;
using Torderel.Framework.FilterModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    public class ExtendedFilterController : ControllerBase, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Returns the live list, so callers add and remove conditions on it directly; after
        /// disposal it returns null.
        /// </summary>
        public List<FilterListCondition> ConditionList
        {
            get
                { return conditionList;}
        }

        public string FilterName { get; set; }

        public string FilterComment { get; set; }

        private List<FilterListCondition> conditionList = new List<FilterListCondition>();

        private int controlHeight;
        private int controlWidth;
        private IFilter currentFilter;
        /// <summary>
        /// Starts at -1 until a state change or the setter assigns a value.
        /// </summary>
        private int nrShowCondition = -1;
        /// <summary>
        /// Backing delegate for the newFilter event; it is null while nobody is subscribed, which
        /// every raise site checks first.
        /// </summary>
        private EventHandler<FilterEventArgs<ReadableFilter>> newFilterHandler;

        [InjectionConstructor]
        public ExtendedFilterController(
            [ServiceDependency]IFilterConvertManager convertMgr)
        {
            // Kept for the CurrentFilter setter, which needs it to build CurrentReadFilter.
            filterConvertMgr = convertMgr;
        }


        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterColumnHeader")]
        public bool ShowColumnHeader { get; set; }


        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterColumnHeader", ThreadOption.UserInterface)]
        public void OnShowColumnHeaderChanged(object sender, StateChangedEventArgs se)
        {
            // Unboxes NewValue, so a null or non-bool value throws instead of being ignored.
            ShowColumnHeader = (bool) se.NewValue;
        }

        internal ReadableFilter CurrentReadFilter { get; set; }


        /// <summary>
        /// The condition list is cleared and dropped only on a disposing call while IsDisposed is
        /// still false; base disposal runs either way.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                conditionList.Clear();
                conditionList = null;
            }

            base.Dispose(disposing);
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.SetCurrentFilter")]
        public IFilter CurrentFilter
        {
            get { return currentFilter; }
            set
            {
                // Null and the same instance are ignored. So CurrentFilter can never be reset to
                // null, and reassigning the current filter neither converts nor raises again.
                if (currentFilter != value && value != null)
                {
                    currentFilter = value;

                    // Fills FilterContext only while it is still empty, so a context set earlier
                    // (for example through the state handler) wins over the filter's own context.
                    if (FilterContext == null)
                    {
                        FilterContext = currentFilter.Context;
                    }

                    // Conversion comes before the event, so handlers, and later context or count
                    // changes, see the readable form of this filter.
                    CurrentReadFilter = this.filterConvertMgr.ConvertToReadableFilter(currentFilter);

										// Invoked synchronously on the setting thread, after all
										// the state above has been updated.
										if (this.newFilterHandler != null)
                    {
											this.newFilterHandler(this,new FilterEventArgs<ReadableFilter>(CurrentReadFilter));
                    }
                }
            }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterContext")]
        public IFilterContext FilterContext { get; set; }


        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NRShowConditions")]
        public int NrShowCondition
        {
            get { return nrShowCondition; }
            set { nrShowCondition = value; }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlHeight")]
        public int ControlHeight
        {
            get { return controlHeight; }
            set { controlHeight = value; }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlWidth")]
        public int ControlWidth
        {
			get { return controlWidth; }
			set { controlWidth = value; }
        }


        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NrUsedFilterCondition")]
        public int NrUsedFilterCondition { get; set; }
        
        /// <summary>
        /// Uses the same snapshot-and-CompareExchange retry loop as PropertyChanged. The swap
        /// succeeds only if the field still holds the snapshot; otherwise the loop retries with the
        /// value CompareExchange returned.
        /// </summary>
        public event EventHandler<FilterEventArgs<ReadableFilter>> newFilter
        {
            add
            {
                EventHandler<FilterEventArgs<ReadableFilter>> handler2;
                EventHandler<FilterEventArgs<ReadableFilter>> newFilter = this.newFilterHandler;
                do
                {
                    handler2 = newFilter;
                    EventHandler<FilterEventArgs<ReadableFilter>> handler3 = (EventHandler<FilterEventArgs<ReadableFilter>>) Delegate.Combine(handler2, value);
                    newFilter = System.Threading.Interlocked.CompareExchange<EventHandler<FilterEventArgs<ReadableFilter>>>(ref this.newFilterHandler, handler3, handler2);
                }
                while (newFilter != handler2);
            }
            remove
            {
                EventHandler<FilterEventArgs<ReadableFilter>> handler2;
                EventHandler<FilterEventArgs<ReadableFilter>> newFilter = this.newFilterHandler;
                do
                {
                    handler2 = newFilter;
                    EventHandler<FilterEventArgs<ReadableFilter>> handler3 = (EventHandler<FilterEventArgs<ReadableFilter>>)Delegate.Remove(handler2, value);
                    newFilter = System.Threading.Interlocked.CompareExchange<EventHandler<FilterEventArgs<ReadableFilter>>>(ref this.newFilterHandler, handler3, handler2);
                }
                while (newFilter != handler2);
            }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInfo")]
        public string AdditionalInfo
        {
            get
            {
                return additionalInfo;
            }
            set
            {
                additionalInfo = value;
                if (this._PropertyChanged != null)
                {
                    // The notification carries the full state key as its property name, unlike
                    // AdditionalInput, so listeners must compare against this long name.
                    this._PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInfo"));
                }
            }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInput")]
        public bool AdditionalInput
        {
            get
            {
                return additionalInput;
            }
            set
            {
                additionalInput = value;
                if (this._PropertyChanged != null)
                {
                    this._PropertyChanged(this, new PropertyChangedEventArgs("AdditionalInput"));
                }
            }
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterParams")]
        public ExtendedFilterParams FilterParams { get; set; }

        private string additionalInfo;
        private IFilterConvertManager filterConvertMgr;

        private bool additionalInput;

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.SetCurrentFilter", ThreadOption.UserInterface)]
        public void onCurrentFilterChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // A value that is null or not an IFilter becomes null here, and the setter ignores it,
            // leaving the previous filter in place.
            this.CurrentFilter = se.NewValue as IFilter;
        }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterContext", ThreadOption.UserInterface)]
        public void onFilterContextChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // The cast lets null through but throws for a value that is not a context. Listeners
            // are then sent the existing CurrentReadFilter rather than a fresh conversion, and
            // that may be null if no filter has been set yet.
            FilterContext = (IFilterContext) se.NewValue;
					if (this.newFilterHandler != null)
					{
						this.newFilterHandler(this, new FilterEventArgs<ReadableFilter>(this.CurrentReadFilter));
					}
			   
        }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.NRShowConditions", ThreadOption.UserInterface)]
        public void onNrShowConditionsChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Writes the field directly, then re-raises newFilter with the unchanged readable
            // filter, so listeners receive it again after the count changes. A null or non-int
            // value throws on unboxing.
            nrShowCondition = (int) se.NewValue;
	        if (this.newFilterHandler != null)
	        {
		        this.newFilterHandler(this, new FilterEventArgs<ReadableFilter>(this.CurrentReadFilter));
	        }
        }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlHeight", ThreadOption.UserInterface)]
        public void onControlHeightChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // The height and width handlers write the fields directly and raise no event.
            controlHeight = (int) se.NewValue;
        }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ControlWidth", ThreadOption.UserInterface)]
        public void onControlWidthChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            controlWidth = (int) se.NewValue;
        }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInfo",ThreadOption.UserInterface)]
        public void onAdditionalInfoChanged(object sender,StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Goes through the property setter, so PropertyChanged is raised as well.
            this.AdditionalInfo = (string)se.NewValue;
        }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.AdditionalInput", ThreadOption.UserInterface)]
        public void onAdditionalInputChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Like AdditionalInfo, this goes through the setter and raises PropertyChanged, here
            // under the short name AdditionalInput.
            this.AdditionalInput = (bool)se.NewValue;
        }

        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterReadOnly")]
        public bool ReadOnly { get; set; }

        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.ExtendedFilterReadOnly", ThreadOption.UserInterface)]
        public void OnExtendedFilterReadOnly(object sender, StateChangedEventArgs se)
        {
            // ReadOnly raises no notification, so readers must query it themselves.
            ReadOnly = (bool)se.NewValue;
        }

        #region Implementation of INotifyPropertyChanged
        /// <summary>
        /// Backing delegate for PropertyChanged, shared by the AdditionalInfo and AdditionalInput
        /// setters; it is null while nobody is subscribed.
        /// </summary>
        private PropertyChangedEventHandler _PropertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler handler2;
                PropertyChangedEventHandler _PropertyChanged = this._PropertyChanged;
                do
                {
                    handler2 = _PropertyChanged;
                    PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)Delegate.Combine(handler2, value);
                    _PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, handler3, handler2);
                }
                while (_PropertyChanged != handler2);
            }
            remove
            {
                PropertyChangedEventHandler handler2;
                PropertyChangedEventHandler _PropertyChanged = this._PropertyChanged;
                do
                {
                    handler2 = _PropertyChanged;
                    PropertyChangedEventHandler handler3 = (PropertyChangedEventHandler)Delegate.Remove(handler2, value);
                    _PropertyChanged = System.Threading.Interlocked.CompareExchange(ref this._PropertyChanged, handler3, handler2);
                }
                while (_PropertyChanged != handler2);
            }
        }
        #endregion
    }
}
