/*
 * Defines the real-time tracing opcodes of the AppFrame component as static read-only fields. Each
 * field is built by one factory from a module of the private enum and a code number. The factory
 * fills in the same domain and the two fixed numbers for every opcode, so only the module and the
 * code differ between fields. Code numbers run in one sequence across several modules but start
 * again at 1 for the later ones.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame
{
	internal sealed class TracingOpcodes : SystemComponentsApplication
	{
		private const Component COMPONENT = Component.AppFrame;

		/// <summary>
		/// Members without an explicit value are numbered by position. Inserting or reordering
		/// members before a value changes the module number of the members that follow it, and so
		/// changes every opcode built from them.
		/// </summary>
		private enum Module
		{
			/// <summary>
			/// None has value 0; no opcode in this class uses it.
			/// </summary>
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
			/// The explicit value skips 19 and 20. The members after it continue from here, so
			/// LexinformSlotWorkItem is 22 and StorageProvider is 25.
			/// </summary>
			ImplementationManager = 21,
			LexinformSlotWorkItem,
			IrwBasisExecutionEnv,
			ProCheckWorkItem,
			StorageProvider,
		}

		/// <summary>
		/// Traced example: Launcher is 1, so this becomes new OPCode(OPDomain.Product, 2, 4, 1, 1,
		/// OPCodeTags.None).
		/// </summary>
		public static readonly OPCode AppMain = Create(Module.Launcher, 1);

		public static readonly OPCode AppStart = Create(Module.Launcher, 2);

		public static readonly OPCode Run = Create(Module.UseCaseLauncher, 3);

		public static readonly OPCode RunStartupWI = Create(Module.AppProfileManager, 4);

		public static readonly OPCode GetWorkItem = Create(Module.AppProfileManager, 27);

		public static readonly OPCode ResolveComponentPlugInRef = Create(Module.AppProfileManager, 28);

		public static readonly OPCode RunMainWI = Create(Module.MainWorkItem, 5);

		public static readonly OPCode ProgramLinkStart = Create(Module.MainWorkItem, 6);

		public static readonly OPCode ProgramLinkCompare = Create(Module.MainWorkItem, 7);

		public static readonly OPCode Preload = Create(Module.PreloadWorkItem, 8);

		public static readonly OPCode ShellWSCreated = Create(Module.ActionManagerHelper, 9);

		public static readonly OPCode ShellWSActivated = Create(Module.ActionManagerHelper, 10);

		public static readonly OPCode ShellWSDeactivated = Create(Module.ActionManagerHelper, 11);

		public static readonly OPCode ShellWSShown = Create(Module.ActionManagerHelper, 12);

		public static readonly OPCode ShellWSClosing = Create(Module.ActionManagerHelper, 13);

		public static readonly OPCode HandleActivated = Create(Module.ActionManagerHelper, 14);

		public static readonly OPCode ActionSourceHostActivated = Create(Module.ActionManagerHelper, 32);

		public static readonly OPCode ActionSourceHostDeactivated = Create(Module.ActionManagerHelper, 33);

		public static readonly OPCode ReactivateUseCase = Create(Module.ActionManagerHelper, 37);

		public static readonly OPCode ContextRefresh = Create(Module.Refresh, 15);

		public static readonly OPCode ContextRefreshActivated = Create(Module.Refresh, 16);

		public static readonly OPCode BestandRefresh = Create(Module.Refresh, 17);

		public static readonly OPCode BestandRefreshActivated = Create(Module.Refresh, 18);

		/// <summary>
		/// Refresh numbering jumps from 18 to 28 here, and 28 is also the code of
		/// ResolveComponentPlugInRef under AppProfileManager, but the module number differs.
		/// </summary>
		public static readonly OPCode BestandRefreshPublish = Create(Module.Refresh, 28);

		public static readonly OPCode BestandRefreshSuspend = Create(Module.Refresh, 29);

		public static readonly OPCode BestandRefreshResume = Create(Module.Refresh, 30);

		public static readonly OPCode BestandRefreshNextShellActivate = Create(Module.Refresh, 31);

		public static readonly OPCode ChangeOrMod = Create(Module.MainContextManager, 19);

		public static readonly OPCode MdiTabActivating = Create(Module.ShellManager, 20);

		public static readonly OPCode UpdateUseCaseActions = Create(Module.ShellManager, 34);

		public static readonly OPCode UpdateSmartPartActionHierarchy = Create(Module.ShellManager, 36);

		public static readonly OPCode UpdateDelayedCommandBar = Create(Module.StatusAdapter, 21);

		public static readonly OPCode UpdateDelayedTree = Create(Module.StatusAdapter, 22);

		public static readonly OPCode CheckLic = Create(Module.LicWorkItem, 23);

		public static readonly OPCode ReleaseLic = Create(Module.LicWorkItem, 24);

		public static readonly OPCode ManageLic = Create(Module.LicWorkItem, 38);

		public static readonly OPCode ExecuteTree = Create(Module.Actions, 25);

		public static readonly OPCode ExecuteCommandBar = Create(Module.Actions, 26);

		public static readonly OPCode RunItemExplorer = Create(Module.AppAreaWorkItem, 35);

		public static readonly OPCode RemoveDynamic = Create(Module.AppAreaWorkItem, 36);

		/// <summary>
		/// From this module on, the code numbers start again at 1 within each module instead of
		/// continuing the shared sequence.
		/// </summary>
		public static readonly OPCode CALLWNDPROC = Create(Module.DiagMessages, 1);

		public static readonly OPCode CALLWNDPROCRET = Create(Module.DiagMessages, 2);

		public static readonly OPCode GETMESSAGE = Create(Module.DiagMessages, 3);

		public static readonly OPCode LoadConfig = Create(Module.KonfigManager, 1);

		public static readonly OPCode BuildMenuTemplate = Create(Module.KonfigManager, 2);

		public static readonly OPCode BuildToolbarTemplate = Create(Module.KonfigManager, 3);

		public static readonly OPCode BuildTreeTemplate = Create(Module.KonfigManager, 4);

		public static readonly OPCode CheckMem = Create(Module.MemWatchWorkItem, 1);

		public static readonly OPCode ServiceMessageRegister = Create(Module.ServiceMessagesWorkItem, 1);

		public static readonly OPCode ServiceMessageUnregister = Create(Module.ServiceMessagesWorkItem, 2);

		public static readonly OPCode ReadConfigDB = Create(Module.EnvironmentService, 1);

		public static readonly OPCode ReadPackage = Create(Module.EnvironmentService, 2);

		public static readonly OPCode ReadComponent = Create(Module.EnvironmentService, 3);

		public static readonly OPCode CheckDerivatSimulation = Create(Module.EnvironmentService, 4);

		public static readonly OPCode GetDataPath = Create(Module.EnvironmentService, 5);

		public static readonly OPCode GetDataPathList = Create(Module.EnvironmentService, 6);

		public static readonly OPCode GetDataPathInfoList = Create(Module.EnvironmentService, 7);

		public static readonly OPCode ReReadConfigDB = Create(Module.EnvironmentService, 8);

		/// <summary>
		/// ImplementationManager has the explicit module value 21, so this is Create(21, 1).
		/// </summary>
		public static readonly OPCode Register = Create(Module.ImplementationManager, 1);

		public static readonly OPCode Unregister = Create(Module.ImplementationManager, 2);

		public static readonly OPCode GetInstance = Create(Module.ImplementationManager, 3);

		public static readonly OPCode InitLexinformSlot = Create(Module.LexinformSlotWorkItem, 1);

		public static readonly OPCode LexinformSlotActivating = Create(Module.LexinformSlotWorkItem, 2);

		public static readonly OPCode ExecuteVgsFunction = Create(Module.IrwBasisExecutionEnv, 1);

		public static readonly OPCode StoreExecutingVgsFunction = Create(Module.IrwBasisExecutionEnv, 2);

		public static readonly OPCode FunctionVgsFinished = Create(Module.IrwBasisExecutionEnv, 3);

		public static readonly OPCode StartVgs = Create(Module.ProCheckWorkItem, 1);

		public static readonly OPCode InitVgs = Create(Module.ProCheckWorkItem, 2);

		/// <summary>
		/// StorageProvider is the last enum member, with module value 25.
		/// </summary>
		public static readonly OPCode IrwXmlDBStorageManager = Create(Module.StorageProvider, 1);

		/// <summary>
		/// The single place where opcodes are built; changing the domain, the fixed numbers or the
		/// tags here changes every field above. The enum value is passed through as a plain int.
		/// </summary>
		private static OPCode Create(Module module, int code)
		{
			return new OPCode(OPDomain.Product, 2, 4, (int)module, code, OPCodeTags.None);
		}

		/// <summary>
		/// The private constructor stops instances; the class is only used through its static
		/// fields.
		/// </summary>
		private TracingOpcodes() : base()
        {
        }
	}
}
