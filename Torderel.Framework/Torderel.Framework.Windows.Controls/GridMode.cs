namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Whether the grid holds all rows or loads them on demand.
    /// </summary>
    public enum GridMode
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>Normal.</summary>
        Normal,
        /// <summary>DefaultGrid.</summary>
        DefaultGrid,
        /// <summary>Loaded.</summary>
        Loaded,
        /// <summary>FastEntry.</summary>
        FastEntry,
        /// <summary>Virtual.</summary>
        Virtual,
        /// <summary>VirtualGrid.</summary>
        VirtualGrid
    }
}
