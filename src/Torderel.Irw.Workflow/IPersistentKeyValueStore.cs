using System;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Provides a mechanism to store key-value pairs 
    /// </summary>
    public interface IPersistentKeyValueStore
    {
        /// <summary>
        /// Put replaces any existing value for the key; a null value throws.
        /// </summary>
        void Put(string key, object value);

        T Get<T>(string key);

        object Get(string key, Type type);
        
        bool Contrains(string key);

        void Remove(string key);
    }
}
