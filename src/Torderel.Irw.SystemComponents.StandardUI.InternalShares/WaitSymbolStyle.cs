namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    /// <summary>
    /// How the wait symbol of the status bar runs.
    /// </summary>
    public enum WaitSymbolStyle
    {
        /// <summary>A block runs to and fro (the foreground wait).</summary>
        Marquee,

        /// <summary>The bar is filled (the wait for a background process).</summary>
        Continuous,
    }
}
