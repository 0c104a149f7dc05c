using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;

using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.Interface;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.ActionModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
	/// <summary>
	/// Singleton workitem providing the default action status for the standard window menu and tool items.
	/// </summary>
	[ActionContext("UseCase")]
	[WorkItem("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenuDefaultStatusWorkItem", Singleton=true)]
	[TypeOptimizer]
	public sealed class StandardWindowMenuDefaultStatusWorkItem : Torderel.Irw.Kernel.WorkItemBase
	{
		#region Event handler for Commands

		/// <summary>
		/// Default action status handler for all StandardWindowMenu items set from alpha to inactive (gray)
		/// </summary>
		/// <remarks>#IGNORECHECK060#</remarks>
		[ActionStatus("Others.Settings")]
		[ActionStatus("Edit.Undo")]
		[ActionStatus("Edit.Redo")]
		[ActionStatus("Others.ForeignCurrenciesSettings")]
		[ActionStatus("Edit.EditEntry")]
		[ActionStatus("Edit.FilterEdit")]
		[ActionStatus("Others.ForeignCurrenciesCurrenciesCalculator")]

		[ActionStatus("File.New")]
		[ActionStatus("File.Save")]
		[ActionStatus("File.SaveAndNew")]
		[ActionStatus("File.SaveAndNewWithData")]
		[ActionStatus("File.SaveAndNewWithoutData")]
		[ActionStatus("File.SaveAndClose")]
		[ActionStatus("File.Preview")]
		[ActionStatus("File.Print")]
		[ActionStatus("File.Close")]
		[ActionStatus("Edit.Cut")]
		[ActionStatus("Edit.Copy")]
		[ActionStatus("Edit.Paste")]
		[ActionStatus("Edit.Delete")]
		[ActionStatus("Edit.NewEntry")]
		[ActionStatus("Edit.Goto")]
		[ActionStatus("Torderel.Irw.Common.EditNote")]
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.StandardWindowMenu.StatusbarMenuItem")]

		[ActionStatus("View.OverviewPanel")]
		[ActionStatus("View.PropertiesPanel")]
		[ActionStatus("View.ContextualLinksPanel")]
		[ActionStatus("View.DetailsPanel")]
		[ActionStatus("View.DataQualityPanel")]
		[ActionStatus("View.HistoryPanel")]
		[ActionStatus("View.NotePanel")]
		[ActionStatus("View.SearchPanel")]
		[ActionStatus("View.GroupPanel")]
		[ActionStatus("View.GoToNextPanel")]
		[ActionStatus("View.GoToSheetOrPanel")]
		[ActionStatus("View.ToggleOverview")]
		[ActionStatus("View.ToggleSearch")]
		[ActionStatus("View.ViewSettings")]
		[ActionStatus("View.Sort")]
		[ActionStatus("View.Reset")]
		[ActionStatus("View.Refresh")]

		[ActionStatus("Others.Calculator")]
		[ActionStatus("Others.ForeignCurrenciesExchangeRateTable")]
		[ActionStatus("Others.ForeignCurrenciesCurrenciesTable")]
		public void HandleStandardWindowMenuItemActionStatus(CommandStatusQueryResult statusResult)
		{
			// A null result is skipped without error, so a status query that carries no result
			// leaves the item untouched. This is the default for the grey group; a screen that
			// handles the same command sets its own state instead.
			if (statusResult != null)
			{
				// The command ids on this method start inactive. View.NotePanel, File.SaveAndNew
				// and File.SaveAndClose are also listed on the tool item handler, which sets the
				// same inactive state, so either handler leaves them grey.
				Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(statusResult);
			}
		}
		/// <summary>
		/// Default action status handler for all Help StandardWindowMenu items set from alpha help to active (black)
		/// </summary>
		/// <remarks>#IGNORECHECK060#</remarks>
		[ActionStatus("Help.NewsOnline")]
		[ActionStatus("Help.VerfuegbarkeitRZ")]
		[ActionStatus("Help.HelpThemes")]
		[ActionStatus("Help.FurtherTutorialOffers")]
		[ActionStatus("Help.ServiceTan")]
		[ActionStatus("Help.Service")]
		[ActionStatus("Help.LegalNotice")]
		[ActionStatus("Help.Info")]
		[ActionStatus("Help.NewsProgram")]
		public void HandleHelpStandardWindowMenuItemActionStatus(CommandStatusQueryResult statusResult)
		{
			// Null is ignored here as well, so a missing result never reaches the active default.
			if (statusResult != null)
			{
				// Help commands need no open document, so they start enabled instead of waiting
				// for a screen to enable them.
				Torderel.Irw.Kernel.ActionStatusDefault.SetActive(statusResult);
			}
		}
		/// <summary>
		/// Default action status handler for all Help StandardWindowMenu items set from alpha hide
		/// </summary>
		/// <remarks>#IGNORECHECK060#</remarks>
		[ActionStatus("Help.WoFindeIchWas.FibuJA")]
		public void HandleHideStandardWindowMenuItemActionStatus(CommandStatusQueryResult statusResult)
		{
			// Null is ignored; otherwise the single listed help entry is hidden rather than
			// greyed, so it does not appear at all unless a screen makes it visible.
			if (statusResult != null)
			{
				Torderel.Irw.Kernel.ActionStatusDefault.SetInvisible(statusResult);
			}
		}
		/// <summary>
		/// Default action status handler for all Extender StandardWindowMenu items set from alpha hide
		/// </summary>
		/// <remarks>#IGNORECHECK060#</remarks>
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualEditMenu1")]
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu2")]
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualAnwendungsspezifischMenue1")]
		[ActionStatus("StandardWindowMenu_Special_Hidden_Entry")]
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualFileMenu1")]
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualOthersMenu1")]
		[ActionStatus("Torderel.Irw.SystemComponents.StandardUI.WindowMenuExtenderConstants.ExtenderPointIndividualViewMenu1")]
		public void HandleExtenderStandardWindowMenuItemActionStatus(CommandStatusQueryResult statusResult)
		{
			// Null is ignored. Extender points and the special hidden entry are hidden by default,
			// so an empty extension slot shows nothing in the menu until a screen supplies state
			// for it.
			if (statusResult != null)
			{
				// Hidden differs from inactive: the item is not drawn, where an inactive item is
				// still shown in grey.
				Torderel.Irw.Kernel.ActionStatusDefault.SetInvisible(statusResult);
			}
		}
		/// <summary>
		/// Default action status handler for all StandardWindowToolItem items set from alpha to inactive (gray)
		/// </summary>
		/// <remarks>#IGNORECHECK060#</remarks>
		[ActionStatus("View.NotePanel")]
		[ActionStatus("File.SaveAndNew")]
		[ActionStatus("File.Open")]
		[ActionStatus("File.SaveAndClose")]
		public void HandleStandardWindowToolItemActionStatus(CommandStatusQueryResult statusResult)
		{
			// Null is ignored. File.Open appears only in this handler, so it depends on this
			// method alone for its grey default.
			if (statusResult != null)
			{
				Torderel.Irw.Kernel.ActionStatusDefault.SetInactive(statusResult);
			}
		}
		/// <summary>
		/// Default action status handler for all Help StandardWindowToolItem items set from alpha help to active (black)
		/// </summary>
		/// <remarks>#IGNORECHECK060#</remarks>
		[ActionStatus("Help.ActiveWindow")]
		[ActionStatus("View.KnowledgeNavigatorPanel")]
		public void HandleHelpStandardWindowToolItemActionStatus(CommandStatusQueryResult statusResult)
		{
			// Null is ignored. View.KnowledgeNavigatorPanel is a view command but starts active
			// like the help items, unlike the other view panels, which start inactive.
			if (statusResult != null)
			{
				Torderel.Irw.Kernel.ActionStatusDefault.SetActive(statusResult);
			}
		}

		#endregion
	}
}
