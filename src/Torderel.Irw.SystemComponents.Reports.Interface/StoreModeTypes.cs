namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Single, Multi or Union storage of the workspaces.
	/// </summary>
	public enum StoreModeTypes
	{
		Single,
		Multi,
		Union,

		/// <summary>
		/// The property work item starts the cross-report properties with a new store.
		/// </summary>
		neu,

		/// <summary>
		/// The properties of the current report update the store.
		/// </summary>
		update
	}
}
