namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     What a combo box shows for a null value.
    /// </summary>
    public enum NullConversionType
    {
        /// <summary>Nothing.</summary>
        None,

        /// <summary>Its null value text.</summary>
        Text
    }
}
