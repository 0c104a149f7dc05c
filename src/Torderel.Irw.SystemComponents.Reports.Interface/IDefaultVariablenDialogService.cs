namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Collections;

	/// <summary>
	/// This interface changes default values to entered values in a dialog.
	/// </summary>
	public interface IDefaultVariablenDialogService
	{
		/// <summary>
		/// Returns a hashtable with "variablenname" as key and "value" as value.
		/// </summary>
		Hashtable Get();
	}
}
