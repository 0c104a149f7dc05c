/*
 * Provides the default trace category, which is this namespace's name.
 */
namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    internal class TraceCategories
    {
        #region // Traces

        public static string Default = typeof(TraceCategories).Namespace;

        #endregion
    }
}
