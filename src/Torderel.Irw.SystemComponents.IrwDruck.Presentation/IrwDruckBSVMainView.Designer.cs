namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Torderel.Framework.ActionModel;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.ObjectBuilder;
	using Torderel.Framework.PresentationModel.SmartParts;
	using Torderel.Framework.ServiceModel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Irw.Windows.Forms.ViewBinding;
	using Torderel.Framework.Windows.Forms;

	[SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVMainSmartPart")]
	[ActionContext("View")]
	public class IrwDruckBSVMainView : UserControlBase, ISmartPartInfoProvider
	{
		private WindowSmartPartInfo windowSmartPartInfo;

		private System.ComponentModel.IContainer components;

		private SmartPartInfo smartPartInfo;

		private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceMenue;

		private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceBaustein;

		private SmartPartInfoProvider infoProvider;

		public event EventHandler RefreshSmartPartInfo;

		[InjectionConstructor]
		public IrwDruckBSVMainView([ServiceDependency] Torderel.Framework.ResourceDataModel.IResourceDataManager resourceDataManager)
		{
			this.ResourceDataManager = resourceDataManager;

			Torderel.Framework.Diagnostics.Tracer.Information(TraceCategories.Default, "IrwDruckDesignerView: ctor");

			this.InitializeComponent();

			this.deckWorkspaceMenue.Name = "deckWorkspaceMenue";
			this.deckWorkspaceBaustein.Name = "deckWorkspaceBaustein";
			this.InitializeSmartPartInfos();
		}

		/// <summary>
		/// Event zum Schliessen des Bausteins
		/// </summary>
		[EventPublication("IRWDruck.BSV.BausteinClose", PublicationScope.WorkItem)]
		public event EventHandler<EventArgs> BausteinClose;

		[CreateNew]
		public IrwDruckBsvMainController Controller { get; set; }

		public Torderel.Framework.ResourceDataModel.IResourceDataManager ResourceDataManager { get; set; }

		#region ISmartPartInfoProvider Members

		/// <summary>
		/// Liefert die Informationen zu einem SmartPart.
		/// </summary>
		/// <param name="smartPartInfoType">Typ des Infoobjekts</param>
		public Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		#endregion

		/// <summary>
		/// Verarbeitet eine Dialogfeldtaste; bei Escape wird der Baustein geschlossen.
		/// </summary>
		/// <param name="keyData">Eine <see cref="T:System.Windows.Forms.Keys"></see> mit der zu verarbeitenden Taste.</param>
		/// <returns>
		/// true, wenn die Taste verarbeitet wurde; andernfalls false.
		/// </returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
				this.BausteinClose(this, null);

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Gibt die von der Komponente verwendeten Ressourcen frei.
		/// </summary>
		/// <param name="disposing">true, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				bool isDisposed = this.IsDisposed;
			}

			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Löst das <see cref="E:System.Windows.Forms.UserControl.Load"></see>-Ereignis aus.
		/// </summary>
		/// <param name="e">Ein <see cref="T:System.EventArgs"></see>, das die Ereignisdaten enthält.</param>
		protected override void OnLoad(EventArgs e)
		{
			this.InitializeSmartPartCaption();

			this.FireRefreshSmartPartInfo();
			base.OnLoad(e);
		}

		private void FireRefreshSmartPartInfo()
		{
			if (this.RefreshSmartPartInfo != null)
			{
				this.RefreshSmartPartInfo(this, EventArgs.Empty);
			}
		}

		private void InitializeSmartPartInfos()
		{
			this.windowSmartPartInfo = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
			this.windowSmartPartInfo.Title = this.smartPartInfo.Title;
			this.windowSmartPartInfo.BorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.windowSmartPartInfo.MaximizeBox = false;
			this.windowSmartPartInfo.MinimizeBox = false;
			this.windowSmartPartInfo.Modal = true;
			this.windowSmartPartInfo.MinimumSize = new System.Drawing.Size(800, 600);
			this.windowSmartPartInfo.ShowInTaskbar = false;
			this.windowSmartPartInfo.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.windowSmartPartInfo.ShowIcon = false;

			infoProvider.Items.Add(this.windowSmartPartInfo);
		}

		private void InitializeSmartPartCaption()
		{
			//Titel des SmartParts holen
			string smartPartCaption = (string)Controller.State["Torderel.Irw.SystemComponents.IrwDruck.BSV.BSVOwnDialogCaption"] ?? "";

			//Wenn im State nichts gesetzt ist, dann den Defaulttitel laden
			smartPartCaption = string.IsNullOrEmpty(smartPartCaption) ? ResourceDataManager.Get<string>("Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.Bausteinverwaltung", "Torderel.Irw.Basis") : smartPartCaption;

			//Smart Part den Caption passenden Titel zuweisen
			foreach (ISmartPartInfo item in infoProvider.Items)
			{
				item.Title = smartPartCaption;
			}
		}


		#region Windows Form-Designer generated code

		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		private void InitializeComponent()
		{
			this.smartPartInfo = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
			this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
			this.deckWorkspaceMenue = new Torderel.Framework.Windows.Forms.DeckWorkspace();
			this.deckWorkspaceBaustein = new Torderel.Framework.Windows.Forms.DeckWorkspace();
			this.SuspendLayout();
			//
			// smartPartInfo
			//
			this.smartPartInfo.Description = "";
			this.smartPartInfo.Title = "Bausteine verwalten";
			this.infoProvider.Items.Add(this.smartPartInfo);
			//
			// deckWorkspaceMenue
			//
			this.deckWorkspaceMenue.BackColor = System.Drawing.Color.LightGray;
			this.deckWorkspaceMenue.Dock = System.Windows.Forms.DockStyle.Top;
			this.deckWorkspaceMenue.Location = new System.Drawing.Point(0, 0);
			this.deckWorkspaceMenue.Name = "deckWorkspaceMenue";
			this.deckWorkspaceMenue.Size = new System.Drawing.Size(806, 40);
			this.deckWorkspaceMenue.TabIndex = 0;
			this.deckWorkspaceMenue.TabStop = false;
			this.deckWorkspaceMenue.Text = "deckWorkspaceNavigator";
			this.deckWorkspaceMenue.WorkItem = null;
			this.deckWorkspaceMenue.WorkspaceManager = null;
			//
			// deckWorkspaceBaustein
			//
			this.deckWorkspaceBaustein.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deckWorkspaceBaustein.Location = new System.Drawing.Point(0, 40);
			this.deckWorkspaceBaustein.Name = "deckWorkspaceBaustein";
			this.deckWorkspaceBaustein.Size = new System.Drawing.Size(806, 410);
			this.deckWorkspaceBaustein.TabIndex = 0;
			this.deckWorkspaceBaustein.TabStop = false;
			this.deckWorkspaceBaustein.Text = "deckWorkspaceBaustein";
			this.deckWorkspaceBaustein.WorkItem = null;
			this.deckWorkspaceBaustein.WorkspaceManager = null;
			//
			// IrwDruckBSVMainView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.deckWorkspaceBaustein);
			this.Controls.Add(this.deckWorkspaceMenue);
			this.Name = "IrwDruckBSVMainView";
			this.Size = new System.Drawing.Size(806, 450);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IrwDruckBSVMainView_KeyDown);
			this.ResumeLayout(false);
		}

		#endregion

		private void IrwDruckBSVMainView_KeyDown(object sender, KeyEventArgs e)
		{
		}
	}
}
