/*
 * After the shell finishes initializing, optionally waits a configured number of application idle
 * events, then reads four VGS start parameters from a program-link server. Only when all four are
 * present is the VGS client plug-in loaded and the calling service fetched, and with a non-empty
 * main context the service is initialized with those parameters. Whenever the OB of the main
 * context changes in advance, initialization is repeated for the new context. Because
 * vgsCallingService is set only by LoadClientPlugIn, context changes before a successful load only
 * trace.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.Kernel.ProgramLink;
    using Torderel.Irw.Kernel.SimpleDirectStart;

    /// <summary>
    /// ProCheck workitem waits for configurable application start idle loops and initializes the workflow control accordingly.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.ProCheckWorkItem", GlobalSingleton = true)]
    public sealed class ProCheckWorkItem : ApplicationWorkItemBase
    {
        #region Constants and Fields

        private const string VgsClientPlugInName = "Torderel.VGS.ClientPlugIn"; // Name of the VGS ClientPlugIn PlugIn

        /// <summary>
        /// Supplies the current main context when the VGS run starts after shell initialization.
        /// </summary>
        private readonly IMainContextManager mainContextManager;

        /// <summary>
        /// Number of Application.Idle events seen since subscribing after shell initialization.
        /// </summary>
        private int shellInitCompletedIdleCounter;
        /// <summary>
        /// Stays null until LoadClientPlugIn fetches it; InitVorgangssteuerung only traces while it
        /// is null.
        /// </summary>
        private IVGSCallingService vgsCallingService;
        private ProCheckWorkItemSetup setup;

        // VGS abstimmen:
        private int vgsInstanceId;
        /// <summary>
        /// Filled by InitVorgangssteuerungParameters from the start parameters and passed as text
        /// to InitVGS.
        /// </summary>
        private int vgsActivityId;
        private int vgsFunctionId;
        private string vgsFunctionKey;

        #endregion Constants and Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProCheckWorkItem"/> class.
        /// </summary>
        /// <param name="mainContextManager">The <see cref="IMainContextManager"/>.</param>
        [InjectionConstructor]
        public ProCheckWorkItem([ServiceDependency] IMainContextManager mainContextManager)
        {
            this.mainContextManager = mainContextManager;
        }
        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets or sets the shell setup.
        /// </summary>
        [ConfigurationDependency(typeof(ProCheckWorkItemSetup), NotPresentBehavior = NotPresentBehavior.CreateObject)]
        public ProCheckWorkItemSetup Setup
        {
            get
            {
                // Falls back to a default setup if configuration injection left it unset.
                if (this.setup == null)
                {
                    this.setup = new ProCheckWorkItemSetup();
                }

                return this.setup;
            }

            set
            {
                this.setup = value;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Called when the application is fully initialized.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">Data associated with this event.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.AfterShellInitCompleted", ThreadOption.UserInterface)]
        public void OnAfterShellInitCompleted(object sender, System.EventArgs e)
        {
            // A positive IdleCount defers the run to the idle handler below instead of running
            // now.
            if (this.Setup.IdleCount > 0)
            {
                Application.Idle += this.OnShellInitCompletedDelayed;
            }
            else
            {
                // With IdleCount zero or less the run happens immediately, unless the work item
                // has already terminated.
                if (this.Status != WorkItemStatus.Terminated)
                {
                    this.RunVorgangssteuerung();
                }
            }
        }

        /// <summary>
        /// Event handler for invocation of MainContextChanged event.
        /// Prüft ob eine Vorgangssteuerungsstartanweisung vorliegt.
        /// </summary>
        /// <param name="sender"> The sender of this event.</param>
        /// <param name="e"> Data associated with this event.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChangedInAdvance", ThreadOption.UserInterface)]
        public void OnMainContextChangedInAdvance(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            // Throws for a null argument before the context data is read.
            Guard.ArgumentNotNull(e, "e");
            // Check, ob die Zuständigkeit geändert wurde
            if (e.Data.ContextChangeInfo.OBChanged)
            {
                this.InitVorgangssteuerung(e.Data.NewContext);
            }
        }

        #endregion Public Methods

        #region Methods

        private void OnShellInitCompletedDelayed(object sender, System.EventArgs e)
        {
            this.shellInitCompletedIdleCounter++;

            // Runs on the IdleCount-th idle event, for example the third when IdleCount is 3, and
            // unsubscribes so later idle events do nothing.
            if (this.shellInitCompletedIdleCounter == this.Setup.IdleCount)
            {
                Application.Idle -= this.OnShellInitCompletedDelayed;

                // The work item may have terminated while waiting for idle events; then nothing is
                // run.
                if (this.Status != WorkItemStatus.Terminated)
                {
                    this.RunVorgangssteuerung();
                }
            }
        }

        /// <summary>
        /// Methode die die Vorgangssteuerungsparameter aus den Anwendungsparametern liest.
        /// </summary>
        /// <returns>
        /// True = Parameter vorhanden
        /// False = Parameter fehlen
        /// </returns>
        private bool InitVorgangssteuerungParameters()
        {
            // Counts how many of the four expected start parameters were found.
            int paramcount = 0;

            // Instanz-Id
            ProgramLinkServer vgsServer = ProgramLinkServer.GetServer("K0005000");
            // Without this server no parameters are read and the method returns false.
            if (vgsServer != null)
            {
                if (vgsServer.StartParameters.ContainsKey(ProgramLinkConstants.VGSInstanceId))
                {
                    // Each value is unboxed with a direct cast, which throws InvalidCastException
                    // if the parameter holds another type; fields are set for every key found,
                    // even when fewer than four are present.
                    this.vgsInstanceId = (int)vgsServer.StartParameters[ProgramLinkConstants.VGSInstanceId];
                    paramcount++;
                }

                if (vgsServer.StartParameters.ContainsKey(ProgramLinkConstants.VGSActivityId))
                {
                    this.vgsActivityId = (int)vgsServer.StartParameters[ProgramLinkConstants.VGSActivityId];
                    paramcount++;
                }

                if (vgsServer.StartParameters.ContainsKey(ProgramLinkConstants.VGSFunctionId))
                {
                    this.vgsFunctionId = (int)vgsServer.StartParameters[ProgramLinkConstants.VGSFunctionId];
                    paramcount++;
                }

                if (vgsServer.StartParameters.ContainsKey(ProgramLinkConstants.VGSFunctionKey))
                {
                    this.vgsFunctionKey = (string)vgsServer.StartParameters[ProgramLinkConstants.VGSFunctionKey];
                    paramcount++;
                }
            }

            // Succeeds only when all four keys were found; with three, for example, false is
            // returned and the caller only traces that no parameters exist.
            if (paramcount == 4)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Methode zum Aufruf des Vorgangssteuerungsaufrufes.
        /// </summary>
        private void RunVorgangssteuerung()
        {
            using (var tracer = new TraceScope(TracingOpcodes.ExecuteVgsFunction, this.ObjectId, this.ObjectId, string.Empty))
            {
                // ProCheck-Aufruf
                if (this.InitVorgangssteuerungParameters())
                {
                    // Traces the numeric parameters; the function key is not included.
                    tracer.ExtraTrace(string.Format(System.Globalization.CultureInfo.InvariantCulture, "InstanceId:{0} ActivityId:{1} FunctionId:{2}", this.vgsInstanceId, this.vgsActivityId, this.vgsFunctionId));
                    // The plug-in is loaded only after all parameters were found, so without them
                    // vgsCallingService stays null.
                    if (this.LoadClientPlugIn())
                    {
                        tracer.ExtraTrace("Loading client PlugIn succeeded");

                        // Initialization runs here only for a non-empty main context; otherwise it
                        // happens only through OnMainContextChangedInAdvance on a later OB change.
                        if (this.mainContextManager.MainContext != null && !this.mainContextManager.MainContext.IsEmpty())
                        {
                            this.InitVorgangssteuerung(this.mainContextManager.MainContext);
                            tracer.ExtraTrace("After InitVGS");
                        }
                    }
                    else
                    {
                        tracer.ExtraTrace("Loading client PlugIn failed!");
                    }
                }
                else
                {
                    tracer.ExtraTrace("No VGS-Parameters found");
                }
            }
        }

        /// <summary>
        /// Methode zur Initialisierung bei Zuständigkeitswechsel.
        /// </summary>
        /// <param name="context">Aktueller context</param>
        private void InitVorgangssteuerung(Context context)
        {
            using (var tracer = new TraceScope(TracingOpcodes.InitVgs, this.ObjectId, this.ObjectId, string.Empty))
            {
                if (this.vgsCallingService != null)
                {
                    // A fresh table per call, so the Add calls below never meet an existing key.
                    IDictionary<VGSParameterKeys, string> ProCheckTypenTable = new Dictionary<VGSParameterKeys, string>();
                    if (context != null && !context.IsEmpty())
                    {
                        tracer.ExtraTrace("Context not empty");

                        // The numbers are passed as invariant-culture strings together with the
                        // function key and two fixed entries.
                        ProCheckTypenTable.Add(VGSParameterKeys.InstanceId, this.vgsInstanceId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        ProCheckTypenTable.Add(VGSParameterKeys.ActivityId, this.vgsActivityId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        ProCheckTypenTable.Add(VGSParameterKeys.FunctionId, this.vgsFunctionId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        ProCheckTypenTable.Add(VGSParameterKeys.FunctionKey, this.vgsFunctionKey);

                        // Prüfung ob Vorgangssteuerung angesprungen wurde...
                        ProCheckTypenTable.Add(VGSParameterKeys.EntryModule, "IRW20000");
                        ProCheckTypenTable.Add(VGSParameterKeys.Scenario, "103");

                        tracer.ExtraTrace("Before InitVGS");
                        // The result only decides which trace line is written.
                        bool callInitSuccessful = this.vgsCallingService.InitVGS(ProCheckTypenTable);
                        if (callInitSuccessful)
                        {
                            tracer.ExtraTrace("Successfully intialized");
                        }
                        else
                        {
                            tracer.ExtraTrace("Intialized failed");
                        }
                    }
                    else
                    {
                        tracer.ExtraTrace("Context empty");
                        // For an empty context InitVGS gets the empty table and its result is not
                        // checked.
                        this.vgsCallingService.InitVGS(ProCheckTypenTable);
                    }
                }
                else
                {
                    tracer.ExtraTrace("calling service is null!");
                }
            }
        }

        /// <summary>
        /// Methode zum Laden eines Plugins im vorhhinein.
        /// </summary>
        /// <returns>Status ob suxbszessful</returns>
        private bool LoadClientPlugIn()
        {
            // Plug-in manager from the services; without one the method returns false.
            var pluginManager = this.Services.Get<Torderel.Framework.PlugInModel.IPlugInManager>();

            try
            {
                if (pluginManager != null)
                {
                    // A plug-in not yet loaded is loaded now; if it is still not loaded
                    // afterwards, false is returned.
                    if (!pluginManager.IsPlugInLoaded(VgsClientPlugInName))
                    {
                        // versuche PlugIn zu laden
                        pluginManager.LoadPlugIn(null, VgsClientPlugInName, false);
                        if (pluginManager.IsPlugInLoaded(VgsClientPlugInName))
                        {
                            // Loaded plug-ins are activated before the calling service is fetched
                            // from the services.
                            pluginManager.ActivatePlugIns();

                            // Dialogsteuerungsdienst ermitteln
                            this.vgsCallingService = this.Services.Get<IVGSCallingService>();
                            return true;
                        }
                    }
                    else
                    {
                        // An already loaded plug-in returns true after fetching the service.
                        this.vgsCallingService = this.Services.Get<IVGSCallingService>();
                        return true;
                    }
                }
            }
            catch (System.Exception excep)
            {
                // An exception during loading goes to the unhandled-exception handler; if that
                // returns, the plug-in entry is dropped below and false is returned.
                UnhandledExceptionHandler.HandleException(excep, false);
                // Fehler im PlugIn kann nicht aufgelöst werden: PlugIn aus Collection entfernen
                if (pluginManager != null && pluginManager.PlugIns.Contains(VgsClientPlugInName))
                {
                    pluginManager.PlugIns.Remove(pluginManager.PlugIns[VgsClientPlugInName]);
                }
            }

            // Reached when the manager is missing, loading did not succeed or an exception was
            // handled.
            return false;
        }
        #endregion Methods
    }
}
