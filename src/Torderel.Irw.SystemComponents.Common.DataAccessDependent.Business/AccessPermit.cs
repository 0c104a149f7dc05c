namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using System;
    using System.Globalization;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Common.Business;
    using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;
    using TraceCategories = Torderel.Irw.SystemComponents.Common.Business.TraceCategories;
    using ITraceable = Torderel.Framework.Diagnostics.RealTimeTracing.ITraceable;

    /// <summary>
    /// Creates an revocable access permit.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Correct implementation via ReleaseLock of AccessManager")]
    public sealed class AccessPermit : IAccessPermit, IAccessPermitBase, ITraceable
    {
        /// <summary>
        /// For tracing purpose: the parent ID
        /// </summary>
        private readonly ObjectId connectionId;

        /// <summary>
        /// The access permit identifier
        /// </summary>
        private readonly int accessPermitId;

        /// <summary>
        /// Indicates whether a lock has been acquired or not.
        /// </summary>
        private readonly bool isEmpty;

        /// <summary>
        /// The access manager to pass the identifier of the access permit.
        /// </summary>
        private readonly AccessManager accessManager;

        /// <summary>
        /// If something is disposed
        /// </summary>
        private bool disposed;

        /// <summary>
        /// For tracing purpose: This object
        /// </summary>
        private readonly TraceObject self;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPermit"/> class.
        /// </summary>
        /// <param name="accessManager">The access manager which is used to aquire the lock could not be null.</param>
        /// <param name="connInfo">The connection info</param>
        /// <param name="accessPermitId">The access permit id of the new created access permit.</param>
        /// <param name="accessPermitIdentifier">The Access permit identifier.</param>
        /// <param name="accessParameters">The access parameters.</param>
        /// <param name="isEmpty">Indicates whether a lock has been acquired or not.</param>
        public AccessPermit(
            AccessManager accessManager,
            Torderel.Framework.Diagnostics.RealTimeTracing.ITraceable connInfo,
            int accessPermitId,
            string accessPermitIdentifier,
            string accessParameters,
            bool isEmpty)
        {
            // The access manager is required because Dispose calls back into it to release the
            // lock.
            Guard.ArgumentNotNull(accessManager, "accessManager");
            Tracer.Information(TraceCategories.Default, "accessPermit: ctor");
            this.accessManager = accessManager;
            // The connection id is captured once, so ConnectionId stays stable after the trace
            // object closes.
            this.connectionId = Traceable.GetObjectId(connInfo);
            this.accessPermitId = accessPermitId;
            this.isEmpty = isEmpty;

            // Identifier and parameters are joined with no separator, so the trace text is only a
            // label, for example "ABC" and "x" give "ABCx".
            string text = string.Format(CultureInfo.InvariantCulture, "{0}{1}", accessPermitIdentifier, accessParameters);
            // The trace child is opened at construction and closed in Dispose, so each permit
            // shows as one open span for the time it is held.
            this.self = Traceable.CreateChild(connInfo, AccessManagerOPCodes.Lock, text, accessPermitId);
            this.self.Open();
        }

        /// <inheritdoc cref="IAccessPermit.AccessPermitId"/>
        int IAccessPermit.AccessPermitId
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1407:AvoidStaticMembersInComVisibleTypes", Justification = "Will not be exported as com visible.")]
            get { return this.accessPermitId; }
        }

        /// <summary>
        /// Gets the id of the connection which has created this access permit.
        /// </summary>
        /// <value>
        /// The connection id.
        /// </value>
        int IAccessPermit.ConnectionId
        {
            // The connection id is exposed as an int through ToInt32.
            get { return this.connectionId.ToInt32(); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        bool IAccessPermit.IsEmpty
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1407:AvoidStaticMembersInComVisibleTypes", Justification = "Will not be exported as com visible.")]
            get { return this.isEmpty; }
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Correct Implementation")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Too late to call SuppressFinalize")]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IAccessPermitBase"/> is disposed.
        /// </summary>
        /// <value>
        /// <c>true</c> if disposed; otherwise, <c>false</c>.
        /// </value>
        bool IAccessPermitBase.IsDisposed
        {
            get { return this.disposed; }
        }

        /// <summary>
        /// Gets the trace object.
        /// </summary>
        /// <value>
        /// The trace object.
        /// </value>
        TraceObject ITraceable.TraceObject
        {
            get { return this.self; }
        }

        /// <summary>
        /// Releases unmanaged and optionally managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/>to release both managed and unmanaged resources; <see langword="false"/>to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Returning early keeps ReleaseLock from running twice for the same permit.
            if (this.disposed)
            {
                return;
            }

            // With disposing false nothing is released, since the lock is handed back only through
            // the access manager.
            if (disposing)
            {
                try
                {
                    this.self.Close();
                    this.accessManager.ReleaseLock(this);
                    // The flag is set only after both steps succeed on the normal path.
                    this.disposed = true;
                }
                catch (Exception e)
                {
                    // The flag is set before Error is called, because Error calls Dispose again;
                    // without it the failure would start an endless recursion.
                    this.disposed = true;
                    this.Error(e);
                }
            }
        }
    }
}
