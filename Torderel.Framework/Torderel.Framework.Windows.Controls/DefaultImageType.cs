namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The image a link label shows when it uses its default image.
    /// </summary>
    public enum DefaultImageType
    {
        /// <summary>No image.</summary>
        None,

        /// <summary>The information image.</summary>
        Info
    }
}
