namespace Torderel.Irw.SystemComponents.Common.Workflow {
	/// <summary>
	/// Tracing Categories.
	/// </summary>
	internal class TraceCategories {
		/// <summary>
		/// Default tracing category.
		/// </summary>
		public static string Default = typeof(TraceCategories).Namespace;
	}
}
