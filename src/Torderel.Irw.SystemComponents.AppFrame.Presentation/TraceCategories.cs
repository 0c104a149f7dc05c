namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    /// <summary>
    /// Definition der Tracing-Kategorien für <see cref="AppFrame.Presentation"/>.
    /// </summary>
    internal class TraceCategories
    {
        /// <summary>
        /// Standard-Tracing-Kategorie.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
