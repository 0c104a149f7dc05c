using System.Collections.Generic;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The selected (or checked) rows of an <see cref="ExtendedGrid"/>, in display order.
    /// </summary>
    public class GridSelection
    {
        /// <summary>
        ///     Creates a selection of the given rows.
        /// </summary>
        /// <param name="rows">The rows.</param>
        public GridSelection(IList<GridRow> rows)
        {
            this.Rows = rows ?? new List<GridRow>();
        }

        /// <summary>Gets the rows.</summary>
        public IList<GridRow> Rows { get; private set; }
    }
}
