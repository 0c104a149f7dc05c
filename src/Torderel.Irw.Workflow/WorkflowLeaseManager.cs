/*
 * Keeps a list of lease resolvers behind a reader-writer lock. For a key, it asks the resolvers in
 * registration order and returns the first lease that has a value, or null if none does.
 * Registering and unregistering take the writer lock, so they wait while a lookup is running.
 */
namespace Torderel.Irw.Workflow
{
    using System.Collections.Generic;
    using System.Threading;
    using Torderel.Framework.ServiceBus.Crosscut;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.PlugInModel;

    [Service(typeof(ILeaseManager))]
    public class WorkflowLeaseManager : ILeaseManager
    {
        private readonly ReaderWriterLock readerWriterLock = new ReaderWriterLock();

        private readonly List<ILeaseResolver> resolvers = new List<ILeaseResolver>();

        /// <summary>
        /// In milliseconds, so each acquire waits up to 60 seconds. ReaderWriterLock throws
        /// ApplicationException when the wait times out.
        /// </summary>
        private const int Timeout = 60000;

        public void Register(ILeaseResolver resolver)
        {
            this.readerWriterLock.AcquireWriterLock(Timeout);
            this.resolvers.Add(resolver);
            this.readerWriterLock.ReleaseWriterLock();
        }

        public void Unregister(ILeaseResolver resolver)
        {
            this.readerWriterLock.AcquireWriterLock(Timeout);
            // List.Remove drops only the first matching entry. A resolver registered twice stays
            // in the list once, and removing one that is not present changes nothing.
            this.resolvers.Remove(resolver);
            this.readerWriterLock.ReleaseWriterLock();
        }

        public Lease? AcquireLease(string key)
        {
            Lease? lease = null;

            this.readerWriterLock.AcquireReaderLock(Timeout);

            // Resolvers are called while the reader lock is held. Register and Unregister block
            // until the loop ends. The reader lock is released even if a resolver throws.
            try
            {
                foreach (var resolver in resolvers)
                {
                    // Each result overwrites lease. If no resolver returns a value, the final null
                    // comes from the last resolver asked.
                    lease = resolver.AcquireLease(key);

                    if (lease.HasValue)
                    {
                        break;
                    }
                }
            }
            finally
            {
                this.readerWriterLock.ReleaseReaderLock();
            }

            return lease;
        }
    }
}
