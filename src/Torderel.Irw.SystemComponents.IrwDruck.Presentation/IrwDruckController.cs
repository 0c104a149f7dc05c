using System;
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	/// <summary>
	/// Wird vor 7.2006 für den Dialog beim Kommando "IrwEditorAufruf" benutzt
	/// Wird zur Zeit für den Dialog beim Cmmand "StatistikEditorAufruf" benutzt. Allerdings funktioniert der wg. mangelnder
	/// Rechte im Statistikeditor z.Zt. nicht.
	/// Wird im LohnAdministration bei Adhoc-Reports benutzt.
	/// </summary>
	public class IrwDruckController : ControllerBase
	{
		#region Events

		/// <summary>
		/// Event, das ausgelöst wird, wenn der Editoraufruf für Headline und Footline aktiv werden soll
		/// </summary>
		[EventPublication(InternalShares.EventConstants.DoEdit, PublicationScope.Global)]
		public event EventHandler OnDoEdit;

		/// <summary>
		/// Event, das ausgelöst wird, wenn der Preview-Bereich aktualisiert werden soll
		/// </summary>
		[EventPublication(InternalShares.EventConstants.PreviewRefresh, PublicationScope.Global)]
		public event EventHandler RefreshEvent;

		/// <summary>
		/// Event, das ausgelöst wird, wenn das Formular gewechselt wurde(z.Zt. nur bei Tabellenansicht)
		///  event wird gebraucht um settings zu speichern
		/// </summary>
		[EventPublication(InternalShares.EventConstants.ReportChanged, PublicationScope.Global)]
		public event EventHandler OnReportChanged;

		#endregion

		#region Fire-Methoden

		internal void FireDoEdit(object sender, EventArgs e)
		{
			// The null check skips publishing when no subscriber is attached.
			if (OnDoEdit != null) OnDoEdit(sender, e);
		}		
		
		internal void FireOnRefresh(object sender, EventArgs e)
		{
			// Unlike the other fire methods, this one always passes the controller itself as
			// sender, not the caller's sender.
			if (RefreshEvent != null) RefreshEvent(this, e);
		}

		internal void FireReportChanged(object sender, EventArgs e)
		{
			// Subscribers use this event to save settings after the form was switched, so the
			// original sender is passed through.
			if (OnReportChanged != null) OnReportChanged(sender, e);
		}
		#endregion

		#region OverrideMethods

		/// <summary>
		/// The clean up that marked <see cref="ControllerBase.IsDisposed"/> to true.
		/// </summary>
		/// <param name="disposing">If true, it is a definitive disposal.</param>
		protected override void Dispose(bool disposing)
		{
            // No own resources are held, so cleanup is left entirely to the base class.
            base.Dispose(disposing);
		}

		#endregion
	}

    
}
