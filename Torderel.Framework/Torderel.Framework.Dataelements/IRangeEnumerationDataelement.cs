using System;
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

    /// <summary>
    /// The standard value range.
    /// </summary>
    [Serializable]
    public class ValueRange : IValueRange
    {
        /// <summary>Initializes the range.</summary>
        public ValueRange(string from, string to)
        {
            From = from;
            To = to;
        }

        /// <inheritdoc/>
        public string From { get; private set; }

        /// <inheritdoc/>
        public string To { get; private set; }
    }

    /// <summary>
    /// The standard data element whose values lie in ranges.
    /// </summary>
    [Serializable]
    public class RangeEnumerationDataelement : Dataelement, IRangeEnumerationDataelement
    {
        /// <summary>Initializes the element without ranges.</summary>
        public RangeEnumerationDataelement(DataelementTypes dataelementType, int projectDeid, int methodId, string name)
            : base(dataelementType, projectDeid, methodId, name)
        {
            Ranges = new List<IValueRange>();
        }

        /// <inheritdoc/>
        public IList<IValueRange> Ranges { get; private set; }

        /// <inheritdoc/>
        public override Dataelement Copy()
        {
            RangeEnumerationDataelement copy = (RangeEnumerationDataelement)base.Copy();
            copy.Ranges = new List<IValueRange>(Ranges);
            return copy;
        }
    }
}
