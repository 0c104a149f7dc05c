using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the program's services.
    /// </summary>
    public class ServiceBase : IDisposable
    {
        /// <summary>Whether the service was disposed.</summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>Disposes the service.</summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Marks the service as disposed.</summary>
        /// <param name="disposing">Whether called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            this.IsDisposed = true;
        }
    }
}
