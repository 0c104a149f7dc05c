using Torderel.Framework.Diagnostics.RealTimeTracing;


namespace Torderel.Irw.SystemComponents.AppFrame {
	/// <summary>
	/// Symbolische Namen der Real-Time-Tracing-Events der Framework-Schicht.
	/// </summary>
	internal sealed class TracingOpcodes : Kernel.SystemComponentsApplication {
		#region Fields

		/// <summary>
		/// Every code built here carries this component, so all codes from this class share one
		/// component slot and differ only by module and step number.
		/// </summary>
		private const Component COMPONENT = Component.AppFrame;

		/// <summary>
		/// The private constructor keeps the class from being instantiated; it only serves as a
		/// holder for the static codes.
		/// </summary>
		private TracingOpcodes() {
		}

		/// <summary>
		/// The code's identity is the tuple of domain, AppFrame version, component, module and step
		/// number. Two fields are only the same event when all five parts match, so a step number
		/// is only meaningful together with its module.
		/// </summary>
		private static OPCode Create(Module module, int code) {
			// The enums are cast to int, so the numeric enum value, not its name, is what ends up
			// in the trace. Renaming a member keeps recorded traces readable; renumbering does
			// not.
			return new OPCode(OPDomain.SystemNavigation, (int) AppFrameVersion.v2, (int) COMPONENT, (int) module, code);
		}

		#endregion

		/// <summary>
		/// Members take consecutive values from None = 0, so Launcher is 1 and
		/// ServiceMessagesWorkItem is 18. Inserting or reordering a member above the explicit value
		/// shifts every later module number and changes the identity of codes already in use.
		/// </summary>
		private enum Module {
			None,
			Launcher,
			UseCaseLauncher,
			AppProfileManager,
			MainWorkItem,
			PreloadWorkItem,
			ActionManagerHelper,
			Refresh,
			MainContextManager,
			ShellManager,
			StatusAdapter,
			LicWorkItem,
			Actions,
			DiagMessages,
			AppAreaWorkItem,
			KonfigManager,
			MemWatchWorkItem,
			EnvironmentService,
			ServiceMessagesWorkItem,
			/// <summary>
			/// This value is pinned to 21, leaving 19 and 20 unassigned. The members after it
			/// continue from there: LexinformSlotWorkItem is 22 and StorageProvider is 25.
			/// </summary>
			ImplementationManager = 21,
			LexinformSlotWorkItem,
			IrwBasisExecutionEnv,
			ProCheckWorkItem,
			StorageProvider
		}

		#region Launcher

		/// <summary>
		/// Start der Hauptmethode.
		/// </summary>
		public static readonly OPCode AppMain = Create(Module.Launcher, 1);
		/// <summary>
		/// Start der Funktion "AppStart".
		/// </summary>
		public static readonly OPCode AppStart = Create(Module.Launcher, 2);

		#endregion

		#region UseCaseLauncher

		/// <summary>
		/// Start der Funktion "Run".
		/// </summary>
		public static readonly OPCode Run = Create(Module.UseCaseLauncher, 3);
		/// <summary>
		/// Start der Funktion "RunStartupWI".
		/// </summary>
		public static readonly OPCode RunStartupWI = Create(Module.AppProfileManager, 4);
		#endregion

		#region AppProfileManager
		/// <summary>
		/// Informationstracing zur Funktion "GetWorkItem".
		/// </summary>
		public static readonly OPCode GetWorkItem = Create(Module.AppProfileManager, 27);
		/// <summary>
		/// Informationstracing zur Funktion "ResolveComponentPlugInRef".
		/// </summary>
		public static readonly OPCode ResolveComponentPlugInRef = Create(Module.AppProfileManager, 28);
		#endregion
		
		#region MainWorkItem

