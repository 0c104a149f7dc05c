/*
 * Supplies this namespace's name as the default trace category for logging.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	internal class TraceCategories
	{
		public static string Default = typeof(TraceCategories).Namespace;
	}
}
