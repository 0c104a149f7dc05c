namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The caption corners of the collapsible panel.
    /// </summary>
    public partial class ExtendedCollapsiblePanel
    {
        /// <summary>Gets or sets which corners of the caption are rounded.</summary>
        public CornerType CaptionCornerType { get; set; }
    }
}
