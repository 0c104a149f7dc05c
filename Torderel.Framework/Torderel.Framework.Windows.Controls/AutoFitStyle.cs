namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How a grid's columns fill its width.
    /// </summary>
    public enum AutoFitStyle
    {
        /// <summary>The columns keep their widths.</summary>
        None,

        /// <summary>All columns are resized to fill the width.</summary>
        ResizeAllColumns,

        /// <summary>The last visible column takes the remaining width.</summary>
        ExtendLastColumn
    }
}
