using System.Drawing;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A conditional format of a grid column: the cells of the column whose row meets the condition are
    ///     formatted by the formatting object.
    /// </summary>
    public class GridColumnCondition
    {
        /// <summary>
        ///     Creates the conditional format.
        /// </summary>
        /// <param name="column">The column whose cells are formatted.</param>
        /// <param name="condition">The condition a row must meet.</param>
        /// <param name="formattingObject">The format of the matching cells.</param>
        public GridColumnCondition(GridColumn column, IGridCondition condition, GridFormattingObject formattingObject)
        {
            this.Column = column;
            this.Condition = condition;
            this.FormattingObject = formattingObject;
        }

        /// <summary>Gets the column whose cells are formatted.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>Gets the condition a row must meet.</summary>
        public IGridCondition Condition { get; private set; }

        /// <summary>Gets the format of the matching cells.</summary>
        public GridFormattingObject FormattingObject { get; private set; }
    }

    /// <summary>
    ///     The format a <see cref="GridColumnCondition"/> gives the matching cells; what is left unset keeps the
    ///     column's own format.
    /// </summary>
    public class GridFormattingObject
    {
        /// <summary>Gets or sets the alignment of the cell text.</summary>
        public Alignment? DataAlignment { get; set; }

        /// <summary>Gets or sets the image shown in the cell.</summary>
        public Image Image { get; set; }

        /// <summary>Gets or sets the alignment of the image.</summary>
        public Alignment ImageAlignment { get; set; }
    }
}
