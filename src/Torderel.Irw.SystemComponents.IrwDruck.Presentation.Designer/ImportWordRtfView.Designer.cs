namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer {
    
    using System.ComponentModel;
    using Torderel.Framework.Windows.Controls;
    
    
    /// <summary>
    /// Class ImportWordRtfView.
    /// </summary>
    [global::Torderel.Framework.PresentationModel.SmartParts.SmartPartAttribute("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImportWordRtfSmartPart")]
    [global::Torderel.Framework.ActionModel.ActionContextAttribute("View")]
    public class ImportWordRtfView : global::Torderel.Irw.Windows.Forms.ViewBinding.UserControlBase, global::Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfoProvider {
        private ImportWordRtfView.Import mImportTyp;

        private int mDpi;

        /// <summary>
        ///   Das mir zugewiesene GraphicFormat
        /// </summary>
        public Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.GraphicFormat mGraphicFormat;

        private static readonly System.Drawing.Size MinSizeWindow = new System.Drawing.Size( 365, 185 );

        private static readonly System.Drawing.Size MaxSizeWindow = new System.Drawing.Size( 365, 260 );

        private static readonly System.Drawing.Size MinSizeSmartPart = new System.Drawing.Size( 350, 145 );

        private static readonly System.Drawing.Size MaxSizeSmartpart = new System.Drawing.Size( 350, 250 );

        private global::Torderel.Framework.PresentationModel.Skinning.ISkinningManager m_SkinningManager;

        private bool m_SkinsApplied;

        private System.ComponentModel.IContainer components;

        private global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        private System.Windows.Forms.Button btImport;

        private System.Windows.Forms.Panel panel1;

        private System.Windows.Forms.RadioButton rbAsImage;

        private System.Windows.Forms.RadioButton rbAsRDL;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Button btCancel;

        private global::Torderel.Framework.Windows.Controls.HelpButton helpButton1;

        private global::Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel exColPanelDetails;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        private System.Windows.Forms.ComboBox cbFormate;

        private System.Windows.Forms.Label lbFormate;

        private System.Windows.Forms.Label lbDpi;

        private System.Windows.Forms.Label lbQualitaet;

        private System.Windows.Forms.ComboBox cbQualitaet;

        private global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        /// <summary>
        /// Flags für die Angabe wie die Datei importiert werden sollen.
        /// </summary>
        [System.Flags]
        public enum Import {
            AsRdl = 0,
            AsImage = 1
        }

        /// <summary>
        /// Liefert die SmartPart-Info des gewünschten Typs.
        /// <param name="smartPartInfoType">Gewünschter Info-Typ.</param>
        /// <returns>Informations</returns>
        /// </summary>
        public global::Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo(System.Type smartPartInfoType) {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// Triggert das Event wann sich die SmartPart-Info ändern
        /// </summary>
        private void FireRefreshSmartPartInfo() {
            if ((this.RefreshSmartPartInfo != null)) {
                this.RefreshSmartPartInfo( this, System.EventArgs.Empty );
            }
        }

        /// <summary>
        /// Event der Zugeordnet wird wenn der Button gedrückt wird in der
        /// smartView.
        /// </summary>
        /// <param name="sender">
        /// Parameter 1.
        /// </param>
        /// <param name="args">
        /// Context.
        /// </param>
        [global::Torderel.Framework.EventModel.EventPublicationAttribute( "Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.ImportWordOkClick", global::Torderel.Framework.EventModel.PublicationScope.Global )]
        public event System.EventHandler<System.EventArgs> ExtendedButtonOKClicked;

        /// <summary>
        /// Informationen über einen SmartPart.
        /// </summary>
        public event System.EventHandler RefreshSmartPartInfo;

        /// <summary>
        ///    Fensterinformationen des SmartParts.
        /// </summary>
        public global::Torderel.Framework.Windows.Forms.WindowSmartPartInfo windowSmartPartInfo;

        /// <summary>
        /// Property für den ImportTyp
        /// </summary>
        public ImportWordRtfView.Import ImportTyp {
            get {
                return this.mImportTyp;
            }
        }

        /// <summary>
        /// Property für den DPI
        /// </summary>
        public int DpI {
            get {
                return this.mDpi;
            }
        }

        /// <summary>
        /// Property for the skinning service.
        /// </summary>
        public global::Torderel.Framework.PresentationModel.Skinning.ISkinningManager SkinningManager {
            get {
                return this.m_SkinningManager;
            }
            set {
                this.m_SkinningManager = value;
                this.ApplySkins();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWordRtfView"/> class.
        /// </summary>
        public ImportWordRtfView() {
            this.InitializeComponent();
            this.mImportTyp = this.rbAsImage.Checked ? ImportWordRtfView.Import.AsImage : ImportWordRtfView.Import.AsRdl;
            this.exColPanelDetails.Visible = this.rbAsImage.Checked;
            this.exColPanelDetails.Enabled = true;
            this.exColPanelDetails.PanelState = ExtendedCollapsiblePanelState.Expanded;
            this.cbFormate.SelectedIndex = 2;
            this.cbQualitaet.SelectedIndex = 3;
            this.tableLayoutPanel2.Size = new System.Drawing.Size( this.tableLayoutPanel2.Width, 0 );
            this.cbFormate.Enabled = this.rbAsImage.Checked;
            this.cbQualitaet.Enabled = (this.rbAsImage.Checked && (this.cbFormate.SelectedIndex == 0));
            this.Size = this.MinimumSize;
            this.windowSmartPartInfo.Size = this.windowSmartPartInfo.MinimumSize;
        }

        /// <summary>
        /// Handler, ausgelöst von Winforms, wenn das Dateneinstellungs-Steuerelement geladen wird.
        /// </summary>
        /// <param name="e"><see cref="T:System.EventArgs"/>, die die Ereignisdaten enthalten.</param>
        protected override void OnLoad( System.EventArgs e ) {
            base.OnLoad( e );

            System.Windows.Forms.Form form = this.FindForm();
            if ((form != null)) {
                form.Size = ImportWordRtfView.MinSizeWindow;
                form.MaximumSize = ImportWordRtfView.MinSizeWindow;
            }

            this.Refresh();
            this.ApplySkins();
        }

        /// <summary>
        /// Event handler, der bei Änderung des Import-Typen aufgerufen wird.
        /// </summary>
        /// <param name="sender">Ereignisquelle</param>
        /// <param name="e">Ereignisargumente</param>
        private void rbAsImage_CheckedChanged( object sender, System.EventArgs e ) {
            this.exColPanelDetails.Visible = this.rbAsImage.Checked;
            this.cbFormate.Enabled = this.rbAsImage.Checked;
            this.cbQualitaet.Enabled = (this.rbAsImage.Checked && (this.cbFormate.SelectedIndex == 0));
            this.mImportTyp = this.rbAsImage.Checked ? ImportWordRtfView.Import.AsImage : ImportWordRtfView.Import.AsRdl;
        }

        /// <summary>
        ///   Wird der Import-BUtton geklickt, wird der mGraphicFormat-Wert ausgelesen
        ///   und das OK-Event ausgelöst.
        /// </summary>
        /// <param name="sender">Aufrufer</param>
        /// <param name="e">Ereignisparameter</param>
        private void btImport_Click( object sender, System.EventArgs e ) {
            if (this.rbAsImage.Checked) {
                switch (this.cbFormate.SelectedItem.ToString().ToLower()) {
                    case "jpeg":
                        this.mGraphicFormat = Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.GraphicFormat.jpeg;
                        this.mDpi = System.Convert.ToInt16( this.cbQualitaet.SelectedItem.ToString() );
                        break;
                    case "png":
                        this.mGraphicFormat = Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.GraphicFormat.png;
                        break;
                    case "emf":
                        this.mGraphicFormat = Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter.GraphicFormat.emf;
                        break;
                }
            }

            if ((this.ExtendedButtonOKClicked != null)) {
                this.ExtendedButtonOKClicked( this.WorkItem, e );
            }
        }

        /// <summary>
        /// Dropdown der grafischen Formate ändert sich.
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">Argumente des Events</param>
        private void cbFormate_SelectedIndexChanged( object sender, System.EventArgs e ) {
            this.cbQualitaet.Enabled = (this.cbFormate.SelectedIndex == 0);
            this.lbQualitaet.Enabled = (this.cbFormate.SelectedIndex == 0);
            this.lbDpi.Enabled = (this.cbFormate.SelectedIndex == 0);
        }

        /// <summary>
        /// Setzt die Skins in die smartParts.
        /// </summary>
        private void ApplySkin( object ctrl ) {
            if (((ctrl != null) && (this.SkinningManager != null))) {
                this.SkinningManager.ApplySkin( ctrl );
            }
        }

        /// <summary>
        /// Setzt die Skins in die smartPart.
        /// </summary>
        private void ApplySkins() {
            if ((this.m_SkinsApplied != false)) {
                return;
            }

            if ((this.SkinningManager == null)) {
                return;
            }

            this.ApplySkin( this );
            this.m_SkinsApplied = true;
        }

        /// <summary>
        /// Die Skin wird aus den smartParts entfernt.
        /// </summary>
        private void ReleaseSkin( object ctrl ) {
            if (((ctrl != null) && (this.SkinningManager != null))) {
                this.SkinningManager.ReleaseSkin( ctrl );
            }
        }

        /// <summary>
        /// Handler, ausgelöst von Winforms, wenn das Steuerelement freigegeben wird.
        /// </summary>
        /// <param name="disposing">
        /// True, um verwaltete wie nicht verwaltete Ressourcen freizugeben; 
        /// Bei False wird nur nicht verwalteter Ressourcen freigegeben.
        /// </param>
        protected override void Dispose( bool disposing ) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }

            base.Dispose( disposing );
            this.ReleaseSkin( this );
        }

        #region Komponenten-Designer generierter Code
        /// <summary>
        /// Initialisiert die Komponente.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.ImportWordRtfView));
            this.smartPartInfo1 = new global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new global::Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.windowSmartPartInfo = new global::Torderel.Framework.Windows.Forms.WindowSmartPartInfo();
            this.btImport = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbAsImage = new System.Windows.Forms.RadioButton();
            this.rbAsRDL = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.exColPanelDetails = new global::Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel(99);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.cbFormate = new System.Windows.Forms.ComboBox();
            this.lbFormate = new System.Windows.Forms.Label();
            this.lbDpi = new System.Windows.Forms.Label();
            this.cbQualitaet = new System.Windows.Forms.ComboBox();
            this.lbQualitaet = new System.Windows.Forms.Label();
            this.helpButton1 = new global::Torderel.Framework.Windows.Controls.HelpButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.exColPanelDetails.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "Import Dokument ";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add( this.smartPartInfo1 );
            this.infoProvider.Items.Add( this.windowSmartPartInfo );
            // 
            // windowSmartPartInfo
            // 
            this.windowSmartPartInfo.AcceptButton = this.btImport;
            this.windowSmartPartInfo.ApplicationTopMost = true;
            this.windowSmartPartInfo.CancelButton = this.btCancel;
            this.windowSmartPartInfo.Description = "Import Dokument";
            this.windowSmartPartInfo.MaximizeBox = false;
            this.windowSmartPartInfo.MaximumSize = new System.Drawing.Size( 365, 260 );
            this.windowSmartPartInfo.MinimizeBox = false;
            this.windowSmartPartInfo.MinimumSize = new System.Drawing.Size( 365, 185 );
            this.windowSmartPartInfo.Modal = true;
            this.windowSmartPartInfo.ShowIcon = false;
            this.windowSmartPartInfo.ShowInTaskbar = false;
            this.windowSmartPartInfo.Size = new System.Drawing.Size( 365, 185 );
            this.windowSmartPartInfo.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.windowSmartPartInfo.Title = "Import Dokument ";
            // 
            // btImport
            // 
            this.btImport.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btImport.Location = new System.Drawing.Point( 165, 182 );
            this.btImport.Name = "btImport";
            this.btImport.Size = new System.Drawing.Size( 75, 22 );
            this.btImport.TabIndex = 0;
            this.btImport.Text = "OK";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point( 252, 182 );
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size( 75, 22 );
            this.btCancel.TabIndex = 4;
            this.btCancel.Text = "Abbrechen";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 107F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 86F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 87F ) );
            this.tableLayoutPanel1.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 20F ) );
            this.tableLayoutPanel1.Controls.Add( this.panel1, 1, 1 );
            this.tableLayoutPanel1.Controls.Add( this.label1, 1, 0 );
            this.tableLayoutPanel1.Controls.Add( this.exColPanelDetails, 2, 2 );
            this.tableLayoutPanel1.Controls.Add( this.btCancel, 4, 3 );
            this.tableLayoutPanel1.Controls.Add( this.btImport, 3, 3 );
            this.tableLayoutPanel1.Controls.Add( this.helpButton1, 1, 3 );
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 24F ) );
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 50F ) );
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 28F ) );
            this.tableLayoutPanel1.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 14F ) );
            this.tableLayoutPanel1.Size = new System.Drawing.Size( 350, 221 );
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // panel1
            // 
            this.tableLayoutPanel1.SetColumnSpan( this.panel1, 4 );
            this.panel1.Controls.Add( this.rbAsImage );
            this.panel1.Controls.Add( this.rbAsRDL );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point( 23, 27 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 304, 44 );
            this.panel1.TabIndex = 1;
            // 
            // rbAsImage
            // 
            this.rbAsImage.AutoSize = true;
            this.rbAsImage.Location = new System.Drawing.Point( 4, 27 );
            this.rbAsImage.Name = "rbAsImage";
            this.rbAsImage.Size = new System.Drawing.Size( 170, 17 );
            this.rbAsImage.TabIndex = 1;
            this.rbAsImage.Text = "als Bild/Grafik (nicht bearbeitbar)";
            this.rbAsImage.UseVisualStyleBackColor = true;
            this.rbAsImage.CheckedChanged += new System.EventHandler(this.rbAsImage_CheckedChanged);
            // 
            // rbAsRDL
            // 
            this.rbAsRDL.AutoSize = true;
            this.rbAsRDL.Checked = true;
            this.rbAsRDL.Location = new System.Drawing.Point( 4, 4 );
            this.rbAsRDL.Name = "rbAsRDL";
            this.rbAsRDL.Size = new System.Drawing.Size( 157, 17 );
            this.rbAsRDL.TabIndex = 0;
            this.rbAsRDL.TabStop = true;
            this.rbAsRDL.Text = "als bearbeitbares Dokument";
            this.rbAsRDL.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.label1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan( this.label1, 4 );
            this.label1.Location = new System.Drawing.Point( 23, 11 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 273, 13 );
            this.label1.TabIndex = 3;
            this.label1.Text = "Legen Sie fest, wie das Dokument importiert werden soll:";
            // 
            // exColPanelDetails
            // 
            this.exColPanelDetails.AccessibleDescription = "Expanded";
            this.exColPanelDetails.PanelState = ExtendedCollapsiblePanelState.Expanded;
            this.exColPanelDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.exColPanelDetails.BackColor = System.Drawing.Color.Transparent;
            this.exColPanelDetails.Caption = "Details";
            this.exColPanelDetails.CaptionGradient.End = System.Drawing.SystemColors.Control;
            this.exColPanelDetails.CaptionGradient.Start = System.Drawing.SystemColors.Control;
            this.exColPanelDetails.CaptionOutlineColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan( this.exColPanelDetails, 3 );
            this.exColPanelDetails.Controls.Add( this.tableLayoutPanel2 );
            this.exColPanelDetails.CurveRadius = 1;
            this.exColPanelDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.exColPanelDetails.Enabled = false;
            this.exColPanelDetails.ForeColor = System.Drawing.SystemColors.WindowText;
            this.exColPanelDetails.ImageItems.ExtendedImageSet = null;
            this.exColPanelDetails.Location = new System.Drawing.Point( 53, 77 );
            this.exColPanelDetails.MinimumSize = new System.Drawing.Size( 200, 0 );
            this.exColPanelDetails.Name = "exColPanelDetails";
            this.exColPanelDetails.OutlineColor = System.Drawing.SystemColors.Control;
            this.exColPanelDetails.PanelGradient.End = System.Drawing.SystemColors.Control;
            this.exColPanelDetails.PanelGradient.Start = System.Drawing.SystemColors.Control;
            this.exColPanelDetails.PanelStyle = ((Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanelStyle)(0));
            this.exColPanelDetails.Size = new System.Drawing.Size( 274, 99 );
            this.exColPanelDetails.TabIndex = 6;
            this.exColPanelDetails.TextColors.Background = System.Drawing.SystemColors.ControlText;
            this.exColPanelDetails.TextColors.Foreground = System.Drawing.SystemColors.ControlText;
            this.exColPanelDetails.TextHighlightColors.Background = System.Drawing.SystemColors.ControlText;
            this.exColPanelDetails.TextHighlightColors.Foreground = System.Drawing.SystemColors.ControlText;
            this.exColPanelDetails.VertAlignment = System.Drawing.StringAlignment.Center;
            this.exColPanelDetails.PanelStateChange += new System.EventHandler(this.exColPanelDetails_Expanding);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 5;
            this.tableLayoutPanel2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 8F ) );
            this.tableLayoutPanel2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 151F ) );
            this.tableLayoutPanel2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.AutoSize ) );
            this.tableLayoutPanel2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
            this.tableLayoutPanel2.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 13F ) );
            this.tableLayoutPanel2.Controls.Add( this.cbFormate, 2, 0 );
            this.tableLayoutPanel2.Controls.Add( this.lbFormate, 1, 0 );
            this.tableLayoutPanel2.Controls.Add( this.lbDpi, 3, 1 );
            this.tableLayoutPanel2.Controls.Add( this.cbQualitaet, 2, 1 );
            this.tableLayoutPanel2.Controls.Add( this.lbQualitaet, 1, 1 );
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel2.Location = new System.Drawing.Point( 2, 22 );
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.tableLayoutPanel2.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            this.tableLayoutPanel2.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Absolute, 13F ) );
            this.tableLayoutPanel2.Size = new System.Drawing.Size( 270, 67 );
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // cbFormate
            // 
            this.cbFormate.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cbFormate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFormate.FormattingEnabled = true;
            this.cbFormate.Items.AddRange( new object[] {
            "JPEG",
            "PNG",
            "EMF"} );
            this.cbFormate.Location = new System.Drawing.Point( 162, 3 );
            this.cbFormate.Name = "cbFormate";
            this.cbFormate.Size = new System.Drawing.Size( 63, 21 );
            this.cbFormate.TabIndex = 12;
            this.cbFormate.SelectedIndexChanged += new System.EventHandler(this.cbFormate_SelectedIndexChanged);
            // 
            // lbFormate
            // 
            this.lbFormate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbFormate.AutoSize = true;
            this.lbFormate.Location = new System.Drawing.Point( 11, 0 );
            this.lbFormate.Name = "lbFormate";
            this.lbFormate.Size = new System.Drawing.Size( 145, 27 );
            this.lbFormate.TabIndex = 10;
            this.lbFormate.Text = "in folgendem Format:";
            this.lbFormate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbDpi
            // 
            this.lbDpi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbDpi.AutoSize = true;
            this.lbDpi.Location = new System.Drawing.Point( 231, 27 );
            this.lbDpi.Name = "lbDpi";
            this.lbDpi.Size = new System.Drawing.Size( 21, 27 );
            this.lbDpi.TabIndex = 14;
            this.lbDpi.Text = "dpi";
            this.lbDpi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbQualitaet
            // 
            this.cbQualitaet.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.cbQualitaet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQualitaet.Items.AddRange( new object[] {
            "72",
            "96",
            "150",
            "300",
            "600"} );
            this.cbQualitaet.Location = new System.Drawing.Point( 162, 30 );
            this.cbQualitaet.Name = "cbQualitaet";
            this.cbQualitaet.Size = new System.Drawing.Size( 63, 21 );
            this.cbQualitaet.TabIndex = 13;
            // 
            // lbQualitaet
            // 
            this.lbQualitaet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbQualitaet.AutoSize = true;
            this.lbQualitaet.Location = new System.Drawing.Point( 11, 27 );
            this.lbQualitaet.Name = "lbQualitaet";
            this.lbQualitaet.Size = new System.Drawing.Size( 145, 27 );
            this.lbQualitaet.TabIndex = 11;
            this.lbQualitaet.Text = "mit folgender Qualität:";
            this.lbQualitaet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // helpButton1
            // 
            this.helpButton1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.helpButton1.HelpManager = null;
            this.helpButton1.Location = new System.Drawing.Point( 11, 155 );
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.Size = new System.Drawing.Size( 24, 22 );
            this.helpButton1.TabIndex = 5;
            // 
            // ImportWordRtfView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.tableLayoutPanel1 );
            this.MaximumSize = new System.Drawing.Size( 350, 250 );
            this.MinimumSize = new System.Drawing.Size( 350, 145 );
            this.Name = "ImportWordRtfView";
            this.Size = new System.Drawing.Size( 350, 221 );
            this.tableLayoutPanel1.ResumeLayout( false );
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout( false );
            this.panel1.PerformLayout();
            this.exColPanelDetails.ResumeLayout( false );
            this.exColPanelDetails.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout( false );
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout( false );
        }

        #endregion

        /// <summary>
        /// Passt die Panelhöhe an, wenn sich die Größe des Controls ändert.
        /// </summary>
        private void extendedCollapsible1_SizeChanged( object sender, System.EventArgs e ) {
            ImportWordRtfView.RefreshSize( sender );
        }

        /// <summary>
        /// Passt die Höhe des Parents (CollapsiblePanel) an, wenn die Größe des Controls
        /// verändert wird.
        /// </summary>
        /// <param name="sender">Auslöser (in diesem Fall ein Control)</param>
        private static void RefreshSize( object sender ) {
            System.Windows.Forms.Control control = sender as System.Windows.Forms.Control;
            if ((control != null)) {
                global::Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel panel = (control.Parent as global::Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel);
                if ((panel != null)) {
                    int height = (control.Size.Height + 5);
                    if ((panel.PanelHeight != height)) {
                        panel.PanelHeight = height;
                    }
                }
            }
        }

        private void exColPanelDetails_Expanding( object sender, System.EventArgs e ) {
            System.Windows.Forms.Form form = this.FindForm();
            if ((form != null)) {
                if ((this.exColPanelDetails.IsExpanded != false)) {
                    form.Size = ImportWordRtfView.MaxSizeWindow;
                    form.MinimumSize = ImportWordRtfView.MaxSizeWindow;
                    this.windowSmartPartInfo.Size = this.windowSmartPartInfo.MaximumSize;
                    this.Size = this.MaximumSize;
                }
                else {
                    form.Size = ImportWordRtfView.MinSizeWindow;
                    form.MaximumSize = ImportWordRtfView.MinSizeWindow;
                    this.windowSmartPartInfo.Size = this.windowSmartPartInfo.MinimumSize;
                }
            }
        }
    }
}
