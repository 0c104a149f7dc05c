/*
 * Dispatches this application's actions and answers queries about whether they are enabled.
 * Methods marked ActionTarget do one of three things: start a child use case through the launcher
 * manager, show a not-implemented message, or open a web page in an external process. Methods
 * marked ActionStatus decide enablement. The general group hands each query to the locking manager
 * together with the main context. The file commands get that same check only while a started child
 * work item carries the Welcome action key, and are set inactive otherwise. The three managers
 * come in through the constructor and the message manager through a property dependency.
 */
using System;
using System.Diagnostics;
using System.Linq;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;

using Torderel.Framework.WorkItemModel;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;

using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.RWTelemodulPro;

using Torderel.Irw.ApplicationComponents.RWTelemodulPro.GlobalShares;

namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint
{
    /// <summary>
    /// This is the work item responsible for managing the command dispatching for our application.
    /// </summary>
    [EntryPointWorkItem]
    [ActionContext("EntryPoint")]
    [WorkItem("Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint.RWTelemodulProEntryPointWorkItem",
        GlobalSingleton = true)]
    public sealed class RWTelemodulProEntryPointWorkItem : WorkItemBase
    {
        #region Constructors

        /// <summary>
        /// Constructs a new <see cref="RWTelemodulProEntryPointWorkItem" />.
        /// </summary>
        /// <param name="useCaseLauncherManager">the <see cref="IUseCaseLauncherManager" />.</param>
        /// <param name="mainContextManager">the <see cref="IMainContextManager" />.</param>
        /// <param name="useCaseLockingManager">the <see cref="IUseCaseLockingManager" />.</param>
        [InjectionConstructor]
        public RWTelemodulProEntryPointWorkItem(
            [ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager,
            [ServiceDependency] IMainContextManager mainContextManager,
            [ServiceDependency] IUseCaseLockingManager useCaseLockingManager)
        {
            // Each manager is stored without a null check, and the launching handlers and status
            // methods below use them directly, so the container has to supply all three before any
            // action is dispatched.
            this.useCaseLauncherManager = useCaseLauncherManager;
            this.useCaseLockingManager = useCaseLockingManager;
            this.mainContextManager = mainContextManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="IMessageManager" />.
        /// </summary>
        /// <value>The <see cref="IMessageManager" />.</value>
        [ServiceDependency]
        public IMessageManager MessageManager { get; set; }

        #endregion

        #region Action Dispatching

        #region Main
        /// <summary>
        /// The Open key is also listed on OnRWTelemodulProFileCommandsActionStatus, so this
        /// action's enabled state follows the file-command rule rather than the general status
        /// method.
        /// </summary>
        [ActionTarget(ActionConstants.Open)]
        public void OnSelectionWorkitem()
        {
            Tracer.Information(TraceCategories.Default, "RWTelemodulProEntryPointWorkItem: OnTestOverviewPanelTestEntry");

            // Run gets three arguments: the key of the use case to start, this work item as
            // parent, and the triggering action key. Every launching handler below repeats this
            // pattern.
            useCaseLauncherManager.Run(
                WorkItemConstants.TmSelectionWorkitem,
                this,
                ActionConstants.Open);
        }

        /// <summary>
        /// The Welcome key passed to Run here is the same key
        /// OnRWTelemodulProFileCommandsActionStatus looks for in a started child's ActionKey before
        /// it checks file commands against locks.
        /// </summary>
        [ActionTarget(ActionConstants.Welcome)]
        public void OnActionWelcome()
        {
            Tracer.Information(TraceCategories.Default, "RWTelemodulProEntryPointWorkItem: OnTestOverviewPanelTestEntry");

            useCaseLauncherManager.Run(
                WorkItemConstants.WelcomeWorkItem,
                this,
                ActionConstants.Welcome);
        }
        #endregion


        #region Benutzer

        /// <summary>
        /// Every handler in this region is a placeholder that only shows the NotImplemented
        /// message, as are AllOrders and AllProducts in the next region. MessageManager comes from
        /// a property dependency and is used here without a null check.
        /// </summary>
        [ActionTarget(ActionConstants.Login)]
        public void OnActionLogin()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }

        [ActionTarget(ActionConstants.Logout)]
        public void OnActionLogout()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }

        [ActionTarget(ActionConstants.Order)]
        public void OnActionOrder()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);
        }
        [ActionTarget(ActionConstants.MyOrders)]
        public void OnActionMyOrders()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }

        [ActionTarget(ActionConstants.NewUser)]
        public void OnActionNewUser()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }
        [ActionTarget(ActionConstants.AdressData)]
        public void OnActionAdressData()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }
        [ActionTarget(ActionConstants.BankData)]
        public void OnActionBankData()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }
        [ActionTarget(ActionConstants.LoginData)]
        public void OnActionLoginData()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }


        #endregion

        #region Auswertungen
        [ActionTarget(ActionConstants.AllOrders)]
        public void OnActionAllOrders()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }
        [ActionTarget(ActionConstants.AllProducts)]
        public void OnActionAllProducts()
        {
            MessageManager.Show(this, MessageConstants.RWTelemodulPro_00001_NotImplemented);

        }
        /// <summary>
        /// Unlike the two placeholders above it, the all-users action starts a real use case keyed
        /// by AllUsersWorkItem, and it skips the trace call that the other launchers make.
        /// </summary>
        [ActionTarget(ActionConstants.AllUsers)]
        public void OnActionAllUsers()
        {
            useCaseLauncherManager.Run(
                WorkItemConstants.AllUsersWorkItem,
                this,
                ActionConstants.AllUsers);
        }

        #endregion

        #region Others.IndividualSettings

        /// <summary>
        /// Individual settings open the use case keyed PrgEinstellungenWorkItem, while program
        /// settings below open EorEinstellungenWorkItem, so keep these two key pairs straight when
        /// changing either one.
        /// </summary>
        [ActionTarget(ActionConstants.IndividualSettings)]
        public void OnIndividualSettings()
        {
            // Every trace in this class goes to TraceCategories.Default, which holds this
            // namespace's name, Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint. The
            // message text itself is free-form.
            Tracer.Information(TraceCategories.Default, "PrgEinstellungenWorkItem: OnIndividualSettings");

            useCaseLauncherManager.Run(
                WorkItemConstants.PrgEinstellungenWorkItem,
                this,
                ActionConstants.IndividualSettings);
        }

        #endregion

        #region Others.ProgramSettings

        [ActionTarget(ActionConstants.ProgramSettings)]
        public void OnProgramSettings()
        {
            Tracer.Information(TraceCategories.Default, "PrgEinstellungenWorkItem: ProgramSettings");

            useCaseLauncherManager.Run(
                WorkItemConstants.EorEinstellungenWorkItem,
                this,
                ActionConstants.ProgramSettings);
        }

        #endregion

        #region Help.EricInfo

        [ActionTarget(ActionConstants.EricInfo)]
        public void OnEricInfo()
        {
            Tracer.Information(TraceCategories.Default, "EricInfoWorkItem: EricInfo");

            useCaseLauncherManager.Run(
                WorkItemConstants.EricInfoWorkItem,
                this,
                ActionConstants.EricInfo);
        }

        #endregion

        #region RWTelemodulProActionStatus

        /// <summary>
        /// .NET 2.0 limits the number of attributes to be specified
        /// when specifying AppliesTo to be less than or equal to 16.
        /// Workaround: put all ActionStatusAttributes into a method that is not overridden.
        /// </summary>
        [ActionStatus(ActionConstants.IndividualSettings)]
        [ActionStatus(ActionConstants.EricInfo)]
        [ActionStatus(ActionConstants.IndividualSettings)]
        [ActionStatus(ActionConstants.ShowProgrammLogData)]
        [ActionStatus(ActionConstants.DataAccessTest)]
        [ActionStatus(ActionConstants.CheckForUpdate)]
        [ActionStatus(ActionConstants.CheckForInternet)]
        [ActionStatus(ActionConstants.Welcome)]
        [ActionStatus(ActionConstants.Lexinform)]
        [ActionStatus(ActionConstants.Aktuelles)]
        [ActionStatus(ActionConstants.Impressum)]

        //Benutzer
        [ActionStatus(ActionConstants.MyOrders)]
        [ActionStatus(ActionConstants.EricInfo)]
        [ActionStatus(ActionConstants.ProgramSettings)]
        [ActionStatus(ActionConstants.Login)]
        [ActionStatus(ActionConstants.Logout)]
        [ActionStatus(ActionConstants.Order)]
        [ActionStatus(ActionConstants.NewUser)]
        [ActionStatus(ActionConstants.LoginData)]
        [ActionStatus(ActionConstants.BankData)]
        [ActionStatus(ActionConstants.AdressData)]

        //Auswertungen
        [ActionStatus(ActionConstants.AllUsers)]
        [ActionStatus(ActionConstants.AllProducts)]
        [ActionStatus(ActionConstants.AllOrders)]
        [ActionStatus(ActionConstants.PanelStammdaten)]
        [ActionStatus(ActionConstants.PanelAuswertungen)]
        [ActionStatus(ActionConstants.PanelBenutzer)]
        [ActionStatus(ActionConstants.ProgramSettings)]
        [ActionStatus(ActionConstants.Welcome)]
        public void OnRWTelemodulProActionStatus(CommandStatusQueryResult actionStatus)
        {
            // A null query is left untouched. Otherwise the locking manager gets the command name,
            // the current main context and the result object itself, so enablement for these keys
            // rests on its lock rules.
            if (actionStatus != null)
            {
                useCaseLockingManager.VerfiyLock(actionStatus.CommandName, mainContextManager.MainContext, actionStatus);
            }
        }


        #endregion


        #region Datei Befehle

        /// <summary>
        /// The six file commands (Check, Transfer, Preview, Import, Open and Export) get a stricter
        /// rule than the general group. They reach the lock check only while a welcome use case has
        /// started, and are set inactive otherwise.
        /// </summary>
        [ActionStatus(ActionConstants.Check)]
        [ActionStatus(ActionConstants.Transfer)]
        [ActionStatus(ActionConstants.Preview)]
        [ActionStatus(ActionConstants.Import)]
        [ActionStatus(ActionConstants.Open)]
        [ActionStatus(ActionConstants.Export)]
        public void OnRWTelemodulProFileCommandsActionStatus(CommandStatusQueryResult actionStatus)
        {
            if (actionStatus != null)
            {
                // Looks through the child work items of type WorkItemBase for one whose ActionKey
                // equals Welcome and whose IsRunStarted is true. For example, a Welcome child that
                // exists but has not started yet gives false, so every file command falls through
                // to inactive.
                var cw = WorkItems.OfType<WorkItemBase>().Any(w => w.ActionKey == ActionConstants.Welcome && w.IsRunStarted);

                if (cw)
                {
                    useCaseLockingManager.VerfiyLock(actionStatus.CommandName, mainContextManager.MainContext, actionStatus);
                    // Returning here keeps SetInactive below from overwriting the state the
                    // locking manager just produced.
                    return;
                }
            }

            // Reached both for a null query and when no started Welcome child exists; in either
            // case SetInactive receives the query as it is.
            ActionStatusDefault.SetInactive(actionStatus);
        }

        #endregion

        #region Help


        [ActionTarget(ActionConstants.Lexinform)]
        public void RunLexinform()
        {
            Tracer.Information(TraceCategories.Default, "CommonEntryPointWorkItem: Lexinform");

            // The use-case key here lies under a shared BusinessComponents.Common namespace rather
            // than under this application's own RWTelemodulPro trees.
            useCaseLauncherManager.Run(
                WorkItemConstants.ProgAufrufLexinformWorkItem,
                this,
                ActionConstants.Lexinform);
        }

        // show site
        // Launch the legal notice page in IE
        [ActionTarget(ActionConstants.Impressum)]
        public void RunImpressum()
        {
            // Starts the executable chosen in Iexplorer with the page address as its only
            // argument. Nothing here traces or catches, so an exception thrown by Process.Start
            // propagates to whoever dispatched the action.
            Process.Start(Iexplorer, @"http://www.vendor.example/impressum-os-eg-at");
        }

        [ActionTarget(ActionConstants.Aktuelles)]
        public void RunAktuelles()
        {
            Tracer.Information(TraceCategories.Default, "CommonEntryPointWorkItem: RunAktuelles");
            // Uses the same executable and call pattern as RunImpressum, differing only in the
            // page and in the trace written first.
            Process.Start(Iexplorer, @"http://www.vendor.example/portal/GoTo.do?page=aktuell_krwpro");
        }


        #endregion


        #endregion

        #region Fields

        /// <summary>
        /// Executable name used for both browser pages; off Windows the desktop's opener (xdg-open), as the welcome
        /// screen's browser lookup answers where no browser is registered.
        /// </summary>
        private static readonly string Iexplorer = Environment.OSVersion.Platform == PlatformID.Win32NT ? "IExplore.exe" : "xdg-open";

        /// <summary>
        /// Provides the MainContext sent with every lock check in both status methods.
        /// </summary>
        private readonly IMainContextManager mainContextManager;

        /// <summary>
        /// Starts each child use case, and every handler that launches one passes this work item as
        /// parent.
        /// </summary>
        private readonly IUseCaseLauncherManager useCaseLauncherManager;

        /// <summary>
        /// Holds the lock rules that decide enablement for all keys routed through either status
        /// method.
        /// </summary>
        private readonly IUseCaseLockingManager useCaseLockingManager;

        #endregion
    }
}
