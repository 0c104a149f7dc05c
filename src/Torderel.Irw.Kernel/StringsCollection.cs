using System;
using System.Collections.ObjectModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list of strings (keys, names) in the order they were added.
    /// </summary>
    [Serializable]
    public class StringsCollection : Collection<string>
    {
    }
}
