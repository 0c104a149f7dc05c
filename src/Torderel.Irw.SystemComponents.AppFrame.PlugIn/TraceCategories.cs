namespace Torderel.Irw.SystemComponents.AppFrame.PlugIn
{
    /// <summary>
    /// These are strings to display trace categories.
    /// </summary>
    internal class TraceCategories
    {		
		/// <summary>
        /// Constructor.
        /// </summary>
        public TraceCategories()
        {
        }

        /// <summary>
        /// Default category, the namespace of this class.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;

    }
}
