namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent
{
    /// <summary>
    /// Contains the operation's points for the module Access Manager.
    /// </summary>
    internal sealed class AccessManagerOPCodes : Torderel.Irw.Kernel.SystemComponentsApplication
    {
        /// <summary>
        /// Erkennung der Komponente
        /// </summary>
        private const Component COMPONENT = Component.AccessManager;


        /// <summary>
        /// Prevents instances of this class.
        /// </summary>
        private AccessManagerOPCodes()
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
            // Each operation point is the tuple of application domain, the inherited
            // SYSTEM_COMPONENT_APPLICATION_VERSION, this class's COMPONENT, the module and the
            // code. Codes only need to be unique within one module: Manager (Object, 1) and
            // GetLockWI (Service, 1) share the code 1 but differ by module, so a new code must not
            // reuse a pair already taken in the same module. All points of this class carry
            // OPCodeTags.None. The public fields are static readonly and are built once through
            // this factory when the class is initialized, so every trace of the same point refers
            // to the same instance. Module.None is never passed here; a value added to Module only
            // becomes traceable once a field is created with it.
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
            Lock = Create(Module.Object, 3);

        
        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Service"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            GetLockWI = Create(Module.Service, 1);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Service"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            GetLock = Create(Module.Service, 2);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Service"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            GetLockInfo = Create(Module.Service, 3);

        
        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Configuration"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Initialize = Create(Module.Configuration, 1);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Configuration"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            SetConfig = Create(Module.Configuration, 2);

        /// <summary>
        /// Describes a collection of OPCodes (module 
        /// <see cref="Module.Configuration"/>).
        /// </summary>
        public static readonly Torderel.Framework.Diagnostics.RealTimeTracing.OPCode
            Default = Create(Module.Configuration, 3);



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
            /// Contains the operation points for the configuration of the component.
            /// </summary>
            Configuration = 3
        }
    }
}
