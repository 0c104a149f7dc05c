/*
 * Exposes the namespace name as a shared static string.
 */
namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal class TraceCategories
    {
        public TraceCategories()
        {}

        /// <summary>
        /// The type's namespace is read once, when the class is first initialized.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace ;
      
    }
}
