namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent
{
    /// <summary>
    /// Contains the operation's points for the module boeking session.
    /// </summary>
    internal sealed class BuchenSessionOPCodes : Torderel.Irw.Kernel.SystemComponentsApplication
    {
        /// <summary>
        /// Erkennung der Komponente
        /// </summary>
#pragma warning disable 169
        private const Component COMPONENT = Component.BuchenSessionManager;
#pragma warning restore 169

        /// <summary>
        /// Prevents instances of this class.
        /// </summary>
        private BuchenSessionOPCodes()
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
            return new Torderel.Framework.Diagnostics.RealTimeTracing.OPCode(
                Torderel.Framework.Diagnostics.RealTimeTracing.OPDomain.SYSCOMP_APPLICATION, 
                SYSTEM_COMPONENT_APPLICATION_VERSION, (int)COMPONENT, (int)module,
                code,
                Torderel.Framework.Diagnostics.RealTimeTracing.OPCodeTags.None);
        }


        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Object"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Manager = Create(Module.Object, 1);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Object"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Connection = Create(Module.Object, 2);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Object"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Session = Create(Module.Object, 3);


        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Service"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            GetSession = Create(Module.Service, 1);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Service"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            CheckAbort = Create(Module.Service, 2);


        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Session"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Close = Create(Module.Session, 1);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Session"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Commit = Create(Module.Session, 2);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Session"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            GetVkz = Create(Module.Session, 3);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Session"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Enter = Create(Module.Session, 4);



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
            /// Module for the object oriented interface.
            /// </summary>
            Object = 1,

            /// <summary>
            /// Module for the service oriented interface.
            /// </summary>
            Service = 2,

            /// <summary>
            /// Module for the buchen session.
            /// </summary>
            Session = 3
        }
    }
}
