/*
 * A WinForms options page that shows the general user settings held by a controller and writes
 * each change straight back into them. On Load it gets the controller, hides the data-transfer
 * group for start-parameter settings, detaches the CheckedChanged handlers, copies the stored
 * values into the controls, then reattaches the handlers. The database transfer option is enabled
 * only when the environment service returns a data path; otherwise file mode is forced into the
 * settings. Choosing or leaving database mode also broadcasts the flag through the controller.
 * SmartPart info requests go to an internal provider filled in InitializeComponent.
 */
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.BusinessComponents.Common;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenAllgemeinSmartPart") ]
    [ActionContext("View")]
    public class OptionenAllgemeinView : UserControlBase, ISmartPartInfoProvider
    {
        private IContainer components;
        /// <summary>
        /// Registered with infoProvider in InitializeComponent, together with
        /// windowSmartPartInfoAnsicht, so GetSmartPartInfo can return either by type.
        /// </summary>
        private SmartPartInfo smartPartInfoAnsicht;
        private ExtendedPanel extendedPanelOptionAnsicht;
        private PictureBox pictureBoxOptionAnsicht;
        private ExtendedLabel extendedLabelOptionAllgemeinTitel;
        private Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfoAnsicht;
        private TableLayoutPanel tableLayoutPanel1;
        private ExtendedGroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel3;
        private CheckBox checkBoxUpdatesSuchen;
        private ExtendedGroupBox groupBoxDatenuebergabeverfahren;
        private TableLayoutPanel tableLayoutPanel4;
        private Label label2;
        private RadioButton radioButtonDateiverfahren;
        private RadioButton radioButtonDatenbankverfahren;
        private ExtendedGroupBox groupBoxMeldungenAusgeben;
        private TableLayoutPanel tableLayoutPanel2;
        private CheckBox checkBoxMeldungDirekt;
        private CheckBox checkBoxMeldungGespeicherterDaten;
        private Label label1;
        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Controller is not set here; it is assigned only when the Load event runs, and every
        /// change handler reads the settings through it.
        /// </summary>
        public OptionenAllgemeinView()
        {
            Tracer.Information(TraceCategories.Default, "OptionenAllgemeinView: ctor");
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps the handler removal to a single pass when Dispose is
            // called again on an already disposed view.
            if (disposing && !IsDisposed)
            {
                checkBoxUpdatesSuchen.CheckedChanged -= new System.EventHandler(this.checkBoxUpdatesSuchen_CheckedChanged);
                radioButtonDatenbankverfahren.CheckedChanged -= new System.EventHandler(this.radioButtonDatenbankverfahren_CheckedChanged);
                checkBoxMeldungGespeicherterDaten.CheckedChanged -= new System.EventHandler(this.checkBoxMeldungGespeicherterDaten_CheckedChanged);
                checkBoxMeldungDirekt.CheckedChanged -= new System.EventHandler(this.checkBoxMeldungDirekt_CheckedChanged);
                radioButtonDateiverfahren.CheckedChanged -= new System.EventHandler(this.radioButtonDateiverfahren_CheckedChanged);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Assigned in OptionenAllgemeinView_Load from GetBaseController; its
        /// UserSettingsDataAllgemein is the one settings object that every handler reads and
        /// writes.
        /// </summary>
        public EinstellungenControllerBase Controller { get; set; }

        /// <summary>
        /// Delegates to infoProvider, which holds the two info objects added in
        /// InitializeComponent.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event System.EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Raises RefreshSmartPartInfo with this view as sender when at least one subscriber is
        /// attached.
        /// </summary>
        private void FireRefreshSmartPartInfo()
        {
            if (RefreshSmartPartInfo != null) RefreshSmartPartInfo(this, new EventArgs());
        }

        private void OptionenAllgemeinView_Load(object sender, EventArgs e)
        {
            this.Controller = EinstellungenControllerBase.GetBaseController(this);

            // Handelt sich um die Start-Parameter-Einstellungen
            if (this.Controller.PrgEinstellungen)
            {
                ((Control)this.groupBoxDatenuebergabeverfahren).Visible = false;
            }
            else
            {
                ((Control)this.groupBoxDatenuebergabeverfahren).Visible = true;
            }

            // Handlers are removed before the Checked assignments below so that loading does not
            // echo the stored values back into the settings or trigger a database-mode broadcast.
            this.checkBoxUpdatesSuchen.CheckedChanged -= new System.EventHandler(this.checkBoxUpdatesSuchen_CheckedChanged);
            this.radioButtonDatenbankverfahren.CheckedChanged -= new System.EventHandler(this.radioButtonDatenbankverfahren_CheckedChanged);
            this.checkBoxMeldungGespeicherterDaten.CheckedChanged -= new System.EventHandler(this.checkBoxMeldungGespeicherterDaten_CheckedChanged);
            this.checkBoxMeldungDirekt.CheckedChanged -= new System.EventHandler(this.checkBoxMeldungDirekt_CheckedChanged);
            this.radioButtonDateiverfahren.CheckedChanged -= new System.EventHandler(this.radioButtonDateiverfahren_CheckedChanged);

            this.checkBoxUpdatesSuchen.Checked = this.Controller.UserSettingsDataAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen;
            this.checkBoxMeldungDirekt.Checked = this.Controller.UserSettingsDataAllgemein.CheckMeldungenAusgebenDirektUebertragung;
            this.checkBoxMeldungGespeicherterDaten.Checked = this.Controller.UserSettingsDataAllgemein.CheckMeldungenAusgebenGespeicherteDaten;

            // Ist der Datenbankpfad vorhanden, soll beim Anwender generell dieser Datenbankmodus verwendet werden.
            // Andernfalls soll generell der Datei-Modus verwendet werden.
            var environmentService = this.Controller.WorkItem.Services.Get<Torderel.Irw.Application.RWTelemodulPro.Launcher.ITmEnvironmentService>();
            var datenbankPfad = environmentService.GetCurrentIrwDataPath();
            
            // Example: if GetCurrentIrwDataPath returns null or "", the database button is
            // disabled and the stored flags are overwritten to Datenbank=false and Datei=true, so
            // the file button ends up checked even if database mode was saved before.
            if (!string.IsNullOrEmpty(datenbankPfad))
            {
                this.radioButtonDatenbankverfahren.Enabled = true;
                // Both radio buttons share tableLayoutPanel4, so checking one clears the other. If
                // both stored flags were true, the database assignment runs last and wins. If both
                // were false, the file button is unchecked and neither option stays selected.
                this.radioButtonDateiverfahren.Checked = this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatei;
                this.radioButtonDatenbankverfahren.Checked = this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatenbank;
            }
            else
            {
                this.radioButtonDatenbankverfahren.Enabled = false;
                this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatenbank = false;
                this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatei = true;
                this.radioButtonDateiverfahren.Checked = this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatei;
                this.radioButtonDatenbankverfahren.Checked = this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatenbank;
            }

            // Reattached only after all values are loaded, so from here on just user changes reach
            // the settings.
            this.checkBoxUpdatesSuchen.CheckedChanged += new System.EventHandler(this.checkBoxUpdatesSuchen_CheckedChanged);
            this.radioButtonDatenbankverfahren.CheckedChanged += new System.EventHandler(this.radioButtonDatenbankverfahren_CheckedChanged);
            this.checkBoxMeldungGespeicherterDaten.CheckedChanged += new System.EventHandler(this.checkBoxMeldungGespeicherterDaten_CheckedChanged);
            this.checkBoxMeldungDirekt.CheckedChanged += new System.EventHandler(this.checkBoxMeldungDirekt_CheckedChanged);
            this.radioButtonDateiverfahren.CheckedChanged += new System.EventHandler(this.radioButtonDateiverfahren_CheckedChanged);
        }

        private void checkBoxUpdatesSuchen_CheckedChanged(object sender, EventArgs e)
        {
            // Each checkbox handler copies its control's state into the matching settings flag
            // right away; there is no separate apply step in this view.
            this.Controller.UserSettingsDataAllgemein.CheckBeiJederUebermittlungNachUpdatesSuchen = this.checkBoxUpdatesSuchen.Checked;
        }

        private void checkBoxMeldungDirekt_CheckedChanged(object sender, EventArgs e)
        {
            this.Controller.UserSettingsDataAllgemein.CheckMeldungenAusgebenDirektUebertragung = this.checkBoxMeldungDirekt.Checked;
        }

        private void checkBoxMeldungGespeicherterDaten_CheckedChanged(object sender, EventArgs e)
        {
            this.Controller.UserSettingsDataAllgemein.CheckMeldungenAusgebenGespeicherteDaten = this.checkBoxMeldungGespeicherterDaten.Checked;
        }

        private void radioButtonDateiverfahren_CheckedChanged(object sender, EventArgs e)
        {
            // When the user switches options, both radio buttons raise CheckedChanged, one
            // unchecked and one checked, so Datei and Datenbank get complementary values.
            this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatei = this.radioButtonDateiverfahren.Checked;
        }

        private void radioButtonDatenbankverfahren_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is stored before the broadcast so that listeners reading the settings see
            // the new value. The broadcast also runs on uncheck, so switching to file mode sends
            // false.
            this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatenbank = this.radioButtonDatenbankverfahren.Checked;

            this.Controller.BroadcastDatenuebergabeDatenbank(this.Controller.UserSettingsDataAllgemein.CheckDatenuebergabeDatenbank);
        }

        /// <summary>
        /// Builds the controls and adds both SmartPartInfo objects to infoProvider. It places the
        /// update, message and data-transfer groups in rows 1, 3 and 5 of a 3×7 table whose other
        /// rows and outer columns are spacers. Only the file button starts checked, and it is set
        /// before its handler is attached. Finally it wires the CheckedChanged handlers and Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.smartPartInfoAnsicht = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.windowSmartPartInfoAnsicht = new Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
            this.extendedPanelOptionAnsicht = new ExtendedPanel(this.components);
            this.pictureBoxOptionAnsicht = new PictureBox();
            this.extendedLabelOptionAllgemeinTitel = new ExtendedLabel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupBox1 = new ExtendedGroupBox();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.checkBoxUpdatesSuchen = new CheckBox();
            this.groupBoxDatenuebergabeverfahren = new ExtendedGroupBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label2 = new Label();
            this.radioButtonDateiverfahren = new RadioButton();
            this.radioButtonDatenbankverfahren = new RadioButton();
            this.groupBoxMeldungenAusgeben = new ExtendedGroupBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.checkBoxMeldungDirekt = new CheckBox();
            this.checkBoxMeldungGespeicherterDaten = new CheckBox();
            this.label1 = new Label();
            ((ISupportInitialize)(this.extendedPanelOptionAnsicht)).BeginInit();
            this.extendedPanelOptionAnsicht.SuspendLayout();
            ((ISupportInitialize)(this.pictureBoxOptionAnsicht)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBoxDatenuebergabeverfahren.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBoxMeldungenAusgeben.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfoAnsicht
            // 
            this.smartPartInfoAnsicht.Description = "";
            this.smartPartInfoAnsicht.Title = "OptionenAnsichtView";
            this.infoProvider.Items.Add(this.smartPartInfoAnsicht);
            // 
            // windowSmartPartInfoAnsicht
            // 
            this.windowSmartPartInfoAnsicht.AcceptButton = null;
            this.windowSmartPartInfoAnsicht.CancelButton = null;
            this.windowSmartPartInfoAnsicht.ControlBox = false;
            this.windowSmartPartInfoAnsicht.Description = "";
            this.windowSmartPartInfoAnsicht.MaximizeBox = false;
            this.windowSmartPartInfoAnsicht.MinimizeBox = false;
            this.windowSmartPartInfoAnsicht.ShowIcon = false;
            this.windowSmartPartInfoAnsicht.ShowInTaskbar = false;
            this.windowSmartPartInfoAnsicht.Title = "";
            this.infoProvider.Items.Add(this.windowSmartPartInfoAnsicht);
            // 
            // extendedPanelOptionAnsicht
            // 
            this.extendedPanelOptionAnsicht.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.extendedPanelOptionAnsicht.BackColor = Color.FromArgb(190, 190, 190);
            this.extendedPanelOptionAnsicht.Controls.Add(this.pictureBoxOptionAnsicht);
            this.extendedPanelOptionAnsicht.Controls.Add(this.extendedLabelOptionAllgemeinTitel);
            this.extendedPanelOptionAnsicht.Location = new Point(0, 0);
            this.extendedPanelOptionAnsicht.Name = "extendedPanelOptionAnsicht";
            this.extendedPanelOptionAnsicht.Size = new Size(830, 70);
            this.extendedPanelOptionAnsicht.TabIndex = 1;
            // 
            // pictureBoxOptionAnsicht
            // 
            this.pictureBoxOptionAnsicht.Image = Properties.Resources.FI_Telemodul_pro_32x32;
            this.pictureBoxOptionAnsicht.Location = new Point(22, 16);
            this.pictureBoxOptionAnsicht.Name = "pictureBoxOptionAnsicht";
            this.pictureBoxOptionAnsicht.Size = new Size(35, 37);
            this.pictureBoxOptionAnsicht.TabIndex = 3;
            this.pictureBoxOptionAnsicht.TabStop = false;
            // 
            // extendedLabelOptionAllgemeinTitel
            // 
            this.extendedLabelOptionAllgemeinTitel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.extendedLabelOptionAllgemeinTitel.AutoSize = true;
            this.extendedLabelOptionAllgemeinTitel.Caption = "";
            this.extendedLabelOptionAllgemeinTitel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.extendedLabelOptionAllgemeinTitel.Location = new Point(79, 25);
            this.extendedLabelOptionAllgemeinTitel.Name = "extendedLabelOptionAllgemeinTitel";
            this.extendedLabelOptionAllgemeinTitel.Size = new Size(77, 16);
            this.extendedLabelOptionAllgemeinTitel.TabIndex = 0;
            this.extendedLabelOptionAllgemeinTitel.Text = "Allgemein";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxDatenuebergabeverfahren, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxMeldungenAusgeben, 1, 3);
            this.tableLayoutPanel1.Location = new Point(0, 76);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 139F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 134F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Size = new Size(830, 379);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel3);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(23, 23);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(0, 3, 0, 0);
            this.groupBox1.Size = new Size(784, 54);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = Properties.Resources.OptionenAllgemeinView_Update;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 3;
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel3.Controls.Add(this.checkBoxUpdatesSuchen, 1, 0);
            this.tableLayoutPanel3.Dock = DockStyle.Fill;
            this.tableLayoutPanel3.Location = new Point(0, 16);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
            this.tableLayoutPanel3.Size = new Size(784, 38);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // checkBoxUpdatesSuchen
            // 
            this.checkBoxUpdatesSuchen.AutoSize = true;
            this.checkBoxUpdatesSuchen.Location = new Point(11, 3);
            this.checkBoxUpdatesSuchen.Name = "checkBoxUpdatesSuchen";
            this.checkBoxUpdatesSuchen.Size = new Size(295, 17);
            this.checkBoxUpdatesSuchen.TabIndex = 1;
            this.checkBoxUpdatesSuchen.Text = Properties.Resources.OptionenAllgemeinView_Search_For_Updates;
            this.checkBoxUpdatesSuchen.UseVisualStyleBackColor = true;
            this.checkBoxUpdatesSuchen.CheckedChanged += new System.EventHandler(this.checkBoxUpdatesSuchen_CheckedChanged);
            // 
            // groupBoxDatenuebergabeverfahren
            // 
            this.groupBoxDatenuebergabeverfahren.Controls.Add(this.tableLayoutPanel4);
            this.groupBoxDatenuebergabeverfahren.Dock = DockStyle.Fill;
            this.groupBoxDatenuebergabeverfahren.Location = new Point(23, 232);
            this.groupBoxDatenuebergabeverfahren.Name = "groupBoxDatenuebergabeverfahren";
            this.groupBoxDatenuebergabeverfahren.Padding = new Padding(0, 3, 0, 0);
            this.groupBoxDatenuebergabeverfahren.Size = new Size(784, 128);
            this.groupBoxDatenuebergabeverfahren.TabIndex = 2;
            this.groupBoxDatenuebergabeverfahren.TabStop = false;
            this.groupBoxDatenuebergabeverfahren.Text = Properties.Resources.OptionenAllgemeinView_Data_Passing;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel4.Controls.Add(this.label2, 1, 2);
            this.tableLayoutPanel4.Controls.Add(this.radioButtonDateiverfahren, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.radioButtonDatenbankverfahren, 1, 1);
            this.tableLayoutPanel4.Dock = DockStyle.Fill;
            this.tableLayoutPanel4.Location = new Point(0, 16);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 21.92982F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 22.80702F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 55.26316F));
            this.tableLayoutPanel4.Size = new Size(784, 112);
            this.tableLayoutPanel4.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 55);
            this.label2.Margin = new Padding(3, 6, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new Size(599, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Die Übergabe in Form von Dateien wird noch aus Kompatibilitätsgründen unterstützt, empfohlen wird das Datenbankverfahren";
            // 
            // radioButtonDateiverfahren
            // 
            this.radioButtonDateiverfahren.AutoSize = true;
            this.radioButtonDateiverfahren.Checked = true;
            this.radioButtonDateiverfahren.Location = new Point(13, 3);
            this.radioButtonDateiverfahren.Name = "radioButtonDateiverfahren";
            this.radioButtonDateiverfahren.Size = new Size(95, 17);
            this.radioButtonDateiverfahren.TabIndex = 4;
            this.radioButtonDateiverfahren.TabStop = true;
            this.radioButtonDateiverfahren.Text = Properties.Resources.OptionenAllgemeinView_File_Mode;
            this.radioButtonDateiverfahren.UseVisualStyleBackColor = true;
            this.radioButtonDateiverfahren.CheckedChanged += new System.EventHandler(this.radioButtonDateiverfahren_CheckedChanged);
            // 
            // radioButtonDatenbankverfahren
            // 
            this.radioButtonDatenbankverfahren.AutoSize = true;
            this.radioButtonDatenbankverfahren.Location = new Point(13, 27);
            this.radioButtonDatenbankverfahren.Name = "radioButtonDatenbankverfahren";
            this.radioButtonDatenbankverfahren.Size = new Size(181, 17);
            this.radioButtonDatenbankverfahren.TabIndex = 5;
            this.radioButtonDatenbankverfahren.Text = Properties.Resources.OptionenAllgemeinView_Database_Mode;
            this.radioButtonDatenbankverfahren.UseVisualStyleBackColor = true;
            this.radioButtonDatenbankverfahren.CheckedChanged += new System.EventHandler(this.radioButtonDatenbankverfahren_CheckedChanged);
            // 
            // groupBoxMeldungenAusgeben
            // 
            this.groupBoxMeldungenAusgeben.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxMeldungenAusgeben.Dock = DockStyle.Fill;
            this.groupBoxMeldungenAusgeben.Location = new Point(23, 88);
            this.groupBoxMeldungenAusgeben.Name = "groupBoxMeldungenAusgeben";
            this.groupBoxMeldungenAusgeben.Padding = new Padding(0, 3, 0, 0);
            this.groupBoxMeldungenAusgeben.Size = new Size(784, 133);
            this.groupBoxMeldungenAusgeben.TabIndex = 4;
            this.groupBoxMeldungenAusgeben.TabStop = false;
            this.groupBoxMeldungenAusgeben.Text = Properties.Resources.OptionenAllgemeinView_Output_Messages;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.tableLayoutPanel2.Controls.Add(this.checkBoxMeldungDirekt, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxMeldungGespeicherterDaten, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label1, 1, 2);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 16);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 21.92982F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 22.80702F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 55.26316F));
            this.tableLayoutPanel2.Size = new Size(784, 117);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // checkBoxMeldungDirekt
            // 
            this.checkBoxMeldungDirekt.AutoSize = true;
            this.checkBoxMeldungDirekt.Location = new Point(13, 3);
            this.checkBoxMeldungDirekt.Name = "checkBoxMeldungDirekt";
            this.checkBoxMeldungDirekt.Size = new Size(111, 17);
            this.checkBoxMeldungDirekt.TabIndex = 2;
            this.checkBoxMeldungDirekt.Text = Properties.Resources.OptionenAllgemeinView_Direct;
            this.checkBoxMeldungDirekt.UseVisualStyleBackColor = true;
            this.checkBoxMeldungDirekt.CheckedChanged += new System.EventHandler(this.checkBoxMeldungDirekt_CheckedChanged);
            // 
            // checkBoxMeldungGespeicherterDaten
            // 
            this.checkBoxMeldungGespeicherterDaten.AutoSize = true;
            this.checkBoxMeldungGespeicherterDaten.Location = new Point(13, 28);
            this.checkBoxMeldungGespeicherterDaten.Name = "checkBoxMeldungGespeicherterDaten";
            this.checkBoxMeldungGespeicherterDaten.Size = new Size(184, 17);
            this.checkBoxMeldungGespeicherterDaten.TabIndex = 3;
            this.checkBoxMeldungGespeicherterDaten.Text = Properties.Resources.OptionenAllgemeinView_Transfer_Saved_Data;
            this.checkBoxMeldungGespeicherterDaten.UseVisualStyleBackColor = true;
            this.checkBoxMeldungGespeicherterDaten.CheckedChanged += new System.EventHandler(this.checkBoxMeldungGespeicherterDaten_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 57);
            this.label1.Margin = new Padding(3, 6, 3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(626, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Änderungen an dem Meldungsverhalten werden erst nach dem Neustart der Anwendung Telemodul DÜ Rechnungswesen wirksam";
            // 
            // OptionenAllgemeinView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.extendedPanelOptionAnsicht);
            this.MinimumSize = new Size(584, 552);
            this.Name = "OptionenAllgemeinView";
            this.Size = new Size(830, 573);
            this.Load += new System.EventHandler(this.OptionenAllgemeinView_Load);
            ((ISupportInitialize)(this.extendedPanelOptionAnsicht)).EndInit();
            this.extendedPanelOptionAnsicht.ResumeLayout(false);
            this.extendedPanelOptionAnsicht.PerformLayout();
            ((ISupportInitialize)(this.pictureBoxOptionAnsicht)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBoxDatenuebergabeverfahren.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.groupBoxMeldungenAusgeben.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
