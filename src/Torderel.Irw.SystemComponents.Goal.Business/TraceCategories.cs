namespace Torderel.Irw.SystemComponents.Goal.Business
{
    /// <summary>
    /// TraceCategories used by Goal
    /// </summary>
    internal class TraceCategories
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TraceCategories"/> class.
        /// </summary>
        public TraceCategories()
        {
        }

        /// <summary>
        /// get value
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
