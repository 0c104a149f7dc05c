/*
 * Defines the trace point codes of the Reports component as one static OPCode per trace point,
 * grouped by module. Create builds each code from the IRW domain, the Reports component, a module
 * number and a per-module code number. A trace point is therefore identified by its module/code
 * pair; e.g. PresentationCommon is module 4, code 4. The private constructor blocks instances, so
 * callers use the fields directly, as the presentation views do when tracing settings errors.
 */
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.Reports
{
    /// <summary>
    /// Klasse für die Iwf-Tracepunkte. Stellt alle Tracepunkte der Komponente
    /// im Enumeration OPCOde zur Verfügung.
    /// </summary>
    /// <seealso cref="Torderel.Irw.Kernel.SystemComponentsApplication"/>
    /// <seealso cref="Torderel.Framework.Diagnostics.RealTimeTracing.OPCode"/>
    internal sealed class ReportsOPCodes : SystemComponentsApplication
    {
        #region constants
        private const Component COMPONENT = Component.Reports;
        #endregion constants
        #region Module(s)
        /// <summary>
        /// TP-Module
        /// </summary>
        private enum Module
        {
            /// <summary>
            /// Each module number is part of every code in that module, so changing one renumbers
            /// all of its trace points.
            /// </summary>
            None = 0,
            Kernel = 1,
            Engines = 2,
            PrintManager = 3,
            Presentation = 4,
            Workflow = 5,
        }
        #endregion Module(s)

        private ReportsOPCodes()
        {
        }

        /// <summary>
        /// Code numbers must stay unique within a module; Kernel uses 1 to 6.
        /// </summary>
        public static readonly OPCode Common = Create(Module.Kernel, 1);
        public static readonly OPCode XMLAccess = Create(Module.Kernel, 2);
        public static readonly OPCode ReportServer = Create(Module.Kernel, 3);
        public static readonly OPCode CallThird = Create(Module.Kernel, 4);
        public static readonly OPCode Variablen = Create(Module.Kernel, 5);
        public static readonly OPCode Timer = Create(Module.Kernel, 6);

        public static readonly OPCode Workflow = Create(Module.Workflow, 1);
        public static readonly OPCode CallExternal = Create(Module.Workflow, 2);

        public static readonly OPCode EnginesCommon = Create(Module.Engines, 1);
        public static readonly OPCode EngineException = Create(Module.Engines, 2);
        public static readonly OPCode Crystal = Create(Module.Engines, 3);

        public static readonly OPCode PrintManagerCommon = Create(Module.PrintManager, 1);

        /// <summary>
        /// Presentation uses 1 to 4, with the common code numbered 4.
        /// </summary>
        public static readonly OPCode PresentationCommon = Create(Module.Presentation, 4);
        public static readonly OPCode UIPropsCommon = Create(Module.Presentation, 1);
        public static readonly OPCode UIPropsWorkflow = Create(Module.Presentation, 2);
        public static readonly OPCode UIPropsElements = Create(Module.Presentation, 3);

        private static OPCode Create(Module module, int code)
        {
            // Every code shares OPDomain.IRW, the literal 2, the Reports component and no tags;
            // only module and code vary.
            return new OPCode(OPDomain.IRW, 2, (int)COMPONENT, (int)module, code, OPCodeTags.None);
        }

    }
}
