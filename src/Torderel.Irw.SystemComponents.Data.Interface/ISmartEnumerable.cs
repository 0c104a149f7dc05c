using System;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Smart data objects read one by one while they are enumerated, straight from an open data
    /// reader. Dispose it when done: that closes the reader and its connection.
    /// </summary>
    /// <typeparam name="T">The type of the smart data objects.</typeparam>
    public interface ISmartEnumerable<T> : IEnumerable<T>, IDisposable
    {
    }
}
