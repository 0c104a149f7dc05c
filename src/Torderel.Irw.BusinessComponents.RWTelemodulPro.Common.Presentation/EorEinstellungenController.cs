/*
 * Controls the EOR settings dialog by republishing its OK, cancel and OK-enable actions as
 * WorkItem-scoped events. The OK action first copies seven user-settings objects from the base
 * controller into the WorkItem State under fixed keys, then raises its event. Every broadcast is
 * skipped once the WorkItem is terminated. Each broadcast that runs also raises the globally
 * scoped GetOptionenMix event with an empty string as payload. The tab-page collection is bound to
 * its own State key.
 */
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Framework.WorkItemModel;
using Tracer = Torderel.Framework.Diagnostics.Tracer;
using System;
using System.Collections.ObjectModel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// EorEinstellungenController main.
    /// </summary>
    public sealed class EorEinstellungenController : EinstellungenControllerBase
    {
        #region Events
        /// <summary>
        /// Event wird aufgerufen, wenn Button OK gedrückt wird.
        ///  </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ExtendedButtonOkClicked", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ExtendedButtonOkClicked;

        /// <summary>
        /// Event wird aufgerufen, wenn Button Schließen gedrückt wird.
        ///  </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonAbbrechenClicked", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ButtonAbbrechenClicked;

        /// <summary>
        /// Event wird aufgerufen, wenn Button OK aktiviert/deaktiviert wird.
        ///  </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonOkChange", PublicationScope.WorkItem)]
        public event EventHandler<EnableEventArgs> ButtonOkChange;
        #endregion

        #region UserCollectionOptions
        /// <summary>
        /// Backing store for the tab-page objects, filled through the State binding; it starts as
        /// an empty collection rather than null.
        /// </summary>
        private Collection<IRegisterkarte> userCollectionOptions = new Collection<IRegisterkarte>();
        /// <summary>
        /// Collection, die alle Registerkartenobjekte enthalten
        /// </summary>
        [State("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenRegisterUserSettings.Eor")]
        public Collection<IRegisterkarte> UserCollectionOptions
        {
            get
            {
                Tracer.
                    Information(TraceCategories.
                                            Default, "UserCollectionOptions: get");
                // The private setter accepts null, so the getter recreates an empty collection and
                // callers never receive null.
                if (userCollectionOptions == null)
                {
                    userCollectionOptions = new Collection<IRegisterkarte>();
                }
                return this.userCollectionOptions;
            }
            private set
            {
                Tracer.
                    Information(TraceCategories.
                                            Default, "UserCollectionOptions: set");
                // Collection<T> does not overload !=, so this is a reference comparison: assigning
                // the same instance again changes nothing.
                if (this.userCollectionOptions != value)
                {
                    this.userCollectionOptions = value;
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of the EorEinstellungenController class.
        /// </summary>
        public EorEinstellungenController()
        {
        }
        #endregion

        /// <summary>
        /// Fail same event on other WorkItems
        /// </summary>
        /// <param name = "e">EventArgs-Object</param>
        public void BroadcastButtonOk(EventArgs e)
        {
            // Once the WorkItem is terminated, nothing is written to State and no event is raised,
            // so the call does nothing.
            if (WorkItem.Status != WorkItemStatus.Terminated)
            {
                // The settings are written to State before ExtendedButtonOkClicked fires, so
                // anything reading these keys while handling it sees the values held by this
                // controller at that moment.
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor"] = UserSettingsDataAllgemein;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor"] = UserSettingsVerfahren;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor"] = UserSettingsDataPfade;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor"] = UserSettingsDataProxy;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor"] = UserSettingsDataAusgabe;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor"] = UserSettingsDataBerater;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor"] = UserSettingsDataUebermittler;
                // The WorkItem, not the controller, is passed as sender to every subscriber in
                // WorkItem scope.
                ExtendedButtonOkClicked(WorkItem, e);

                // The payload is an empty string. Because strings are immutable, handlers cannot
                // change tempMix through the event arguments.
                var tempMix = String.Empty;
                // GetOptionenMix is published with global scope, so it reaches subscribers beyond
                // this WorkItem, unlike the button events.
                GetOptionenMix(this.WorkItem, new DataEventArgs<string>(tempMix));
            }
        }

        /// <summary>
        /// Fail same event on other WorkItems
        /// </summary>
        /// <param name="e">EventArgs-Object</param>
        public void BroadcastButtonAbbrechen(EventArgs e)
        {
            // The same termination guard as for OK. Cancel stores no settings in State and only
            // raises its event.
            if (WorkItem.Status != WorkItemStatus.Terminated)
            {
                // The cancel notification goes to subscribers in WorkItem scope, with the WorkItem
                // as sender.
                ButtonAbbrechenClicked(WorkItem, e);

                var tempMix = String.Empty;
                GetOptionenMix(this.WorkItem, new DataEventArgs<string>(tempMix));
            }
        }
                
        /// <summary>
        /// Fail same event on other WorkItems
        /// </summary>
        /// <param name = "enable">Booleanwert</param>
        public void BroadcastButtonOkChange(bool enable)
        {
            // The arguments are built before the status check, carrying the requested enabled
            // state, for example false to disable the OK button.
            var e = new EnableEventArgs(enable);

            if (WorkItem.Status != WorkItemStatus.Terminated)
            {
                // Subscribers learn through EnableEventArgs whether the OK button should be
                // enabled or disabled.
                ButtonOkChange(WorkItem, e);

                var tempMix = String.Empty;
                // As with OK and cancel, every enable change that gets past the guard also
                // triggers the global GetOptionenMix event.
                GetOptionenMix(this.WorkItem, new DataEventArgs<string>(tempMix));
            }
        }

        /// <summary>
        /// Fail GetOptionenMix event on other WorkItems
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetOptionenMix", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> GetOptionenMix;
    }
}
