namespace Torderel.Framework.ObjectBuilder
{
    /// <summary>
    /// Tells a locator whether to look only at its own entries or also at its parents.
    /// </summary>
    public enum SearchMode
    {
        /// <summary>Only the locator itself is searched.</summary>
        Local,

        /// <summary>The locator and then its parent locators are searched.</summary>
        Up,

        /// <summary>Same as <see cref="Up"/>: any locator of the chain may answer.</summary>
        Any = Up,
    }
}
