namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent
{
    /// <summary>
    /// Contains the operation's points for the module data access dependent 
    /// base of the system component.
    /// </summary>
    internal sealed class DataAccessDependentOPCodes : Torderel.Irw.Kernel.SystemComponentsApplication
    {
        /// <summary>
        /// Erkennung der Komponente
        /// </summary>
        private const Component COMPONENT = 
            Component.DataAccessDependentBase;


        /// <summary>
        /// Prevents instances of this class.
        /// </summary>
        private DataAccessDependentOPCodes()
        {
        }


        /// <summary>
        /// Creates a new instance of 
        /// <see cref="Framework.Diagnostics.RealTimeTracing.OPCode"/>.
        /// </summary>
        /// <param name="module">Modules of the component, see 
        /// <see cref="Module"/>.</param>
        /// <param name="code">Code of the operation's point.</param>
        /// <returns>A new instance of 
        /// <see cref="Framework.Diagnostics.RealTimeTracing.OPCode"/></returns>
        private static Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Create(Module module, int code)
        {
            // Only Module.VirtualReading is in use, with codes 1 and 2 for the portionizer points;
            // None stays unused as the zero value. Uniqueness comes from COMPONENT being
            // DataAccessDependentBase combined with module and code.
            return new Torderel.Framework.Diagnostics.RealTimeTracing.OPCode(
                Torderel.Framework.Diagnostics.RealTimeTracing.OPDomain.SYSCOMP_APPLICATION, 
                SYSTEM_COMPONENT_APPLICATION_VERSION, (int)COMPONENT, (int)module,
                code, 
                Torderel.Framework.Diagnostics.RealTimeTracing.OPCodeTags.None);
        }


        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.VirtualReading"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Portionizer = Create(Module.VirtualReading, 1);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.VirtualReading"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            PortionizerChooser = Create(Module.VirtualReading, 2);


        /// <summary>
        /// Contains the modules of the component.
        /// </summary>
        private enum Module : int
        {
            /// <summary>
            /// No specific module.
            /// </summary>
            None = 0,

            /// <summary>
            /// Module for the virtual reading services.
            /// </summary>
            VirtualReading = 1
        }
    }
}
