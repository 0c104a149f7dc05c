/*
 * Runs the program-settings dialog as a work item: on start it opens an SDI workspace, builds
 * seven option tabs, loads one settings object per tab and two combined OptionenAlle objects, puts
 * all of them in the work item State, then creates the page smart parts and shows the main one.
 * The OK topic reads the same State keys back, writes each settings object through the settings
 * service, closes the shell, writes all settings and raises a context switch when a data path is
 * known. The Cancel topic only closes the shell. The State key strings link the start phase to the
 * OK handler, so a key renamed in one place must be renamed in the other.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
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
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Framework.ObjectBuilder;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.ProgrammEinstellungen.Workflow
{
    /// <summary>
	/// Aufruf der Steuereinstellungen
	/// </summary>
	[WorkItem("Torderel.Irw.ApplicationComponents.RWTelemodulPro.Common.PrgEinstellungenWorkItem")]
	public class PrgEinstellungenWorkItem : WorkItemBase
	{
		/// <summary>
		/// Reads the settings at run start and writes them on OK. The constructor rejects null for
		/// it, so the later null check in RunPrgEinstellungen passes for any instance built through
		/// that constructor.
		/// </summary>
		private ITmProgrammEinstellungenService programmEinstellungenService;

        /// <summary>
        /// Not checked in the constructor. It is handed to the Pfade settings and both OptionenAlle
        /// loaders, and the OK handler asks it for the current data path. If it is null, that OK
        /// call throws NullReferenceException.
        /// </summary>
        private ITmEnvironmentService tmEnvironmentService;

		/// <summary>
		/// Created in RunPrgEinstellungen. Both button handlers close it by casting it with "as" to
		/// IShellWorkspace, so a workspace that does not implement that interface is passed on as
		/// null.
		/// </summary>
		private IWorkspace workspace;

		/// <summary>
		/// The dialog's main smart part. It has a new GUID key on each run, unlike the fixed keys
		/// of the page smart parts.
		/// </summary>
		private ISmartPart prgEinstellungenSmartPart;

		private IWorkspaceManager workspaceManager;

		private IPresentationManager presentationManager;

		private ISmartPartManager smartpartManager;

		/// <summary>
		/// Checked non-null in the constructor and never reassigned in this class. The null checks
		/// before WriteAllSettings therefore pass for constructor-built instances.
		/// </summary>
		private ISettingsManager settingsManager;

		/// <summary>
		/// Not checked in the constructor. AddRegisterKarte uses it for every tab caption, so a
		/// null value throws as soon as the first tab is built.
		/// </summary>
		private IResourceDataManager resourceDataManager;

        private WorkItem workItem;

        /// <summary>
        /// Injected as a property rather than through the constructor. ResetSetting gets the MDI,
        /// tool window, command bar and status bar managers from this work item's Services.
        /// </summary>
        [ServiceDependency(Type = typeof(Torderel.Framework.WorkItemModel.WorkItem))]
        public Torderel.Framework.WorkItemModel.WorkItem WorkItem
        {
            get
            {
                return workItem;
            }
            set
            {
                workItem = value;
            }
        }

        /// <summary>
        /// Only the first five dependencies are checked for null; resourceDataManager and
        /// environmentService are stored as given.
        /// </summary>
        [InjectionConstructor()]
        public PrgEinstellungenWorkItem([ServiceDependency()] IWorkspaceManager workspaceManager,
                                            [ServiceDependency()] IPresentationManager presentationManager,
                                            [ServiceDependency()] ISmartPartManager smartpartManager,
                                            [ServiceDependency()] ISettingsManager settingsManager,
                                            [ServiceDependency()] ITmProgrammEinstellungenService programmEinstellungenService,
                                            [ServiceDependency()] IResourceDataManager resourceDataManager,
                                            [ServiceDependency()] ITmEnvironmentService environmentService)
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
            this.tmEnvironmentService = environmentService;
		}

        /// <summary>
        /// Calls the base hook first, then builds and shows the dialog in one pass.
        /// </summary>
        protected override void OnRunStarted()
		{
			base.OnRunStarted();
			RunPrgEinstellungen();
		}

		/// <summary>
		/// The order of steps matters. The tab collection must exist before GetUserSettings,
		/// because every load call receives it. Each settings object must be in State before the OK
		/// handler reads it by the same key. The workspace must exist before the smart parts are
		/// registered with it and shown.
		/// </summary>
		private void RunPrgEinstellungen()
		{
			Torderel.Framework.Diagnostics.Tracer.Information(Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow.TraceCategories.Default, "PrgEinstellungenWorkItem: RunPrgEinstellungen");

			// The workspace is owned by this work item; the OK and Cancel handlers later close it.
			workspace = workspaceManager.AddNewWorkspace("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.PrgEinstellungenWorkspace", "Torderel.Framework.PresentationModel.Workspaces.SdiWorkspace", this);

            #region Einstellungsseiten
            // The seven settings objects created below are only placeholders. When the service is
            // present, each one is replaced by the object returned from GetUserSettings.
            Collection<IRegisterkarte> collectionOptionen = new Collection<IRegisterkarte>();
			OptionenAllgemeinUserSettings optionenAllgemeinUserSettings = new OptionenAllgemeinUserSettings();
            OptionenVerfahrenUserSettings optionenVerfahrenUserSettings = new OptionenVerfahrenUserSettings();
            OptionenPfadeUserSettings optionenPfadeUserSettings = new OptionenPfadeUserSettings();
            OptionenProxyUserSettings optionenProxyUserSettings = new OptionenProxyUserSettings();
            OptionenAusgabeUserSettings optionenAusgabeUserSettings = new OptionenAusgabeUserSettings();
            OptionenBeraterUserSettings optionenBeraterUserSettings = new OptionenBeraterUserSettings();
            OptionenUebermittlerUserSettings optionenUebermittlerUserSettings = new OptionenUebermittlerUserSettings();
            #endregion
            #region Erzeugung der Registerkarten Objekte fürs Service Model
            // The collection was created empty just above, so this branch always runs and adds
            // exactly seven tabs.
            if (collectionOptionen.Count == 0)
            {
                // The first argument is a resource key for the tab caption. The second is the
                // settings key, which is also the State key and the key passed to GetUserSettings
                // and PutUserSettings for the matching settings type. The collection therefore
                // holds seven tabs, in this order.
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg");
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg");
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg");
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg");
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg");
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg");
                AddRegisterKarte(ref collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg");
            }
			#endregion
            #region Registerkarten in den Status legen
            // The OK handler reads the collection back from this key and casts it to
            // Collection<IRegisterkarte>, so only that type may be stored here.
            base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PrgOptionSettingKeyRegister.Prg"] = collectionOptionen;
            #endregion
            #region Optionen vom User holen 
            if (programmEinstellungenService != null)
            {
                // Each load passes the whole tab collection, the settings key of one tab and the
                // scope "UserRWT". The OK handler uses the same scope when it writes, so loads and
                // saves address the same entries.
                optionenAllgemeinUserSettings = programmEinstellungenService.GetUserSettings
                    <Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg", "UserRWT", false);
                optionenVerfahrenUserSettings = programmEinstellungenService.GetUserSettings<Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg", "UserRWT", false);
                optionenPfadeUserSettings = programmEinstellungenService.GetUserSettings<Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg", "UserRWT", false);
                // The environment service is assigned before GetPfadeDefault is called, so that
                // call runs with the service already set on the object.
                optionenPfadeUserSettings.TmEnvironmentService = this.tmEnvironmentService;
                optionenPfadeUserSettings.GetPfadeDefault();
                optionenProxyUserSettings = programmEinstellungenService.GetUserSettings<Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg", "UserRWT", false);
                optionenAusgabeUserSettings = programmEinstellungenService.GetUserSettings<Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", "UserRWT", false);
                optionenBeraterUserSettings = programmEinstellungenService.GetUserSettings<Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg", "UserRWT", false);
                optionenUebermittlerUserSettings = programmEinstellungenService.GetUserSettings<Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings>(collectionOptionen, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg", "UserRWT", false);


                #region in den Status legen
                // Stored under the same keys used to load them. The OK handler casts each entry
                // back to its concrete type, so the value behind each key must keep that type.
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg"] = optionenAllgemeinUserSettings;
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg"] = optionenVerfahrenUserSettings;
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg"] = optionenPfadeUserSettings;
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg"] = optionenProxyUserSettings;
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg"] = optionenAusgabeUserSettings;
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg"] = optionenBeraterUserSettings;
                base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg"] = optionenUebermittlerUserSettings;
                #endregion
            }
            #endregion

            #region Einstellungen holen
            // state für die einstellungen.
            OptionenAlle stateTmOptionenEor = new OptionenAlle(this.programmEinstellungenService);
            // Two separate OptionenAlle instances share the settings service. One loads the Eor
            // settings and the other the Prg settings, and each has its own State key.
            stateTmOptionenEor.LoadEorEinstellungen(this.tmEnvironmentService);
            base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmOptionenEor"] = stateTmOptionenEor;

            OptionenAlle statePrgEinstellungen = new OptionenAlle(this.programmEinstellungenService);
            statePrgEinstellungen.LoadPrgEinstellungen(this.tmEnvironmentService);
            base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmOptionenPrg"] = statePrgEinstellungen;

            #endregion

            // The smart parts are created only after State is filled, so all State entries are
            // present when they are constructed with this work item. The page parts use fixed keys
            // that match the tab names.
            prgEinstellungenSmartPart = base.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.PrgEinstellungenSmartPart", this);
            smartpartManager.AddNewSmartPart("Allgemein", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenAllgemeinSmartPart", this);
            smartpartManager.AddNewSmartPart("Verfahren", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenVerfahrenSmartPart", this);
            smartpartManager.AddNewSmartPart("Pfade", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenPfadeSmartPart", this);
            smartpartManager.AddNewSmartPart("Proxy", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenProxySmartPart", this);
            smartpartManager.AddNewSmartPart("Ausgabe", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenAusgabeSmartPart", this);
            base.SmartPartManager.AddNewSmartPart("Berater", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenBeraterSmartPart", this);
            smartpartManager.AddNewSmartPart("Uebermittler", "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenUebermittlerSmartPart", this);
			// The workspace and main smart part are handed to the base class before Show, so they
			// are registered by the time the dialog appears.
			base.RegisterTerminatingResponsibleItems(workspace, prgEinstellungenSmartPart);
			workspace.Show(prgEinstellungenSmartPart);
		}

        /// <summary>
        /// Saves in this order: read the objects from State, write each through the settings
        /// service, close the shell, write all settings, then raise a context switch if a data path
        /// exists.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ExtendedButtonOkClicked")]
        public void OnExtendedButtonOkClicked(object sender, EventArgs e)
        {
            bool bReset = false;
            OptionenAllgemeinUserSettings optionenAllgemeinUserSettings = new OptionenAllgemeinUserSettings();
            OptionenVerfahrenUserSettings optionenVerfahrenUserSettings = new OptionenVerfahrenUserSettings();
            OptionenPfadeUserSettings optionenPfadeUserSettings = new OptionenPfadeUserSettings();
            OptionenProxyUserSettings optionenProxyUserSettings = new OptionenProxyUserSettings();
            OptionenAusgabeUserSettings optionenAusgabeUserSettings = new OptionenAusgabeUserSettings();
            OptionenBeraterUserSettings optionenBeraterUserSettings = new OptionenBeraterUserSettings();
            OptionenUebermittlerUserSettings optionenUebermittlerUserSettings = new OptionenUebermittlerUserSettings();

            // These casts return the objects stored at run start, including any changes made to
            // them since. The default objects created above are discarded. A State entry of
            // another type throws InvalidCastException here.
            optionenAllgemeinUserSettings = (OptionenAllgemeinUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg"];
            optionenVerfahrenUserSettings = (OptionenVerfahrenUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg"];
            optionenPfadeUserSettings = (OptionenPfadeUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg"];
            optionenProxyUserSettings = (OptionenProxyUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg"];
            optionenAusgabeUserSettings = (OptionenAusgabeUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg"];
            optionenBeraterUserSettings = (OptionenBeraterUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg"];
            optionenUebermittlerUserSettings = (OptionenUebermittlerUserSettings)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg"];

            // The tab collection is read back from State, so the writes receive the same tab list
            // that the loads received.
            Collection<IRegisterkarte> collectionOptions = (Collection<IRegisterkarte>)base.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PrgOptionSettingKeyRegister.Prg"];

            // Writes each settings type with the same key and "UserRWT" scope it was loaded with,
            // in the same order.
            programmEinstellungenService.PutUserSettings(optionenAllgemeinUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(optionenVerfahrenUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenVerfahrenUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(optionenPfadeUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenPfadeUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(optionenProxyUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenProxyUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(optionenAusgabeUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAusgabeUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(optionenBeraterUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenBeraterUserSettings.Prg", "UserRWT");
            programmEinstellungenService.PutUserSettings(optionenUebermittlerUserSettings, collectionOptions, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenUebermittlerUserSettings.Prg", "UserRWT");


            // The dialog closes before any reset and before WriteAllSettings, so the window is
            // gone while the rest of the saving runs.
            presentationManager.CloseShell(workspace as IShellWorkspace);
            if (bReset) // aktuell ist kein Reset Button vorhanden 
            {
                ResetSetting();
            }

            if (settingsManager != null)
            {
                // Runs after the seven PutUserSettings calls, so the values just written are
                // included.
                settingsManager.WriteAllSettings();
            }

            // Read after the settings have been saved. A null or empty path skips the context
            // switch, and the interface below the dialog is left as it is.
            string newContext = tmEnvironmentService.GetCurrentIrwDataPath();
            if (!string.IsNullOrEmpty(newContext))
            {
                // Reset der darunter liegenden Benutzeroberfläche
                Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.RaiseContextSwitch(this, new DataEventArgs<string>(newContext));
            }
        }

        /// <summary>
        /// Runs only when CloseAllShellWorkspaceMdiChilds returns true. It then detaches the
        /// standard tool window, command bar and status bar hosts, writes all settings, removes the
        /// "UserResettable" group and runs the exit action. If the MDI children do not all close,
        /// nothing is changed.
        /// </summary>
        private void ResetSetting()
        {
            if (settingsManager != null)
            {
                IMdiSheetManager mdiSheetManager = this.WorkItem.Services.Get<IMdiSheetManager>();
                if (mdiSheetManager.CloseAllShellWorkspaceMdiChilds())
                {
                    IToolWindowManager toolWindowManager = this.WorkItem.Services.Get<IToolWindowManager>();
                    // Stops at the first host with the standard key that has a hosting container.
                    // A host with that key but no container is skipped, and if none matches
                    // nothing is detached.
                    foreach (IToolWindowHost currentToolWindowHost in toolWindowManager.Hosts)
                    {
                        if (currentToolWindowHost.Key == "Torderel.Irw.StandardToolWindowHost"
                                && currentToolWindowHost.HostingContainer != null)
                        {
                            currentToolWindowHost.Detach();
                            break;
                        }
                    }

                    ICommandBarManager commandBarManager = WorkItem.Services.Get<ICommandBarManager>();
                    // Follows the same rule as the tool window loop: the first matching command
                    // bar host that has a container is detached.
                    foreach (ICommandBarHost currentCommandBarHost in commandBarManager.CommandBarHosts)
                    {
                        if (currentCommandBarHost.Key == "Torderel.Irw.StandardCommandBarHost"
                            && currentCommandBarHost.HostingContainer != null)
                        {
                            currentCommandBarHost.Detach();
                            break;
                        }
                    }

                    IStatusBarManager statusBarManager = WorkItem.Services.Get<IStatusBarManager>();
                    // Follows the same rule again for the standard status bar host.
                    foreach (IStatusBarHost currentStatusBarHost in statusBarManager.Hosts)
                    {
                        if (currentStatusBarHost.Key == "Torderel.Irw.StandardStatusBarHost"
                                && currentStatusBarHost.HostingContainer != null)
                        {
                            currentStatusBarHost.Detach();
                            break;
                        }
                    }

                    // WriteAllSettings runs before RemoveAllSettings, so the current values are
                    // written out before the "UserResettable" group is removed.
                    settingsManager.WriteAllSettings();
                    settingsManager.RemoveAllSettings("UserResettable", true);


                    // The exit action is looked up by its id. If it is not registered, the lookup
                    // gives null and the reset ends without exiting.
                    IAction exitAction = this.ActionManager.GetAction("Torderel.Irw.Fibu.Bestand.Beenden");
                    if (exitAction != null)
                    {
                        exitAction.Execute();
                    }
                }
            }
        }

        private void SaveUserSettingsForDokverwaltung(Collection<IRegisterkarte> collectionOptions)
        {
        }

        /// <summary>
        /// Closes the dialog without calling PutUserSettings or WriteAllSettings. Changes made to
        /// the settings objects in State are not saved here.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonAbbrechenClicked")]
		public void OnButtonAbbrechenClicked(object sender, EventArgs e)
		{
            presentationManager.CloseShell(workspace as IShellWorkspace);
		}

        /// <summary>
        /// Builds one tab: the caption comes from the "Common.ResourceData" resources under
        /// stringConstant, and the key is stored unchanged. The OK handler uses that key to match
        /// the tab with its settings type.
        /// </summary>
        private void AddRegisterKarte(ref Collection<IRegisterkarte> collectionOptionen
                                         , string stringConstant
                                         , string key)
        {
            IRegisterkarte karte = new Registerkarte();
            karte.ItemName = resourceDataManager.Get<string>(stringConstant, "Common.ResourceData");
            karte.Key = key;

            collectionOptionen.Add(karte);
        }
    }
}
