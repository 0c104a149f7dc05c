namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The look of a collapsible panel's header.
    /// </summary>
    public enum ExtendedCollapsiblePanelStyle
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>Option.</summary>
        Option,
        /// <summary>Rounded 3D.</summary>
        Rounded_3D
    }
}
