/*
 * Keeps a process-wide count of open connections for each anonymized connection string, keyed by
 * that string's hash code and guarded by one lock. Count traces when connections to the same key
 * are already registered and then increments. Release decrements the count, removes the entry when
 * it reaches one, and traces an error for an unregistered key.
 */
using System.Collections.Generic;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// Dient zur Zählung von gleichzeitigen Verbindungen auf die selbe Datenbank
    /// </summary>
    public static class ConcurrentConnections
    {
        private static readonly object @lock = new object();
        /// <summary>
        /// Maps the hash code to the current count. Entries are removed instead of being kept at
        /// zero, so every stored value is at least one. Distinct strings with equal hash codes
        /// share one counter.
        /// </summary>
        private static readonly Dictionary<int, int> concurrentConnections = new Dictionary<int, int>();

        private const string NOT_REGISTERED = "{0} was not registered";

        internal static void Count(DataConnection self)
        {
            lock (@lock)
            {
                int connections;
                var anonymConnectionString = self.ConnectionStringAnonym;
                var hashCode = anonymConnectionString.GetHashCode();

                // On a miss, TryGetValue leaves connections at 0, so the first Count stores 1
                // without tracing. A second Count traces the existing 1 and stores 2.
                if (concurrentConnections.TryGetValue(hashCode, out connections))
                {
                    self.TraceEvent(DataAccessOPCodes.Service.ConcurrentConnections, anonymConnectionString, connections);
                }

                concurrentConnections[hashCode] = ++connections;
            }
        }

        internal static void Release(DataConnection self)
        {
            lock (@lock)
            {
                int connections;

                var anonymConnectionString = self.ConnectionStringAnonym;
                var hashCode = anonymConnectionString.GetHashCode();

                if (concurrentConnections.TryGetValue(hashCode, out connections))
                {
                    // At a count of 1 the entry is removed rather than set to 0, so a later Count
                    // starts fresh without a trace.
                    if (connections == 1)
                    {
                        concurrentConnections.Remove(hashCode);
                    }
                    else
                    {
                        concurrentConnections[hashCode] = --connections;
                    }
                }
                else
                {
                    // An unmatched Release only traces and does not throw, and the dictionary
                    // stays unchanged.
                    self.TraceEvent(OPCode.General.Error, string.Format(CultureInfo.InvariantCulture, NOT_REGISTERED, anonymConnectionString));
                }
            }
        }


    }
}
