/*
 * Builds, inside a panel, a description label and text box plus one group box holding a
 * TexteditBox for each selected Baustein. Each editor is filled from its Baustein's current RDL,
 * with variables rendered as HTML. The injected controller supplies the list, the variables and
 * the view settings. Whenever the list changes, CreateBausteinUi reuses existing editors and
 * appends missing ones. On the write-into-state event, SaveChanges converts each editor's HTML
 * back to variable text, and the list is stored in shared state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.Windows.Controls;
using System.Windows.Forms;
using BorderStyle = System.Windows.Forms.BorderStyle;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.Diagnostics;
using System.Net;
using System.Collections;
using TextBox = System.Windows.Forms.TextBox;
 
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV
{
	[ActionContext("View")]
	[SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBausteinSmartPart")]
	public class IrwDruckBausteinView : UserControlBase, ISmartPartInfoProvider
	{
		/// <summary>
		/// CreateBausteinUi adds to this list and to textboxList together, so entry k of each
		/// belongs to Baustein k+1. SaveChanges reads the editors by the same index.
		/// </summary>
		private List<Framework.Windows.Controls.ExtendedGroupBox> groupBoxList = new List<Framework.Windows.Controls.ExtendedGroupBox>();
 
		/// <summary>
		/// The label and txtBezeichnung are created once and added to the panel on the first
		/// non-empty rebuild. Later rebuilds only update their text and visibility.
		/// </summary>
		private System.Windows.Forms.Label lblBezeichnung = new Label();
 
		private List<TexteditBox> textboxList = new List<TexteditBox>();
 
		private TextBox txtBezeichnung = new TextBox();
 
		private List<BausteinViewData> bausteinViewDataList;
		private IrwDruckBausteinController controller;
		/// <summary>
		/// This is the editor picked by FocusOnTextBox during a rebuild, and OnSetFocus gives it
		/// focus.
		/// </summary>
		private TexteditBox focusTextBox;
		private WindowSmartPartInfo windowSmartPartInfo;
		private IContainer components;
		private System.Windows.Forms.Panel panMain;
		private System.Windows.Forms.BindingSource bindingSourceBausteinView;
		private SmartPartInfoProvider infoProvider;
		private SmartPartInfo smartPartInfo;
 
		[InjectionConstructor]
		public IrwDruckBausteinView([ServiceDependency] IResourceDataManager resourceDataManager)
		{
			// When false, CurrentRdl goes to and from the editor without HTML decoding or
			// encoding.
			MitHtmlEncodeDecode = false;
			ResourceDataManager = resourceDataManager;
			Framework.Diagnostics.Tracer.Information(TraceCategories.Default, "IrwDruckDesignerView: ctor");
			this.InitializeComponent();
		}
 
		/// <summary>
		/// Every assignment rebuilds the UI, even when the same list is assigned again.
		/// </summary>
		private List<BausteinViewData> BausteinViewDataList
		{
			set {
				bausteinViewDataList = value;
				this.CreateBausteinUi();
			}
		}
 
		private BausteinViewSettings BausteinViewSettings
		{
			get
			{
				// This requires Controller to be assigned; CreateBausteinUi reads it on every
				// rebuild.
				return controller.BausteinViewSettings;
			}
		}
 
		[ServiceDependency(Type = typeof(IResourceDataManager))]
		public IResourceDataManager ResourceDataManager { get; set; }
 
		[CreateNew]
		public IrwDruckBausteinController Controller
		{
			get
			{
				return controller;
			}
			set {
				controller = value;
				// This builds the UI at once; the constructor has already set ResourceDataManager
				// and panMain, which the build needs.
				BausteinViewDataList = this.controller.BausteinViewDataList;
			}
		}
 
		public event EventHandler RefreshSmartPartInfo;
 
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			if (infoProvider != null) {
				return infoProvider.GetSmartPartInfo(smartPartInfoType);
			}
			return null;
		}
 
		protected override void Dispose(bool disposing)
		{
			// Skins are released from every nested control under panMain before the dynamic
			// controls are removed and disposed.
			var controls = GetControls(panMain);
			foreach (var ctrl in controls) {
				this.SkinningManager.ReleaseSkin(ctrl);
			}
			lblBezeichnung = null;
			txtBezeichnung = null;
			DisposeUserControls();
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
 
		protected override void OnLoad(EventArgs e)
		{
			FireRefreshSmartPartInfo();
			base.OnLoad(e);
			// A new BindingSource with the controller as its data source replaces the one from
			// InitializeComponent. A controller PropertyChanged surfaces here as
			// CurrentItemChanged, which triggers a full rebuild.
			bindingSourceBausteinView = new BindingSource {
				DataSource = Controller
			};
			bindingSourceBausteinView.CurrentItemChanged += bindingSourceBausteinView_DataSourceChanged;
			// Mono's BindingList does not pass its item's PropertyChanged on as a change of the current item.
			if (Type.GetType("Mono.Runtime") != null) {
				Controller.PropertyChanged += (s, a) => bindingSourceBausteinView_DataSourceChanged(s, a);
			}
			// The skin is applied to every nested control that exists at load time, including
			// editors already built by the Controller setter.
			var controls = GetControls(panMain);
			foreach (var ctrl in controls) {
				this.SkinningManager.ApplySkin(ctrl);
			}
			Refresh();
		}
 
		private void bindingSourceBausteinView_DataSourceChanged(object sender, EventArgs e)
		{
			BausteinViewDataList = controller.BausteinViewDataList;
		}
 
		private void DisposeUserControls()
		{
			foreach (var texteditBox in textboxList) {
				panMain.Controls.Remove(texteditBox);
				texteditBox.Dispose();
			}
			foreach (var groupbox in groupBoxList) {
				panMain.Controls.Remove(groupbox);
				groupbox.Dispose();
			}
			groupBoxList = new List<Framework.Windows.Controls.ExtendedGroupBox>();
			textboxList.Clear();
		}
 
		private Tuple<string, string, string>[] ConvertVariablenList2TupleArray(List<IVariable> oListeVariablen)
		{
			// Each variable becomes a tuple of DisplayName, TextConstant and ToolTip, in list
			// order, so two variables yield an array of length 2. A null list throws.
			Tuple<string, string, string>[] oReturn = new Tuple<string, string, string>[oListeVariablen.Count];
			int i = 0;
			foreach (var item in oListeVariablen) {
				oReturn.SetValue(Tuple.Create(item.DisplayName, item.TextConstant, item.ToolTip), i);
				i++;
			}
			return oReturn;
		}
 
		private void CreateBausteinUi()
		{
			// Existing controls are discarded only when the list is null or has shrunk; otherwise
			// they are reused and extra ones appended. For example, with 3 editors, a new list of
			// 2 disposes all of them and recreates 2, while a list of 4 reuses 3 and adds 1.
			if ((bausteinViewDataList == null) || (textboxList.Count > bausteinViewDataList.Count)) {
				DisposeUserControls();
			}
			int i = 1;
			if (((bausteinViewDataList != null)) && (BausteinViewSettings != null) && (bausteinViewDataList.Count > 0)) {
				if (!panMain.Controls.Contains(lblBezeichnung)) {
					lblBezeichnung.Name = "lblBezeichnung";
					lblBezeichnung.Text = ResourceDataManager.Get<string>("Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.LabelBezeichnung", "Torderel.Irw.Basis");
					lblBezeichnung.AutoSize = true;
					lblBezeichnung.Location = new System.Drawing.Point(20, 20);
					lblBezeichnung.CreateControl();
					panMain.Controls.Add(lblBezeichnung);
 
					txtBezeichnung.Name = "txtBezeichnung";
					txtBezeichnung.Text = "";
					txtBezeichnung.Size = new Size(200, 25);
					// The text box sits 5 px right of the label, using the width the label got
					// from AutoSize.
					txtBezeichnung.Location = new Point(lblBezeichnung.Location.X + lblBezeichnung.Width + 5, 19);
					txtBezeichnung.CreateControl();
					panMain.Controls.Add(txtBezeichnung);
				}
				// The description comes from the first Baustein only. SaveChanges writes this one
				// text back to every Baustein.
				txtBezeichnung.Text = bausteinViewDataList[0].Description;
				txtBezeichnung.Visible = BausteinViewSettings.ShowDescription;
				lblBezeichnung.Visible = BausteinViewSettings.ShowDescription;
				List<IVariable> oListeVariablen = Controller.ApplicationVariableList;
				Tuple<string, string, string>[] variablen = ConvertVariablenList2TupleArray(oListeVariablen);
				foreach (var item in bausteinViewDataList) {
					TexteditBox texteditBox = null;
					Framework.Windows.Controls.ExtendedGroupBox box;
					// Create new Textbox for a new Baustein-Text
					if (textboxList.Count >= i) {
						texteditBox = textboxList[i - 1];
						box = groupBoxList[i - 1];
						texteditBox.SetVariablen(variablen);
					} else {
						box = new Framework.Windows.Controls.ExtendedGroupBox {
							Name = ("boxTextGruppe" + i),
							Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right),
							Size = new System.Drawing.Size((panMain.Width - 40), 120)
						};
						// Each box is 120 high with a 20 px gap, offset by 50 when the description
						// is shown. With the description, i=1,2,3 give y=50,190,330; without it,
						// they give 0,140,280. Reused boxes keep their original position.
						box.Location = new Point(20, ((BausteinViewSettings.ShowDescription ? 50 : 0) + (((20 + box.Height) * (i - 1)))));
						box.CreateControl();
						this.panMain.Controls.Add(box);
						groupBoxList.Add(box);
						try {
							texteditBox = new TexteditBox {
								Name = ("textBox" + i),
								Anchor = ((AnchorStyles.Left | AnchorStyles.Right)),
								Size = new Size(box.Width, 100),
								Location = new Point(0, 20)
							};
							// Variablen setzen
							texteditBox.SetVariablen(variablen);
							// DragAndDrop
							texteditBox.AllowDrop = true;
							texteditBox.DragOver += textBox_DragOver;
							texteditBox.DragDrop += textBox_DragDrop;
							texteditBox.CreateControl();
							texteditBox.MaxTextRaw = 2500;
							texteditBox.BorderStyle = BorderStyle.FixedSingle;
							box.Controls.Add(texteditBox);
							textboxList.Add(texteditBox);
						} catch (System.Exception) {
						}
					}
					// The caption's resource key ends with the Baustein's Kategorie1 and its
					// 1-based position.
					box.Text = ResourceDataManager.Get<string>("Torderel.IrwBasis.SystemComponents.IrwDruck.Presentation.boxTextgruppe." + item.Baustein.Kategorie1 + "." + i, "Torderel.Irw.Basis");
					string sHtml = MitHtmlEncodeDecode ? WebUtility.HtmlDecode(item.CurrentRdl) : item.CurrentRdl;
					// Variable placeholders in the RDL are turned into the editor's HTML form,
					// using the variables set on this editor just above.
					string sHtmlMitVariablen = TexteditBox.Variablen2HTML(sHtml, texteditBox.Variablen);
					texteditBox.SetHTML(sHtmlMitVariablen);
					// A read-only setting both makes the editor read-only and disables it.
					texteditBox.ReadOnly = BausteinViewSettings.IsReadOnly;
					texteditBox.Enabled = !BausteinViewSettings.IsReadOnly;
					// FocusOnTextBox is compared with the 1-based position; if no position
					// matches, focusTextBox keeps its previous value.
					if (i == Controller.BausteinViewSettings.FocusOnTextBox) {
						focusTextBox = texteditBox;
					}
					i++;
				}
			}
		}
 
		private void textBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The dropped text is inserted at the selection, replacing any selected text. Nothing
			// happens unless the sender is a TextBox and the data is a DataObject.
			var tBox = sender as System.Windows.Forms.TextBox;
			var oDataObject = e.Data as System.Windows.Forms.DataObject;
			if (tBox != null && oDataObject != null) {
				tBox.SelectedText = oDataObject.GetData(System.Windows.Forms.DataFormats.Text).ToString();
			}
		}
 
		private void textBox_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// The Copy effect is allowed for any drag, whatever its data format.
			e.Effect = System.Windows.Forms.DragDropEffects.Copy;
		}
		#region Eventhandler
 
		[Torderel.Framework.EventModel.EventSubscription("IRWDruck.BSV.WriteBausteinChangesIntoState", Torderel.Framework.EventModel.ThreadOption.UserInterface)]
		public void WriteChangesIntoState(object sender, System.EventArgs e)
		{
			if ((bausteinViewDataList != null)) {
				SaveChanges();
				// The same list instance, now holding the edited texts, is written back to shared
				// state.
				Controller.State["Torderel.Irw.SystemComponents.IrwDruck.BSV.SelectedBausteine"] = bausteinViewDataList;
			}
		}
		#endregion
		private bool MitHtmlEncodeDecode {
			get;
			set;
		}
 
		/// <summary>
		/// Liest die eingegebenen Texte als HTML aus und übergibt die Texte
		/// an die aktuellen BausteinViewData wieder zurück.
		/// </summary>
		public void SaveChanges()
		{
			if ((bausteinViewDataList != null)) {
				int index = 0;
				// Editor index matches list position, so textboxList must hold at least as many
				// editors as there are Bausteine.
				foreach (var data in bausteinViewDataList) {
					data.Description = txtBezeichnung.Text;
					string sHtml = textboxList[index].GetHTML();
					// The editor HTML is converted back to text with variable placeholders, the
					// reverse of Variablen2HTML in CreateBausteinUi.
					string sBausteinMitVariablen = TexteditBox.HTML2Variablen(sHtml);
					string sHtmlEncoded = MitHtmlEncodeDecode ? WebUtility.HtmlEncode(sBausteinMitVariablen) : sBausteinMitVariablen;
					data.CurrentRdl = sHtmlEncoded;
					index += 1;
				}
			}
		}
 
		private void FireRefreshSmartPartInfo()
		{
			if (RefreshSmartPartInfo != null) {
				RefreshSmartPartInfo(this, EventArgs.Empty);
			}
		}
 
		/// <summary>
		/// Collects the control tree depth-first, each child followed by its descendants; for
		/// example, panel → box → editor yields [box, editor]. On an exception, it reports and logs
		/// the error and returns null.
		/// </summary>
		private IEnumerable<System.Windows.Forms.Control> GetControls(System.Windows.Forms.Control ctrl)
		{
			try {
				var list = new List<System.Windows.Forms.Control>();
				if (ctrl != null) {
					for (int i = 0; i < ctrl.Controls.Count; i++) {
						list.Add(ctrl.Controls[i]);
						var result = GetControls(ctrl.Controls[i]);
						list.AddRange(result);
					}
				}
				return list;
			} catch (Exception ex) {
				UnhandledExceptionHandler.HandleException(ex, false);
				Framework.Diagnostics.Tracer.Error(TraceCategories.Default, string.Format(CultureInfo.CurrentCulture, "GetControls failed: {0}", ex.Message));
				return null;
			}
		}
 
		[StateChanged("IrwDruck.BSV.SetFocus", ThreadOption.UserInterface)]
		public void OnSetFocus(object sender, EventArgs e)
		{
			// focusTextBox is set during the last rebuild; if no rebuild picked an editor, nothing
			// happens.
			if (this.focusTextBox != null) {
				this.focusTextBox.Focus();
			}
		}
 
		/// <summary>
		/// The panel fills the control, and infoProvider offers smartPartInfo, which carries the
		/// view's title, through GetSmartPartInfo.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panMain = new System.Windows.Forms.Panel();
			this.infoProvider = new SmartPartInfoProvider();
			this.bindingSourceBausteinView = new System.Windows.Forms.BindingSource(this.components);
			this.smartPartInfo = new SmartPartInfo();
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceBausteinView)).BeginInit();
			this.SuspendLayout();
			//
			// panMain
			//
			this.panMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panMain.Location = new System.Drawing.Point(0, 0);
			this.panMain.Name = "panMain";
			this.panMain.Size = new System.Drawing.Size(561, 296);
			this.panMain.TabIndex = 1;
			//
			// smartPartInfo
			//
			this.smartPartInfo.Description = "";
			this.smartPartInfo.Title = "Bausteine verwalten";
			//
			// infoProvider
			//
			this.infoProvider.Items.Add(this.smartPartInfo);
			//
			// IrwDruckBausteinView
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.Controls.Add(this.panMain);
			this.Name = "IrwDruckBausteinView";
			this.Size = new System.Drawing.Size(561, 296);
			((System.ComponentModel.ISupportInitialize)(this.bindingSourceBausteinView)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
