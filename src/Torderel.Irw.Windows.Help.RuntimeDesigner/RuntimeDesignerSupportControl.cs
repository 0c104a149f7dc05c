using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Windows.Help.RuntimeDesigner;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	/// <summary>
	/// Um das <see cref="RuntimeDesignerSupportControl"/> an der gewünschten Position von <b>topControl</b> an beliebiger XY-Koordinate in <b>topControl</b> zu plazieren
	/// muss zunächst eine instance dieses <see cref="RuntimeDesignerSupportControl"/> erzeugt werden
	/// --> <i> RuntimeDesignerSupportControl runtimeDesignerSupportControl = new RuntimeDesignerSupportControl(topControl, workItem) </i>.
	/// </summary>
	[RuntimeDesignSupport(false)]
	public class RuntimeDesignerSupportControl : Control, IRuntimeDesignSupportControl
	{
		private const int ImageIndex = 0;
		/// <summary>
		/// Shared by every instance in the process: counts designer forms currently open, so a
		/// second screen refuses to open another while one is shown.
		/// </summary>
		private static int runtimeDesignerFormRefCounter;
		private readonly Control topControl;
		private readonly UIWorkItem workItem;

		#region private member

		private IContainer components;
		private ImageList imageList1;
		private ArrayList controls = new ArrayList();
		private string defaultHelpDataHandlerKey = string.Empty;
		private ArrayList designcontrols = new ArrayList();
		private Button runtimeDesignerButton;
		/// <summary>
		/// Replaced with a fresh form each time the designer form closes, because a closed form
		/// cannot be shown again.
		/// </summary>
		private IRuntimeDesignerForm runtimeDesignerForm = new RuntimeDesignerForm();

		#endregion

		#region ctor

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="topControl"></param>
        /// <param name="workItem"></param>
        public RuntimeDesignerSupportControl(Control topControl, UIWorkItem workItem)
		{
		    this.workItem = workItem;
		    this.topControl = topControl;
		    InitializeComponent();
			// Right after construction Parent is normally null, so the toggle button is usually
			// created on the first ParentChanged instead.
			if (Parent != null)
				InitRuntimeDesignerButton(Parent);
			else
				ParentChanged += RuntimeDesignerSupportControlParentChanged;
		}

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="topControl"></param>
		/// <param name="workItem"></param>
		/// <param name="defaultHelpDataHandlerKey"></param>
		public RuntimeDesignerSupportControl(Control topControl, UIWorkItem workItem, string defaultHelpDataHandlerKey)
		{
			this.workItem = workItem;
			this.topControl = topControl;
			this.defaultHelpDataHandlerKey = defaultHelpDataHandlerKey;
			InitializeComponent();
			if (Parent != null)
				InitRuntimeDesignerButton(Parent);
			else
				ParentChanged += RuntimeDesignerSupportControlParentChanged;
		}

		#endregion

		#region RuntimeDesignerButton

		/// <summary>
		/// Create, hook and integrate the toogle button in visible area of topcontrol.
		/// </summary>
		/// <param name="ctrl"></param>
		private void InitRuntimeDesignerButton(Control ctrl)
		{
			if (runtimeDesignerButton == null)
			{
				// Without a parent there is nowhere to host the button; it stays null and a later
				// call with a parent can still create it.
				if (ctrl == null)
				{
					return;
				}
				else
				{
					runtimeDesignerButton = new Button
					{
						Name = "RuntimeDesignControlSwitcher",
						Dock = DockStyle.Bottom,
						BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.AliceBlue),
						Image = imageList1.Images[ImageIndex],
					};

					// The button is sized to its image, so its size follows the ImageList size of
					// 21 by 21.
					runtimeDesignerButton.Size = runtimeDesignerButton.Image.Size;

					// Marking the button as not supporting runtime design keeps RegisterControl
					// from overlaying the toggle button itself.
					var rtdsa = new RuntimeDesignSupportAttribute(false);
					TypeDescriptor.AddAttributes(runtimeDesignerButton, rtdsa);

					runtimeDesignerButton.Click += RuntimeDesignerButtonClick;

					ctrl.Controls.Add(runtimeDesignerButton);
				}
			}
		}

		/// <summary>
		/// Create Runtimedesigner-Element-TransparentControls for each control within this needs runtime designer support. 
		/// </summary>
		/// <param name="showRuntimeDesignerForm"></param>
		public void Activate(bool showRuntimeDesignerForm)
		{
			// Only a request to show the form is blocked by the shared counter; Activate(false)
			// always rebuilds the overlays.
			if (showRuntimeDesignerForm && runtimeDesignerFormRefCounter > 0)
			{
				MessageBox.Show(this, Properties.Resources.RtdAlreadyOpen, Properties.Resources.HelpRuntimeDesigner,
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			else
			{
				// Old overlays are reset and dropped first, so repeated activation never stacks
				// two overlays on one control.
				CleanUpRuntimeDesignControls();

				foreach (Control control in controls)
				{
					// Hidden controls get no overlay and are only traced.
					if (control.Visible)
					{
						var de = new RuntimeDesignControlElement(topControl, control, runtimeDesignerForm);
						designcontrols.Add(de);
					}
					else
					{
						Tracer.Information(TraceCategories.Default, "Control is not visible: {0}", control.Name);
					}
				}

				// Originals are disabled and overlays are brought to the front so that clicks
				// reach the overlay rather than the real control.
				foreach (RuntimeDesignControlElement de in designcontrols)
				{
					de.OriginalControl.Enabled = false;
					topControl.Controls.Add(de.RuntimeDesignControl);
					de.RuntimeDesignControl.BringToFront();
				}

				// The top control and this control are re-enabled in case topControl itself was
				// disabled in the loop above.
				topControl.Enabled = true;
				Enabled = true;

				var okToShow = true;

				// das IHelpManager-Objekt aus dem aktuellen Workitem besorgen
				IHelpManager helpManager = workItem.Services.Get<IHelpManager>();

				// prüfen ob für das aktuelle Control schon eine Hilfedatei zugeordnet ist
				IHelpInfo hi = HelpDataIssues.CheckHelpInfoExists(topControl, topControl, helpManager);

				// With no help info yet, the user must pick a help data handler; cancelling the
				// dialog leaves the overlays in place but does not open the designer form.
				if (hi == null)
				{
					// falls keine HilfeDatei-Handle zugeordnet wurde: einen HilfdatenHandler aussuchen,
					// damit der Anwender das HandleObjekt beim CommitHandle hat, falls einer
					// benötigt wird.

					var hhfrm = new HelpDataHandlerSelectForm();
					try
					{
						hhfrm.HelpManager = helpManager;
						hhfrm.InitialHelpDataHandlerKey = defaultHelpDataHandlerKey;

						if (hhfrm.ShowDialog() == DialogResult.OK)
						{
							// init helpdatahandler
							if (!string.IsNullOrEmpty(hhfrm.SelectedHelpDataHandlerKey))
								defaultHelpDataHandlerKey = hhfrm.SelectedHelpDataHandlerKey;
						}
						else
						{
							// Anwender hat Dialog ohne Auswahl geschlossen
							okToShow = false;
						}
					}
					finally
					{
						hhfrm.Dispose();
					}
				}
				else if (hi.Parent != null && !string.IsNullOrEmpty(hi.Parent.Key))
				{
					defaultHelpDataHandlerKey = hi.Parent.Key;
				}

				if (okToShow)
				{
					// RuntimeDesigner PopupForm einschalten
					runtimeDesignerForm.FormClosed += OnRuntimeDesignerFormClosed;
					runtimeDesignerForm.ControlSelected += OnRuntimeDesignerControlSelected;
					runtimeDesignerForm.TopControl = topControl;
					runtimeDesignerForm.WorkItem = workItem;
					runtimeDesignerForm.DefaultHelpDataHandlerKey = defaultHelpDataHandlerKey;
					// The counter is raised only when the form is actually shown, matching the
					// decrement in OnRuntimeDesignerFormClosed.
					runtimeDesignerFormRefCounter++;
					runtimeDesignerForm.Show();
				}
			}
		}

		private void CleanUpRuntimeDesignControls()
		{
			// After Dispose designcontrols is null, so this guard and the null check skip the
			// cleanup.
			if (!IsDisposed)
			{
				if (designcontrols != null)
				{
					foreach (RuntimeDesignControlElement de in designcontrols)
					{
						de.Reset();
					}
					designcontrols.Clear();
				}
			}
		}

		/// <summary>
		/// Closing the designer removes the overlays, forgets every registered control below
		/// topControl and frees the shared slot for another designer.
		/// </summary>
		private void OnRuntimeDesignerFormClosed(object sender, FormClosedEventArgs e)
		{
			if (!IsDisposed)
			{
				CleanUpRuntimeDesignControls();
				UnregisterControl(topControl);
				runtimeDesignerFormRefCounter--;

				//recreate the form to enable new opening of the RTD-form...
				runtimeDesignerForm = new RuntimeDesignerForm();
			}
		}

		/// <summary>
		/// Marks only the overlay whose original control equals the selected one; all others are
		/// cleared. A null selection changes nothing.
		/// </summary>
		private void OnRuntimeDesignerControlSelected(object sender, ControlSelectedEventArgs e)
		{
			if (e.SelectedControl != null)
			{
				foreach (RuntimeDesignControlElement de in designcontrols)
				{
					var t = de.RuntimeDesignControl as TransparentControl;
					if (t != null)
						t.SimulateSelected = de.OriginalControl.Equals(e.SelectedControl);
				}
			}
		}

		#endregion

		#region IRuntimeDesignSupportControl Members

		#endregion

		#region Designer generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new System.Resources.ResourceManager(typeof(RuntimeDesignerSupportControl));
			imageList1 = new ImageList(components);

			// 
			// imageList1
			// 
			imageList1.ColorDepth = ColorDepth.Depth32Bit;
			imageList1.ImageSize = new System.Drawing.Size(21, 21);
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = System.Drawing.Color.Magenta;
			BackColor = System.Drawing.Color.Yellow;
			Visible = true;
			Name = "RuntimeDesignerSupportControl";
			Size = new System.Drawing.Size(0, 0);
		}

		#endregion

		#region Controlregistrierung

		/// <summary>
		/// Collects topControl and its eligible descendants into controls. Controls marked with
		/// SupportRuntimeDesign false are skipped together with their whole subtree.
		/// </summary>
		private void RegisterControl(Control control)
		{
			//check if RuntimeDesignSupport Attribute is parsable to filter appropiate controls
			var rtdsa = TypeDescriptor.GetAttributes(control)[typeof (RuntimeDesignSupportAttribute)]
				as RuntimeDesignSupportAttribute;

			// no runtimedesign support at all
			if (rtdsa != null && !rtdsa.SupportRuntimeDesign)
				return;

			if (control != null)
			{
				// topControl is always collected, even if the standard filter rejects it.
				if (Helpers.CheckControlFilterStandard(control) || control.Equals(topControl))
					controls.Add(control);

				// typical DataViewControl supports switching layouts, and any child control inside
				// should not have an impact to switching
				var deckWorkspace = control as DeckWorkspace;
				// For a DeckWorkspace only the visible active smart part is walked, so hidden
				// layouts add no controls.
				if (deckWorkspace != null && deckWorkspace.ActiveSmartPart != null && deckWorkspace.ActiveSmartPart.Visible)
				{
					RegisterControl(deckWorkspace.ActiveSmartPart);
					return;
				}

				// With no attribute, child controls are walked as well; the attribute can switch
				// this off with ChildControlsSupported false.
				if ((rtdsa != null && rtdsa.ChildControlsSupported) || rtdsa == null)
				{
					// dont dump child controls of a list browser control
					if (!(control is IListBrowserSmartPart))
					{
						foreach (Control c in control.Controls)
							RegisterControl(c);
					}
				}
				
			}
		}

		/// <summary>
		/// Removes the control and all of its descendants from controls; a control that was never
		/// added is ignored.
		/// </summary>
		private void UnregisterControl(Control control)
		{
			if (control != null && controls != null)
			{
				controls.Remove(control);
				foreach (Control c in control.Controls)
					UnregisterControl(c);
			}
		}

		#endregion

		#region Visibility and Lifetime handling

		private void RuntimeDesignerSupportControlParentChanged(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				ParentChanged -= RuntimeDesignerSupportControlParentChanged;
				InitRuntimeDesignerButton(Parent);
			}
		}

		private void RuntimeDesignerButtonClick(object sender, EventArgs e)
		{
			// The button toggles the designer: an open form is closed after asking to save;
			// otherwise controls are collected from topControl and the designer is opened.
			if (!runtimeDesignerForm.IsClosed && runtimeDesignerForm.IsShown)
			{
				runtimeDesignerForm.CloseAndAskToSave();
			}
			else
			{
				controls.Clear();
				RegisterControl(topControl);
				Activate(true);
			}
		}

		/// <summary>
		/// See <see cref="IRuntimeDesignSupportControl.AsIDisposable"/>.
		/// </summary>
		public IDisposable AsIDisposable
		{
			get { return this; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (topControl != null)
				{
					UnregisterControl(topControl);
				}

				if (controls != null)
				{
					// Iterates over a copy because UnregisterControl removes items from controls
					// while it runs.
					var clone = controls.Clone() as ArrayList;
					if (clone != null)
					{
						foreach (Control c in clone)
						{
							UnregisterControl(c);
						}
						clone.Clear();
					}
					controls.Clear();
					controls = null;
				}

				if (designcontrols != null)
				{
					designcontrols.Clear();
					designcontrols = null;
				}

				if (runtimeDesignerButton != null && !runtimeDesignerButton.IsDisposed)
				{
					runtimeDesignerButton.Dispose();
					runtimeDesignerButton = null;
				}

				// under no cirumstances a reference to current component will be kept-up after disposing
				runtimeDesignerForm.Close();
				runtimeDesignerForm.Dispose();
				runtimeDesignerForm = null;
				// Removes the handler in case the control is disposed before it was ever parented.
				ParentChanged -= RuntimeDesignerSupportControlParentChanged;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion
	}

	/// <summary>
	/// Attribute für Steuerelemente die nicht mit dem HilfeverwaltungsTool <see cref="RuntimeDesignerSupportControl"/> kompatibel sind.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public sealed class RuntimeDesignSupportAttribute : Attribute
	{
		private readonly bool childControlsSupported = true;
		private readonly bool supportRuntimeDesign = true;

		/// <summary>
		/// Konstruktor <see cref="RuntimeDesignSupportAttribute"/>
		/// </summary>
		public RuntimeDesignSupportAttribute()
		{
		}

		/// <summary>
		/// Konstruktor <see cref="RuntimeDesignSupportAttribute"/>
		/// </summary>
		/// <param name="supportRuntimeDesign"></param>
		public RuntimeDesignSupportAttribute(bool supportRuntimeDesign)
		{
			this.supportRuntimeDesign = supportRuntimeDesign;
		}

		/// <summary>
		/// Konstruktor <see cref="RuntimeDesignSupportAttribute"/>
		/// </summary>
		/// <param name="supportRuntimeDesign"></param>
		/// <param name="childControlsSupported"></param>
		public RuntimeDesignSupportAttribute(bool supportRuntimeDesign, bool childControlsSupported)
		{
			this.supportRuntimeDesign = supportRuntimeDesign;
			this.childControlsSupported = childControlsSupported;
		}

		/// <summary>
		/// Gibt an ob das Steuerelement vom <see cref="RuntimeDesignerSupportControl"/> berücksichtigt wird.
		/// </summary>
		public bool SupportRuntimeDesign
		{
			get { return supportRuntimeDesign; }
		}

		/// <summary>
		/// Gibt an ob die untergeordneten Controls vom <see cref="RuntimeDesignerSupportControl"/> berücksichtigt werden.
		/// </summary>
		public bool ChildControlsSupported
		{
			get { return childControlsSupported; }
		}
	}
};
