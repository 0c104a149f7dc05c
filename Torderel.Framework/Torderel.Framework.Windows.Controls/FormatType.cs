namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The kind of value an edit control shows.
    /// </summary>
    public enum FormatType
    {
        /// <summary>A text.</summary>
        Text,

        /// <summary>A number: right-aligned, only digits, separators and sign can be typed.</summary>
        Numeric
    }
}
