namespace Torderel.Framework.Licensing
{
    /// <summary>
    /// Names a licensed feature (a licence article).
    /// </summary>
    public sealed class FeatureKey
    {
        /// <summary>
        /// Initializes a new instance for the licence article id.
        /// </summary>
        public FeatureKey(string id)
            : this(id, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance for the licence article id and its sub-feature.
        /// </summary>
        public FeatureKey(string id, string subId)
        {
            this.Id = id;
            this.SubId = subId ?? string.Empty;
        }

        /// <summary>Gets the licence article id.</summary>
        public string Id { get; private set; }

        /// <summary>Gets the sub-feature; empty when there is none.</summary>
        public string SubId { get; private set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.IsNullOrEmpty(this.SubId) ? this.Id : this.Id + "/" + this.SubId;
        }
    }

    /// <summary>
    /// The error a licence operation reports.
    /// </summary>
    public sealed class ErrorInfo
    {
        /// <summary>
        /// Initializes a new instance with the message.
        /// </summary>
        public ErrorInfo(string message)
        {
            this.Message = message ?? string.Empty;
        }

        /// <summary>Gets the message shown to the user; empty when there was no error.</summary>
        public string Message { get; private set; }
    }

    /// <summary>
    /// Whether a licence operation succeeded.
    /// </summary>
    public sealed class OperationState
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public OperationState(bool succeeded, ErrorInfo errorInfo)
        {
            this.Succeeded = succeeded;
            this.ErrorInfo = errorInfo;
        }

        /// <summary>Gets a value indicating whether the operation succeeded.</summary>
        public bool Succeeded { get; private set; }

        /// <summary>Gets the error, or null.</summary>
        public ErrorInfo ErrorInfo { get; private set; }
    }

    /// <summary>
    /// The answer to an existence check.
    /// </summary>
    public sealed class CheckExistenceState
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CheckExistenceState(FeatureKey featureKey, bool? licenseExists, ErrorInfo errorInfo)
        {
            this.FeatureKey = featureKey;
            this.LicenseExists = licenseExists;
            this.ErrorInfo = errorInfo ?? new ErrorInfo(string.Empty);
        }

        /// <summary>Gets the feature that was checked.</summary>
        public FeatureKey FeatureKey { get; private set; }

        /// <summary>Gets whether a licence exists; null when it could not be determined.</summary>
        public bool? LicenseExists { get; private set; }

        /// <summary>Gets the error; its message is empty when there was none.</summary>
        public ErrorInfo ErrorInfo { get; private set; }
    }

    /// <summary>
    /// Called when an asynchronous existence check has finished.
    /// </summary>
    public delegate void CheckExistenceCompleted(CheckExistenceState checkExistenceState);

    /// <summary>
    /// How a case (client counter) licence is consumed.
    /// </summary>
    public enum ConsumptionInterval
    {
        /// <summary>Once.</summary>
        Single,
        /// <summary>Per year.</summary>
        Yearly,
        /// <summary>Per month.</summary>
        Monthly
    }

    /// <summary>
    /// What is known about a case licence.
    /// </summary>
    public sealed class CaseLicenseInfo
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CaseLicenseInfo(OperationState operationState, ConsumptionInterval consumptionInterval)
        {
            this.OperationState = operationState;
            this.ConsumptionInterval = consumptionInterval;
        }

        /// <summary>Gets whether the query succeeded.</summary>
        public OperationState OperationState { get; private set; }

        /// <summary>Gets how the licence is consumed.</summary>
        public ConsumptionInterval ConsumptionInterval { get; private set; }
    }

    /// <summary>
    /// The counts of a case licence for a period.
    /// </summary>
    public sealed class CaseCounts
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CaseCounts(uint maxCount, uint usedCount)
        {
            this.MaxCount = maxCount;
            this.UsedCount = usedCount;
        }

        /// <summary>Gets the number of cases licensed.</summary>
        public uint MaxCount { get; private set; }

        /// <summary>Gets the number of cases used.</summary>
        public uint UsedCount { get; private set; }
    }
}
