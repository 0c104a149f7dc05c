/*
 * Builds a work item that the object builder creates through its injection constructor. The
 * constructor stores the injected services, creates an ERiC COM object, marks every certificate
 * handle slot with -1, and attaches this instance's handlers to the events it publishes itself.
 * Because of that, raising any of those events also runs the matching handler here, alongside
 * subscribers elsewhere that listen on the global topic. When the framework starts the run,
 * OnRunStarted lets the base class finish first and then calls RunWelcome. The remaining fields
 * hold mutable state that the rest of the class works on, such as PIN dialog results, sending
 * flags and opened PDF files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Data;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Validation;
using Torderel.Framework.WorkItemModel;
using Torderel.Interop.ERiCCom;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    [WorkItem("Torderel.Irw.ApplicationComponents.RWTelemodulPro.Auswertungen.WelcomeWorkItem")]
    [ActionContext("WorkItem")]
    /// <summary>
    /// Controls welcometab, opens database correct corporate client database.
    /// </summary>
    public partial class WelcomeWorkItem : WorkItemBase
    {
        #region public

        #region construction

        /// <summary>
        /// The object builder uses this constructor because of the attribute, and fills each
        /// parameter from the service container. All thirteen services arrive here, while
        /// ValidationManager, ValidationMessageMapper and DataAccessService are injected later
        /// through their property setters.
        /// </summary>
        [InjectionConstructor]
        public WelcomeWorkItem(
            [ServiceDependency] ITmXmlTaxDataService tmXmlTaxDataService,
            [ServiceDependency] ITmProgrammEinstellungenService programmEinstellungenService,
            [ServiceDependency] IMainContextManager mainContextManager,
            [ServiceDependency] IUseCaseLockingManager useCaseLockingManager,
            [ServiceDependency] IARHandlerService arHandlerService,
            [ServiceDependency] IPrintManager printManager,
            [ServiceDependency] ITmEnvironmentService environmentService,
            [ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager,
            [ServiceDependency] IWorkItemManager workItemManager,
            [ServiceDependency] ITmVerwaltungService tmVerwaltungService,
            [ServiceDependency] ITmVerwaltungPwService tmVerwaltungPwService,
            [ServiceDependency] ISqlAdmin mySqlAdmin,
            [ServiceDependency] IMessageManager messageManager
            )
        {
            // Only this argument is checked for null. If the check throws, no field is set and no
            // event handler is attached. The other services are stored as they arrive, null or
            // not.
            Guard.ArgumentNotNull(programmEinstellungenService, "programmEinstellungenService");

            this.tmXmlTaxDataService = tmXmlTaxDataService;
            this.programmEinstellungenService = programmEinstellungenService;
            this.useCaseLockingManager = useCaseLockingManager;
            this.mainContextManager = mainContextManager;
            this.arHandlerService = arHandlerService;
            this.printManager = printManager;
            // The field name differs from the parameter name here, so no this. prefix is needed.
            tmEnvironmentService = environmentService;
            this.useCaseLauncherManager = useCaseLauncherManager;
            this.workItemManager = workItemManager;
            this.tmVerwaltungService = tmVerwaltungService;
            this.tmVerwaltungPwService = tmVerwaltungPwService;
            this.mySqlAdmin = mySqlAdmin;
            this.messageManager = messageManager;

            // Each work item gets its own ERiC COM object as soon as it is constructed, before
            // OnRunStarted runs.
            myERiCClassClass = new ERiCClassClass();

            // The loop bound must match the 1000-element size of m_ZertifikatArray. A larger bound
            // would throw IndexOutOfRangeException. A smaller one would leave the last slots at
            // IntPtr.Zero instead of -1.
            int i = 0;
            for (i = 0; i < 1000; i++)
            {
                m_ZertifikatArray[i] = new IntPtr(-1);
            }

            // These handlers are attached to events declared in this same class, so each raise of
            // these seven events also runs this instance's own handler. SteuernummerClicked and
            // MandantennummerClicked get no handler here.
            Events.TmCaseListClicked += OnTmCaseListClicked;
            Events.TmCaseVerzeichnisClicked += OnTmCaseVerzeichnisClicked;
            Events.TmReadDomFromFile += OnTmReadDomFromFile;
            Events.TmWriteDom2File += OnTmWriteDom2File;
            Events.TmRaiseContextSwitch += OnTmRaiseContextSwitch;
            Events.TmRaiseIsDatenbankModusAktiv += OnTmRaiseIsDatenbankModusAktiv;
            Events.TmRaiseGetMainWindowHandle += OnTmRaiseGetMainWindowHandle;
        }

        #endregion

        #region Events

        /// <summary>
        /// The topic name differs from the event name, so subscribers must match the topic string
        /// rather than the event name. With global scope, subscribers in any work item receive it.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.Entschluesseln",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<TmXmlTaxData>> TmReadDomFromFile;

        [EventPublication(
            "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.ExcelVerschluesseln",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<TmXmlTaxData>> TmWriteDom2File;

        [EventPublication(
            "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmCaseList",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<BindingList<TMCase>>> TmCaseListClicked;

        [EventPublication(
            "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmCaseVerzeichnis",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> TmCaseVerzeichnisClicked;

        /// <summary>
        /// Both this event and TmCaseVerzeichnisClicked carry a string payload, but they go out on
        /// separate topics.
        /// </summary>
        [EventPublication(
            "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmRaiseContextSwitch",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<string>> TmRaiseContextSwitch;

        [EventPublication(
            "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmRaiseIsDatenbankModusAktiv",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<bool>> TmRaiseIsDatenbankModusAktiv;

        /// <summary>
        /// The payload is a bool even though the event name mentions a window handle.
        /// </summary>
        [EventPublication(
            "topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmRaiseGetMainWindowHandle",
            PublicationScope.Global)]
        public event EventHandler<DataEventArgs<bool>> TmRaiseGetMainWindowHandle;

        [EventPublication("Edit.Steuernummer")]
        public event System.EventHandler<DataEventArgs<string>> SteuernummerClicked;

        [EventPublication("Edit.Kundeninfo")]
        public event System.EventHandler<DataEventArgs<string>> MandantennummerClicked;

        #endregion

        #region Service dependencies

        #region ValidationManager

        private IValidationManager validationManager;

        /// <summary>
        /// The IValidationManager dependency.
        /// </summary>
        [ServiceDependency(Type = typeof (IValidationManager))]
        public IValidationManager ValidationManager
        {
            // Returns null until the container has injected a value through the setter.
            get { return validationManager; }

            set
            {
                // A null value is only traced. It is still assigned below, so the getter can
                // return null afterwards.
                if (value == null)
                {
                    Tracer.Information(TraceCategories.Default, "ISettingsManager.Set: Null injected.");
                }
                validationManager = value;
            }
        }

        #endregion

        #region ValidationMessageMapper

        private IValidationMessageMapper validationMessageMapper;

        /// <summary>
        /// The IValidationMessageMapper dependency.
        /// </summary>
        [ServiceDependency(Type = typeof (IValidationMessageMapper))]
        public IValidationMessageMapper ValidationMessageMapper
        {
            get { return validationMessageMapper; }

            set
            {
                // Unlike ValidationManager, this setter does not trace a null value.
                validationMessageMapper = value;
            }
        }

        #endregion

        #region Workspace

        private IWorkspace workspace;

        #endregion

        #region WelcomeSmartPart

        private ISmartPart welcomeSmartPart;

        #endregion

        #region PinDialogSmartPart

        private ISmartPart pinDialogSmartPart;

        #endregion

        #region TmStrNrSmartPart

        private ISmartPart tmStrNrSmartPart;

        #endregion

        #region TmMdtNrSmartPart

        private ISmartPart tmMdtNrSmartPart;

        #endregion

        #region DataAccessService

        private IDataAccessService daService;

        /// <summary>
        /// Gets or sets the IDataAccessService used to access datbase.
        /// </summary>
        /// <remarks>
        /// No longer needed by WelcomeWorkItem. Inside wizard, there are using
        /// services that needs access to the database.
        /// </remarks>
        [ServiceDependency(Type = typeof (IDataAccessService))]
        public IDataAccessService DataAccessService
        {
            get { return daService; }

            set { daService = value; }
        }

        #endregion

        #endregion

        #endregion

        #region protected

        /// <summary>
        /// The base implementation runs first, so the framework finishes its run-start handling
        /// before RunWelcome starts the welcome flow.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            RunWelcome();
        }

        #endregion

        #region private

        /// <summary>
        /// The readonly fields are fixed once the constructor returns. The others can be reassigned
        /// later in the class.
        /// </summary>
        private readonly ITmXmlTaxDataService tmXmlTaxDataService;
        private ITmProgrammEinstellungenService programmEinstellungenService;
        private readonly IMainContextManager mainContextManager;
        private readonly IUseCaseLockingManager useCaseLockingManager;
        private readonly IARHandlerService arHandlerService;
        private IPrintManager printManager;
        private ITmEnvironmentService tmEnvironmentService;
        private ITmVerwaltungService tmVerwaltungService;
        private ITmVerwaltungPwService tmVerwaltungPwService;
        private readonly IUseCaseLauncherManager useCaseLauncherManager;
        private readonly IWorkItemManager workItemManager;

        private Context tmPasswortContext;

        /// <summary>
        /// This dictionary is created inline, so it exists and is empty before the constructor body
        /// runs.
        /// </summary>
        private readonly IDictionary<string, string> integrationContextDictionary =
            new Dictionary<string, string>();

        /// <summary>
        /// The array is allocated here, and every slot is overwritten with IntPtr(-1) in the
        /// constructor.
        /// </summary>
        private IntPtr[] m_ZertifikatArray = new IntPtr[1000];

        /// <summary>
        /// This field starts as an empty string rather than null, so string operations on it do not
        /// need a null check before it is first set.
        /// </summary>
        private string m_PIN = string.Empty;
        /// <summary>
        /// A semaphore with initial count 1 and maximum count 1 lets only one thread in at a time.
        /// Calling Release without a matching WaitOne exceeds the maximum and throws
        /// SemaphoreFullException.
        /// </summary>
        private Semaphore hKeepAliveSemaphore = new Semaphore(1, 1);
        private ISqlAdmin mySqlAdmin;
        private IMessageManager messageManager;
        private string m_ReturnValue = string.Empty;

        private bool isInPreview;

        private string progDir = string.Empty;

        /// <summary>
        /// Der Pfad zum Unterordner Konfig.
        /// </summary>
        private string konfigDir = string.Empty;

        /// <summary>
        /// Der Pfad zum Unterordner Data.
        /// </summary>
        private string dataDir = string.Empty;

        /// <summary>
        /// Der Pfad zum Unterordner Temp.
        /// </summary>
        private string tempDir = string.Empty;

        private string versionClient = string.Empty;

        private int broadcastSteuernummer = -1;
        private int broadcastMandantennummer = -1;
        /// <summary>
        /// These three collections are created inline, so they are never null right after
        /// construction. Both file collections hold path strings, and the third holds IPdfView
        /// instances.
        /// </summary>
        private Collection<string> openedPDFFiles = new Collection<string>();
        private Collection<string> canceledKundeninfoFiles = new Collection<string>();
        private Collection<IPdfView> openedPDFViews = new Collection<IPdfView>();

        #endregion

        #region internal

        private bool bERiCLoaded;

        private bool m_PinSchleppen;

        /// <summary>
        /// The fields in this block start as false, and the reference fields start as null.
        /// </summary>
        private bool pinDialogOk;
        private bool pinDialogCancel;
        private bool einzelUebertragung;

        private OptionenAlle myOptionenAlle;

        private bool hasSteuernummer = false;

        private bool hasMandantennummer = false;

        /// <summary>
        /// This field is explicitly set to false, which is also the default for a bool field.
        /// </summary>
        private bool checkUpdateDone = false;

        /// <summary>
        /// This field stays null until the class assigns it, so code that reads it must cope with
        /// null.
        /// </summary>
        private IniFile iniZertifikatsFile = null;

        /// <summary>
        /// False, weil kein Senden eines Datenpaketes aktiv.
        /// True, wenn ein Datenpaket gesendet (intern) wird.
        /// </summary>
        private bool m_IsSending = false;

        private bool m_MandantennummerCanceled = false;

        private bool automation = false;

        /// <summary>
        /// The field is declared with the ERiCClass type and filled in the constructor with a new
        /// ERiCClassClass instance.
        /// </summary>
        private ERiCClass myERiCClassClass;

        #endregion
    }
}
