namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// This class serves as xml serialization storage for the class <see cref="MemoryWatchWorkItemSetup"/>.
    /// </summary>
    [Serializable]
    [XmlRoot("memoryWatchWorkItemSetup")]
    [XmlSerializerAssembly]
    public sealed class MemoryWatchWorkItemSetupXml
    {
        /// <summary>
        /// Gets or sets the memory limit in megabytes.
        /// </summary>
        [XmlAttribute("memoryLimit")]
        public int MemoryLimit { get; set; }

        /// <summary>
        /// Gets or sets the message id of the maximum memory size exceeded message.
        /// </summary>
        [XmlAttribute("messageId")]
        public string MessageId { get; set; }

        /// <summary>
        /// Gets or sets the critical memory limit in megabytes.
        /// </summary>
        [XmlAttribute("memoryLimitCritical")]
        public int MemoryLimitCritical { get; set; }

        /// <summary>
        /// Gets or sets the message id of the critical memory size exceeded message.
        /// </summary>
        [XmlAttribute("messageIdCritical")]
        public string MessageIdCritical { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to allow the start of use cases in spite of critical memory limit.
        /// </summary>
        [XmlAttribute("allowCriticalUseCaseStart")]
        public bool AllowCriticalUseCaseStart { get; set; }
    }
}
