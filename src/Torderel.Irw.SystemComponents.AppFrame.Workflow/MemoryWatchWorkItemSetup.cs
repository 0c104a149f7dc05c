namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;

    /// <summary>
    /// This class holds configuration data for the memory watch work item.
    /// </summary>
    [ConfigurationSerializable(typeof(MemoryWatchWorkItemSetupXml))]
    public sealed class MemoryWatchWorkItemSetup
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryWatchWorkItemSetup"/> class.
        /// </summary>
        public MemoryWatchWorkItemSetup()
        {
            // Defaults apply when no configuration is present.
            this.InitProperties();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryWatchWorkItemSetup"/> class.
        /// </summary>
        /// <param name="data">Last saved configuration data.</param>
        public MemoryWatchWorkItemSetup(object data)
        {
            Guard.ArgumentNotNull(data, "data");

            // Defaults are set first, so data of another type keeps them. Attributes missing from
            // the XML arrive as 0, null or false and overwrite the defaults.
            this.InitProperties();
            var setupXml = data as MemoryWatchWorkItemSetupXml;
            if (setupXml != null)
            {
                this.MemoryLimit = setupXml.MemoryLimit;
                this.MessageId = setupXml.MessageId;
                this.MemoryLimitCritical = setupXml.MemoryLimitCritical;
                this.MessageIdCritical = setupXml.MessageIdCritical;
                this.AllowCriticalUseCaseStart = setupXml.AllowCriticalUseCaseStart;
            }
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the memory limit in megabytes.
        /// </summary>
        public int MemoryLimit { get; private set; }

        /// <summary>
        /// Gets the message id of the maximum memory size exceeded message.
        /// </summary>
        public string MessageId { get; private set; }

        /// <summary>
        /// Gets the critical memory limit in megabytes.
        /// </summary>
        public int MemoryLimitCritical { get; private set; }

        /// <summary>
        /// Gets the message id of the critical memory size exceeded message.
        /// </summary>
        public string MessageIdCritical { get; private set; }

        /// <summary>
        /// Gets a value indicating whether to allow the start of use cases in spite of critical memory limit.
        /// </summary>
        public bool AllowCriticalUseCaseStart { get; private set; }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Initializes all member properties.
        /// </summary>
        private void InitProperties()
        {
            // The normal limit is 100 MB and the critical limit 50 MB. The critical limit is
            // checked only after the normal one fails.
            this.MemoryLimit = 100;
            this.MessageId = "Torderel.Irw.Basis.44033";
            this.MemoryLimitCritical = 50;
            this.MessageIdCritical = "Torderel.Irw.Basis.44034";
            this.AllowCriticalUseCaseStart = false;
        }
        #endregion Methods
    }
}
