namespace Torderel.Irw.SystemComponents.IrwDruck
{
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using SystemComponentsApplication = Irw.Kernel.SystemComponentsApplication;

    /// <summary>
    /// Opcodes für die IrwDruck SystemComponents
    /// </summary>
    public sealed class ReportsOpcodes : SystemComponentsApplication
    {
        private const SystemComponentsApplication.Component COMPONENT = SystemComponentsApplication.Component.IrwDruck;

        /// <summary>
        /// These numbers go straight into each opcode, so renumbering a member changes the opcodes
        /// already raised for that module.
        /// </summary>
        private enum Module
        {
            Kernel = 1,
            Presentation = 2,
            Business = 3,
            Workflow = 4
        }

        /// <summary>
        /// The class holds only static members, so it is never instantiated.
        /// </summary>
        private ReportsOpcodes()
        { }

        /// <summary>
        /// Erstellt einen Opcode
        /// </summary>
        /// <param name="module">Modul (Kernel, Präsentation, Bußiness, Workflow)</param>
        /// <param name="code">Code</param>
        /// <returns></returns>
        private static OPCode Create(Module module, int code)
        {
            // The domain and the fixed second argument are the same for every opcode here. Only
            // the module and code vary, so the four error opcodes, which all use code 1, differ
            // only by module number.
            return new OPCode(OPDomain.Application, 2, (int)COMPONENT, (int)module, code);
        }

        /// <summary>
        /// Opcode KernelError
        /// </summary>
        public static readonly OPCode KernelErrors = Create(Module.Kernel, 1);
        /// <summary>
        /// Opcode PresentationError
        /// </summary>
        public static readonly OPCode PresentationErrors = Create(Module.Presentation, 1);
        /// <summary>
        /// Opcode BusinessError
        /// </summary>
        public static readonly OPCode BusinessErrors = Create(Module.Business, 1);
        /// <summary>
        /// Opcode WorkflowError
        /// </summary>
        public static readonly OPCode WorkflowErrors = Create(Module.Workflow, 1);
    }
}
