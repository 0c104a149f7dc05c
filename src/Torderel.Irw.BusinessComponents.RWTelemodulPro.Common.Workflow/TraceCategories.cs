namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{

	/// <summary>Holds the trace category names.</summary>
	internal class TraceCategories
	{
		/// <summary>
		/// The category name is the namespace string, so it follows any rename of the namespace.
		/// </summary>
		public static string Default = typeof(TraceCategories).Namespace;
	}
}
