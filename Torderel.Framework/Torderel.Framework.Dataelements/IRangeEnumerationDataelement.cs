using System.Collections.Generic;

namespace Torderel.Framework.Dataelements
{
    /// <summary>
    /// A range of allowed values, from one value to another (both as stored text).
    /// </summary>
    public interface IValueRange
    {
        /// <summary>The first value of the range.</summary>
        string From { get; }

        /// <summary>The last value of the range.</summary>
        string To { get; }
    }

    /// <summary>
    /// A data element whose values lie in ranges (e.g. account numbers from 1 to 999999); the first range shows
    /// how long and in which form its values are.
    /// </summary>
    public interface IRangeEnumerationDataelement : IDataelement
    {
        /// <summary>The ranges of allowed values.</summary>
        IList<IValueRange> Ranges { get; }
    }
}
