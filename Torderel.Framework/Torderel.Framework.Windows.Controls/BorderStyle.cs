namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The line style of a grid row's or column's border, as it is printed.
    /// </summary>
    public enum BorderStyle
    {
        /// <summary>No border.</summary>
        None,

        /// <summary>A single line.</summary>
        Single,

        /// <summary>A plain line.</summary>
        Line,

        /// <summary>A double line.</summary>
        Double,

        /// <summary>A dashed line.</summary>
        Dash,

        /// <summary>A dotted line.</summary>
        Dotted
    }
}
