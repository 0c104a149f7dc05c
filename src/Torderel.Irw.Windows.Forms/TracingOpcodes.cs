/*
 * Builds a fixed set of tracing opcodes as public static read-only fields, each made once through
 * one factory that fills in the shared domain, application, component and tags, so each entry
 * gives only a module and a code.
 */
using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.Windows.Forms
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    internal sealed class TracingOpcodes : DefaultApplication
    {
        /// <summary>
        /// Each value is cast to int for the opcode's module slot, so changing one changes every
        /// opcode created with that module.
        /// </summary>
        private enum Module
        {
            None = 0,
            UserControlBase = 1,
            GridListBrowserExtensions = 2,
        }

        /// <summary>
        /// Shared by every opcode in this class and cast to int for the component slot.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "COMPONENT")]
        private const Component COMPONENT = Component.TorderelIrwBasis;


        /// <summary>
        /// Only module and code vary; the domain, an application of None and tags of None are the
        /// same for all entries.
        /// </summary>
        private static OPCode Create(Module module, int code)
        {
            return new OPCode(OPDomain.Torderel, (int)OPApplication.None, (int)COMPONENT, (int)module, code, OPCodeTags.None);
        }


        /// <summary>
        /// The user control opcodes take codes 1 to 5.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode Enter = Create(Module.UserControlBase, 1);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode Leave = Create(Module.UserControlBase, 2);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode Load = Create(Module.UserControlBase, 3);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode Common = Create(Module.UserControlBase, 4);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode Clipboard = Create(Module.UserControlBase, 5);

        /// <summary>
        /// Codes continue from 6 rather than restarting at 1, so no code repeats across the two
        /// modules.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode GlbExtensionsPrintList = Create(Module.GridListBrowserExtensions, 6);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode GlbExtensionsCopyAllRows = Create(Module.GridListBrowserExtensions, 7);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode GlbExtensionsCopySelectedRows = Create(Module.GridListBrowserExtensions, 8);
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        public static readonly OPCode GlbExtensionsExportToExcel = Create(Module.GridListBrowserExtensions, 9);
    }
}
