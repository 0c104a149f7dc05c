using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Klasse <b>StandardEditController</b> ist die Klasse, welche die Bindung zwischen Models (Datenschicht) und
    /// Views (Anzeigeschicht) vornimmt. Sie stellt demnach die Controllerebene dar und ist die mittlere von drei Ebenen,
    /// die letzte markiert die Servicesebene. Sie Klasse ist daher vom Typ Controller und hat die Schnittstelle
    /// <b>IController</b> implementiert. Als Basis dient die Klasse <b>ControllerBase</b>
    /// und die Schnittstelle <b>INotifyPropertyChanged</b>.
    /// </summary>
    public class StandardEditController : ControllerBase, INotifyPropertyChanged
    {
        /// <summary>
        /// These keys must match the State and StateChanged attributes exactly; a key that differs
        /// by one character is simply not picked up by OnStateChanged.
        /// </summary>
        private const string SetupStateKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditSetup";
        private const string NavigatorListStateKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditNavigatorList";
        private const string BindingItemStateKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardEditBindingItem";

        private StandardEditSetup setup;
        private object navigatorList;
        private object bindingItem;

        /// <summary>
        /// Liefert oder setzt den aktuellen StandardEditSetup.
        /// </summary>
        [State(SetupStateKey)]
        public StandardEditSetup StandardEditSetup
        {
            get { return this.setup; }
            set
            {
                this.setup = value;
                // Only the setup and navigator list raise PropertyChanged; BindingItem has no
                // notification, so the view is not told when the edited item is replaced.
                InvokePropertyChanged(new PropertyChangedEventArgs(
                    "Torderel.Irw.SystemComponents.Presentation.StandardEdit.SetupChanged"));
            }
        }

        /// <summary>
        /// Listet oder setzt die aktuelle Navigatorliste
        /// </summary>
        [State(NavigatorListStateKey)]
        public object NavigatorList
        {
            get { return this.navigatorList; }
            set
            {
                this.navigatorList = value;
                InvokePropertyChanged(new PropertyChangedEventArgs(
                    "Torderel.Irw.SystemComponents.Presentation.StandardEdit.NavigatorListChanged"));
            }
        }

        /// <summary>
        /// Liefert oder setzt das aktuelle Datenobjekt.
        /// </summary>
        [State(BindingItemStateKey)]
        public object BindingItem
        {
            get { return this.bindingItem; }
            set { this.bindingItem = value; }
        }

        #region OnState

        /// <summary>
        /// Eventhandler fuer State.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">StateChangedEventArgs e</param>
        [StateChanged(SetupStateKey, ThreadOption.UserInterface)]
        [StateChanged(NavigatorListStateKey, ThreadOption.UserInterface)]
        [StateChanged(BindingItemStateKey, ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            Tracer.Verbose(TraceCategories.Default, "EmptyViewController: OnStateChanged");
            // Both guards run before the switch, because a null key cannot be compared against the
            // constants.
            Guard.ArgumentNotNull(e, "StateChangedEventArgs e NULL not allowed");
            Guard.ArgumentNotNull(e.Key, "StateChangedEventArgs e.Key NULL not allowed");

            // Keys other than the three constants fall through the switch without effect. Each
            // case goes through the property setter, so setup and list changes reach the view as
            // PropertyChanged.
            switch (e.Key)
            {
                case SetupStateKey:
                    // The cast throws InvalidCastException if the shared state holds anything
                    // other than a StandardEditSetup; a null value passes through.
                    this.StandardEditSetup = (StandardEditSetup) e.NewValue;
                    break;
                case BindingItemStateKey:
                    this.BindingItem = e.NewValue;
                    break;
                case NavigatorListStateKey:
                    this.NavigatorList = e.NewValue;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Wird ausgeloest, wenn sich die Daten geaendert haben.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Ausloesung des PropertyChanged-Events.
        /// </summary>
        /// <param name="e">Argumente der Oeffentlichenveranstaltung im Zusammenhang mit der Veraenderung der Properties</param>
        public void InvokePropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call does not cause a NullReferenceException.
            PropertyChangedEventHandler evt = this.PropertyChanged;
            if (evt != null) evt(this, e);
        }

        /// <summary>
        /// Ausloesende Methode fuer das CancelClicked-Event.
        /// </summary>
        public void BroadcastCancelClicked()
        {
            InvokeCancelClicked(EventArgs.Empty);
        }

        /// <summary>
        /// Ausloesende Methode fuer das SavingClicked-Event.
        /// </summary>
        public void BroadcastSavingClicked(SelectionChangingCancelEventArgs args)
        {
            // The same args instance is handed to all subscribers; the caller reads any cancel
            // flag they set after this returns.
            InvokeSavingClicked(args);
        }

        /// <summary>
        /// Ausloesende Methode fuer das SaveClicked-Event.
        /// </summary>
        public void BroadcastSaveClicked()
        {
            // The item is read when the button is pressed, so subscribers receive whatever
            // OnStateChanged last stored, possibly null.
            InvokeSaveClicked(new DataEventArgs<object>(this.BindingItem));
        }

        /// <summary>
        /// Only callers inside this assembly can trigger navigation; the key is passed on
        /// unchanged, with no check of which keys are meaningful.
        /// </summary>
        internal void BroadcastNavigate(Keys key)
        {
            InvokeNavigatTo(new DataEventArgs<Keys>(key));
        }

        #region Events

        /// <summary>
        /// The topic string is the contract with subscribers; renaming the event does not change
        /// it, but editing the topic breaks every subscription to it.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SaveClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<object>> SaveClicked;

        /// <summary>
        /// Methode fuer die Ausloesung des SaveClicked-Events.
        /// </summary>
        /// <param name="e">DataEventArgs</param>
        public void InvokeSaveClicked(DataEventArgs<object> e)
        {
            EventHandler<DataEventArgs<object>> evt = this.SaveClicked;
            // The sender is the WorkItem rather than this controller, so subscribers cannot reach
            // the controller through the sender argument.
            if (evt != null) evt(base.WorkItem, e);
        }

        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.SavingClicked", PublicationScope.WorkItem)]
        public event EventHandler<SelectionChangingCancelEventArgs> SavingClicked;

        /// <summary>
        /// Methode fuer die Ausloesung des SavingClicked-Events.
        /// </summary>
        /// <param name="e">SelectionChangingCancelEventArgs</param>
        public void InvokeSavingClicked(SelectionChangingCancelEventArgs e)
        {
            EventHandler<SelectionChangingCancelEventArgs> evt = this.SavingClicked;
            if (evt != null) evt(base.WorkItem, e);
        }

        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.CancelClicked", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> CancelClicked;

        /// <summary>
        /// Methode fuer die Ausloesung des CancelClicked-Events.
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void InvokeCancelClicked(EventArgs e)
        {
            EventHandler<EventArgs> evt = this.CancelClicked;
            if (evt != null) evt(base.WorkItem, e);
        }

        /// <summary>
        /// The topic spells NavigatTo as written; subscribers must use exactly this string.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.SystemComponents.StandardUI.StandardEdit.NavigatTo", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<Keys>> NavigatTo;

        /// <summary>
        /// Methode fuer die Ausloesung des NavigatTo-Events.
        /// </summary>
        /// <param name="e">DataEventArgs</param>
        public void InvokeNavigatTo(DataEventArgs<Keys> e)
        {
            EventHandler<DataEventArgs<Keys>> evt = this.NavigatTo;
            if (evt != null) evt(base.WorkItem, e);
        }

        #endregion Events
    }
}
