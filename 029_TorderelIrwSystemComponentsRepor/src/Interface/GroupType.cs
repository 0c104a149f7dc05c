namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Types of groups
	/// </summary>
	public enum GroupType
	{
		/// <summary>
		/// Default layout, because it has the value 0 and a new field starts with it.
		/// </summary>
		FlowHorizontal = 0,
		FlowVertical,
		Collapsible,
		Tab,
		LeftExplorer,
		TopExplorer
	};
}