		/// <summary>
		/// Start der Funktion "RunMainWI".
		/// </summary>
		public static readonly OPCode RunMainWI = Create(Module.MainWorkItem, 5);
		/// <summary>
		/// This code and the next are numbered in the same running sequence as RunMainWI, so each
		/// needs its own step number within MainWorkItem.
		/// </summary>
		public static readonly OPCode ProgramLinkStart = Create(Module.MainWorkItem, 6);
		public static readonly OPCode ProgramLinkCompare = Create(Module.MainWorkItem, 7);
		#endregion

		#region PreloadWorkItem

		/// <summary>
		/// Start der Funktion "Preload".
		/// </summary>
		public static readonly OPCode Preload = Create(Module.PreloadWorkItem, 8);

		#endregion

		#region ActionManagerHelper

		/// <summary>
		/// These shell workspace events share one module. Their step numbers are not contiguous
		/// (9–14, then 32, 33, 37), so a new event here needs a number chosen with the other
		/// modules' numbers in view.
		/// </summary>
		public static readonly OPCode ShellWSCreated = Create(Module.ActionManagerHelper, 9);
		public static readonly OPCode ShellWSActivated = Create(Module.ActionManagerHelper, 10);
		public static readonly OPCode ShellWSDeactivated = Create(Module.ActionManagerHelper, 11);
		public static readonly OPCode ShellWSShown = Create(Module.ActionManagerHelper, 12);
		public static readonly OPCode ShellWSClosing = Create(Module.ActionManagerHelper, 13);
		public static readonly OPCode HandleActivated = Create(Module.ActionManagerHelper, 14);
		public static readonly OPCode ActionSourceHostActivated = Create(Module.ActionManagerHelper, 32);
		public static readonly OPCode ActionSourceHostDeactivated = Create(Module.ActionManagerHelper, 33);
		public static readonly OPCode ReactivateUseCase = Create(Module.ActionManagerHelper, 37);
		#endregion

		#region Refresh

		/// <summary>
		/// Start der Funktion "RefreshContext".
		/// </summary>
		public static readonly OPCode ContextRefresh = Create(Module.Refresh, 15);
		/// <summary>
		/// Each refresh kind has a start code and an activated code: 15/16 for context and 17/18
		/// for Bestand.
		/// </summary>
		public static readonly OPCode ContextRefreshActivated = Create(Module.Refresh, 16);
		public static readonly OPCode BestandRefresh = Create(Module.Refresh, 17);
		public static readonly OPCode BestandRefreshActivated = Create(Module.Refresh, 18);

		/// <summary>
		/// Publish, suspend, resume and next-shell-activate continue the Bestand refresh codes at
		/// 28 to 31 under the same module.
		/// </summary>
		public static readonly OPCode BestandRefreshPublish = Create(Module.Refresh, 28);
		public static readonly OPCode BestandRefreshSuspend = Create(Module.Refresh, 29);
		public static readonly OPCode BestandRefreshResume = Create(Module.Refresh, 30);
		public static readonly OPCode BestandRefreshNextShellActivate = Create(Module.Refresh, 31);
		#endregion

		#region MainContextManager

		/// <summary>
		/// Start der Funktion "ChangeOrModify".
		/// </summary>
		public static readonly OPCode ChangeOrMod = Create(Module.MainContextManager, 19);

		#endregion

		#region ShellManager

		/// <summary>
		/// Start des Ereignishandlers "MdiTabActivating".
		/// </summary>
		public static readonly OPCode MdiTabActivating = Create(Module.ShellManager, 20);
		/// <summary>
		/// Start der internen Methode "UpdateUseCaseActions".
		/// </summary>
		public static readonly OPCode UpdateUseCaseActions = Create(Module.ShellManager, 34);
		/// <summary>
		/// Start der internen Methode "UpdateSmartPartActionHierarchy".
		/// </summary>
		public static readonly OPCode UpdateSmartPartActionHierarchy = Create(Module.ShellManager, 36);
		#endregion

		#region StatusAdapter

