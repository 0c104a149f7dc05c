namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     How the grid compares cell texts when it sorts.
    /// </summary>
    public enum AlphaNumericComparisonMode
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>None.</summary>
        None,
        /// <summary>Normal.</summary>
        Normal,
        /// <summary>Alphabetical.</summary>
        Alphabetical,
        /// <summary>NoNF.</summary>
        NoNF,
        /// <summary>LegacyOrdinal.</summary>
        LegacyOrdinal,
        /// <summary>StringComparison.</summary>
        StringComparison,
        /// <summary>BinaryComparison.</summary>
        BinaryComparison
    }
}
