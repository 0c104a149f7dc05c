/*
 * Supplies this namespace's name as the default trace category string.
 */
namespace Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint
{
    internal class TraceCategories
    {
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
