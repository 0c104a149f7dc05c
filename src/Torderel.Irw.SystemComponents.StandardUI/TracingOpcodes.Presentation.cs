using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.StandardUI
{
    /// <summary>
    /// Tracing OpCodes for the SystemComponentsApplication component.
    /// </summary>
    internal sealed class TracingOpcodes : SystemComponentsApplication
    {
        #region Private Consts

        /// <summary>
        /// Being a const, this value is already available to the static field initialisers below,
        /// whatever their order.
        /// </summary>
        private const Component COMPONENT = Component.CcoStandardUI;

        #endregion Private Consts

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TracingOpcodes"/> class to prevent other codes from instantiating.
        /// </summary>
        private TracingOpcodes()
        { }

        #endregion Constructor

        #region Tracing Modules

        /// <summary>
        /// Enumeration of SystemComponentsApplication tracing modules.
        /// </summary>
        private enum Module
        {
            /// <summary>
            /// Not Set (Module must be >=1, otherwise Tracing fails!)
            /// </summary>
            None = 0,

            /// <summary>
            /// Module of ToolWindows.
            /// </summary>
            ToolWindows,

            /// <summary>
            /// Module of WaitDialogManager.
            /// </summary>
            WaitDialogManager,
        }

        /// <summary>
        /// Creates an OPCode.
        /// </summary>
        /// <param name="module">The tracing module.</param>
        /// <param name="code">The tracing event code (within the given module).</param>
        /// <returns>The OPCode.</returns>
        private static OPCode Create(Module module, int code)
        {
            // The module is cast straight into the code and must be at least 1, so Module.None is
            // never passed. Each event code should stay unique within its module.
            return new OPCode(OPDomain.NGIN20XX, 2, (int)COMPONENT, (int)module, code, OPCodeTags.None);
        }

        #endregion Tracing Modules

        #region Codes

        #region ToolWindows

        /// <summary>
        /// Attaching a HostToolWindow to a host.
        /// </summary>
        public static readonly OPCode AttachHost = Create(Module.ToolWindows, 0);

        #endregion ToolWindows

        #region WaitDialogManager

        /// <summary>
        /// Creating WaitDialog in new thread.
        /// </summary>
        public static readonly OPCode CreateOwnThread = Create(Module.WaitDialogManager, 1);

        /// <summary>
        /// Creating BackgroundWaitDialog in new thread.
        /// </summary>
        public static readonly OPCode CreateBackgroundThread = Create(Module.WaitDialogManager, 2);

        /// <summary>
        /// Creating WaitDialog in current thread.
        /// </summary>
        public static readonly OPCode CreateSameThread = Create(Module.WaitDialogManager, 3);

        /// <summary>
        /// WaitDialog base.
        /// </summary>
        public static readonly OPCode WaitDialogBase = Create(Module.WaitDialogManager, 4);

        /// <summary>
        /// Creating WaitDialog for asynchronous operations.
        /// </summary>
        public static readonly OPCode CreateForAsyncOperations = Create(Module.WaitDialogManager, 5);

        #endregion WaitDialogManager

        #endregion Codes
    }
}
