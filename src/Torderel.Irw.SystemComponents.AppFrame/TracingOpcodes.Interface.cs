namespace Torderel.Irw.SystemComponents.AppFrame
{
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Irw.Kernel;

    /// <summary>Defines the Real-Time-Tracing opcodes.</summary>
    /// <remarks>
    /// Add new op codes at the END of each structure!
    /// </remarks>
    internal sealed class TracingOpcodes : SystemComponentsApplication
    {
        /// <summary>
        /// Every opcode in this class is stamped with this component value; changing it moves all
        /// of them into a different component.
        /// </summary>
        const Component COMPONENT = SystemComponentsApplication.Component.IrwBasis;


        /// <summary>
        /// The private constructor keeps the class from being instantiated; it is only a holder for
        /// static opcode fields.
        /// </summary>
        private TracingOpcodes()
        {
            // non-instantiable constants class
        }


        /// <summary>The index of the module in this component</summary>
        private enum Module
        {
            /// <summary>
            /// The module numbers are written into every opcode built by Create, so changing an
            /// existing value changes the identity of every opcode of that module. New modules take
            /// a fresh number; 19 and 20 are not used by any member here.
            /// </summary>
            None = 0,
            /// <summary>
            /// Launcher opcodes: AppMain uses code 1 and AppStart uses code 2.
            /// </summary>
            Launcher = 1,
            /// <summary>
            /// UseCaseLauncher has a single opcode, Run, with code 3. Codes for the early modules
            /// continue the launcher numbering instead of starting again at 1.
            /// </summary>
            UseCaseLauncher = 2,
            AppProfileManager = 3,
            MainWorkItem = 4,
            PreloadWorkItem = 5,
            ActionManagerHelper = 6,
            /// <summary>
            /// Refresh uses codes 15 to 18 and 28 to 31. Code 28 is also used by AppProfileManager,
            /// and code 36 by both ShellManager and AppAreaWorkItem. This is allowed because the
            /// module is part of the opcode.
            /// </summary>
            Refresh = 7,
            MainContextManager = 8,
            ShellManager = 9,
            StatusAdapter = 10,
            /// <summary>
            /// LicWorkItem uses codes 23, 24 and 38. A new code for an existing module goes after
            /// the highest code used so far, in line with the remark on the class.
            /// </summary>
            LicWorkItem = 11,
            Actions = 12,
            /// <summary>
            /// DiagMessages, KonfigManager, MemWatchWorkItem and later modules start their own
            /// codes again at 1, so a code is only meaningful together with its module.
            /// </summary>
            DiagMessages = 13,
            AppAreaWorkItem = 14,
            KonfigManager = 15,
            MemWatchWorkItem = 16,
            /// <summary>
            /// EnvironmentService uses codes 1 to 8 for reading the configuration database and
            /// getting data paths; ReReadConfigDB is the last, with code 8.
            /// </summary>
            EnvironmentService = 17,
            ServiceMessagesWorkItem = 18,
            /// <summary>
            /// ImplementationManager is numbered 21, so it does not follow straight on from
            /// ServiceMessagesWorkItem at 18.
            /// </summary>
            ImplementationManager = 21,
            LexinformSlotWorkItem = 22,
            IrwBasisExecutionEnv = 23,
            ProCheckWorkItem = 24,
            /// <summary>
            /// StorageProvider is the highest module index so far; a new module should take a
            /// number above it rather than reuse a gap, unless that gap is known to be free.
            /// </summary>
            StorageProvider = 25,
        }


        /// <summary>
        /// Packs every opcode into one value: domain System, area IrwBasis, this component, the
        /// module index and the per-module code, with no tags. Two opcodes collide only when module
        /// and code are both equal, so a code number may repeat across modules (LoadConfig and
        /// CheckMem both use 1) but must stay unique within one module.
        /// </summary>
        private static OPCode Create(Module module, int code)
        {
            // The module enum and the component constant are cast to int here, so their numeric
            // values, not their names, end up in the opcode.
            return new OPCode(OPDomain.System, (int)OPArea.IrwBasis, (int)COMPONENT, (int)module, code, OPCodeTags.None);
        }


        /// <summary>Application start.</summary>
        public static readonly OPCode AppMain = Create(Module.Launcher, 1);
        /// <summary>Pre-initialization.</summary>
        public static readonly OPCode AppStart = Create(Module.Launcher, 2);

        /// <summary>Running the first work item.</summary>
        public static readonly OPCode Run = Create(Module.UseCaseLauncher, 3);

        /// <summary>Running the <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.AppProfileManagerWorkItem" />.</summary>
        public static readonly OPCode RunStartupWI = Create(Module.AppProfileManager, 4);
        /// <summary>The <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.AppProfileManagerWorkItem.GetStartup" /> fetched the usecase.</summary>
        public static readonly OPCode GetWorkItem = Create(Module.AppProfileManager, 27);
        /// <summary>The <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.AppProfileManagerWorkItem.ResolveComponentPlugInRef" /> for the fetched usecase succeeded.</summary>
        public static readonly OPCode ResolveComponentPlugInRef = Create(Module.AppProfileManager, 28);

        /// <summary>Running the <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.MainWorkItem" />.</summary>
        public static readonly OPCode RunMainWI = Create(Module.MainWorkItem, 5);
        /// <summary>Starting the <see cref="Torderel.Irw.SystemComponents.ProgramLink" />.</summary>
        public static readonly OPCode ProgramLinkStart = Create(Module.MainWorkItem, 6);
        /// <summary>ProgramLink version compare started.</summary>
        public static readonly OPCode ProgramLinkCompare = Create(Module.MainWorkItem, 7);

        /// <summary>Running the <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.PreloadWorkItem" />.</summary>
        public static readonly OPCode Preload = Create(Module.PreloadWorkItem, 8);

        /// <summary>WorkStep ShellWSCreated OnCreateUseCaseUICompleted started.</summary>
        public static readonly OPCode ShellWSCreated = Create(Module.ActionManagerHelper, 9);
        /// <summary>WorkStep ShellWSActivated OnActivateUseCaseUICompleted started.</summary>
        public static readonly OPCode ShellWSActivated = Create(Module.ActionManagerHelper, 10);
        /// <summary>WorkStep ShellWSDeactivated OnDeactivateUseCaseUICompleted started.</summary>
        public static readonly OPCode ShellWSDeactivated = Create(Module.ActionManagerHelper, 11);
        /// <summary>WorkStep ShellWSShown OnShowUseCaseUICompleted started.</summary>
        public static readonly OPCode ShellWSShown = Create(Module.ActionManagerHelper, 12);
        /// <summary>WorkStep ShellWSClosing OnUseCaseUIDisposing started.</summary>
        public static readonly OPCode ShellWSClosing = Create(Module.ActionManagerHelper, 13);
        /// <summary>WorkStep ActionManager activated.</summary>
        public static readonly OPCode HandleActivated = Create(Module.ActionManagerHelper, 14);
        /// <summary>UseCase source host form activated.</summary>
        public static readonly OPCode ActionSourceHostActivated = Create(Module.ActionManagerHelper, 32);
        /// <summary>UseCase source host form deactivated.</summary>
        public static readonly OPCode ActionSourceHostDeactivated = Create(Module.ActionManagerHelper, 33);
        /// <summary>ShellWSActivated reactivates the use cases.</summary>
        public static readonly OPCode ReactivateUseCase = Create(Module.ActionManagerHelper, 37);

        /// <summary>WorkStep ContextRefresh OnRefreshContextData started.</summary>
        public static readonly OPCode ContextRefresh = Create(Module.Refresh, 15);
        /// <summary>WorkStep ContextRefreshActivated OnRefreshContextDataDependent started.</summary>
        public static readonly OPCode ContextRefreshActivated = Create(Module.Refresh, 16);
        /// <summary>WorkStep BestandRefresh OnRefreshBestandData started.</summary>
        public static readonly OPCode BestandRefresh = Create(Module.Refresh, 17);
        /// <summary>WorkStep BestandRefreshActivated OnRefreshBestandDataDependent started.</summary>
        public static readonly OPCode BestandRefreshActivated = Create(Module.Refresh, 18);
        /// <summary>WorkStep BestandRefreshPublish of the refresh manager started.</summary>
        public static readonly OPCode BestandRefreshPublish = Create(Module.Refresh, 28);
        /// <summary>WorkStep BestandRefreshSuspend of the refresh manager started.</summary>
        public static readonly OPCode BestandRefreshSuspend = Create(Module.Refresh, 29);
        /// <summary>WorkStep BestandRefreshResume of the refresh manager started.</summary>
        public static readonly OPCode BestandRefreshResume = Create(Module.Refresh, 30);
        /// <summary>WorkStep BestandRefreshNextShellActivate of the refresh manager started.</summary>
        public static readonly OPCode BestandRefreshNextShellActivate = Create(Module.Refresh, 31);

        /// <summary>The ChangeOrMod event occured.</summary>
        public static readonly OPCode ChangeOrMod = Create(Module.MainContextManager, 19);

        /// <summary>Leaving a tab.</summary>
        public static readonly OPCode MdiTabActivating = Create(Module.ShellManager, 20);
        /// <summary>WorkStep UpdateUseCaseActions (update use cases after OnSmartPartActionHierarchyChanging) started.</summary>
        public static readonly OPCode UpdateUseCaseActions = Create(Module.ShellManager, 34);
        /// <summary>WorkStep UpdateSmartPartActionHierarchy (update smart parts after OnSmartPartActionHierarchyChanging) started.</summary>
        public static readonly OPCode UpdateSmartPartActionHierarchy = Create(Module.ShellManager, 36);

        /// <summary>Start updating a delayed command bar.</summary>
        public static readonly OPCode UpdateDelayedCommandBar = Create(Module.StatusAdapter, 21);
        /// <summary>Start updating a delayed tree.</summary>
        public static readonly OPCode UpdateDelayedTree = Create(Module.StatusAdapter, 22);

        /// <summary>Running the <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.LicWorkItem" />.</summary>
        public static readonly OPCode CheckLic = Create(Module.LicWorkItem, 23);
        /// <summary>Releasing the license.</summary>
        public static readonly OPCode ReleaseLic = Create(Module.LicWorkItem, 24);
        /// <summary>Running the license with license manager.</summary>
        public static readonly OPCode ManageLic = Create(Module.LicWorkItem, 38);

        /// <summary>Applying the action settings from the tree.</summary>
        public static readonly OPCode ExecuteTree = Create(Module.Actions, 25);
        /// <summary>Applying the action settings from the command bar.</summary>
        public static readonly OPCode ExecuteCommandBar = Create(Module.Actions, 26);

        /// <summary>Creating the smart parts of the item explorer.</summary>
        public static readonly OPCode RunItemExplorer = Create(Module.AppAreaWorkItem, 35);
        /// <summary>Removing the additions to the commands/tree.</summary>
        public static readonly OPCode RemoveDynamic = Create(Module.AppAreaWorkItem, 36);

        /// <summary>BeginInvoke window message.</summary>
        public static readonly OPCode CALLWNDPROC = Create(Module.DiagMessages, 1);
        /// <summary>End of BeginInvoke window message.</summary>
        public static readonly OPCode CALLWNDPROCRET = Create(Module.DiagMessages, 2);
        /// <summary>Any other window message.</summary>
        public static readonly OPCode GETMESSAGE = Create(Module.DiagMessages, 3);

        /// <summary>Loading of the configuration has begun.</summary>
        public static readonly OPCode LoadConfig = Create(Module.KonfigManager, 1);
        /// <summary>Build a menu template.</summary>
        public static readonly OPCode BuildMenuTemplate = Create(Module.KonfigManager, 2);
        /// <summary>Build a toolbar template.</summary>
        public static readonly OPCode BuildToolbarTemplate = Create(Module.KonfigManager, 3);
        /// <summary>Build a tree template.</summary>
        public static readonly OPCode BuildTreeTemplate = Create(Module.KonfigManager, 4);

        /// <summary>Checking the memory usage.</summary>
        public static readonly OPCode CheckMem = Create(Module.MemWatchWorkItem, 1);

        /// <summary>Starting the <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.ServiceMessagesWorkItem.Register" />.</summary>
        public static readonly OPCode ServiceMessageRegister = Create(Module.ServiceMessagesWorkItem, 1);
        /// <summary>Starting the <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.ServiceMessagesWorkItem.Unregister" />.</summary>
        public static readonly OPCode ServiceMessageUnregister = Create(Module.ServiceMessagesWorkItem, 2);

        /// <summary>Read in the configuration database.</summary>
        public static readonly OPCode ReadConfigDB = Create(Module.EnvironmentService, 1);
        /// <summary>Read out the installed applications.</summary>
        public static readonly OPCode ReadPackage = Create(Module.EnvironmentService, 2);
        /// <summary>Read out the installed components.</summary>
        public static readonly OPCode ReadComponent = Create(Module.EnvironmentService, 3);
        /// <summary>Check for the partial result simulation.</summary>
        public static readonly OPCode CheckDerivatSimulation = Create(Module.EnvironmentService, 4);
        /// <summary>Get a data path.</summary>
        public static readonly OPCode GetDataPath = Create(Module.EnvironmentService, 5);
        /// <summary>Get the data path list.</summary>
        public static readonly OPCode GetDataPathList = Create(Module.EnvironmentService, 6);
        /// <summary>Get the data path info list.</summary>
        public static readonly OPCode GetDataPathInfoList = Create(Module.EnvironmentService, 7);
        /// <summary>Reread the configuration database.</summary>
        public static readonly OPCode ReReadConfigDB = Create(Module.EnvironmentService, 8);

        /// <summary>Register a new implementation library.</summary>
        public static readonly OPCode Register = Create(Module.ImplementationManager, 1);
        /// <summary>Unregister an implementation library.</summary>
        public static readonly OPCode Unregister = Create(Module.ImplementationManager, 2);
        /// <summary>Start to fetch an implementation instance.</summary>
        public static readonly OPCode GetInstance = Create(Module.ImplementationManager, 3);

        /// <summary>Check if the <see cref="Torderel.Irw.Base.LexinformSlot.Slot" /> is present and create it, if 
        /// not.</summary>
        public static readonly OPCode InitLexinformSlot = Create(Module.LexinformSlotWorkItem, 1);
        /// <summary>Prepare the <see cref="Torderel.Irw.Base.LexinformSlot.Slot" /> for a direct change to the
        /// Lexinform use case ("Besondere Zusatzdaten können auf der Registerkarte 'SBZ' verwaltet werden!").</summary>
        public static readonly OPCode LexinformSlotActivating = Create(Module.LexinformSlotWorkItem, 2);

        /// <summary>Start executing a Dll function.</summary>
        public static readonly OPCode ExecuteVgsFunction = Create(Module.IrwBasisExecutionEnv, 1);
        /// <summary>Stored Dll function state.</summary>
        public static readonly OPCode StoreExecutingVgsFunction = Create(Module.IrwBasisExecutionEnv, 2);
        /// <summary>Dll function finished.</summary>
        public static readonly OPCode FunctionVgsFinished = Create(Module.IrwBasisExecutionEnv, 3);

        /// <summary>Start with procheck.vgs.</summary>
        public static readonly OPCode StartVgs = Create(Module.ProCheckWorkItem, 1);
        /// <summary>After the start with procheck.vgs.</summary>
        public static readonly OPCode InitVgs = Create(Module.ProCheckWorkItem, 2);

        /// <summary>Start creating error messages.</summary>
        public static readonly OPCode IrwXmlDBStorageManager = Create(Module.StorageProvider, 1);
    }
}
