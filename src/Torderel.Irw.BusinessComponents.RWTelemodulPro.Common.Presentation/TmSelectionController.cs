/*
 * Relays between shared state and the case-selection views. Changes to the unsent list, the sent
 * list and the hidden-files flag are copied into public properties and then announced through
 * PropertyChanged, so bound views can refresh. Clicks on delete, reprint, OK and cancel come back
 * through the internal Broadcast methods and go out as topic events, with the WorkItem as sender.
 * The properties hold whatever value the last matching state change delivered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    #pragma warning disable 67
    public class TmSelectionController : ControllerBase, INotifyPropertyChanged
    {
        #region EventPublications

        /// <summary>
        /// Subscribers are matched by this topic string, so it must equal theirs character for
        /// character.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.LoeschenClicked")]
        public event EventHandler<DataEventArgs<ICollection<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>>> LoeschenClicked;

        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.RePrintClicked")] 
        public event EventHandler<DataEventArgs<ICollection<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>>> RePrintClicked;

        /// <summary>
        /// Unlike delete and reprint, which pass an ICollection, OK passes the selection as a
        /// BindingList.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmSelectionViewOkClicked")]
        public event EventHandler<DataEventArgs<BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>>> SelectionViewOkClicked;

        /// <summary>
        /// Cancel has nothing to report, so its payload is a plain string.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmSelectionViewCancelClicked")]
        public event EventHandler<DataEventArgs<string>> SelectionViewCancelClicked;

        #endregion

        #region shares
        /// <summary>
        /// Starts as an empty list, so bindings read an empty list rather than null until the first
        /// state change replaces it.
        /// </summary>
        public Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltungSmartList TmVerwaltungNichtGesendeteFaelle { get; set; } = new Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltungSmartList();

        public Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltungSmartList TmVerwaltungGesendeteFaelle { get; set; } = new Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltungSmartList();

        // BP#7312 hiddenFiles anzeigen oder nicht ...
        public bool HiddenFiles { get; set; }
        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Statechange
        /// <summary>
        /// Each attribute subscribes this method to one state key. Delivery on the user-interface
        /// thread lets bound controls react to the PropertyChanged raised below without switching
        /// threads.
        /// </summary>
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.NichtGesendetList", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.GesendetList", ThreadOption.UserInterface)]
        // BP#7312 hiddenFiles anzeigen oder nicht ...
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.HiddenFiles", ThreadOption.UserInterface)]

        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            // Fails fast on a null argument before e.Key is read.
            Guard.ArgumentNotNull(e, "e");

            // Keys other than these three cases fall through the switch and are ignored.
            switch (e.Key)
            {
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.NichtGesendetList":
                    // This cast throws InvalidCastException if NewValue is of another type. A null
                    // NewValue passes through and leaves the property null.
                    TmVerwaltungNichtGesendeteFaelle = (Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltungSmartList)e.NewValue;
                    // With no subscribers the event field is null, so it is checked before it is
                    // invoked.
                    if (PropertyChanged != null)
                    {
                        // The name raised here is this qualified string, not the property's own
                        // name, so listeners have to filter on exactly this text.
                        PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmNichtGesendeteFaelle"));
                    }
                   break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.GesendetList":
                    TmVerwaltungGesendeteFaelle = (Torderel.Irw.BusinessComponents.Telemodul.Common.Interface.TmVerwaltungSmartList)e.NewValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmGesendeteFaelle"));
                    }
                    break;

                // BP#7312 hiddenFiles anzeigen oder nicht ...
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.HiddenFiles":
                    // This is an unboxing cast, so a null NewValue throws instead of becoming
                    // false.
                    HiddenFiles = (bool)e.NewValue;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.HiddenFiles"));
                    }
                    break;
            }
        }
        #endregion

        // INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        // Methoden
        internal void BroadcastLoeschenClickEvent(ICollection<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase> fallSelection)
        {
            if (LoeschenClicked != null)
            {
                // The WorkItem, not the controller, is the sender. The selection is handed on as
                // received, and nothing is sent when no one has subscribed.
                LoeschenClicked(WorkItem, new DataEventArgs<ICollection<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>>(fallSelection));
            }
        }

        internal void BroadcastRePrintClickEvent(ICollection<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase> fallSelection)
        {
            if (RePrintClicked != null)
            {
                RePrintClicked(WorkItem, new DataEventArgs<ICollection<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>>(fallSelection));
            }
        }
        /// <summary>
        /// Called when the view confirms its selection, which is passed on as the BindingList the
        /// view holds.
        /// </summary>
        internal void BroadcastTmSelectionViewOk(BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase> fallSelection)
        {
            if (SelectionViewOkClicked != null)
            {
                SelectionViewOkClicked(WorkItem, new DataEventArgs<BindingList<Torderel.Irw.Application.RWTelemodulPro.Launcher.TMCase>>(fallSelection));
            }
        }
        internal void BroadcastTmSelectionViewCancel()
        {
            if (SelectionViewCancelClicked != null)
            {
                // An empty string fills the event-args payload, because cancel carries no data.
                SelectionViewCancelClicked(WorkItem, new DataEventArgs<string>(string.Empty));
            }
        }

    }

    #pragma warning restore 67
}