		/// <summary>
		/// Start der Funktion "UpdateDelayedCommandBar".
		/// </summary>
		public static readonly OPCode UpdateDelayedCommandBar = Create(Module.StatusAdapter, 21);
		/// <summary>
		/// Start der Funktion "UpdateDelayedTree".
		/// </summary>
		public static readonly OPCode UpdateDelayedTree = Create(Module.StatusAdapter, 22);

		#endregion

		#region LicWorkItem

		/// <summary>
		/// Start der Funktion "CheckLic".
		/// </summary>
		public static readonly OPCode CheckLic = Create(Module.LicWorkItem, 23);
		/// <summary>
		/// Start der Funktion "ReleaseLic".
		/// </summary>
		public static readonly OPCode ReleaseLic = Create(Module.LicWorkItem, 24);
		/// <summary>
		/// This code takes 38, after the numbers already taken by the other modules.
		/// </summary>
		public static readonly OPCode ManageLic = Create(Module.LicWorkItem, 38);
		#endregion

		#region Actions

		/// <summary>
		/// Start der Funktion "ExecuteTree".
		/// </summary>
		public static readonly OPCode ExecuteTree = Create(Module.Actions, 25);
		/// <summary>
		/// Start der Funktion "ExecuteCommandBar".
		/// </summary>
		public static readonly OPCode ExecuteCommandBar = Create(Module.Actions, 26);

		#endregion

		#region AppAreaWorkItem

		/// <summary>
		/// Start der Funktion "RunItemExplorer".
		/// </summary>
		public static readonly OPCode RunItemExplorer = Create(Module.AppAreaWorkItem, 35);
		/// <summary>
		/// Start der Funktion "RemoveDynamic".
		/// </summary>
		public static readonly OPCode RemoveDynamic = Create(Module.AppAreaWorkItem, 36);
		#endregion

		#region DiagMessages

		/// <summary>
		/// Empfangszeitpunkt einer Nachricht im "WNDPROC"
		/// </summary>
		public static readonly OPCode CALLWNDPROC = Create(Module.DiagMessages, 1);
		/// <summary>
		/// Ergebnis nach der Behandlung einer Nachricht im "WNDPROC"
		/// </summary>
		public static readonly OPCode CALLWNDPROCRET = Create(Module.DiagMessages, 2);
		/// <summary>
		/// Data-Message zur Referenzierung der gesendeten bzw. empfangenen Nachricht
		/// </summary>
		public static readonly OPCode GETMESSAGE = Create(Module.DiagMessages, 3);

		#endregion

		#region KonfigManager

		/// <summary>
		/// Start der Lade-Funktion innerhalb des KonfigManagers.
		/// </summary>
		public static readonly OPCode LoadConfig = Create(Module.KonfigManager, 1);
		/// <summary>
		/// Start der Funktion "GetUseCaseMenuTemplate".
		/// </summary>
		public static readonly OPCode BuildMenuTemplate = Create(Module.KonfigManager, 2);
		/// <summary>
		/// Start der Funktion "GetUseCaseToolbarTemplate".
		/// </summary>
		public static readonly OPCode BuildToolbarTemplate = Create(Module.KonfigManager, 3);
		/// <summary>
		/// Start der Funktion "GetUseCaseTreeTemplate".
		/// </summary>
		public static readonly OPCode BuildTreeTemplate = Create(Module.KonfigManager, 4);
		#endregion

		#region MemWatchWorkItem

		/// <summary>
		/// Start der Funktion "CheckMem".
		/// </summary>
		public static readonly OPCode CheckMem = Create(Module.MemWatchWorkItem, 1);
		#endregion
		
		#region ServiceMessagesWorkItem

		/// <summary>
		/// Start der Funktion "ServiceMessageRegister".
		/// </summary>
		public static readonly OPCode ServiceMessageRegister = Create(Module.ServiceMessagesWorkItem, 1);
		/// <summary>
		/// Start der Funktion "ServiceMessageUnregister".
		/// </summary>
		public static readonly OPCode ServiceMessageUnregister = Create(Module.ServiceMessagesWorkItem, 2);
		#endregion

