/*
 * Holds the nine groups of option settings that a settings screen works with, and keeps them
 * current from shared state notifications. Each settings group is announced under two state keys,
 * one ending in Prg and one in Eor. OnStateChanged routes both keys to the same property, so
 * whichever key changed last decides the stored value. A DatenbankClicked state change becomes a
 * PropertyChanged notification, while the two Broadcast methods and OnDPVDialogRequest push data
 * out through published events. GetBaseController finds the controller that owns a nested control
 * through its parent view and records in PrgEinstellungen which of the two view kinds hosts it.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.StateModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.Windows.Forms.ViewBinding;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Shared controller for both EorEinstellungenView and PrgEinstellungenView, which exposes the
    /// settings to their child controls. It implements INotifyPropertyChanged, but the event is
    /// raised only from the DatenbankClicked case in OnStateChanged; the settings setters never
    /// raise it.
    /// </summary>
    public class EinstellungenControllerBase : ControllerBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as true. GetBaseController overwrites it on each call: false when the control
        /// sits in an EorEinstellungenView, true when it sits in a PrgEinstellungenView. The value
        /// therefore reflects the most recent lookup rather than a fixed trait of the instance.
        /// </summary>
        private bool prgEinstellungen = true;
        /// <summary>
        /// One settings snapshot for each of the nine option groups, written only through its
        /// property setter, either directly or from OnStateChanged. Each stays null until the first
        /// matching state change or assignment arrives.
        /// </summary>
        private OptionenAllgemeinUserSettings userSettingsDataAllgemein;
        private OptionenBeraterUserSettings userSettingsDataBerater;
        private OptionenVerfahrenUserSettings userSettingsDataVerfahren;
        private OptionenPfadeUserSettings userSettingsDataPfade;
        private OptionenProxyUserSettings userSettingsDataProxy;
        private OptionenAusgabeUserSettings userSettingsDataAusgabe;
        private OptionenMandantUserSettings userSettingsDataMandant;
        private OptionenUnternehmerUserSettings userSettingsDataUnternehmer;
        private OptionenUebermittlerUserSettings userSettingsDataUebermittler;

        /// <summary>
        /// Published to subscribers within this controller's work item.
        /// BroadcastDatenuebergabeDatenbank raises it with the work item as sender.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.DatenuebergabeDatenbank", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<bool>> DatenuebergabeDatenbank;

        /// <summary>
        /// Uses global publication scope, unlike the other two events, so subscribers outside this
        /// work item also receive it. BroadcastLexinformLink raises it with the root work item as
        /// sender.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.LexinformLink", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> LexinformLink;

        /// <summary>
        /// Work-item scoped request, raised through OnDPVDialogRequest with this controller rather
        /// than the work item as sender.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.DPVDialogRequest", PublicationScope.WorkItem)]
        public event EventHandler<DatapathEventArgs> DPVDialogRequest;

        /// <summary>
        /// Plain flag with no change notification. See GetBaseController for how and when it is
        /// set.
        /// </summary>
        public bool PrgEinstellungen { get => this.prgEinstellungen; set => this.prgEinstellungen = value; }

        /// <summary>
        /// Passes the given arguments unchanged to any DPVDialogRequest subscribers, and does
        /// nothing when none are attached.
        /// </summary>
        public void OnDPVDialogRequest(DatapathEventArgs e)
        {
            // The null check avoids a NullReferenceException when no handler has subscribed.
            if (this.DPVDialogRequest != null)
                this.DPVDialogRequest(this, e);
        }

        // Methods

        public static EinstellungenControllerBase GetBaseController(UserControlBase userControlBase)
        {
            // Walks up from the given control to its enclosing smart part view. The type of that
            // view decides which controller is returned and how the mode flag is set. A null
            // parent fails both type tests below, so the method returns null.
            UserControlBase parentSmartPart = UserControlBase.GetParentSmartPart(userControlBase);

            if (parentSmartPart is EorEinstellungenView)
            {
                EorEinstellungenView controller = parentSmartPart as EorEinstellungenView;
                // The flag is set before returning, so a caller can read PrgEinstellungen on the
                // returned controller to tell which screen hosts it. The flag belongs to the
                // controller instance, so the last lookup by any control decides its value.
                controller.Controller.PrgEinstellungen = false;
                return controller.Controller;
            }
            else if (parentSmartPart is PrgEinstellungenView)
            {
                PrgEinstellungenView controller = parentSmartPart as PrgEinstellungenView;
                // Same pattern for PrgEinstellungenView, with the flag set to true.
                controller.Controller.PrgEinstellungen = true;
                return controller.Controller;
            }
            // Reached for any other parent type, so callers must handle a null controller.
            return null;
        }

        /// <summary>
        /// Each settings property below follows one pattern: the getter writes a trace line and
        /// returns the field, and the setter writes a trace line and then stores the value when the
        /// reference differs. None of them raises PropertyChanged, so changing a setting produces
        /// no change notification.
        /// </summary>
        public OptionenAllgemeinUserSettings UserSettingsDataAllgemein
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Get UserSettingsDataAllgemein", new object[0]);

               return this.userSettingsDataAllgemein;
            }
            set
            {
                // A null value is accepted and stored. Only the trace text differs, marking a call
                // made without a settings object.
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Set UserSettingsDataAllgemein no parameter", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Set UserSettingsDataAllgemein", new object[0]);

                // This is a reference comparison on the settings object. Assigning the same
                // instance again leaves the field untouched, so the call's only visible effect is
                // the trace entry.
                if (this.userSettingsDataAllgemein != value)
                {
                    this.userSettingsDataAllgemein = value;
                }
            }
        }

        public OptionenBeraterUserSettings UserSettingsDataBerater
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Get UserSettingsDataBerater", new object[0]);

                return this.userSettingsDataBerater;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Set UserSettingsDataBerater no parameter", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "ProgrammEinstellungenService: Set UserSettingsDataBerater", new object[0]);

                if (this.userSettingsDataBerater != value)
                {
                    this.userSettingsDataBerater = value;
                }
            }
        }

        /// <summary>
        /// Named without the Data infix that the other settings properties use. OnStateChanged sets
        /// it under this name.
        /// </summary>
        public OptionenVerfahrenUserSettings UserSettingsVerfahren
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsVerfahren", new object[0]);

                return this.userSettingsDataVerfahren;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsVerfahren", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsVerfahren", new object[0]);
                if (this.userSettingsDataVerfahren != value)
                {
                    this.userSettingsDataVerfahren = value;
                }
            }
        }

        public OptionenPfadeUserSettings UserSettingsDataPfade
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsDataPfade", new object[0]);

                return this.userSettingsDataPfade;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataPfade", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataPfade", new object[0]);
                if (this.userSettingsDataPfade != value)
                {
                    this.userSettingsDataPfade = value;
                }
            }
        }

        public OptionenProxyUserSettings UserSettingsDataProxy
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsDataProxy", new object[0]);

                return this.userSettingsDataProxy;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataProxy", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataProxy", new object[0]);
                if (this.userSettingsDataProxy != value)
                {
                    this.userSettingsDataProxy = value;
                }
            }
        }

        public OptionenAusgabeUserSettings UserSettingsDataAusgabe
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsDataAusgabe", new object[0]);

                return this.userSettingsDataAusgabe;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataAusgabe", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataAusgabe", new object[0]);
                if (this.userSettingsDataAusgabe != value)
                {
                    this.userSettingsDataAusgabe = value;
                }
            }
        }

        public OptionenMandantUserSettings UserSettingsDataMandant
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsDataMandant", new object[0]);

                return this.userSettingsDataMandant;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataMandant", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsDataMandant", new object[0]);
                if (this.userSettingsDataMandant != value)
                {
                    this.userSettingsDataMandant = value;
                }
            }
        }

        public OptionenUnternehmerUserSettings UserSettingsDataUnternehmer
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsUnternehmer", new object[0]);

                return this.userSettingsDataUnternehmer;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsUnternehmer", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsUnternehmer", new object[0]);
                if (this.userSettingsDataUnternehmer != value)
                {
                    this.userSettingsDataUnternehmer = value;
                }
            }
        }

        public OptionenUebermittlerUserSettings UserSettingsDataUebermittler
        {
            get
            {
                Tracer.Information(TraceCategories.Default, "get UserSettingsUebermittler", new object[0]);

                return this.userSettingsDataUebermittler;
            }
            set
            {
                if (value == null)
                    Tracer.Information(TraceCategories.Default, "set UserSettingsUebermittler", new object[0]);
                else
                    Tracer.Information(TraceCategories.Default, "set UserSettingsUebermittler", new object[0]);
                if (this.userSettingsDataUebermittler != value)
                {
                    this.userSettingsDataUebermittler = value;
                }
            }
        }


        /// <summary>
        /// Subscribes to eighteen settings keys, one Prg and one Eor variant for each of the nine
        /// option groups, plus the DatenbankClicked key. Each subscription requests
        /// ThreadOption.UserInterface.
        /// </summary>
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenMandantUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenMandantUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUnternehmerUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUnternehmerUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor", ThreadOption.UserInterface)]
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.DatenbankClicked", ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            // A null argument is rejected here through Guard, before the key is read.
            Guard.ArgumentNotNull(e, "e");
            // Keys not listed in the switch pass through without effect. For example, a change
            // under OptionenPfadeUserSettings.Eor that carries a new OptionenPfadeUserSettings
            // replaces userSettingsDataPfade exactly as the Prg key would.
            switch (e.Key)
            {
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor":
                    // The cast throws InvalidCastException if NewValue holds another type. A null
                    // NewValue passes the cast and clears the setting through the setter.
                    this.UserSettingsDataAllgemein = (OptionenAllgemeinUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor":
                    this.UserSettingsDataAusgabe = (OptionenAusgabeUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor":
                    this.UserSettingsDataBerater = (OptionenBeraterUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenMandantUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenMandantUserSettings.Eor":
                    this.UserSettingsDataMandant = (OptionenMandantUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor":
                    this.UserSettingsDataPfade = (OptionenPfadeUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor":
                    this.UserSettingsDataProxy = (OptionenProxyUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor":
                    this.UserSettingsVerfahren = (OptionenVerfahrenUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUnternehmerUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUnternehmerUserSettings.Eor":
                    this.UserSettingsDataUnternehmer = (OptionenUnternehmerUserSettings)e.NewValue;
                    break;
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg":
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor":
                    this.UserSettingsDataUebermittler = (OptionenUebermittlerUserSettings)e.NewValue;
                    break;
                // The new state value is ignored in this case; the key only triggers a
                // notification.
                case "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.DatenbankClicked":
                    // Forwards the click as a PropertyChanged event. Its property name is the full
                    // InternalShares.DatenuebergabeDatenbank string rather than a property of this
                    // class, so listeners must compare against that exact text.
                    if (this.PropertyChanged != null)
                        this.PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.DatenuebergabeDatenbank"));
                    break;

            }
        }

        /// <summary>
        /// Publishes the flag to work-item subscribers with the work item as sender. Nothing is
        /// sent once the work item is Terminated.
        /// </summary>
        internal void BroadcastDatenuebergabeDatenbank(bool p)
        {
            // A terminated work item suppresses the publication entirely. Other statuses let it
            // through.
            if (this.WorkItem.Status != WorkItemStatus.Terminated)
            {
                this.DatenuebergabeDatenbank(this.WorkItem, new DataEventArgs<bool>(p));
            }
        }
        /// <summary>
        /// Raised only from the DatenbankClicked case in OnStateChanged, using the full dotted
        /// property name described there.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the given text through the globally scoped LexinformLink event. Like
        /// BroadcastDatenuebergabeDatenbank, it does nothing once this controller's work item is
        /// Terminated.
        /// </summary>
        internal void BroadcastLexinformLink(string p)
        {
            if (this.WorkItem.Status != WorkItemStatus.Terminated)
            {
                // The sender is the root work item, not this controller's own work item, unlike
                // the sender used for DatenuebergabeDatenbank.
                this.LexinformLink(this.WorkItem.RootWorkItem, new DataEventArgs<string>(p));
            }
        }
    }
}
