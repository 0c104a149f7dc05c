namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// The trace categories of the framework, for callers that have none of their own.
    /// </summary>
    public static class TraceCategories
    {
        /// <summary>
        /// The default category: the namespace of this class.
        /// </summary>
        public static readonly string Default = typeof(TraceCategories).Namespace;
    }
}
