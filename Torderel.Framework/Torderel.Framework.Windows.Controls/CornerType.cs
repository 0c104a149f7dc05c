namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which corners of a caption bar are rounded.
    /// </summary>
    public enum CornerType
    {
        /// <summary>No corner: the caption is a plain rectangle.</summary>
        None
    }
}
