/*
 * Seven string keys for the panels of the standard status bar, each under the StandardStatusBar
 * segment and distinct from the status-bar smart part keys in SmartPartConstants.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	public sealed class StandardStatusBarConstants
	{
		public const string CurrencyPanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.CurrencyPanel";
		public const string DataPathPanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.DataPathPanel";
		public const string NukoUserPanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.NukoUserPanel";
		public const string ProgressAndBusinessInfoPanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.ProgressAndBusinessInfoPanel";
		public const string UseCasePanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.UseCasePanel";
		public const string WaitSymbolPanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.WaitSymbolPanel";
		public const string WaitSymbolForBackgroundProcessPanel = "Torderel.Irw.SystemComponents.StandardUI.StandardStatusBar.WaitSymbolForBackgroundProcessPanel";

		/// <summary>
		/// The class is not declared static, so this private constructor is what keeps it from
		/// being instantiated; callers reach the constants through the type name.
		/// </summary>
		private StandardStatusBarConstants()
		{ }
	}
}
