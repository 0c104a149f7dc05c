namespace Torderel.Framework.Dataelements
{
    /// <summary>
    /// The paths of the extension nodes that every data element may carry (read through its indexer).
    /// </summary>
    public static class CommonExtensionNodeNames
    {
        /// <summary>The output format ("defaultformat/ausgabeformat", as the data element extenders write it).</summary>
        public const string format = "defaultformat/ausgabeformat";

        /// <summary>The common text of the element (no file writes it; the node is read under its own name).</summary>
        public const string Common = "Common";
    }
}
