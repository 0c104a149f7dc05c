using System;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Provides interface for <see cref="ILeaseManager"/> that takes leases.
    /// </summary>
    public interface ILeaseResolver
    {
        /// <summary>
        /// Tries to acquire a lease.
        /// </summary>
        /// <param name="key">Identifier for the lease.</param>
        /// <returns>Returns a <see cref="Lease"/> or <c>null</c>.</returns>
        Lease? AcquireLease(String key);
    }
}
