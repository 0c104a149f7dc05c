/*
 * Exposes three shared state entries to the Baustein editing view as properties: the variable
 * list, the selected Bausteine and the view settings. It re-reads these entries from State when
 * the settings or the selection change. The view binds to this controller and rebuilds its editors
 * whenever it raises PropertyChanged.
 */
using System.Collections.Generic;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.StateModel;
using System.ComponentModel;
 
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV
{
	public class IrwDruckBausteinController : ControllerBase, INotifyPropertyChanged
	{
		private List<BausteinViewData> bausteinViewDataList;
 
		private List<IVariable> mApplicationVariableList;
 
		[State("Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables")]
		public List<IVariable> ApplicationVariableList
		{
			get
			{
				return mApplicationVariableList;
			}
			set {
				if (mApplicationVariableList != value) {
					mApplicationVariableList = value;
					if (PropertyChanged != null) {
						PropertyChanged(this, new PropertyChangedEventArgs("ApplicationVariableList"));
					}
				}
			}
		}
 
		[State("Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine")]
		public List<BausteinViewData> BausteinViewDataList
		{
			get
			{
				return bausteinViewDataList;
			}
			set {
				if (bausteinViewDataList != value) {
					bausteinViewDataList = value;
					if (PropertyChanged != null) {
						PropertyChanged(this, new PropertyChangedEventArgs("BausteinViewDataList"));
					}
				}
			}
		}
 
		[State("Torderel.Irw.SystemComponents.IrwDruck.BSV.BausteinViewSettings")]
		public BausteinViewSettings BausteinViewSettings { get; set; }
		public event PropertyChangedEventHandler PropertyChanged;
 
		[StateChanged("Torderel.Irw.SystemComponents.IrwDruck.BSV.BausteinViewSettings", ThreadOption.UserInterface)]
		public void OnSettingsChanged(object sender, System.EventArgs e)
		{
			// BausteinViewSettings is an auto-property, so this assignment raises no
			// PropertyChanged, and the view only sees new settings on its next rebuild.
			BausteinViewSettings = (BausteinViewSettings)State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BausteinViewSettings"];
		}
 
		[StateChanged("Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine", ThreadOption.UserInterface)]
		public void OnSelectedBausteineChanged(object sender, System.EventArgs e)
		{
			// The variables are written to the field, which bypasses the setter and raises no
			// notification. They are set before BausteinViewDataList so that the view, which
			// rebuilds on that list's notification, already reads the new variables.
			mApplicationVariableList = (List<IVariable>)State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVVariables"];
			BausteinViewDataList = (List<BausteinViewData>)State["Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine"];
		}
	}
}
