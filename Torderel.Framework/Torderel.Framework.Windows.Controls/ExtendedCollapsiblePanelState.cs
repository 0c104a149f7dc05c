namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The state of a collapsible panel.
    /// </summary>
    public enum ExtendedCollapsiblePanelState
    {
        /// <summary>Normal.</summary>
        Normal,
        /// <summary>Expanded.</summary>
        Expanded,
        /// <summary>Collapsed.</summary>
        Collapsed,
        /// <summary>Stored.</summary>
        Stored
    }
}
