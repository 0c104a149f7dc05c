namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How a grid prints.
    /// </summary>
    public enum GridPrintMode
    {
        /// <summary>Print at once.</summary>
        Print,

        /// <summary>Show a preview of the pages as they will be printed.</summary>
        WYSIWYG
    }
}
