namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    /// <summary>
    /// Keys the list browser's parts are known by in the work item.
    /// </summary>
    public static class KeyConstants
    {
        /// <summary>The key of the list browser smart part of a standard browsing.</summary>
        public const string ListBrowserKey = "Torderel.Irw.SystemComponents.StandardUI.InternalShares.ListBrowser";
    }
}
