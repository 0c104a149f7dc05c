namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The border of an <see cref="ExtendedGroupBox"/>.
    /// </summary>
    public enum ExtendedGroupBoxBorderStyle
    {
        /// <summary>The group box's usual frame.</summary>
        Default,

        /// <summary>No frame: only the caption is drawn.</summary>
        None
    }
}
