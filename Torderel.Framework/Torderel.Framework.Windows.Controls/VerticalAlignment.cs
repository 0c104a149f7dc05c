namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The vertical alignment of a label's text or a cell's image.
    /// </summary>
    public enum VerticalAlignment
    {
        /// <summary>Top.</summary>
        Top,
        /// <summary>Middle.</summary>
        Middle,
        /// <summary>Center.</summary>
        Center
    }
}
