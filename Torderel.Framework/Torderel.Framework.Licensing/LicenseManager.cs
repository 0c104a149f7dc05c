/*
 * Implements the licence services without a licence server. One shared provider object serves both
 * run and case licence requests and answers every request with NoLicenseMessage. Synchronous
 * checks return a negative result at once. The asynchronous check computes the same result on the
 * caller's thread and delivers it on a thread-pool thread, unless CancelAsync ran in between.
 * Allocation hands out a RunLicense that is not marked as allocated.
 */
using System.Threading;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.Licensing
{
    /// <summary>
    /// The licence service. It stands in for the licence server, which is not available here:
    /// its providers always answer that no licence exists, and an allocation fails with an error.
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        /// <summary>
        /// The message of every answer.
        /// </summary>
        public const string NoLicenseMessage = "Es ist keine Lizenz vorhanden: der Lizenzserver ist nicht verfügbar.";

        /// <summary>
        /// One instance serves both provider interfaces, so a CancelAsync through either one
        /// suppresses every pending check started through either one.
        /// </summary>
        private readonly NoLicenseProvider provider = new NoLicenseProvider();

        /// <inheritdoc/>
        public IRunLicenseProvider GetRunLicenseProvider()
        {
            return this.provider;
        }

        /// <inheritdoc/>
        public ICaseLicenseProvider GetCaseLicenseProvider()
        {
            return this.provider;
        }

        /// <summary>
        /// Answers every question with "no licence".
        /// </summary>
        private sealed class NoLicenseProvider : IRunLicenseProvider, ICaseLicenseProvider
        {
            /// <summary>
            /// Counts CancelAsync calls; each pending callback compares it with the value that was
            /// current when its check started.
            /// </summary>
            private int generation;

            public CheckExistenceState CheckExistence(FeatureKey featureKey)
            {
                Guard.ArgumentNotNull(featureKey, "featureKey");
                return new CheckExistenceState(featureKey, false, new ErrorInfo(NoLicenseMessage));
            }

            public void CheckExistenceAsync(FeatureKey featureKey, CheckExistenceCompleted completed)
            {
                Guard.ArgumentNotNull(completed, "completed");
                // The generation is captured before the work item is queued, so any cancel issued
                // before the work item runs suppresses the callback. A null featureKey throws here
                // on the caller's thread, not in the callback.
                int started = this.generation;
                CheckExistenceState state = this.CheckExistence(featureKey);
                ThreadPool.QueueUserWorkItem(unused =>
                {
                    if (started == this.generation)
                    {
                        completed(state);
                    }
                });
            }

            public void CancelAsync()
            {
                Interlocked.Increment(ref this.generation);
            }

            public IRunLicense Allocate(FeatureKey featureKey)
            {
                Guard.ArgumentNotNull(featureKey, "featureKey");
                // The returned licence keeps IsAllocated false and carries NoLicenseMessage as its
                // error.
                return new RunLicense(featureKey);
            }

            public void Free(IRunLicense runLicense)
            {
                Guard.ArgumentNotNull(runLicense, "runLicense");
                ((RunLicense)runLicense).IsAllocated = false;
            }

            public CaseLicenseInfo GetCaseLicenseInfo(FeatureKey featureKey)
            {
                Guard.ArgumentNotNull(featureKey, "featureKey");
                // The case licence check always fails with NoLicenseMessage and a single
                // consumption interval.
                return new CaseLicenseInfo(new OperationState(false, new ErrorInfo(NoLicenseMessage)), ConsumptionInterval.Single);
            }

            public CaseCounts GetCounts(FeatureKey featureKey, uint year)
            {
                Guard.ArgumentNotNull(featureKey, "featureKey");
                // Both counts are zero for every feature and year.
                return new CaseCounts(0, 0);
            }
        }

        /// <summary>
        /// A licence that was asked for and not granted.
        /// </summary>
        private sealed class RunLicense : IRunLicense
        {
            public RunLicense(FeatureKey featureKey)
            {
                this.FeatureKey = featureKey;
                this.ErrorInfo = new ErrorInfo(NoLicenseMessage);
            }

            public FeatureKey FeatureKey { get; private set; }

            public bool IsAllocated { get; set; }

            public int Win32StartupHandle
            {
                // No startup handle exists, so 0 is returned.
                get { return 0; }
            }

            public ErrorInfo ErrorInfo { get; private set; }
        }
    }
}
