namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The culture with which a control converts bound values.
    /// </summary>
    public enum RefreshModeConverterContextType
    {
        /// <summary>The invariant culture.</summary>
        Invariant,

        /// <summary>The current culture.</summary>
        WithCurrentCulture
    }
}
