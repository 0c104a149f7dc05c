/*
 * Declares the trace opcodes of the standard UI component as static fields, each built once by
 * Create from a module and a per-module code.
 */
using System;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.StandardUI
{
    sealed internal class TracingOpcodes : SystemComponentsApplication
    {
        const Component COMPONENT = Component.Torderel_Irw_SystemComponents_StandardUI;

		private TracingOpcodes()
		{
		}

		/// <summary>
		/// All opcodes share domain Irw, the value 2 and this component's number, so only module
		/// and code tell them apart; for example, CreateSameThread is module WaitDialogManager (2),
		/// code 3.
		/// </summary>
		private static OPCode Create(Module module, Int32 code)
		{
			return new OPCode(OPDomain.Irw, 2, (Int32)COMPONENT, (Int32)module, code, OPCodeTags.None);
		}

        /// <summary>
        /// Module values become the fourth opcode part; no opcode here uses None (0).
        /// </summary>
        private enum Module
        {
            None = 0,
			ToolWindows = 1,
			WaitDialogManager = 2,
        }

		/// <summary>
		/// The only ToolWindows opcode, with code 0; the WaitDialogManager opcodes are numbered 1
		/// to 5.
		/// </summary>
		public static readonly OPCode AttachHost = Create(Module.ToolWindows, 0);

		/// <summary>
		/// {0} 1: Threadname; 2: WaitDialog-Instance-Data
		/// </summary>
		public static readonly OPCode CreateOwnThread			= Create(Module.WaitDialogManager, 1);

		/// <summary>
		/// {0} 1: Threadname; 2: WaitDialog-Instance-Data
		/// </summary>
		public static readonly OPCode CreateBackgroundThread	= Create(Module.WaitDialogManager, 2);

		/// <summary>
		/// {0} 1: Threadname; 2: WaitDialog-Instance-Data
		/// </summary>
		public static readonly OPCode CreateSameThread			= Create(Module.WaitDialogManager, 3);

		/// <summary>
		/// {0} 1: Waitdialog is async operation
		/// </summary>
		public static readonly OPCode WaitDialogBase			= Create(Module.WaitDialogManager, 4);

		/// <summary>
		/// {0} 1: progress state
		/// </summary>
		public static readonly OPCode CreateForAsyncOperations  = Create(Module.WaitDialogManager, 5);
    }
}
