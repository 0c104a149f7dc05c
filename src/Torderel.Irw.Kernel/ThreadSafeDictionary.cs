using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A dictionary of values by name that several threads may read and fill at the same time.
    /// </summary>
    /// <typeparam name="TValue">Type of the values.</typeparam>
    public class ThreadSafeDictionary<TValue>
    {
        private readonly ConcurrentDictionary<string, TValue> entries = new ConcurrentDictionary<string, TValue>();

        /// <summary>The value of the key; a missing key throws <see cref="KeyNotFoundException"/>.</summary>
        public TValue this[string key]
        {
            get { return entries[key]; }
        }

        /// <summary>Adds the value unless the key exists already; true when it was added.</summary>
        public bool TryAdd(string key, TValue value)
        {
            return entries.TryAdd(key, value);
        }
    }
}
