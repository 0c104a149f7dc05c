/*
 * Relays the buttons of a program settings dialog as event-broker publications from the work item.
 * Each Broadcast method first checks that the work item is not terminating, then publishes its
 * button event, then publishes GetOptionenMix with an empty string. On OK, the seven user-settings
 * objects inherited from the base class are written into work item state under program-scope keys
 * before the event fires. The register tab collection is exposed to work item state through
 * UserCollectionOptions.
 */
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// PrgEinstellungenController
    /// </summary>
    public sealed class PrgEinstellungenController : EinstellungenControllerBase
    {
        /// <summary>
        /// Hierarchical scope lets subscribers in this work item and its child work items receive
        /// the publication.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ExtendedButtonOkClicked", PublicationScope.Hierarchical)]
        public event EventHandler<EventArgs> ExtendedButtonOkClicked;

        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonAbbrechenClicked", PublicationScope.Hierarchical)]
        public event EventHandler<EventArgs> ButtonAbbrechenClicked;

        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonOkChange", PublicationScope.Hierarchical)]
        public event EventHandler<EnableEventArgs> ButtonOkChange;

        [EventPublication(EventConstants.GetOptionenMix)]
        public event EventHandler<DataEventArgs<string>> GetOptionenMix;

        public void BroadcastButtonOk(EventArgs e)
        {
            if (WorkItem.Status != WorkItemStatus.Terminating)
            {
                // The state writes come before ExtendedButtonOkClicked, so handlers of that event
                // read the current settings from state.
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg"] = UserSettingsDataAllgemein;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg"] = UserSettingsVerfahren;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg"] = UserSettingsDataPfade;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg"] = UserSettingsDataProxy;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg"] = UserSettingsDataAusgabe;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg"] = UserSettingsDataBerater;
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg"] = UserSettingsDataUebermittler;

                ExtendedButtonOkClicked(WorkItem, e);
                // Every button publication is followed by GetOptionenMix carrying an empty string.
                string option = string.Empty;
                GetOptionenMix(WorkItem, new DataEventArgs<string>(option));
            }
        }
        public void BroadcastButtonAbbrechen(EventArgs e)
        {
            if (WorkItem.Status != WorkItemStatus.Terminating)
            {
                ButtonAbbrechenClicked(WorkItem, e);
                string option = string.Empty;
                GetOptionenMix(WorkItem, new DataEventArgs<string>(option));
            }
        }
        public void BroadcastButtonOkChange(Boolean enable)
        {
            // The enable flag reaches ButtonOkChange subscribers as EnableEventArgs.
            EnableEventArgs e = new EnableEventArgs(enable);
            if (WorkItem.Status != WorkItemStatus.Terminating)
            {
                ButtonOkChange(WorkItem, e);
                string option = string.Empty;
                GetOptionenMix(WorkItem, new DataEventArgs<string>(option));
            }
        }

        /// <summary>
        /// Starts as an empty collection; the getter still recreates an empty one if the field
        /// becomes null.
        /// </summary>
        private Collection<IRegisterkarte> userCollectionOptions = new Collection<IRegisterkarte>();

        /// <summary>
        /// Bound to a work item state key, so the collection can be shared through state.
        /// </summary>
        [State("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PrgOptionSettingKeyRegister.Prg")]
        public Collection<IRegisterkarte> UserCollectionOptions
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "UserCollectionOptions: get");

                if (userCollectionOptions == null)
                {
                    userCollectionOptions = new Collection<IRegisterkarte>();
                }

                return userCollectionOptions;
            }
            private set
            {
                Tracer.Information(TraceCategories.Default, "UserCollectionOptions: set");

                // Reference comparison: assigning the collection already held changes nothing and
                // is only traced.
                if (userCollectionOptions != value)
                {
                    userCollectionOptions = value;
                }
            }
        }
    }
}
