/*
 * Modal Windows Forms view for managing Bausteine, with saving and the standard-text dialog
 * delegated to an injected IrwDruckBSVBausteinController. Assigning Controller copies its
 * BausteinViewDataList into the view, and that setter switches between the deck workspace and a
 * "no data" label. OnLoad binds the controller, subscribes to its PropertyChanged, builds the
 * label and button layout and skins every control under panMain. Dispose releases those skins
 * again. OK, Übernehmen and the Yes answer in the check-safe prompt all call Controller.Save; only
 * OK also raises BausteinClose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.ActionModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	/// <summary>
	/// Sicht auf die Bausteinverwaltung. Stellt die Liste der Bausteine in einer Tabelle dar und
	/// und bietet die Funktionalität eines Bausteins verwalten (Erstellen u. Löschen)
	/// Die Logik wird in dem IrwDruckBSVBausteinController abgebracht.
	/// </summary>
	[SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVBausteinSmartPart")]
	[ActionContext("View")]
	public partial class IrwDruckBSVBausteinView : UserControlBase, ISmartPartInfoProvider
	{
		/// <summary>
		/// Created once with the view; CreateUiNoData adds it to panMain on its first call, and
		/// later calls only toggle Visible.
		/// </summary>
		private readonly Label lblNoDataMessage = new Label();
		private List<BausteinViewData> bausteinViewDataList;
		private IrwDruckBSVBausteinController controller;
		private WindowSmartPartInfo windowSmartPartInfo;


		/// <summary>
		/// Ctor. of the solution view instance.
		/// </summary>
		public IrwDruckBSVBausteinView()
		{
			Tracer.Information( TraceCategories.Default, "IrwDruckBSVVerwaltungView: ctor" );
			InitializeComponent();
			InitializeSmartPartInfos();
		}


		#region Events

		//Wird bei Änderung der SmartPartInfos gefeuert.
		public event EventHandler RefreshSmartPartInfo;

		[EventPublication("IRWDruck.BSV.BausteinClose", PublicationScope.WorkItem)]
		public event EventHandler<EventArgs> BausteinClose;
		#endregion

		#region mechanisms

		[ServiceDependency(Type = typeof (IResourceDataManager))]
		public IResourceDataManager ResourceDataManager { get; set; }

		[ServiceDependency(Type = typeof (IWorkItemManager))]
		public IWorkItemManager WorkItemManager { get; set; }

		#endregion                               

		/// <summary>
		/// Liste die im DataBinding dire Bausteininformationen liefert
		/// </summary>
		private List<BausteinViewData> BausteinViewDataList
		{
			// Write-only property: every assignment re-evaluates which of the label and the deck
			// workspace is shown.
			set
			{
				bausteinViewDataList = value;

				if (bausteinViewDataList == null || bausteinViewDataList.Count == 0)
				{
					//Keine Daten zum Aaznzeigen trotz versuch alle Bausteine zu aufzurufen.
					//In diesen fall muss der normalerweise vorhandene inhalte versteckt werden
					//und eine Meldung angezeigt werden.
					CreateUiNoData();
					deckWorkspaceEditBaustein.Visible = false;
				}
				else
				{
					deckWorkspaceEditBaustein.Visible = true;
					lblNoDataMessage.Visible = false;
				}
			}
		}


		/// <summary>
		/// The setter dereferences the new value at once, so the list state is synced when the
		/// controller is assigned, before OnLoad runs.
		/// </summary>
		[CreateNew]
		public IrwDruckBSVBausteinController Controller
		{
			get { return controller; }
			set
			{
				controller = value;
				BausteinViewDataList = controller.BausteinViewDataList;
			}
		}

		/// <summary>
		/// infoProvider holds both the designer's smartPartInfo and the WindowSmartPartInfo added
		/// in InitializeSmartPartInfos; the lookup is by requested type.
		/// </summary>
		public ISmartPartInfo GetSmartPartInfo( Type smartPartInfoType )
		{
			return infoProvider.GetSmartPartInfo( smartPartInfoType );
		}

		/// <summary>
		/// Vor Schliesung der View, wird einmalig zur Sicherheit Sicherheit bestätigt, 
		/// um ungesicherte Daten zu speichern.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[StateChanged( "Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCheckSafe", ThreadOption.UserInterface )]
		public void OnStateChangedCheckSafe( object sender, StateChangedEventArgs e )
		{
			var dlr = MessageBox.Show( ResourceDataManager.Get<string>( "Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.SaveChanges", "Torderel.Irw.Basis"),
																 ResourceDataManager.Get<string>( "Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.Save", "Torderel.Irw.Basis"),
																 MessageBoxButtons.YesNoCancel );
			// DialogResult.No matches no case, so nothing is saved and the close goes ahead.
			switch ( dlr )
			{
				case DialogResult.Yes:
					Controller.Save();
					break;

				case DialogResult.Cancel:
					//Damit die schließung der Baustein-View reversiert wird.
					WorkItem.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSVCancelTerminating"] = true;
					break;
			}
		}


		#region Overrides

		/// <summary>
		/// Dispose resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Skins are released before base.Dispose, while the child controls are still reachable
			// under panMain.
			IEnumerable<Control> result = GetControls( panMain );
			foreach ( Control ctrl in result )
			{
				SkinningManager.ReleaseSkin( ctrl );
			}

			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Overridden: performs initialization for the user control layer.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnLoad( EventArgs e )
		{
			// Raised before base.OnLoad, so subscribers read the smart part infos before the Load
			// event reaches other handlers.
			FireRefreshSmartPartInfo();

			base.OnLoad( e );
			bindingSourceBausteinView.DataSource = Controller;
			// Each change of the current item re-reads the whole list from the controller rather
			// than using the binding source's item.
			bindingSourceBausteinView.CurrentItemChanged += bindingSourceBausteinView_DataSourceChanged;

			//Muss hier registriert werden, da der bindingSource sich bereits im Load-Eventhandler registriert.
			//Somit werden auch Änderungen die in diesem Datenmodell gemacht werden angezeigt.
			controller.PropertyChanged += OnControllerPropertyChanged;

			CreateUiNoData();
			CreateUiAllgemein();

			deckWorkspaceEditBaustein.Name = "deckWorkspaceEditBaustein";

			// Covers every descendant of panMain, including lblNoDataMessage just added by
			// CreateUiNoData.
			var result = GetControls( panMain );
			foreach ( Control ctrl in result )
			{
				SkinningManager.ApplySkin( ctrl );
			}
      Refresh();
		}

		#endregion

		private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Property names are compared as literal strings; any other PropertyChanged name is
			// ignored.
			if (e.PropertyName == "ResetToStandardEnabled")
			{
				btnStandard.Enabled = Controller.ResetToStandardEnabled;
			}else if (e.PropertyName == "BausteinViewDataList")
			{
				BausteinViewDataList = controller.BausteinViewDataList;
			}
		}

		private void bindingSourceBausteinView_DataSourceChanged( object sender, EventArgs e )
		{
			BausteinViewDataList = controller.BausteinViewDataList;
		}

		private void CreateUiAllgemein()
		{
			// With the designer's 449x170 panel and a 24x23 help button, Y = 170 - 23 - 17 = 130.
			// btnStandard's X = 24 + 27 = 51.
			btnHelp.Location = new Point( 17, panMain.Height - btnHelp.Height - 17 );
			//17 is the standard distance. 27 looks better.
			btnStandard.Location = new Point( btnHelp.Width + 27, btnHelp.Top );
			// Right-aligned from btnOk's width (89): OK X = 449 - 267 - 37 = 145, Übernehmen X =
			// 449 - 178 - 27 = 244, Abbrechen X = 449 - 89 - 17 = 343.
			btnOk.Location = new Point( panMain.Width - btnOk.Width*3 - 37, btnHelp.Top );
			btnSave.Location = new Point( panMain.Width - btnOk.Width*2 - 27, btnHelp.Top );
			btnCancel.Location = new Point( panMain.Width - btnCancel.Width - 17, btnHelp.Top );
		}

		private void CreateUiNoData()
		{
			if ( !panMain.Controls.Contains( lblNoDataMessage ) )
			{
				lblNoDataMessage.Name = "lblNoDataMessage";
				lblNoDataMessage.Text = ResourceDataManager.Get<string>( "Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.SelectBausteinMessage", "Torderel.Irw.Basis" );
				lblNoDataMessage.TextAlign = ContentAlignment.TopCenter;
				lblNoDataMessage.Top = 80; //ab 80 Pixeln begint die Deckworkspace und verdeckt ansonsten dieses Label
				// Fills the rest of the panel below the 80-pixel offset, for example 170 - 80 = 90
				// pixels. The label then stretches horizontally through its anchors.
				lblNoDataMessage.Height = panMain.Height - 80;
				lblNoDataMessage.Width = panMain.Width;
				lblNoDataMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				// Creates the label's handle before it is added to panMain.
				lblNoDataMessage.CreateControl();
				panMain.Controls.Add( lblNoDataMessage );
			}
			else
			{
				lblNoDataMessage.Visible = true;
			}
		}

		private void FireRefreshSmartPartInfo()
		{
			// Copying the delegate first keeps the call working if the last handler unsubscribes
			// between the null check and the invocation.
			EventHandler temp = RefreshSmartPartInfo;
			if ( temp != null )
			{
				temp( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Depth-first walk: each child is added followed by all of its descendants. A null control
		/// gives an empty list, and an exception is reported and traced, after which null is
		/// returned.
		/// </summary>
		private IEnumerable<Control> GetControls( Control ctrl )
		{
			try
			{
				List<Control> list = new List<Control>();
				if ( ctrl != null )
				{
					for ( int i = 0; i < ctrl.Controls.Count; i++ )
					{
						list.Add( ctrl.Controls[i] );
						IEnumerable<Control> ctrlList = GetControls( ctrl.Controls[i] );
						list.AddRange( ctrlList );
					}
				}

				return list;
			}
			catch ( Exception ex )
			{
				UnhandledExceptionHandler.HandleException( ex, false );

				Tracer.Error( TraceCategories.Default,
											string.Format( CultureInfo.CurrentCulture, "GetControls failed: {0}", ex.Message ) );
				return null;
			}
		}

		private void InitializeSmartPartInfos()
		{
			// Replaces the designer title "Bausteine verwalten"; the window info below copies this
			// new title.
			smartPartInfo.Title = "Bausteine erstellen";

			// Opens as a sizable modal window centred on its parent, never smaller than 800x600,
			// which is larger than the designer's 449x170 layout.
			windowSmartPartInfo = new WindowSmartPartInfo
			{
				Title = smartPartInfo.Title,
				BorderStyle = FormBorderStyle.Sizable,
				MaximizeBox = true,
				MinimizeBox = false,
				Modal = true,
				MinimumSize = new Size( 800, 600 ),
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.CenterParent
			};

			infoProvider.Items.Add( windowSmartPartInfo );
		}

		private void btnStandard_Click( object sender, EventArgs e )
		{
			Controller.ShowStandardDialog();
		}

		private void BtnOkClick(object sender, EventArgs e)
		{
			// Saves before raising BausteinClose, which is published at WorkItem scope so the
			// close reaches subscribers only after the data is stored.
			Controller.Save();

			//view schließen
			BausteinClose(this, null);
		}

		private void BtnSaveClick(object sender, EventArgs e)
		{
			Controller.Save();
		}

		/// <summary>
		/// The designer gives btnCancel DialogResult.Cancel, which WinForms applies to the
		/// containing form when the button is clicked.
		/// </summary>
		private void btnCancel_Click( object sender, EventArgs e )
		{
		}
	}
}
