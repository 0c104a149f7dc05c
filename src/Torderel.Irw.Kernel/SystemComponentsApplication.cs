using Torderel.Irw.BusinessComponents;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the trace code definitions (OP codes) of the system components: the application
    /// part of their codes and the components they are given for.
    /// </summary>
    public abstract class SystemComponentsApplication : IrwDomain
    {
        /// <summary>The application part of the codes.</summary>
        protected const Application APPLICATION = Application.SysCmp;

        /// <summary>The version part of the codes of the system components (version 2, as the other components' codes).</summary>
        protected const int SYSTEM_COMPONENT_APPLICATION_VERSION = 2;

        /// <summary>Creates the definition.</summary>
        protected SystemComponentsApplication()
        {
        }

        /// <summary>The system components that define trace codes.</summary>
        protected enum Component
        {
            /// <summary>None.</summary>
            None = 0,

            /// <summary>The application frame.</summary>
            AppFrame,

            /// <summary>The standard UI.</summary>
            CcoStandardUI,

            /// <summary>The data access.</summary>
            Data,

            /// <summary>The basis.</summary>
            IrwBasis,

            /// <summary>The print designer and printing.</summary>
            IrwDruck,

            /// <summary>The database metadata.</summary>
            MetaData,

            /// <summary>The report server.</summary>
            ReportServer,

            /// <summary>The reports.</summary>
            Reports,

            /// <summary>The data system components.</summary>
            SystemComponentsData,

            /// <summary>The statement manager of the data system components.</summary>
            SystemComponentsDataStatementManager,

            /// <summary>The standard UI system component.</summary>
            Torderel_Irw_SystemComponents_StandardUI,

            /// <summary>The access manager.</summary>
            AccessManager,

            /// <summary>The booking session manager.</summary>
            BuchenSessionManager,

            /// <summary>The application frame's data access dependent part.</summary>
            DaSa_AppFrame,

            /// <summary>The base of the data access dependent components.</summary>
            DataAccessDependentBase
        }
    }
}
