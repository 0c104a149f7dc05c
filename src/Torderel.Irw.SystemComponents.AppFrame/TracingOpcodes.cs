/*
 * Defines the app frame component's tracing operation codes as static OPCode fields, which callers
 * such as SpecificImplementationManager pass to TraceEvent. Each field is built once by Create
 * from the Application domain, a fixed 2, the DaSa_AppFrame component number, a Module number and
 * a code. Fields therefore differ only in their module and code. The Module enum is private and
 * groups the codes by the work item or service that traces them.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.AppFrame
{
	internal sealed class TracingOpcodes : Kernel.SystemComponentsApplication
	{
		/// <summary>
		/// Module numbers become the fourth OPCode argument. 19 and 20 are not assigned, and
		/// ImplementationManager continues at 21.
		/// </summary>
		private enum Module
		{
			None = 0,
			Launcher = 1,
			UseCaseLauncher = 2,
			AppProfileManager = 3,
			MainWorkItem = 4,
			PreloadWorkItem = 5,
			ActionManagerHelper = 6,
			Refresh = 7,
			MainContextManager = 8,
			ShellManager = 9,
            StatusAdapter = 10,
            LicWorkItem = 11,
            Actions = 12,
            DiagMessages = 13,
			AppAreaWorkItem = 14,
            KonfigManager = 15,
            MemWatchWorkItem = 16,
            EnvironmentService = 17,
			ServiceMessagesWorkItem = 18,
			ImplementationManager = 21,
            LexinformSlotWorkItem = 22,
            IrwBasisExecutionEnv = 23,
			ProCheckWorkItem = 24,
			StorageProvider = 25
			}
		
		/// <summary>
		/// Component number shared by every opcode in this class; Create casts it to int.
		/// </summary>
		private const Kernel.SystemComponentsApplication.Component COMPONENT = Kernel.SystemComponentsApplication.Component.DaSa_AppFrame;
		/// <summary>
		/// The constructor is private and every member is static, so the class only holds
		/// constants.
		/// </summary>
		private TracingOpcodes()
		{
		}
		
		/// <summary>
		/// Builds each opcode with OPCodeTags.None and passes the module value and code through
		/// unchanged. For example, Register becomes Application, 2, the DaSa_AppFrame number, 21,
		/// 1.
		/// </summary>
		private static OPCode Create(Module module, int code)
		{
			return new OPCode(OPDomain.Application, 2, (int)COMPONENT, (int)module, code, OPCodeTags.None);
		}
		
		// Tracing-Konstanten
		
		// Universal-EXE / Launcher-WI
		public static readonly OPCode AppMain = Create(Module.Launcher, 1);
		/// <summary>
		/// Launcher codes 1 and 2 open a code sequence that the modules down to AppAreaWorkItem
		/// continue across module boundaries.
		/// </summary>
		public static readonly OPCode AppStart = Create(Module.Launcher, 2);
		
		// UseCase-Launcher-WI
		public static readonly OPCode Run = Create(Module.UseCaseLauncher, 3);
		
		// AppProfile-Manager-WI
		public static readonly OPCode RunStartupWI = Create(Module.AppProfileManager, 4);
		/// <summary>
		/// 27 and 28 continue that shared sequence. BestandRefreshPublish also uses 28, but under
		/// Module.Refresh, so the module and code pairs differ.
		/// </summary>
		public static readonly OPCode GetWorkItem = Create(Module.AppProfileManager, 27);
		public static readonly OPCode ResolveComponentPlugInRef = Create(Module.AppProfileManager, 28);
		
		// Main-WI
		public static readonly OPCode RunMainWI = Create(Module.MainWorkItem, 5);
		
		public static readonly OPCode ProgramLinkStart = Create(Module.MainWorkItem, 6);
		public static readonly OPCode ProgramLinkCompare = Create(Module.MainWorkItem, 7);
		
		// Preload-WI
		public static readonly OPCode Preload = Create(Module.PreloadWorkItem, 8);
		
		// Action-Manager-Helfer-WI
		public static readonly OPCode ShellWSCreated = Create(Module.ActionManagerHelper, 9);
		public static readonly OPCode ShellWSActivated = Create(Module.ActionManagerHelper, 10);
		public static readonly OPCode ShellWSDeactivated = Create(Module.ActionManagerHelper, 11);
		public static readonly OPCode ShellWSShown = Create(Module.ActionManagerHelper, 12);
		public static readonly OPCode ShellWSClosing = Create(Module.ActionManagerHelper, 13);
		public static readonly OPCode HandleActivated = Create(Module.ActionManagerHelper, 14);
        public static readonly OPCode ActionSourceHostActivated = Create(Module.ActionManagerHelper, 32);
        public static readonly OPCode ActionSourceHostDeactivated = Create(Module.ActionManagerHelper, 33);
		public static readonly OPCode ReactivateUseCase = Create(Module.ActionManagerHelper, 37);
		
		// Refresh-WI
		public static readonly OPCode ContextRefresh = Create(Module.Refresh, 15);
		public static readonly OPCode ContextRefreshActivated = Create(Module.Refresh, 16);

		public static readonly OPCode BestandRefresh = Create(Module.Refresh, 17);
		public static readonly OPCode BestandRefreshActivated = Create(Module.Refresh, 18);
		/// <summary>
		/// Codes 28 to 31 extend the Refresh module beyond its earlier 15 to 18.
		/// </summary>
		public static readonly OPCode BestandRefreshPublish = Create(Module.Refresh, 28);
		public static readonly OPCode BestandRefreshSuspend = Create(Module.Refresh, 29);
		public static readonly OPCode BestandRefreshResume = Create(Module.Refresh, 30);
		public static readonly OPCode BestandRefreshNextShellActivate = Create(Module.Refresh, 31);
		
		// Main-Context-Manager-WI
		public static readonly OPCode ChangeOrMod = Create(Module.MainContextManager, 19);
		
		// Shell-Manager-WI
		public static readonly OPCode MdiTabActivating = Create(Module.ShellManager, 20);
        public static readonly OPCode UpdateUseCaseActions = Create(Module.ShellManager, 34);
		/// <summary>
		/// Code 36 also appears as RemoveDynamic under AppAreaWorkItem; the module number keeps the
		/// pairs apart.
		/// </summary>
		public static readonly OPCode UpdateSmartPartActionHierarchy = Create(Module.ShellManager, 36);
		
		// Status-Adapter-WI
		public static readonly OPCode UpdateDelayedCommandBar = Create(Module.StatusAdapter, 21);
		public static readonly OPCode UpdateDelayedTree = Create(Module.StatusAdapter, 22);

		// Lic-WI

		public static readonly OPCode CheckLic = Create(Module.LicWorkItem, 23);
        public static readonly OPCode ReleaseLic = Create(Module.LicWorkItem, 24);
        /// <summary>
        /// 38 is the highest code in the shared sequence.
        /// </summary>
        public static readonly OPCode ManageLic = Create(Module.LicWorkItem, 38);
		
		// Actions

		public static readonly OPCode ExecuteTree = Create(Module.Actions, 25);
		public static readonly OPCode ExecuteCommandBar = Create(Module.Actions, 26);
		
		// App-Area-WI
		public static readonly OPCode RunItemExplorer = Create(Module.AppAreaWorkItem, 35);
		public static readonly OPCode RemoveDynamic = Create(Module.AppAreaWorkItem, 36);

		// DiagMessages
		public static readonly OPCode CALLWNDPROC = Create(Module.DiagMessages, 1);
		/// <summary>
		/// DiagMessages and every module after it number their codes from 1 within the module, not
		/// from the shared sequence above.
		/// </summary>
		public static readonly OPCode CALLWNDPROCRET = Create(Module.DiagMessages, 2);
		public static readonly OPCode GETMESSAGE = Create(Module.DiagMessages, 3);

		// Konfigurationsmanager
		public static readonly OPCode LoadConfig = Create(Module.KonfigManager, 1);

		public static readonly OPCode BuildMenuTemplate = Create(Module.KonfigManager, 2);
		public static readonly OPCode BuildToolbarTemplate = Create(Module.KonfigManager, 3);
        public static readonly OPCode BuildTreeTemplate = Create(Module.KonfigManager, 4);

		// Memory-Check-WI
        public static readonly OPCode CheckMem = Create(Module.MemWatchWorkItem, 1);

		// Environment-Service
		public static readonly OPCode ReadConfigDB = Create(Module.EnvironmentService, 1);
        /// <summary>
        /// Environment-Service codes run from 1 to 8 in declaration order.
        /// </summary>
        public static readonly OPCode ReadPackage = Create(Module.EnvironmentService, 2);
	    public static readonly OPCode ReadComponent = Create(Module.EnvironmentService, 3);
		public static readonly OPCode CheckDerivatSimulation = Create(Module.EnvironmentService, 4);
		public static readonly OPCode GetDataPath = Create(Module.EnvironmentService, 5);
		public static readonly OPCode GetDataPathList = Create(Module.EnvironmentService, 6);
		public static readonly OPCode GetDataPathInfoList = Create(Module.EnvironmentService, 7);
		public static readonly OPCode ReReadConfigDB = Create(Module.EnvironmentService, 8);

		// Service-Message-WI
		public static readonly OPCode ServiceMessageRegister = Create(Module.ServiceMessagesWorkItem, 1);
		public static readonly OPCode ServiceMessageUnregister = Create(Module.ServiceMessagesWorkItem, 2);

		// Implementation-MananagerWI
		public static readonly OPCode Register = Create(Module.ImplementationManager, 1);
		/// <summary>
		/// SpecificImplementationManager traces Register on a successful add and Unregister on a
		/// successful removal. Removing an absent identifier traces nothing.
		/// </summary>
		public static readonly OPCode Unregister = Create(Module.ImplementationManager, 2);
		/// <summary>
		/// Traced both before the exception for an unknown identifier and when the registered
		/// instance is null.
		/// </summary>
		public static readonly OPCode GetInstance = Create(Module.ImplementationManager, 3);

		// Lexinform-Slot-WI
		public static readonly OPCode InitLexinformSlot = Create(Module.LexinformSlotWorkItem, 1);
		public static readonly OPCode LexinformSlotActivating = Create(Module.LexinformSlotWorkItem, 2);
		
		// IrwBasis-Execution-Environment-WI
        public static readonly OPCode ExecuteVgsFunction = Create(Module.IrwBasisExecutionEnv, 1);
		public static readonly OPCode StoreExecutingVgsFunction = Create(Module.IrwBasisExecutionEnv, 2);
		public static readonly OPCode FunctionVgsFinished = Create(Module.IrwBasisExecutionEnv, 3);

		// ProCheck-Integration-WI
		public static readonly OPCode StartVgs = Create(Module.ProCheckWorkItem, 1);
		/// <summary>
		/// ProCheckWorkItem is module 24, and StorageProvider, used by the last field, is module
		/// 25.
		/// </summary>
		public static readonly OPCode InitVgs = Create(Module.ProCheckWorkItem, 2);

		// XMLDB-StorageManager
		public static readonly OPCode IrwXmlDBStorageManager = Create(Module.StorageProvider, 1);
	}
}
