/*
 * Defines the fixed trace codes that the reports components pass to Helper.TraceInfo and
 * Helper.TraceError for real-time analysis. Each static field is built once by Create from the
 * Reports component, a module and a number, so a code is identified by its module and number pair.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Reports
{
    /// <summary>
    /// Klasse, die alle relevanten Trace-Informationen für die RealTime-Analyse kapselt.
    /// </summary>
    internal sealed class ReportsOPCodes : SystemComponentsApplication
    {
        /// <summary>
        /// A constant, so it is available when the static fields below are initialized.
        /// </summary>
        private const Component COMPONENT = Component.Reports;

        /// <summary>
        /// Konstruktor
        /// </summary>
        private ReportsOPCodes() { }

        /// <summary>
        /// Erzeugt einen Trace-Code.
        /// </summary>
        /// <param name="module">Modul</param>
        /// <param name="code">num32</param>
        /// <returns>Trace-Code.</returns>
        private static OPCode Create(Module module, int code)
        {
            // Every code shares the SystemComponents domain, the fixed second argument 2 and the
            // Reports component; only module and number vary, e.g. Workflow is module 0x05 with
            // number 0x01.
            return new OPCode(
                OPDomain.SystemComponents,
                2,
                (int)COMPONENT,
                (int)module,
                code
            );
        }

        /// <summary>
        /// Modul Kernel
        /// </summary>
        public static readonly OPCode Common = Create(Module.Kernel, 0x01);
        public static readonly OPCode XMLAccess = Create(Module.Kernel, 0x02);
        public static readonly OPCode ReportServer = Create(Module.Kernel, 0x03);
        public static readonly OPCode CallThird = Create(Module.Kernel, 0x04);
        public static readonly OPCode Variablen = Create(Module.Kernel, 0x05);
        public static readonly OPCode Timer = Create(Module.Kernel, 0x06);

        /// <summary>
        /// Modul Workflow
        /// </summary>
        public static readonly OPCode Workflow = Create(Module.Workflow, 0x01);
        public static readonly OPCode CallExternal = Create(Module.Workflow, 0x02);

        /// <summary>
        /// Modul Engines
        /// </summary>
        public static readonly OPCode EnginesCommon = Create(Module.Engines, 0x01);
        public static readonly OPCode EngineException = Create(Module.Engines, 0x02);
        public static readonly OPCode Crystal = Create(Module.Engines, 0x03);

        /// <summary>
        /// Modul PrintManager
        /// </summary>
        public static readonly OPCode PrintManagerCommon = Create(Module.PrintManager, 0x01);

        /// <summary>
        /// Modul Presentation
        /// </summary>
        public static readonly OPCode PresentationCommon = Create(Module.Presentation, 0x04);
        /// <summary>
        /// Numbers within a module need not follow declaration order: PresentationCommon takes 0x04
        /// and the UIProps codes take 0x01 to 0x03.
        /// </summary>
        public static readonly OPCode UIPropsCommon = Create(Module.Presentation, 0x01);
        public static readonly OPCode UIPropsWorkflow = Create(Module.Presentation, 0x02);
        public static readonly OPCode UIPropsElements = Create(Module.Presentation, 0x03);

        /// <summary>
        /// Modul
        /// </summary>
        private enum Module
            : int
        {
            /// <summary>
            /// These numeric values are cast to int and become part of each code, so changing one
            /// changes every code of that module.
            /// </summary>
            None = 0x00,
            Kernel = 0x01,
            Engines = 0x02,
            PrintManager = 0x03,
            Presentation = 0x04,
            Workflow = 0x05,
        }

    }
}
