/*
 * Builds and runs an options dialog for the program settings and saves the user's edits when OK is
 * pressed. When the work item runs, it opens a new SDI workspace and builds a list of seven tabs
 * from resource strings. It loads seven settings groups through the settings service, always with
 * the section "KanzleiRWT", and puts them in the work item's State together with the tab list and
 * two OptionenAlle aggregates. The OK handler reads the same State keys back, writes each group
 * back through the same service, closes the dialog, persists the settings manager and raises a
 * context switch for the current data path. Cancel only closes the dialog, so State edits are
 * dropped.
 */
using System;
using System.Collections.ObjectModel;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.StatusBars;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.Kernel;
using TraceCategories = Torderel.Framework.Diagnostics.TraceCategories;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.ProgrammEinstellungen.Workflow
{
    [WorkItem("Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.EorEinstellungenWorkItem")]
    public class EorEinstellungenWorkItem : WorkItemBase
    {
        /// <summary>
        /// Service that loads and stores each settings group; used both when building the dialog
        /// and in the OK handler.
        /// </summary>
        private ITmProgrammEinstellungenService programmEinstellungenService;

        /// <summary>
        /// Supplies path information to the Pfade settings and the current data path read after
        /// saving.
        /// </summary>
        private ITmEnvironmentService tmEnvironmentService;

        /// <summary>
        /// Set only in RunPrgEinstellungen; both button handlers close it through CloseShell, so
        /// they rely on the run having happened first.
        /// </summary>
        private IWorkspace workspace;

        /// <summary>
        /// Main dialog part; it is registered for termination and then shown in the workspace.
        /// </summary>
        private ISmartPart eorEinstellungenSmartPart;

        private IWorkspaceManager workspaceManager;

        private IPresentationManager presentationManager;

        private ISmartPartManager smartpartManager;

        private ISettingsManager settingsManager;

        private IResourceDataManager resourceDataManager;

        /// <summary>
        /// Injected container whose Services ResetSetting uses to resolve the MDI sheet, tool
        /// window, command bar and status bar managers.
        /// </summary>
        [ServiceDependency(Type = typeof (WorkItem))]
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// Guard rejects a null for the first five dependencies listed in the body, before any
        /// field is assigned.
        /// </summary>
        [InjectionConstructor]
        public EorEinstellungenWorkItem(
            [ServiceDependency] IWorkspaceManager workspaceManager,
            [ServiceDependency] IPresentationManager presentationManager,
            [ServiceDependency] ISmartPartManager smartpartManager,
            [ServiceDependency] ISettingsManager settingsManager,
            [ServiceDependency] ITmProgrammEinstellungenService programmEinstellungenService,
            [ServiceDependency] IResourceDataManager resourceDataManager,
            [ServiceDependency] ITmEnvironmentService environmentService)
        {
            Guard.ArgumentNotNull(workspaceManager, "workspaceManager");
            Guard.ArgumentNotNull(presentationManager, "presentationManager");
            Guard.ArgumentNotNull(smartpartManager, "smartpartManager");
            Guard.ArgumentNotNull(settingsManager, "settingsManager");
            Guard.ArgumentNotNull(programmEinstellungenService, "programmEinstellungenService");

            this.workspaceManager = workspaceManager;
            this.presentationManager = presentationManager;
            this.smartpartManager = smartpartManager;
            this.settingsManager = settingsManager;
            this.programmEinstellungenService = programmEinstellungenService;
            this.resourceDataManager = resourceDataManager;
            tmEnvironmentService = environmentService;
        }

        /// <summary>
        /// The base run logic executes first, and then all UI and State setup is done in one call.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            RunPrgEinstellungen();
        }

        /// <summary>
        /// Order matters here: the tab list must exist before the settings are loaded, because each
        /// GetUserSettings call receives it. All State entries are then filled before any smart
        /// part is created and before the workspace is shown.
        /// </summary>
        private void RunPrgEinstellungen()
        {
            Tracer.Information(TraceCategories.Default, "EorEinstellungenWorkItem: RunPrgEinstellungen");
            // The workspace is created with this work item as its owner and kept in the field so
            // the OK and Cancel handlers can close it.
            workspace =
                workspaceManager.AddNewWorkspace(
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.PrgEinstellungenWorkspace",
                    "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace", this);

            //Liste der aktiven Registeritems
            var registerList = new Collection<IRegisterkarte>();

            var allgemeinSettings = new OptionenAllgemeinEorSettings();
            var verfahrenSettings = new OptionenVerfahrenEorSettings();
            var pfadeSettings = new OptionenPfadeEorSettings();
            var proxySettings = new OptionenProxyEorSettings();
            var ausgabeSettings = new OptionenAusgabeEorSettings();
            var beraterSettings = new OptionenBeraterEorSettings();
            var uebermittlerSettings = new OptionenUebermittlerEorSettings();

            // The list was created just above and is empty, so the seven tabs are appended here in
            // this fixed order.
            if (registerList.Count == 0)
            {
                // Each tab gets a display name looked up in the Common resources and, as its key,
                // the name of a ".Prg" settings group.
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg");
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg");
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg");
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg");
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg");
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg");
                AddRegisterKarte(ref registerList,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem",
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg");
            }

            // The OK handler reads the tab list back under this key and casts it to
            // Collection<IRegisterkarte>, so this key and that type must stay in step.
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenRegisterUserSettings.Eor"] =
                registerList;

            // The constructor rejects a null service, so every constructed instance runs this
            // block and replaces the default instances created above.
            if (programmEinstellungenService != null)
            {
                // Each group is loaded with the tab list, its own ".Eor" key, the section
                // "KanzleiRWT" and the flag false, then stored in State under that same key.
                allgemeinSettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenAllgemeinEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor",
                            "KanzleiRWT", false);
                State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor"] =
                    allgemeinSettings;

                verfahrenSettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenVerfahrenEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor",
                            "KanzleiRWT", false);
                State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor"] =
                    verfahrenSettings;

                pfadeSettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenPfadeEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor",
                            "KanzleiRWT", false);
                //wegen Pfade
                pfadeSettings.TmEnvironmentService = tmEnvironmentService;
                // Runs only after TmEnvironmentService has been assigned on the line above, so the
                // defaults step has the environment service attached.
                pfadeSettings.GetPfadeDefault();
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor"] =
                    pfadeSettings;

                proxySettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenProxyEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor",
                            "KanzleiRWT", false);
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor"] =
                    proxySettings;

                ausgabeSettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenAusgabeEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor",
                            "KanzleiRWT", false);
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor"] =
                    ausgabeSettings;

                beraterSettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenBeraterEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor",
                            "KanzleiRWT", false);
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor"] =
                    beraterSettings;

                uebermittlerSettings =
                    programmEinstellungenService
                        .GetUserSettings<OptionenUebermittlerEorSettings>(registerList,
                            "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor",
                            "KanzleiRWT", false);
                State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor"] =
                    uebermittlerSettings;
            }

            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenRegisterUserSettings.Eor"] =
                registerList;

            // The Eor and Prg option aggregates are built from the same service and environment
            // but through different load methods, and are stored under separate State keys.
            var optionen = new OptionenAlle(programmEinstellungenService);
            optionen.LoadEorEinstellungen(tmEnvironmentService);
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmOptionenEor"] = optionen;

            var optionenTmPrg = new OptionenAlle(programmEinstellungenService);
            optionenTmPrg.LoadPrgEinstellungen(tmEnvironmentService);
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmOptionenPrg"] =
                optionenTmPrg;
            // A fresh GUID is used as the id, so every run registers its main dialog part under a
            // new id.
            eorEinstellungenSmartPart =
                SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(),
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EorEinstellungenSmartPart", this);

            //Folgende Liste wird an Smartparts Allgemein, Verfahren, Pfade, Proxy, Ausgabe, Berater, Uebermittler uebergeben
            smartpartManager.AddNewSmartPart("Allgemein",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenAllgemeinSmartPart", this);

            // The other parts use fixed ids that match the tab names.
            smartpartManager.AddNewSmartPart("Verfahren",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenVerfahrenSmartPart", this);
            smartpartManager.AddNewSmartPart("Pfade",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenPfadeSmartPart", this);
            smartpartManager.AddNewSmartPart("Proxy",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenProxySmartPart", this);
            smartpartManager.AddNewSmartPart("Ausgabe",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenAusgabeSmartPart", this);
            SmartPartManager.AddNewSmartPart("Berater",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenBeraterSmartPart", this);
            smartpartManager.AddNewSmartPart("Uebermittler",
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenUebermittlerSmartPart", this);


            // Registration happens before Show, so the workspace and the main part are already
            // tied to this work item when the dialog becomes visible.
            RegisterTerminatingResponsibleItems(workspace, eorEinstellungenSmartPart);
            workspace.Show(eorEinstellungenSmartPart);
        }

        /// <summary>
        /// Wraps each State entry in a new Eor settings object before saving. The save order and
        /// keys mirror those used in RunPrgEinstellungen.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ExtendedButtonOkClicked"
            )]
        public void OnExtendedButtonOkClicked(object sender, EventArgs e)
        {
            bool optionenNeuLaden = false;
            // The direct cast throws InvalidCastException if the entry holds another type. A
            // missing entry is passed to the constructor as null.
            var allgemeinSettings =
                new OptionenAllgemeinEorSettings((OptionenAllgemeinUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor"]);

            var verfahrenSettings =
                new OptionenVerfahrenEorSettings((OptionenVerfahrenUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor"]);
            var pfadeSettings =
                new OptionenPfadeEorSettings((OptionenPfadeUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor"]);
            var proxySettings =
                new OptionenProxyEorSettings((OptionenProxyUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor"]);

            var ausgabeSettings =
                new OptionenAusgabeEorSettings((OptionenAusgabeUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor"]);
            var beraterSettings =
                new OptionenBeraterEorSettings((OptionenBeraterUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor"]);
            var uebermittlerSettings =
                new OptionenUebermittlerEorSettings((OptionenUebermittlerUserSettings) State[
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor"]);

            // This is the same list instance that RunPrgEinstellungen stored, so the saved groups
            // are paired with the tabs that were built at run time.
            Collection<IRegisterkarte> registerList =
                (Collection<IRegisterkarte>)
                    State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenRegisterUserSettings.Eor"];


            // Each of the seven writes uses the same tab list and the section "KanzleiRWT", which
            // matches the keys used when loading.
            programmEinstellungenService.PutUserSettings(
                allgemeinSettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor",
                "KanzleiRWT");

            programmEinstellungenService.PutUserSettings(
                verfahrenSettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Eor",
                "KanzleiRWT");

            programmEinstellungenService.PutUserSettings(
                pfadeSettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Eor",
                "KanzleiRWT");

            programmEinstellungenService.PutUserSettings(
                proxySettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Eor",
                "KanzleiRWT");

            programmEinstellungenService.PutUserSettings(
                ausgabeSettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Eor",
                "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(
                beraterSettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Eor",
                "KanzleiRWT");
            programmEinstellungenService.PutUserSettings(
                uebermittlerSettings,
                registerList,
                "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Eor",
                "KanzleiRWT");

            // The dialog is closed only after all seven groups are written. If PutUserSettings
            // throws, the dialog stays open.
            presentationManager.CloseShell(workspace as IShellWorkspace);
            if (optionenNeuLaden)
            {
                ResetSetting();
            }
            // Persisting the settings manager happens after the shell closes and before the
            // context switch is raised.
            if (settingsManager != null)
            {
                settingsManager.WriteAllSettings();
            }

            #region aktuelle Daten Database oder Dateipfad wichtig wegen Datenmodusumschalten

            // A null or empty path raises no event. Any other value is sent as the data of the
            // context switch, for example a database path or a file path.
            string aktuellerDataModus = tmEnvironmentService.GetCurrentIrwDataPath();

            if (!string.IsNullOrEmpty(aktuellerDataModus))
            {
                Events.RaiseContextSwitch(this, new DataEventArgs<string>(aktuellerDataModus));
            }

            #endregion
        }

        /// <summary>
        /// Runs only when a settings manager exists and CloseAllShellWorkspaceMdiChilds reports
        /// success. It detaches the standard tool window, command bar and status bar hosts, writes
        /// and then removes the "UserResettable" settings, and finally executes the exit action.
        /// </summary>
        private void ResetSetting()
        {
            if (settingsManager != null)
            {
                IMdiSheetManager smM = WorkItem.Services.Get<IMdiSheetManager>();

                if (smM.CloseAllShellWorkspaceMdiChilds())
                {
                    IToolWindowManager toolWindowManager = WorkItem.Services.Get<IToolWindowManager>();
                    // ToolWindow host auflösen
                    foreach (IToolWindowHost host in toolWindowManager.Hosts)
                    {
                        // Only a host with this key that is currently hosted is detached. The
                        // break stops the loop after the first match.
                        if (host.Key == "Torderel.Irw.StandardToolWindowHost" && host.HostingContainer != null)
                        {
                            host.Detach();
                            break;
                        }
                    }

                    // Commandbar host auflösen
                    ICommandBarManager commandBarManager = WorkItem.Services.Get<ICommandBarManager>();

                    foreach (ICommandBarHost host in commandBarManager.CommandBarHosts)
                    {
                        if (host.Key == "Torderel.Irw.StandardCommandBarHost" && host.HostingContainer != null)
                        {
                            host.Detach();
                            break;
                        }
                    }

                    // StatusBar host auflösen
                    IStatusBarManager statusBarManager = WorkItem.Services.Get<IStatusBarManager>();
                    foreach (IStatusBarHost host in statusBarManager.Hosts)
                    {
                        if (host.Key == "Torderel.Irw.StandardStatusBarHost" && host.HostingContainer != null)
                        {
                            host.Detach();
                            break;
                        }
                    }

                    // The settings are written before the UserResettable group is removed, so the
                    // current values are stored first.
                    settingsManager.WriteAllSettings();
                    settingsManager.RemoveAllSettings("UserResettable", true);

                    // close the RW				
                    IAction actBeenden = ActionManager.GetAction("Torderel.Irw.Fibu.Bestand.Beenden");
                    // If no action is registered under this name, the application is not closed.
                    if (actBeenden != null)
                    {
                        actBeenden.Execute();
                    }
                }
            }
        }

        [EventSubscription(
          "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonAbbrechenClicked"
          )]
        public void OnButtonAbbrechenClicked(object sender, EventArgs e)
        {
            // Nothing is passed to PutUserSettings here, so changes held in State are discarded
            // with the dialog.
            presentationManager.CloseShell(workspace as IShellWorkspace);
        }

        /// <summary>
        /// Appends one tab descriptor to the list. The display text is resolved through the
        /// resource manager at call time, so resourceDataManager must already be set.
        /// </summary>
        private void AddRegisterKarte(ref Collection<IRegisterkarte> collectionOptionen, string stringConstant,
            string key)
        {
            // ItemName is the localized text for the given resource constant, and Key is the
            // settings group name passed by the caller.
            IRegisterkarte registerKarte = new Registerkarte
            {
                ItemName = resourceDataManager.Get<string>(stringConstant, ResourceDataHandlerKeys.Common)
                ,
                Key = key
            };
            // Tabs keep the order in which they are added.
            collectionOptionen.Add(registerKarte);
        }

        /// <summary>
        /// Löst Datenfenster DatenbankClicked aus...
        /// </summary>
        [EventSubscription(
          "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.DatenuebergabeDatenbank"
          )]
        public void DatenuebergabeDatenbankClicked(object sender, DataEventArgs<bool> e)
        {
            // A null argument is ignored. Otherwise the flag replaces any earlier value stored
            // under the DatenbankClicked State key.
            if (e != null)
            {
                // übergebenes Event wird an den Sheetview weitergereicht
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.DatenbankClicked"] =
                    e.Data;
            }
        }
    }
}
