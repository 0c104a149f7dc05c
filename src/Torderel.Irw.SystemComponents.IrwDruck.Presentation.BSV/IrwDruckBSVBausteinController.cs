/*
 * Mirrors two shared state entries, the selected Bausteine and the reset-to-standard flag, into
 * bindable properties. It also turns the view's save and standard-dialog requests into global
 * events. The state-change handlers run on the UI thread and assign through the property setters,
 * which raise PropertyChanged only when the value actually differs. Save first publishes the
 * write-into-state event, so the view copies its edited texts into the shared SelectedBausteine
 * state, and only then publishes the save event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
 
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV
{
	public class IrwDruckBSVBausteinController : ControllerBase, INotifyPropertyChanged
	{
		private List<BausteinViewData> bausteinViewDataList;
 
		private bool resetToStandardEnabled;
 
		[State("Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables")]
		public List<IVariable> ApplicationVariableList { get; set; }
 
		public List<BausteinViewData> BausteinViewDataList
		{
			get
			{
				return bausteinViewDataList;
			}
			set {
				// This is a reference comparison: assigning the same list instance again raises no
				// notification, even if its items were edited.
				if (bausteinViewDataList != value) {
					bausteinViewDataList = value;
					if (PropertyChanged != null) {
						PropertyChanged(this, new PropertyChangedEventArgs("BausteinViewDataList"));
					}
				}
			}
		}
 
		public bool ResetToStandardEnabled
		{
			get
			{
				return resetToStandardEnabled;
			}
			set {
				if (resetToStandardEnabled != value) {
					resetToStandardEnabled = value;
					if (PropertyChanged != null) {
						PropertyChanged(this, new PropertyChangedEventArgs("ResetToStandardEnabled"));
					}
				}
			}
		}
 
		public event PropertyChangedEventHandler PropertyChanged;
 
		[EventPublication("IRWDruck.BSV.SaveBausteine", Torderel.Framework.EventModel.PublicationScope.Global)]
		public event EventHandler<EventArgs> SaveData;
 
		[EventPublication("IRWDruck.BSV.WriteBausteinChangesIntoState", Torderel.Framework.EventModel.PublicationScope.Global)]
		public event EventHandler<EventArgs> WriteBausteinChangesIntoState;
 
		[EventPublication("IRWDruck.BSV.ShowStandardDialog", Torderel.Framework.EventModel.PublicationScope.Global)]
		public event EventHandler<EventArgs> ShowStandardDialogEvent;
 
		#region Eventhandler
 
		[StateChanged("Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine", ThreadOption.UserInterface)]
		public void OnStateChangedSelectedBausteine(object sender, StateChangedEventArgs e)
		{
			BausteinViewDataList = (List<BausteinViewData>)(e.NewValue);
		}
 
		[StateChanged("Torderel.Irw.SystemComponents.IrwDruck.BSV.ResetToStandardEnabled", ThreadOption.UserInterface)]
		public void OnStateChangedResetToStandard(object sender, StateChangedEventArgs e)
		{
			// The unboxing cast throws if the state holds null or a value that is not a bool.
			ResetToStandardEnabled = (bool)(e.NewValue);
		}
		#endregion
 
		/// <summary>
		/// The order matters: if SaveData went out first, save subscribers would read the list
		/// before the view wrote its edits into it.
		/// </summary>
		public void Save()
		{
			BroadcastWriteBausteinChangesIntoState();
			SaveData(this, null);
		}
 
		private void BroadcastWriteBausteinChangesIntoState()
		{
			WriteBausteinChangesIntoState(this, null);
		}
 
		public void ShowStandardDialog()
		{
			BroadcastShowStandardDialog();
		}
 
		private void BroadcastShowStandardDialog()
		{
			ShowStandardDialogEvent(this, null);
		}
	}
}
