/*
 * Action name strings used inside the reports assembly; as const fields, their values are copied
 * into each use at compile time.
 */
namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
	/// <summary>
	/// Enthält Konstanten.
	/// </summary>
	internal static class ActionConstants
	{
		/// <summary>
		/// SwitchDocType sits under a Selection segment, while GoBack and CloseAusgabekorb sit
		/// directly under Report.
		/// </summary>
		internal const string SwitchDocType = "Torderel.Irw.Common.Report.Selection.SwitchDocType";
		internal const string GoBack = "Torderel.Irw.Common.Report.GoBack";
		internal const string CloseAusgabekorb = "Torderel.Irw.Common.Report.CloseAusgabekorb";
	}
}
