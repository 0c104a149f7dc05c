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
		TopExplorer,

		// The names the group workspace switches on. Its switch throws for any other value, so
		// each is one of the layouts above.
		Horizontal = FlowHorizontal,
		Vertical = FlowVertical,
		CollapsiblePanel = Collapsible,
		Tabs = Tab,
		/// <summary>
		/// Labels on the left (explorer style).
		/// </summary>
		Browser = LeftExplorer,
		/// <summary>
		/// Labels on top.
		/// </summary>
		Labels = TopExplorer,
		/// <summary>
		/// The property window's layout: the standard left explorer (UIStdSettings' default).
		/// </summary>
		Schliessen = LeftExplorer
	};
}
