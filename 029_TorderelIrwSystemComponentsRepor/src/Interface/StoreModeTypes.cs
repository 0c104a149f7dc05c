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
		Union
	}
}
