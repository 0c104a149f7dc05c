namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Internal class: Holds the trace for this assembly
    /// </summary>
    internal class TraceCategories
    {
        /// <summary>
        /// Default one
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