		#region EnvironmentService
		/// <summary>
		/// Start der Funktion "DoReadConfigDB".
		/// </summary>
		public static readonly OPCode ReadConfigDB = Create(Module.EnvironmentService, 1);
		/// <summary>
		/// Start der Funktion "OnReadPackage".
		/// </summary>
		public static readonly OPCode ReadPackage = Create(Module.EnvironmentService, 2);
		/// <summary>
		/// Start der Funktion "DoReadComponents".
		/// </summary>
		public static readonly OPCode ReadComponent = Create(Module.EnvironmentService, 3);
		/// <summary>
		/// Start der Funktion "DoCheckDerivatSimulation".
		/// </summary>
		public static readonly OPCode CheckDerivatSimulation = Create(Module.EnvironmentService, 4);
		/// <summary>
		/// The EnvironmentService steps start again at 1. This works because the module value keeps
		/// them apart from codes with the same step number elsewhere.
		/// </summary>
		public static readonly OPCode GetDataPath = Create(Module.EnvironmentService, 5);
		/// <summary>
		/// Start der Funktion "DoGetDataPathList".
		/// </summary>
		public static readonly OPCode GetDataPathList = Create(Module.EnvironmentService, 6);
		/// <summary>
		/// Start der Funktion "DoGetDataPathInfoList".
		/// </summary>
		public static readonly OPCode GetDataPathInfoList = Create(Module.EnvironmentService, 7);
		/// <summary>
		/// Start der Funktion "ReReadConfigDB".
		/// </summary>
		public static readonly OPCode ReReadConfigDB = Create(Module.EnvironmentService, 8);
		#endregion EnvironmentService

		#region  ImplementationManager
		/// <summary>
		/// Start der Funktion "RegisterImplementation".
		/// </summary>
		public static readonly OPCode Register = Create(Module.ImplementationManager, 1);
		/// <summary>
		/// Start der Funktion "UnregisterImplementation".
		/// </summary>
		public static readonly OPCode Unregister = Create(Module.ImplementationManager, 2);
		/// <summary>
		/// Start der Funktion "GetInstance".
		/// </summary>
		public static readonly OPCode GetInstance = Create(Module.ImplementationManager, 3);
		#endregion 
		#region  LexinformSlotWorkitem
		/// <summary>
		/// Start der Funktion "LexinformSlotWorkitem"
		/// </summary>
		public static readonly OPCode InitLexinformSlot = Create(Module.LexinformSlotWorkItem, 1);
		/// <summary>
		/// This code follows InitLexinformSlot as step 2 of the same module.
		/// </summary>
		public static readonly OPCode LexinformSlotActivating = Create(Module.LexinformSlotWorkItem, 2);
		#endregion
		#region IrwExecutionEnvironment
		/// <summary>
		/// These three steps all belong to IrwBasisExecutionEnv and are numbered 1 to 3.
		/// </summary>
		public static readonly OPCode ExecuteVgsFunction = Create(Module.IrwBasisExecutionEnv, 1);
		public static readonly OPCode StoreExecutingVgsFunction = Create(Module.IrwBasisExecutionEnv, 2);
		public static readonly OPCode FunctionVgsFinished = Create(Module.IrwBasisExecutionEnv, 3);
		#endregion
		/// <summary>
		/// These two codes belong to ProCheckWorkItem, module value 24, and restart their step
		/// numbers at 1.
		/// </summary>
		public static readonly OPCode StartVgs = Create(Module.ProCheckWorkItem, 1);
		public static readonly OPCode InitVgs = Create(Module.ProCheckWorkItem, 2);
		#region StorageProvider

		/// <summary>
		/// StorageProvider is the last enum member, so its module value is 25 as long as no member
		/// is added above it.
		/// </summary>
		public static readonly OPCode IrwXmlDBStorageManager = Create(Module.StorageProvider, 1);
		#endregion
	}
}
