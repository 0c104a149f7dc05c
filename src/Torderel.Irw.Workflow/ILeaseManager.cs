using System;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Provides an interface for aquiring a lease.
    /// </summary>
    public interface ILeaseManager
    {
        /// <summary>
        /// Tries to acquire a lease. Might return <c>null</c>.
        /// </summary>
        /// <param name="key">Identifier for the lease.</param>
        /// <returns>Returns a <see cref="Lease"/> or <c>null</c>.</returns>
        Lease? AcquireLease(String key);

        /// <summary>
        /// Registers an <see cref="ILeaseResolver"/> with the system.
        /// </summary>
        void Register(ILeaseResolver resolver);

        /// <summary>
        /// Unregisters an <see cref="ILeaseResolver"/> from the system.
        /// </summary>
        void Unregister(ILeaseResolver resolver);
    }
}
