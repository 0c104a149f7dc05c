using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torderel.Framework.ConfigurationModel;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// The configuration of the memory cache service: a cache setup per process (and command line).
    /// </summary>
    [Serializable, ConfigurationSerializable(typeof(MemoryCacheServiceSetup))]
    public sealed class MemoryCacheServiceSetup
    {
        private List<MemoryCacheSetup> cacheSetups = new List<MemoryCacheSetup>();

        /// <summary>Gets or sets the cache setups, tried in their order.</summary>
        [XmlElement("MemoryCacheSetup")]
        public List<MemoryCacheSetup> CacheSetups
        {
            get { return this.cacheSetups; }
            set { this.cacheSetups = value; }
        }
    }

    /// <summary>
    /// The memory cache of a process: its limits and how long an unused entry stays.
    /// </summary>
    [Serializable]
    public sealed class MemoryCacheSetup
    {
        /// <summary>Gets or sets the name of the process the setup is for ("Default": any process).</summary>
        [XmlAttribute("processName")]
        public string ProcessName { get; set; }

        /// <summary>Gets or sets the start of a command line argument the process must have (empty: none).</summary>
        [XmlAttribute("commandLine")]
        public string CommandLine { get; set; }

        /// <summary>Gets or sets the memory the cache may take, in megabytes (0: the default).</summary>
        [XmlAttribute("memoryLimitMegabytes")]
        public int MemoryLimitMegabytes { get; set; }

        /// <summary>Gets or sets the share of the physical memory the cache may take, in percent (0: the default).</summary>
        [XmlAttribute("physicalMemoryLimitPercentage")]
        public int PhysicalMemoryLimitPercentage { get; set; }

        /// <summary>Gets or sets the interval at which the limits are checked ("hh:mm:ss").</summary>
        [XmlAttribute("pollingInterval")]
        public string PollingInterval { get; set; }

        /// <summary>Gets or sets how long an entry stays when it is not used ("hh:mm:ss").</summary>
        [XmlAttribute("itemSlidingExpiration")]
        public string ItemSlidingExpiration { get; set; }
    }
}
