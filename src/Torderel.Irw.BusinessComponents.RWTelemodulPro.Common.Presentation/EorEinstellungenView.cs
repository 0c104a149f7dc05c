/*
 * Hosts the settings dialog: a category list on the left and a deck workspace on the right. On
 * load it takes the combined options object from the work item state and hands each section to the
 * controller. It then lists the localized name of every tab the controller offers. Picking a
 * category fetches the smart part registered under a fixed key and shows it in the deck. OK and
 * Cancel clicks go to the controller's broadcast methods, and a subscribed topic enables or
 * disables OK.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	using System;
	using System.Windows.Forms;
	using AxDPVDIALOGLib;
	using Torderel.Framework.ActionModel;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.PresentationModel.SmartParts;
	using Torderel.Framework.ResourceDataModel;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.Windows.Controls;
	using Torderel.Framework.Windows.Forms;
	using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
	using Torderel.Irw.Windows.Forms.ViewBinding;

	/// <summary>
	/// Smart part for the cross-cutting settings dialog.
	/// </summary>
	[UserControlBase(SetDataElementProperties = false)]
	[ActionContext("View")]
	[SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EorEinstellungenSmartPart")]
	public partial class EorEinstellungenView : UserControlBase, ISmartPartInfoProvider
	{
		/// <summary>
		/// Set in the Load handler from the controller's work item services, so the selection
		/// handler can only resolve categories once Load has run.
		/// </summary>
		private ISmartPartManager smartPartManager;
		/// <summary>
		/// Injected through the constructor; used to resolve the localized category names that both
		/// fill the list and decide which part to show.
		/// </summary>
		private IResourceDataManager resourceDataManager;

		/// <summary>
		/// Supplied by the object builder through the CreateNew property below; the Load handler
		/// and both button handlers dereference it.
		/// </summary>
		private EorEinstellungenController controller;

		/// <summary>
		/// Gets or sets the SmartPartManager
		/// </summary>
		public ISmartPartManager SmartPartManager
		{
			get
			{
				return smartPartManager;
			}

			set
			{
				smartPartManager = value;
			}
		}

		/// <summary>
		/// Constructor called by the Object Builder framework.
		/// </summary>
		/// <param name="resourceDataManager">resourceDatamanager</param>
		public EorEinstellungenView([ServiceDependency] IResourceDataManager resourceDataManager)
		{
			// Trace entry only; it has no effect on behaviour.
			Torderel.Framework.Diagnostics.Tracer.Information(TraceCategories.Default, "EorEinstellungenView: EorEinstellungenView: ctor", new object[0]);
			// Stored before InitializeComponent, although only the Load handler and the selection
			// handler read it.
			this.resourceDataManager = resourceDataManager;

			// Builds the layout and wires the event handlers. The list's SelectedIndexChanged
			// handler fires later, when Load sets the first selection.
			this.InitializeComponent();
		}

		/// <summary>
		/// On load event
		/// </summary>
		/// <param name="e">Eventargs</param>
		protected override void OnLoad(EventArgs e)
		{
			// base.OnLoad raises the Load event, so EorEinstellungenView_Load fills the list and
			// picks the first category before subscribers are told to refresh.
			base.OnLoad(e);
			// Lets listeners re-read the smart part infos once the view has loaded.
			this.FireRefreshSmartPartInfo();
		}

		/// <summary>
		/// Gets or sets the controller.
		/// </summary>
		/// <value>the controller</value>
		[CreateNew]
		public EorEinstellungenController Controller
		{
			// A new instance is created by the object builder because of the CreateNew attribute.
			get { return this.controller; }
			set { this.controller = value; }
		}

		/// <summary>
		/// Gets SmartPartInfo object. If the requested type is registered returns it, otherwise returns null.
		/// </summary>
		/// <param name="smartPartInfoType">The type of smart part info.</param>
		/// <returns>
		/// The requested SmartPart info type
		/// </returns>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			// Delegates to the designer's provider, which holds a plain smart part info and a
			// window info. The window info makes the dialog modal with OK as accept button and
			// Abbrechen as cancel button.
			return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		/// <summary>
		/// Notify SmartPartInfo changed
		/// </summary>
		public event EventHandler RefreshSmartPartInfo;

		/// <summary>
		/// Click event for ok button
		/// </summary>
		/// <param name="sender">Sending object</param>
		/// <param name="e">EventArgs</param>
		private void extendedButton1_Click_1(object sender, EventArgs e)
		{
			// Passes the click on unchanged; any validation or saving is up to the controller's
			// subscribers.
			this.controller.BroadcastButtonOk(e);
		}

		/// <summary>
		/// Fire the refresh smart part info event.
		/// </summary>
		private void FireRefreshSmartPartInfo()
		{
			// Publish event: Requesting SmartPartInfo from view.
			EventHandler handler = this.RefreshSmartPartInfo;
			// The handler was copied into a local first. A subscriber removed between this check
			// and the call cannot turn the invocation into a null call.
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Load event of the EorEinstellungenView control
		/// </summary>
		/// <param name="sender">Sending object</param>
		/// <param name="e">EventArgs</param>
		private void EorEinstellungenView_Load(object sender, EventArgs e)
		{
			// Must run before the first selection below, because the selection handler calls
			// GetSmartPart on this manager.
			this.SmartPartManager = this.Controller.WorkItem.Services.Get<ISmartPartManager>();

			// The state entry must hold an OptionenAlle. A missing entry yields null and the next
			// line throws, and another type fails the cast.
			OptionenAlle optionenAlle = (OptionenAlle)this.WorkItem.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmOptionenEor"];
			// Each section of the shared options object is handed to the controller, so the
			// category parts opened later work on these same instances.
			Controller.UserSettingsDataAllgemein = optionenAlle.OptionenAllgemein;
			Controller.UserSettingsDataBerater = optionenAlle.OptionenBerater;
			Controller.UserSettingsVerfahren = optionenAlle.OptionenVerfahren;
			Controller.UserSettingsDataPfade = optionenAlle.OptionenPfade;
			Controller.UserSettingsDataProxy = optionenAlle.OptionenProxy;
			Controller.UserSettingsDataAusgabe = optionenAlle.OptionenAusgabe;
			Controller.UserSettingsDataMandant = optionenAlle.OptionenMandant;
			Controller.UserSettingsDataUnternehmer = optionenAlle.OptionenUnternehmer;
			Controller.UserSettingsDataUebermittler = optionenAlle.OptionenUebermittler;


			// The list order follows the controller's tab order, not the order of the checks
			// below. For example, tabs Pfade then Allgemein list Pfade first, and Pfade is then
			// opened by the selection at the end.
			foreach (IRegisterkarte t in Controller.UserCollectionOptions)
			{
				// A tab is listed only if its name equals one of the nine localized names. A tab
				// with any other name is skipped silently.
				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem", "Common.ResourceData"));
				}

				if (t.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Common.ResourceData")))
				{
					listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Common.ResourceData"));
				}
			}

			// Needs at least one listed category, because ListBox rejects index 0 on an empty
			// list. Setting it raises SelectedIndexChanged, which shows the first part.
			this.listBoxOptionCategories.SelectedIndex = 0;
		}

		/// <summary>
		/// SelectedIndexChanged event for listBoxOptionCategories
		/// </summary>
		/// <param name="sender">Sending object</param>
		/// <param name="e">EventArgs</param>
		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The index is -1 when nothing is selected, and SelectedItem is then null. The guard
			// keeps the ToString calls below from running on it.
			if (this.listBoxOptionCategories.SelectedIndex != -1)
			{
				// Matching is by display text: the selected string is compared with each localized
				// name. The smart part itself is looked up under a fixed German key in the
				// controller's work item.
				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Allgemein", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}

                // Several ifs rather than else-if, so if two resource names were equal, both parts
                // would be shown in turn and the later one would stay visible.
                if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart part = this.SmartPartManager.GetSmartPart("Ausgabe", this.Controller.WorkItem);
                    this.deckWorkspaceEorEinstellungen.Show(part);
                }

                if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					// Only the Berater category moves focus into its part. The cast requires that
					// part's platform object to be an OptionenBeraterView.
					ISmartPart part = this.SmartPartManager.GetSmartPart("Berater", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
					((OptionenBeraterView)part.PlatformObject).SetFocusToFirstControl();
				}

				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Mandant", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}

				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Pfade", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}

				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Proxy", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}
				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Unternehmer", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}

				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Verfahren", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}

				if (this.resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Common.ResourceData").Equals(this.listBoxOptionCategories.SelectedItem.ToString()))
				{
					ISmartPart part = this.SmartPartManager.GetSmartPart("Uebermittler", this.Controller.WorkItem);
					this.deckWorkspaceEorEinstellungen.Show(part);
				}
			}
		}

		/// <summary>
		/// Draws a category of the owner-drawn list: its text on the background, the selected one highlighted.
		/// </summary>
		private void listBoxOptionCategories_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Needed because the designer sets DrawMode to OwnerDrawVariable. Without this handler
			// the list would paint no text.
			e.DrawBackground();
			// Index can be -1, for example when an empty list is painted. In that case only the
			// background and the focus rectangle are drawn.
			if (e.Index >= 0)
			{
				// The highlight comes from DrawBackground and e.ForeColor, which follow the item's
				// selected state. The text is left-aligned and vertically centred in its 18-pixel
				// row.
				TextRenderer.DrawText(e.Graphics, this.listBoxOptionCategories.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
			}
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Click event for abbrechen button
		/// </summary>
		/// <param name="sender">Sending object</param>
		/// <param name="e">EventArgs</param>
		private void btnAbbrechen_Click(object sender, EventArgs e)
		{
			// The designer sets CausesValidation to false on this button, so leaving an invalid
			// field to click it does not trigger validation first.
			this.controller.BroadcastButtonAbbrechen(e);
		}

		/// <summary>
		/// Event for enable button OK
		/// </summary>
		/// <param name="sender">Sending object</param>
		/// <param name="e">EventArgs</param>
		[Torderel.Framework.EventModel.EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonOkChange")]
		public void ButtonOkChange(object sender, EnableEventArgs e)
		{
			// Null arguments leave the OK button as it is; otherwise its Enabled state follows
			// e.Enable from whoever publishes the topic.
			if (e != null)
			{
				// Enable decides whether OK can be clicked at all. The designer also makes OK the
				// dialog's accept button through the window info.
				ButtonOK.Enabled = e.Enable;
			}
		}

		/// <summary>
		/// On parent changed
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// Base behaviour runs first; the geometry changes below apply only once the view sits
			// in a form.
			base.OnParentChanged(e);

			// When the view is removed from its container, Parent is null and nothing is changed.
			if (Parent != null)
			{
				if (ParentForm != null)
				{
					// Stop parent panel geometry changes for OnParentChanged event management.
					Panel parentAsPanel = Parent as Panel;
					// Only a Panel parent is adjusted; other container types keep their sizing
					// settings.
					if (parentAsPanel != null)
					{
						// Turning AutoSize off stops the panel from resizing itself to fit the
						// view's content.
						parentAsPanel.AutoSize = false;
						parentAsPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
					}

					// Stop parent form geometry changes for OnParentChanged event management.
					ParentForm.AutoSize = false;
					// The same is done for the hosting form, so the window size and minimum from
					// the designer's window info stay in effect.
					ParentForm.AutoSizeMode = AutoSizeMode.GrowOnly;
				}
			}
		}

		/// <summary>
		/// Dispose the control.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
		protected override void Dispose(bool disposing)
		{
			// Ensure managed resources disposing only once
			if (disposing && !this.IsDisposed)
			{
				// Unhooks the handlers wired in InitializeComponent. The IsDisposed check keeps a
				// second Dispose call from repeating this.
				this.ButtonAbbrechen.Click -= new System.EventHandler(this.btnAbbrechen_Click);
				this.listBoxOptionCategories.SelectedIndexChanged -= new System.EventHandler(this.listBox1_SelectedIndexChanged);
				this.ButtonOK.Click -= new System.EventHandler(this.extendedButton1_Click_1);
				// Removing the Load handler means a reload after disposal cannot rerun the list
				// filling.
				this.Load -= new System.EventHandler(this.EorEinstellungenView_Load);
			}

			// Dispose designer variables
			if (disposing && (this.components != null))
			{
				// Releases designer-created components when the container exists.
				this.components.Dispose();
			}

			// Call dispose of base class
			base.Dispose(disposing);
		}
	}
}
