using System.Collections.Generic;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// An object identified by a key.
    /// </summary>
    public interface IKeyedObject
    {
        /// <summary>
        /// Gets the key of the object.
        /// </summary>
        string Key { get; }
    }

    /// <summary>
    /// A collection of keyed objects that can be looked up by key.
    /// </summary>
    /// <typeparam name="T">The type of the objects.</typeparam>
    public interface IKeyedObjectCollection<T> : IEnumerable<T>
        where T : IKeyedObject
    {
        /// <summary>
        /// Gets the number of objects.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the object with the key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The object; a <see cref="KeyNotFoundException"/> is thrown when there is none.</returns>
        T this[string key] { get; }

        /// <summary>
        /// Tells whether an object with the key is held.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True when an object with the key is held.</returns>
        bool Contains(string key);
    }
}
