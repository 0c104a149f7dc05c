namespace Torderel.Irw.SystemComponents.Reports
{
    #region Usings

    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Irw.Kernel;

    #endregion
    
    /// <summary>
    /// Contains all defined Reports OPCodes.
    /// </summary>
    internal sealed class ReportsOPCodes : SystemComponentsApplication
    {
        /// <summary>
        /// Reports System Component
        /// </summary>
        private const SystemComponentsApplication.Component COMPONENT = SystemComponentsApplication.Component.ReportServer;

        /// <summary>
        /// Module numbers are the fourth part of every code, so existing members must keep their
        /// values; append new modules at the end.
        /// </summary>
        private enum Module
        {
            /// <summary>
            /// None takes 0 and is never passed to Create, so no code in this class has module 0.
            /// </summary>
            None,
            Kernel = 1,
            Engines,
            PrintManager,
            Presentation,
            Workflow
        }

        // Private, because static class members will be initalised on first usage!
        private ReportsOPCodes()
        {
        }

        /// <summary>
        /// Each code combines the IRW domain, the fixed 2, the ReportServer component, the module
        /// number and the code number; only module and code vary here.
        /// </summary>
        private static OPCode Create(Module module, int code)
        {
            // The (module, code) pair must be unique within this class, otherwise two different
            // errors would trace under the same code.
            return new OPCode(OPDomain.IRW, 2, (int)COMPONENT, (int)module, code, OPCodeTags.None);
        }

        /// <summary>
        /// General Reports Exception
        /// </summary>
        public static readonly OPCode Common = Create(Module.Kernel, 1);

        /// <summary>
        /// XML Reports Access Exception
        /// </summary>
        public static readonly OPCode XMLAccess = Create(Module.Kernel, 2);

        /// <summary>
        /// Reserved for future extensions!
        /// Common Exceptions of the Report Server
        /// </summary>
        public static readonly OPCode ReportServer = Create(Module.Kernel, 3);

        /// <summary>
        /// Kernel codes run 1 to 6 in order; a new Kernel code should take 7.
        /// </summary>
        public static readonly OPCode CallThird = Create(Module.Kernel, 4);

        public static readonly OPCode Variablen = Create(Module.Kernel, 5);

        /// <summary>
        /// Timer is the highest Kernel code; keep the numbers contiguous when adding more.
        /// </summary>
        public static readonly OPCode Timer = Create(Module.Kernel, 6);

        // Workflow

        /// <summary>
        /// Common Exceptions in the Workflow
        /// </summary>
        public static readonly OPCode Workflow = Create(Module.Workflow, 1);

        /// <summary>
        /// Failures while calling external libaries
        /// </summary>
        public static readonly OPCode CallExternal = Create(Module.Workflow, 2);

        // Engines

        /// <summary>
        /// Common exceptions in dLO Engine
        /// </summary>
        public static readonly OPCode EnginesCommon = Create(Module.Engines, 1);

        /// <summary>
        /// Exceptions in dLO Engine
        /// </summary>
        public static readonly OPCode EngineException = Create(Module.Engines, 2);

        /// <summary>
        /// Crystal Reports Exception
        /// </summary>
        public static readonly OPCode Crystal = Create(Module.Engines, 3);

        // PrintManager

        /// <summary>
        /// Common PrintManager Exceptions
        /// </summary>
        public static readonly OPCode PrintManagerCommon = Create(Module.PrintManager, 1);

        // Presentation
        
        /// <summary>
        /// Common Presentation Exceptions.
        /// </summary>
        public static readonly OPCode PresentationCommon = Create(Module.Presentation, 4);

        /// <summary>
        /// Common UI Exceptions.
        /// </summary>
        public static readonly OPCode UIPropsCommon = Create(Module.Presentation, 1);
        
        /// <summary>
        /// Common Exceptions in the UI for the Workflow.
        /// </summary>
        public static readonly OPCode UIPropsWorkflow = Create(Module.Presentation, 2);
        
        /// <summary>
        /// Exceptions while loading the View/Colorizer Elements in UIProps.
        /// </summary>
        public static readonly OPCode UIPropsElements = Create(Module.Presentation, 3);
    }
}
