using System;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the program's services.
    /// </summary>
    public class ServiceBase : IDisposable
    {
        /// <summary>Whether the service was disposed.</summary>
        protected bool IsDisposed { get; private set; }

        /// <summary>Writes an error of the service into the diagnostics log of the category.</summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The error.</param>
        protected void ServerTrace(string category, Exception exception)
        {
            Tracer.Error(category, exception, "{0}: {1}", this.GetType().FullName, exception == null ? string.Empty : exception.Message);
        }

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
