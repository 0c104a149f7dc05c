/*
 * Default holds the class's namespace name, so renaming the namespace changes the category.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    internal class TraceCategories
    {
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
