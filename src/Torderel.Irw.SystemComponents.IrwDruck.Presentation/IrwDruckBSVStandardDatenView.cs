/*
 * Shows a modal window in which the user picks a variant from the controller's
 * StandardNode.ChildItems. The picked variant can then be confirmed as the standard. The
 * constructor builds the window descriptions from the designer-created info. OnLoad then sets the
 * caption, notifies listeners, builds the remaining controls and applies skins. Every combo
 * selection goes to Controller.ShowData. OK passes the selected node to Controller.Save, and both
 * buttons raise StandardClose with null arguments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel.Business.BSV;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.BSV;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckBSVStandardDatenSmartPart")]
    public class IrwDruckBSVStandardDatenView : UserControlBase, ISmartPartInfoProvider
    {
        #region Felder

        private IContainer components = null;

        private SmartPartInfo smartPartInfo;
        private Panel panMain;
        private WindowSmartPartInfo windowSmartPartInfo;
        private DeckWorkspace deckWorkspaceStandardBaustein;
        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Created with the instance so the window info can name them as cancel and accept buttons
        /// before InitDialog configures and adds them.
        /// </summary>
        private readonly Button btnAbbrechen = new Button();
        private readonly Button btnAufStandardZurueck = new Button();
        private readonly ComboBox cboAlleVarianten = new ComboBox();
        private readonly Label lblText = new Label();

        #endregion

        #region Events

        public event EventHandler RefreshSmartPartInfo;
        [EventPublication("IRWDruck.BSV.StandardClose", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<List<object>>> StandardClose;
        #endregion

        public IrwDruckBSVStandardDatenView()
        {
            Tracer.Information(TraceCategories.Default, "IrwDruckBSVVerwaltungView: ctor");

            InitializeComponent();

            // Must follow InitializeComponent, because it reads smartPartInfo.Title and adds to
            // infoProvider, which are both created there.
            InitializeSmartPartInfos();
        }
        #region Eigenschaften

        [CreateNew]
        public IrwDruckBSVStandardDatenController Controller { get; set; }

        #endregion

        #region IWindowSmartPartInfoProvider Member

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Returns null when there is no provider.
            return infoProvider != null ? infoProvider.GetSmartPartInfo(smartPartInfoType) : null;
        }

        #endregion

        #region Protected-Methoden

        /// <summary>
        /// Releases the skin of every nested control under panMain, undoing the ApplySkin calls
        /// made in OnLoad.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var controls = GetControls(panMain);
            foreach (var ctrl in controls)
                SkinningManager.ReleaseSkin(ctrl);

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The caption is set before RefreshSmartPartInfo fires so listeners see the new title.
        /// InitDialog needs the injected Controller and its StandardNode state.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            InitializeSmartPartCaption();
            FireRefreshSmartPartInfo();
            base.OnLoad(e);

            InitDialog();

            var controls = GetControls(panMain);
            foreach (var ctrl in controls)
                SkinningManager.ApplySkin(ctrl);

            Refresh();
        }
        #endregion

        #region Methoden

        private void BtnAbbrechenClick(object sender, EventArgs e)
        {
            // Cancel closes without calling Save.
            StandardClose(this, null);
        }

        private void BtnAufStandardZurueckClick(object sender, EventArgs e)
        {
            // Save raises SaveStandardData with the selected node. Only after that is the window
            // closed.
            Controller.Save((BausteinNode)cboAlleVarianten.SelectedItem);
            StandardClose(this, null);
        }

        private void CboAlleVariantenSelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections made by InitDialog after the handler is attached also arrive here.
            Controller.ShowData((BausteinNode)cboAlleVarianten.SelectedItem);

        }

        private void InitDialog()
        {
            btnAbbrechen.Name = "btnAbbrechen";
            btnAbbrechen.Text = "&Abbrechen";
            btnAbbrechen.Size = new Size(100, 25);
            // At the designer size of 450 x 170, Abbrechen sits at X = 450 - 100 - 20 = 330, Y =
            // 130. The bottom-right anchor keeps it in that corner when the window is resized.
            btnAbbrechen.Location = new Point(Size.Width - btnAbbrechen.Size.Width - 20, Size.Height - 40);
            btnAbbrechen.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnAbbrechen.Click += BtnAbbrechenClick;
            btnAbbrechen.CreateControl();
            panMain.Controls.Add(btnAbbrechen);

            btnAufStandardZurueck.Name = "btnAufStandardZurueck";
            btnAufStandardZurueck.Text = "&OK";
            btnAufStandardZurueck.Size = new Size(100, 25);
            // Placed 10 pixels left of Abbrechen. At the designer size that gives X = 330 - 100 -
            // 10 = 220.
            btnAufStandardZurueck.Location = new Point(btnAbbrechen.Location.X - btnAufStandardZurueck.Width - 10, Size.Height - 40);
            btnAufStandardZurueck.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnAufStandardZurueck.Click += BtnAufStandardZurueckClick;
            btnAufStandardZurueck.CreateControl();
            panMain.Controls.Add(btnAufStandardZurueck);

            lblText.Name = "lblText";
            lblText.Text = "Textgruppe";
            lblText.Location = new Point(20, 13);
            lblText.AutoSize = true;
            lblText.CreateControl();
            panMain.Controls.Add(lblText);

            cboAlleVarianten.Name = "cboAlleVarianten";
            cboAlleVarianten.Size = new Size(150, 25);
            // StandardNode must be set in state before load. The handler is attached only after
            // the binding, so the binding itself does not trigger ShowData.
            cboAlleVarianten.DataSource = Controller.StandardNode.ChildItems;
            cboAlleVarianten.SelectedIndexChanged += CboAlleVariantenSelectedIndexChanged;
            cboAlleVarianten.DropDownStyle = ComboBoxStyle.DropDownList;
            // Positioned to the right of the label with a 5 pixel gap.
            cboAlleVarianten.Location = new Point(lblText.Location.X + lblText.Width + 5, 10);
            cboAlleVarianten.CreateControl();
            panMain.Controls.Add(cboAlleVarianten);

            // The preselection matches by Key rather than by reference. If no item has that Key,
            // the selection stays as the binding left it. Without a selected node, the first item
            // is chosen when the list is not empty.
            if (Controller.SelectedBausteinNode != null)
            {
                foreach (BausteinNode node in cboAlleVarianten.Items)
                {
                    if (node.Key == Controller.SelectedBausteinNode.Key)
                    {
                        cboAlleVarianten.SelectedItem = node;
                        break;
                    }
                }
            }
            else if (cboAlleVarianten.Items.Count > 0)
            {
                cboAlleVarianten.SelectedIndex = 0;
            }
            // Broadcasts the initial selection even when no index change fired. The node is null
            // when the list is empty.
            Controller.ShowData((BausteinNode) cboAlleVarianten.SelectedItem);
        }

        private void FireRefreshSmartPartInfo()
        {
            if (RefreshSmartPartInfo != null)
            {
                RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Collects controls depth first, with each control followed by all of its descendants. On
        /// any exception it reports the error and returns null instead of a list.
        /// </summary>
        private IEnumerable<Control> GetControls(Control ctrl)
        {
            try
            {
                var list = new List<Control>();
                if (ctrl != null)
                {
                    for (int i = 0; i < ctrl.Controls.Count; i++)
                    {
                        list.Add(ctrl.Controls[i]);
                        var ctrlList = GetControls(ctrl.Controls[i]);
                        list.AddRange(ctrlList);
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                UnhandledExceptionHandler.HandleException(e, false);
                Tracer.Error(TraceCategories.Default, string.Format(CultureInfo.CurrentCulture, "GetControls failed: {0}", e.Message));
                return null;
            }
        }

        private void InitializeSmartPartInfos()
        {
            // Sizable, centered, modal window of at least 800 x 600. Esc maps to Abbrechen and
            // Enter to OK. The title is copied from the designer info at construction time.
            windowSmartPartInfo = new WindowSmartPartInfo
                                      {
                                          Title = smartPartInfo.Title,
                                          BorderStyle = FormBorderStyle.Sizable,
                                          MaximizeBox = true,
                                          MinimizeBox = false,
                                          Modal = true,
                                          MinimumSize = new Size(800, 600),
                                          ShowInTaskbar = false,
                                          StartPosition = FormStartPosition.CenterScreen,
                                          CancelButton = this.btnAbbrechen,
                                          AcceptButton = btnAufStandardZurueck
                                      };

            // The provider now holds both the designer info and the window info.
            infoProvider.Items.Add(windowSmartPartInfo);
        }

        private void InitializeSmartPartCaption()
        {
            // Without a selected node, both infos keep the designer title.
            if (Controller.SelectedBausteinNode == null)
                return;

            foreach (var info in infoProvider.Items)
            {
                // Sets the title on every info in the provider, which includes the window info.
                info.Title = "'" + Controller.SelectedBausteinNode.Text + "' auf Standard setzen";
            }
        }

        #endregion

        #region Komponenten-Designer generierter Code

        /// <summary>
        /// Creates only panMain and the deck workspace. Its 450 x 170 size is the basis for the
        /// button positions computed in InitDialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.panMain = new System.Windows.Forms.Panel();
            this.deckWorkspaceStandardBaustein = new Torderel.Framework.Windows.Forms.DeckWorkspace();
            this.panMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfo
            // 
            this.smartPartInfo.Description = "";
            this.smartPartInfo.Title = "Standardbaustein auswählen";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo);
            // 
            // panMain
            // 
            this.panMain.Controls.Add(this.deckWorkspaceStandardBaustein);
            this.panMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMain.Location = new System.Drawing.Point(0, 0);
            this.panMain.Name = "panMain";
            this.panMain.Size = new System.Drawing.Size(450, 170);
            this.panMain.TabIndex = 0;
            // 
            // deckWorkspaceStandardBaustein
            // 
            this.deckWorkspaceStandardBaustein.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.deckWorkspaceStandardBaustein.Location = new System.Drawing.Point(1, 48);
            this.deckWorkspaceStandardBaustein.Name = "deckWorkspaceStandardBaustein";
            this.deckWorkspaceStandardBaustein.Size = new System.Drawing.Size(449, 80);
            this.deckWorkspaceStandardBaustein.TabIndex = 2;
            this.deckWorkspaceStandardBaustein.TabStop = false;
            this.deckWorkspaceStandardBaustein.Text = "deckWorkspaceStandardBaustein";
            this.deckWorkspaceStandardBaustein.WorkItem = null;
            this.deckWorkspaceStandardBaustein.WorkspaceManager = null;
            // 
            // IrwDruckBSVStandardDatenView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panMain);
            this.Name = "IrwDruckBSVStandardDatenView";
            this.Size = new System.Drawing.Size(450, 170);
            this.panMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
