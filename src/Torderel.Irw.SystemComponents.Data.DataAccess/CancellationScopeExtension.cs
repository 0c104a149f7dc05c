using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// Keeps an operation registered with a cancel manager while it runs, so that the manager (for
    /// example on a timeout) can cancel it.
    /// </summary>
    internal static class CancellationScopeExtension
    {
        /// <summary>
        /// Registers the operation with the cancel manager until the returned scope is disposed.
        /// Without a cancel manager the scope does nothing.
        /// </summary>
        /// <param name="target">The running operation.</param>
        /// <param name="cancelManager">The cancel manager, or null.</param>
        /// <returns>The scope; dispose it when the operation has ended.</returns>
        public static IDisposable CancellationScope(this ICancelable target, ICancelManager cancelManager)
        {
            return new Scope(target, cancelManager);
        }

        private sealed class Scope : IDisposable
        {
            private readonly ICancelable target;
            private ICancelManager cancelManager;

            public Scope(ICancelable target, ICancelManager cancelManager)
            {
                this.target = target;
                this.cancelManager = cancelManager;
                if (cancelManager != null)
                {
                    cancelManager.RegisterForCancel(target);
                }
            }

            public void Dispose()
            {
                if (this.cancelManager != null)
                {
                    this.cancelManager.UnRegisterForCancel(this.target);
                    this.cancelManager = null;
                }
            }
        }
    }
}
