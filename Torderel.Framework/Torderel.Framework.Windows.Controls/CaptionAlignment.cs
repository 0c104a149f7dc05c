namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Where a control's caption stands beside it.
    /// </summary>
    public enum CaptionAlignment
    {
        /// <summary>Left.</summary>
        Left,
        /// <summary>Top.</summary>
        Top,
        /// <summary>TopLeft.</summary>
        TopLeft
    }
}
