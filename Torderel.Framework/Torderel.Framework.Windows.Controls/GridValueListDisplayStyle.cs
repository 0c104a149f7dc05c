namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How a grid column shows the items of its value list.
    /// </summary>
    public enum GridValueListDisplayStyle
    {
        /// <summary>The item's text, or its image when it has one.</summary>
        DisplayText,

        /// <summary>The item's image and text.</summary>
        CombinedImageText
    }
}
