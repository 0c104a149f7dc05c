using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// A range of data versions, from an older version to a newer one. The context adders use it to
    /// select the rows inserted or deleted between the two versions (delta reading).
    /// </summary>
    [Serializable]
    public class TemporalDataVersionRange
    {
        /// <summary>
        /// Initializes a new range between two versions.
        /// </summary>
        /// <param name="from">The older version, where the range starts.</param>
        /// <param name="to">The newer version, where the range ends.</param>
        public TemporalDataVersionRange(TemporalDataVersion from, TemporalDataVersion to)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            this.From = from;
            this.To = to;
        }

        /// <summary>
        /// Gets the older version, where the range starts.
        /// </summary>
        public TemporalDataVersion From { get; private set; }

        /// <summary>
        /// Gets the newer version, where the range ends.
        /// </summary>
        public TemporalDataVersion To { get; private set; }
    }
}
