/*
 * Carries two work-item state values to a view. When the framework reports a change to the
 * ReportPrintJob Text or Part state on the user-interface thread, the matching handler stores the
 * new value as a string and then raises TextChanged or PartChanged. Subscribers read the stored
 * property rather than any event data, and the properties are only set through these handlers.
 */
namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	using System;
	using System.Windows.Forms;

	using Torderel.Framework.EventModel;
	using Torderel.Framework.StateModel;
	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.PresentationModel.SmartParts;

	using Torderel.Irw.Kernel;

	public class ReportPrintJobController : ControllerBase
	{
		#region public event EventHandler TextChanged
		/// <summary>
		/// Event zum Übergeben des Textes
		/// </summary>
		public event EventHandler TextChanged;
		#endregion

		#region public event EventHandler PartChanged
		/// <summary>
		/// Event zum Übergeben der Part-Beschreibung
		/// </summary>
		public event EventHandler PartChanged;
		#endregion

		#region public ReportPrintJobController()
		public ReportPrintJobController()
			:base()
		{
		}
		#endregion

		#region protected override void Dispose(bool disposing)
		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Property Part
		public string Part { get; private set; }
		#endregion

		#region Property Text
		public string Text { get; private set; }
		#endregion

		#region Properties/Events zur Anzeige des Paketnamens
		[StateChanged("Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Text", ThreadOption.UserInterface)]
		public void OnTextChanged(Object sender, StateChangedEventArgs e)
		{
			// Without event arguments, the previous value stays and no event is raised.
			if (e == null)
			{
				return;
			}
			// The value is stored before notifying, because subscribers read Text when the event
			// reaches them.
			Text = e.NewValue.ToString();
			if (TextChanged != null)
			{
				TextChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Properties/Events zur Anzeige des Parts
		[StateChanged("Torderel.Irw.SystemComponents.Reports.ReportPrintJob.Part", ThreadOption.UserInterface)]
		public void OnPartChanged(Object sender, StateChangedEventArgs e)
		{
			if (e == null)
			{
				return;
			}
			// Same order as for Text: store first, then notify.
			Part = e.NewValue.ToString();
			if (PartChanged != null)
			{
				PartChanged(this, EventArgs.Empty);
			}
		}
		#endregion // Part
	}
}
