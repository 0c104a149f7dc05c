using Torderel.Irw.BusinessComponents;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the trace code definitions (OP codes) of the basis components outside the system
    /// components.
    /// </summary>
    public abstract class DefaultApplication : IrwDomain
    {
        /// <summary>The application part of the codes.</summary>
        protected const Application APPLICATION = Application.Common;

        /// <summary>Creates the definition.</summary>
        protected DefaultApplication()
        {
        }

        /// <summary>The components that define trace codes.</summary>
        protected enum Component
        {
            /// <summary>None.</summary>
            None = 0,

            /// <summary>The basis (view binding, windows forms).</summary>
            TorderelIrwBasis
        }

        /// <summary>The application part of the codes that name no application.</summary>
        protected enum OPApplication
        {
            /// <summary>No application.</summary>
            None = 0
        }
    }
}
