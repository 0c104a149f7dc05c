namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	#region Using
	using Torderel.Irw.Kernel;
	#endregion
	
	/// <summary>
	/// <para>IReportBausteineList provides an abstraction of the <see cref="T:Torderel.Irw.SystemComponents.Reports.ReportBausteineList" /> class.</para>
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public partial interface IReportBausteineList
		: IExtendedMappedDataObjectList<IReportBausteine>
	{
		/// <summary>
		/// <para>Clone this instance of <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportBausteineList" />.<br />
		/// All items are cloned and all member properties are copied.<br />
		/// Best-effort is made to clone all references to other objects.</para>
		/// </summary>
		/// <returns><para>IReportBausteineList clone</para></returns>
		new IReportBausteineList Clone();

		/// <summary>
		/// <para>Copies the state of this instance of <see cref="T:Torderel.Irw.SystemComponents.Reports.Interface.IReportBausteineList" />.<br />
		/// All items are copied and all member properties are copied.<br />
		/// References to other objects are shared, not copied.<br />
		/// </para>
		/// </summary>
		/// <returns><para>IReportBausteineList copy.</para></returns>
		new IReportBausteineList Copy();

		/// <summary>
		/// <para>Tests logical equality against the given <paramref name="obj" />.</para>
		/// </summary>
		/// <param name="obj"><para>The object to test against.</para></param>
		/// <returns><para>test results</para></returns>
		bool Equals(
			IReportBausteineList obj);
		#region ReportBausteineList specific

		/// <summary>
		/// <para>Creates and returns a new element for this list, it also adds the new item to the list.</para>
		/// </summary>
		/// <returns><para>the new element.</para></returns>
		IReportBausteine NewReportBausteine();
		#endregion
	}
}
