using System;
using System.Globalization;

namespace Torderel.Irw.Kernel.Business
{
    /// <summary>
    /// The settings of a service's named in-memory cache: its memory limits and how often they
    /// are checked.
    /// </summary>
    public sealed class ServiceCache : IDisposable
    {
        /// <summary>Creates the cache.</summary>
        /// <param name="name">Name of the cache.</param>
        /// <param name="memoryLimitMegabytes">Memory it may use, in megabytes.</param>
        /// <param name="physicalMemoryLimitPercentage">Share of the physical memory it may use, in percent.</param>
        /// <param name="pollingInterval">How often the limits are checked ("hh:mm:ss").</param>
        public ServiceCache(string name, int memoryLimitMegabytes, int physicalMemoryLimitPercentage, string pollingInterval)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("The cache needs a name.", "name");
            }
            this.Name = name;
            this.MemoryLimitMegabytes = memoryLimitMegabytes;
            this.PhysicalMemoryLimitPercentage = physicalMemoryLimitPercentage;
            this.PollingInterval = TimeSpan.Parse(pollingInterval, CultureInfo.InvariantCulture);
        }

        /// <summary>Name of the cache.</summary>
        public string Name { get; private set; }

        /// <summary>Memory it may use, in megabytes.</summary>
        public int MemoryLimitMegabytes { get; private set; }

        /// <summary>Share of the physical memory it may use, in percent.</summary>
        public int PhysicalMemoryLimitPercentage { get; private set; }

        /// <summary>How often the limits are checked.</summary>
        public TimeSpan PollingInterval { get; private set; }

        /// <summary>How long an unused entry stays ("hh:mm:ss"), or null for no limit.</summary>
        public string SlidingExpiration { get; set; }

        /// <summary>Whether the cache was disposed.</summary>
        public bool IsDisposed { get; private set; }

        /// <summary>Ends the cache.</summary>
        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }
}
