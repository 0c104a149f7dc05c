using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
	/// <summary>
	/// Ansicht mit einem Deck-Workspace.
	/// </summary>
	[TypeOptimizer]
	[SmartPart(typeof(IDeckWorkspaceView))]
	public class DeckWorkspaceView : UserControlBase, IDeckWorkspaceView
	{

		#region Eventhandling

		/// <summary>
		/// Aktualisierung der Objektinformationen des SmartParts.
		/// </summary>
		public event EventHandler RefreshSmartPartInfo;

		#endregion // Eventhandling

		#region SmartPart-Information

		private ISmartPartInfo defaultSmartPartInfo;
		private ISmartPartInfoProvider externalSmartPartInfoProvider;

		/// <summary>
		/// SmartPart-Informations-Provider.
		/// </summary>
		public ISmartPartInfoProvider SmartPartInfoProvider
		{
			get { return externalSmartPartInfoProvider; }
			set
			{
				// Detach from the old provider before replacing it, so a provider that gets
				// swapped out can no longer raise refreshes or clear this view when it is disposed
				// later.
				if (externalSmartPartInfoProvider != null)
				{
					externalSmartPartInfoProvider.RefreshSmartPartInfo -= OnRefreshSmartPartInfoExternalSmartPartInfoProvider;
					UserControl control = externalSmartPartInfoProvider as UserControl;
					if (control != null)
						control.Disposed -= OnExternalSmartPartInfoProviderDisposed;
				}

				externalSmartPartInfoProvider = value;

				if (externalSmartPartInfoProvider != null)
				{
					externalSmartPartInfoProvider.RefreshSmartPartInfo += OnRefreshSmartPartInfoExternalSmartPartInfoProvider;
					// Only providers that are UserControls can report their disposal. Other
					// providers stay attached until they are replaced or this view is disposed.
					UserControl control = externalSmartPartInfoProvider as UserControl;
					if (control != null)
						control.Disposed += OnExternalSmartPartInfoProviderDisposed;
				}
			}
		}

		private void OnExternalSmartPartInfoProviderDisposed(object sender, EventArgs e)
		{
			// Only react when the provider still held is the one being disposed. A stale
			// notification from an older provider must not clear its successor, and nothing is
			// reset once this view is disposed itself.
			if (!IsDisposed && sender != null && sender.Equals(externalSmartPartInfoProvider))
				SmartPartInfoProvider = null;
		}

		private void OnRefreshSmartPartInfoExternalSmartPartInfoProvider(object sender, EventArgs e)
		{
			FireRefreshSmartPartInfo();
		}

		#endregion // SmartPart-Information

		#region Properties einer IWindow

		/// <summary>
		/// Gets the <see cref="IWorkspace"/> on which the view displays smart parts.
		/// </summary>
		public IWorkspace Workspace
		{
			get { return deckWorkspace1; }
		}

		/// <summary>
		/// Key, unter dem Views oder Präsentierer vom Workspace abgerufen werden können.
		/// </summary>
		public string WorkspaceKey
		{
			// Reflects the GUID-based name assigned in the constructor, so the key is unique per
			// instance.
			get { return deckWorkspace1.Name; }
		}

		/// <summary>
		/// Erweitert die Oberfläche (Control) um einen Zusatz, welcher auf alle Controls angewendet wird.
		/// </summary>
		/// <param name="nameExtension">Namenszusatz</param>
		public void ExtendName(string nameExtension)
		{
			if (!IsDisposed)
				Name += nameExtension;
		}

		#endregion // Properties einer IWindow

		private IContainer components;
		private DeckWorkspace deckWorkspace1;
		private Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="DeckWorkspaceView"/>-Klasse.
		/// </summary>
		/// <param name="uiWorkItem">Work item providing shared state, services, etc.</param>
		[InjectionConstructorAttribute]
		public DeckWorkspaceView([ServiceDependency] UIWorkItem uiWorkItem)
		{
			// Created before InitializeComponent so that info can be served as soon as the
			// controls exist.
			defaultSmartPartInfo = new SmartPartInfo("DeckWorkspaceView", string.Empty);
			InitializeComponent();

			WorkItemBase workItemBase = uiWorkItem as WorkItemBase;
			// Dots in the work item key become underscores, so the control name gets no dots. For
			// example "A.B" appends "_A_B".
			if (workItemBase != null)
				Name = Name + "_" + workItemBase.WorkItemAttributeKey.Replace(".", "_");

			// The GUID keeps the workspace key unique when several DeckWorkspaceView instances
			// exist. It also overwrites the designer name set in InitializeComponent.
			deckWorkspace1.Name = "DeckWorkspaceView_DeckWorkspace_" + Guid.NewGuid();
			deckWorkspace1.SmartPartActivated += OnDeckWorkspaceSmartPartActivated;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (deckWorkspace1 != null)
				{
					// Unhook before dropping the reference so the workspace no longer calls back
					// into a disposed view.
					deckWorkspace1.SmartPartActivated -= OnDeckWorkspaceSmartPartActivated;
					deckWorkspace1 = null;
				}

				// Mirrors the setter's detach without going through the property, so no further
				// side effects run during disposal.
				if (externalSmartPartInfoProvider != null)
				{
					externalSmartPartInfoProvider.RefreshSmartPartInfo -= OnRefreshSmartPartInfoExternalSmartPartInfoProvider;
					UserControl control = externalSmartPartInfoProvider as UserControl;
					if (control != null)
					{
						control.Disposed -= OnExternalSmartPartInfoProviderDisposed;
					}
					externalSmartPartInfoProvider = null;
				}
				defaultSmartPartInfo = null;
			}

			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Liefert Objektinformationen der View.
		/// </summary>
		/// <param name="smartPartInfoType">Typ der SmartPartInfo</param>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			// default Info
			ISmartPartInfo info = defaultSmartPartInfo;

			// An external provider fully replaces the default info, even when it returns null for
			// the requested type.
			if (externalSmartPartInfoProvider != null)
				info = externalSmartPartInfoProvider.GetSmartPartInfo(smartPartInfoType);

			// For an MDI child the window info is overwritten with the live settings of the
			// hosting form. Clearing Size keeps the current form size rather than applying a
			// stored one.
			if (this.ParentForm != null && this.ParentForm.IsMdiChild)
			{
				WindowSmartPartInfo winInfo = info as WindowSmartPartInfo;
				if (winInfo != null)
				{
					winInfo.ControlBox = this.ParentForm.ControlBox;
					winInfo.MaximizeBox = this.ParentForm.MaximizeBox;
					winInfo.MinimizeBox = this.ParentForm.MinimizeBox;
					winInfo.HelpButton = this.ParentForm.HelpButton;
					winInfo.ShowInTaskbar = this.ParentForm.ShowInTaskbar;
					winInfo.BorderStyle = this.ParentForm.FormBorderStyle;
					winInfo.StartPosition = this.ParentForm.StartPosition;
					winInfo.Size = null;
				}
			}
			return info;
		}

		/// <summary>
		/// Initiiert das Aktualisieren der SmartPart-Information.
		/// </summary>
		public void FireRefreshSmartPartInfo()
		{
			// A disposed view raises no refresh, even when the external provider still fires one.
			if (!IsDisposed)
			{
				EventHandler handler = RefreshSmartPartInfo;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ISmartPartManager"/> to use for creating, destroying, and activating SmartParts.
		/// </summary>
		[ServiceDependency]
		public ISmartPartManager SmartPartManager { get; set; }

		#region Properties einer IWindow

		[Browsable(false)]
		[Category("Misc")]
		public bool IsAdapter
		{
			get { return false; }
		}

		[Category("Misc")]
		[Browsable(false)]
		public object PlatformObject
		{
			get { return this; }
		}

		[Category("Misc")]
		[Browsable(false)]
		public string Key
		{
			get;
			private set;
		}

		/// <summary>
		/// Indicates that on this element OnBuiltUp has been called
		/// after creating the component (This indicates that all
		/// dependency injection has been run).
		/// </summary>
		/// <param name="id">Id with which the component has been registered.</param>
		public override void OnBuiltUp(string id)
		{
			// Key stays null until the builder finishes injection and calls OnBuiltUp.
			Key = id;
			base.OnBuiltUp(id);
		}

		#endregion // Properties einer IWindow

		private void InitializeComponent()
		{
			this.deckWorkspace1 = new Torderel.Framework.Windows.Forms.DeckWorkspace();
			this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
			this.SuspendLayout();
			// 
			// deckWorkspace1
			// 
			this.deckWorkspace1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.deckWorkspace1.Location = new System.Drawing.Point(0, 0);
			this.deckWorkspace1.Name = "deckWorkspace1";
			this.deckWorkspace1.Size = new System.Drawing.Size(262, 209);
			this.deckWorkspace1.TabIndex = 0;
			this.deckWorkspace1.Text = "deckWorkspace1";
			this.deckWorkspace1.WorkItem = null;
			this.deckWorkspace1.WorkspaceManager = null;
			// 
			// DeckWorkspaceView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.deckWorkspace1);
			this.Name = "DeckWorkspaceView";
			this.Size = new System.Drawing.Size(262, 209);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Fokus setzen auf DeckWorkspaceView.
		/// </summary>
		/// <param name="e">Argumente für die Methodenzuordnung.</param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			if (!IsDisposed)
			{
				// Focus is passed to the active SmartPart only on the first qualifying entry. The
				// flag is never reset, so later entries leave focus where Windows Forms puts it.
				if (!deckWorkspaceSmartPartEntered)
				{
					// When this view is itself inside another SmartPart, focus handling is left to
					// that outer part.
					if (GetParentSmartPart(this) == null)
					{
						if (deckWorkspace1 != null)
						{
							if (deckWorkspace1.ActiveSmartPart != null)
							{
								// The flag is set before the call, so re-entering OnEnter during
								// the handoff cannot pass focus a second time.
								deckWorkspaceSmartPartEntered = true;
								InvokeControlOnEnter(deckWorkspace1.ActiveSmartPart);
							}
						}
					}
				}
			}
		}

		private bool deckWorkspaceSmartPartEntered;

		/// <summary>
		/// Übernimmt den SmartPart-Informations-Provider des aktivierten SmartParts.
		/// </summary>
		/// <param name="sender">Objekt, welches das Ereignis ausgelöst hat</param>
		/// <param name="e">Event-Parameter</param>
		private void OnDeckWorkspaceSmartPartActivated(object sender, WorkspaceEventArgs e)
		{
			if (!IsDisposed)
			{
				ISmartPartInfoProvider infoProvider = e.SmartPart as ISmartPartInfoProvider;
				// The first activated SmartPart that provides info wins. Later activations keep
				// the existing provider until it is cleared, for example when its control is
				// disposed.
				if (infoProvider != null && this.SmartPartInfoProvider == null)
					this.SmartPartInfoProvider = infoProvider;
			}
		}

		#region Interface IDeckWorkspaceView

		Size IDeckWorkspaceView.AutoScrollMinSize
		{
			get { return this.AutoScrollMinSize; }
		}

		#endregion // Interface IDeckWorkspaceView
	}
}
