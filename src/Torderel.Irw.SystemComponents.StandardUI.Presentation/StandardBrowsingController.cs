/*
 * Presentation controller for a browsing view that turns view actions into published events and
 * keeps shared view state. Setup and list values arrive through State-attributed properties and
 * OnStateChanged, and each setter announces the change through PropertyChanged under a fixed key
 * rather than the property name. The internal Broadcast methods are the entry points for view
 * actions; each hands off to an Invoke method that raises the matching event with the WorkItem as
 * sender, and the EventPublication topics spread it within the work item scope. Dispose drops the
 * PropertyChanged subscribers and the action status delegates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.StateModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Irw.SystemComponents.AppFrame;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

using Torderel.Framework.Windows.Controls.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Controller of the standard browsing view.
    /// </summary>
    public class StandardBrowsingController : ControllerBase, INotifyPropertyChanged
    {
        #region event declarations

        /// <summary>
        /// A handler for s standard view Refresh. This event is raised, when the Refresh Button was clicked.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.RefreshClicked", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> RefreshClicked;

        /// <summary>
        /// A handler for s Delete ButtonClick. This event is raised, when the Delete-button was clicked.
        /// <para>EventData: BindingListView of the selected item which should be deleted</para>
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.DeleteClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object>> DeleteClicked;

        /// <summary>
        /// A handler for s standard view SelectionChanging.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectionChanging", PublicationScope.WorkItem)]
        public event EventHandler<SelectionChangingCancelEventArgs> SelectionChanging;
        /// <summary>
        /// A handler for s Insert ButtonClick - raised, when the Insert-button was clicked.
        /// <para>EventData: Objekt</para>
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.AddNewClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object>> AddNewClicked;

        /// <summary>
        /// A handler for s standard view SelectionChanged.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectionChanged", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object>> SelectionChanged;

        /// <summary>
        /// A handler for s standard view ClearSelection.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ClearSelection", PublicationScope.WorkItem)]
        public event EventHandler ClearSelection;

        /// <summary>
        /// A handler for s standard view SelectedRowDoubleClicked.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.SelectedRowDoubleClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object>> SelectedRowDoubleClicked;

        /// <summary>
        /// A handler for s standard view InitializeLayout.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.InitializeLayout", PublicationScope.WorkItem)]
        public event EventHandler InitializeLayout;

        /// <summary>
        /// A handler for s standard view ContextMenuCreated.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ContextMenuCreated", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object[]>> ContextMenuCreated;

        /// <summary>
        /// A handler for s standard view GridCreated.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.GridCreated", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object>> GridCreated;

        /// <summary>
        /// A handler for s load and bind data completed.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.LoadAndBindDataCompleted", PublicationScope.WorkItem)]
        public event EventHandler LoadAndBindDataCompleted;

        #endregion

        #region Properties

        /// <summary>
        /// Backing field; assign through the property rather than here so that PropertyChanged is
        /// raised.
        /// </summary>
        private StandardBrowsingSetup standardBrowsingSetup;
        /// <summary>
        /// Gets or sets the StandardViewSetup.
        /// </summary>
        /// <value>The StandardViewSetup.</value>
        [State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSetup")]
        public StandardBrowsingSetup StandardBrowsingSetup
        {
            get { return standardBrowsingSetup; }
            set
            {
                // The event fires on every assignment, even of an unchanged value, and its
                // PropertyName is the fixed key ending in SetupChanged, so listeners must compare
                // against that string, not against the name StandardBrowsingSetup.
                standardBrowsingSetup = value;
                InvokePropertyChanged(new PropertyChangedEventArgs("Torderel.Irw.SystemComponents.Presentation.StandardBrowsing.SetupChanged"));
            }
        }

        /// <summary>
        /// Typed as object, so this controller puts no constraint on what kind of list is shared.
        /// </summary>
        private object standardBrowsingList;
        /// <summary>
        /// Gets or sets the BindingList.
        /// </summary>
        /// <value>The BindingList.</value>
        [State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingList")]
        public object StandardBrowsingList
        {
            get
            {
                return standardBrowsingList;
            }
            set
            {
                standardBrowsingList = value;
                // As with the setup, the key ending in ListChanged is raised on every set,
                // including a set to null.
                InvokePropertyChanged(new PropertyChangedEventArgs("Torderel.Irw.SystemComponents.Presentation.StandardBrowsing.ListChanged"));
            }
        }

        /// <summary>
        /// Gets or sets the action status delegates.
        /// </summary>
        /// <value>
        /// The action status delegates.
        /// </value>
        [State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingActionStatusDelegates")]
        public StandardBrowsingActionStatusDelegateDefinition ActionStatusDelegates { get; private set; }

        #endregion Properties

        /// <summary>
        /// Event handler method for StateChanged event.
        /// </summary>
        /// <remarks>It is promoted from <see cref="ControllerBase"/>, to enable working with ViewState information.</remarks>
        /// <param name="sender">The sender of the state change.</param>
        /// <param name="e">The state change information.</param>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSetup", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingList", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingGetGridSelection", ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            Tracer.Verbose(TraceCategories.Default, "EmptyViewController: OnStateChanged");
            Guard.ArgumentNotNull(e, "StateChangedEventArgs e NULL not allowed");
            Guard.ArgumentNotNull(e.Key, "StateChangedEventArgs e.Key NULL not allowed");

            // The setup and list keys are copied through the property setters, so a state change
            // also raises PropertyChanged for the matching key.
            switch (e.Key)
            {
                case "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingSetup":
                    // The cast throws InvalidCastException if the state holds another type; a null
                    // value passes the cast and clears the setup.
                    StandardBrowsingSetup = (StandardBrowsingSetup)e.NewValue;
                    break;
                case "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardBrowsingList":
                    StandardBrowsingList = e.NewValue;
                    break;
            }
        }
        #region PropertyChanged
        private PropertyChangedEventHandler _PropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler prev;
                PropertyChangedEventHandler comb;

                // Subscribing without a lock: the new list is built from a snapshot and stored
                // only if the field still holds that snapshot. CompareExchange returns the value
                // it found, so if another thread changed the field in between, the loop rebuilds
                // from the new value instead of losing that thread's handler.
                do
                {
                    prev = _PropertyChanged;
                    comb = (PropertyChangedEventHandler) Delegate.Combine(prev, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, comb, prev) != prev);
            }

            remove
            {
                PropertyChangedEventHandler prev;
                PropertyChangedEventHandler comb;

                // Removal uses the same retry scheme; removing a handler that is not subscribed
                // leaves the list as it is, so the exchange succeeds and the loop ends after one
                // pass.
                do
                {
                    prev = _PropertyChanged;
                    comb = (PropertyChangedEventHandler) Delegate.Remove(prev, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, comb, prev) != prev);
            }
        }

        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the field to a local keeps a concurrent unsubscribe from nulling it between
            // the check and the call.
            var handler = _PropertyChanged;
            if (handler != null) handler(this, e);
        }

        #endregion PropertyChanged

        #region Broadcast

        internal void BroadcastGridCreated(System.Object grid)
        {
            InvokeGridCreated(grid);
        }

        /// <summary>
        /// The Broadcast methods are thin internal wrappers, so every event is raised from the
        /// Invoke methods below and nowhere else.
        /// </summary>
        internal void BroadcastContextMenuCreated(ICommandBarControlTemplate contextMenu, IActionSourceHost actionSourceHost)
        {
            InvokeContextMenuCreated(contextMenu, actionSourceHost);
        }

        internal void BroadcastInitializeLayout(EventArgs e)
        {
            InvokeInitializeLayout(e);
        }

        /// <summary>
        /// The double-clicked row item is wrapped as event data without checks, so subscribers may
        /// receive null data.
        /// </summary>
        internal void BroadcastSelectedRowDoubleClicked(object p)
        {
            InvokeSelectedRowDoubleClicked(new DataEventArgs<object>(p));
        }

        internal void BroadcastClearSelection()
        {
            InvokeClearSelection();
        }
        internal void BroadcastSelectionChanged(object p)
        {

            // A null selection is reported as ClearSelection rather than as SelectionChanged with
            // null data, so this path never passes null data to SelectionChanged subscribers.
            if (p != null)
            {
                InvokeSelectionChanged(new DataEventArgs<object>(p));
            }
            else
            {
                InvokeClearSelection();
            }
        }
        internal void BroadcastAddNewItem(object p)
        {
            InvokeAddNewClicked(new DataEventArgs<object>(p));
        }
        internal void BroadcastSelectionChanging(SelectionChangingCancelEventArgs cancelArgs)
        {
            // The caller's args object reaches every subscriber, so whatever a handler records on
            // it, such as a cancel request, can be read by the caller once this returns.
            InvokeSelectionChanging(cancelArgs);
        }
        internal void BroadcastSelectedRowDeleteClicked(object p)
        {
            InvokeDeleteClicked(new DataEventArgs<object>(p));
        }

        internal void BroadcastRefreshClicked()
        {
            InvokeRefreshClicked(EventArgs.Empty);
        }

        #region Invokes

        public void InvokeRefreshClicked(EventArgs e)
        {
            var handler = RefreshClicked;
            // Each Invoke method passes the WorkItem, not this controller, as sender, and copies
            // the delegate to a local before the null check, as InvokePropertyChanged does.
            if (handler != null) handler(this.WorkItem, e);
        }

        public void InvokeDeleteClicked(DataEventArgs<object> e)
        {
            var handler = DeleteClicked;
            if (handler != null) handler(this.WorkItem, e);
        }

        public void InvokeSelectionChanging(SelectionChangingCancelEventArgs e)
        {
            var handler = SelectionChanging;
            // Subscribers run in order on the same args, so a later handler sees what an earlier
            // one set.
            if (handler != null) handler(this.WorkItem, e);
        }

        public void InvokeAddNewClicked(DataEventArgs<object> e)
        {
            var handler = AddNewClicked;
            if (handler != null) handler(this.WorkItem, e);
        }

        public void InvokeSelectionChanged(DataEventArgs<object> e)
        {
            var handler = SelectionChanged;
            if (handler != null) handler(this.WorkItem, e);
        }

        public void InvokeClearSelection()
        {
            var handler = ClearSelection;
            if (handler != null) handler(this.WorkItem, EventArgs.Empty);
        }

        public void InvokeSelectedRowDoubleClicked(DataEventArgs<object> e)
        {
            var handler = SelectedRowDoubleClicked;
            if (handler != null) handler(this.WorkItem, e);
        }

        public void InvokeInitializeLayout(EventArgs e)
        {
            var handler = InitializeLayout;
            if (handler != null) handler(this.WorkItem, e);
        }

        internal void InvokeContextMenuCreated(ICommandBarControlTemplate contextMenu, IActionSourceHost actionSourceHost)
        {
            var handler = ContextMenuCreated;
            if (handler != null)
            {
                // The array is built only when someone subscribes; index 0 holds the context menu
                // template and index 1 the action source host, and subscribers must unpack them in
                // that order.
                DataEventArgs<object[]> args = new DataEventArgs<object[]>(new object[2] { contextMenu, actionSourceHost });
                handler(this.WorkItem, args);
            }
        }

        public void InvokeGridCreated(System.Object grid)
        {
            var handler = GridCreated;
            // The grid is wrapped as is, so passing null gives subscribers null data.
            if (handler != null) handler(this.WorkItem, new DataEventArgs<object>(grid));
        }

        /// <summary>
        /// Despite its name, this raises only LoadAndBindDataCompleted and not RefreshClicked.
        /// </summary>
        internal void InvokeRefreshClickedLoadAndBindDataCompleted()
        {
            var handler = LoadAndBindDataCompleted;
            if (handler != null) handler(this.WorkItem, EventArgs.Empty);
        }

        #endregion

        #endregion Broadcast

        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on an explicit dispose that has not yet happened; setting the
            // field to null drops every PropertyChanged subscriber at once, bypassing the remove
            // accessor.
            if (disposing && !this.IsDisposed)
            {
                _PropertyChanged = null;
                ActionStatusDelegates = null;
            }
            base.Dispose(disposing);
        }
    }
}
