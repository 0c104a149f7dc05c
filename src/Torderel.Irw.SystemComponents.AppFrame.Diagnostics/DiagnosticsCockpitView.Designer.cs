using System.Windows.Forms;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    partial class DiagnosticsCockpitView
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagnosticsCockpitView));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelActions = new System.Windows.Forms.Panel();
            this.linkLabelActions = new System.Windows.Forms.LinkLabel();
            this.pictureBoxActions = new System.Windows.Forms.PictureBox();
            this.panelControlExplorer = new System.Windows.Forms.Panel();
            this.linkLabelControlExplorer = new System.Windows.Forms.LinkLabel();
            this.pictureBoxControlExplorer = new System.Windows.Forms.PictureBox();
            this.panelWorkItems = new System.Windows.Forms.Panel();
            this.linkLabelWorkItems = new System.Windows.Forms.LinkLabel();
            this.pictureBoxWorkItems = new System.Windows.Forms.PictureBox();
            this.panelTypeCatalog = new System.Windows.Forms.Panel();
            this.linkLabelTypeCatalog = new System.Windows.Forms.LinkLabel();
            this.pictureBoxTypeCatalog = new System.Windows.Forms.PictureBox();
            this.panelTraceListener = new System.Windows.Forms.Panel();
            this.linkLabelTraceListener = new System.Windows.Forms.LinkLabel();
            this.pictureBoxTraceListener = new System.Windows.Forms.PictureBox();
            this.panelEventTopics = new System.Windows.Forms.Panel();
            this.linkLabelEventTopics = new System.Windows.Forms.LinkLabel();
            this.pictureBoxEventTopics = new System.Windows.Forms.PictureBox();
            this.panelPresentations = new System.Windows.Forms.Panel();
            this.linkLabelPresentations = new System.Windows.Forms.LinkLabel();
            this.pictureBoxPresentations = new System.Windows.Forms.PictureBox();
            this.panelResources = new System.Windows.Forms.Panel();
            this.linkLabelResources = new System.Windows.Forms.LinkLabel();
            this.pictureBoxResources = new System.Windows.Forms.PictureBox();
            this.panelServices = new System.Windows.Forms.Panel();
            this.linkLabelServices = new System.Windows.Forms.LinkLabel();
            this.pictureBoxServices = new System.Windows.Forms.PictureBox();
            this.panelMessages = new System.Windows.Forms.Panel();
            this.linkLabelMessages = new System.Windows.Forms.LinkLabel();
            this.pictureBoxMessages = new System.Windows.Forms.PictureBox();
            this.panelDataelements = new System.Windows.Forms.Panel();
            this.linkLabelDataelements = new System.Windows.Forms.LinkLabel();
            this.pictureBoxDataelements = new System.Windows.Forms.PictureBox();
            this.panelEnvironment = new System.Windows.Forms.Panel();
            this.linkLabelEnvironment = new System.Windows.Forms.LinkLabel();
            this.pictureBoxEnvironment = new System.Windows.Forms.PictureBox();
            this.panelPlugIns = new System.Windows.Forms.Panel();
            this.linkLabelPlugIns = new System.Windows.Forms.LinkLabel();
            this.pictureBoxPlugIns = new System.Windows.Forms.PictureBox();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.linkLabelSettings = new System.Windows.Forms.LinkLabel();
            this.pictureBoxSettings = new System.Windows.Forms.PictureBox();
            this.panelConfContexts = new System.Windows.Forms.Panel();
            this.linkLabelConfContexts = new System.Windows.Forms.LinkLabel();
            this.pictureBoxConfContexts = new System.Windows.Forms.PictureBox();
            this.panelTokenProviders = new System.Windows.Forms.Panel();
            this.linkLabelTokenProviders = new System.Windows.Forms.LinkLabel();
            this.pictureBoxTokenProviders = new System.Windows.Forms.PictureBox();
            this.panelValidation = new System.Windows.Forms.Panel();
            this.linkLabelValidation = new System.Windows.Forms.LinkLabel();
            this.pictureBoxValidation = new System.Windows.Forms.PictureBox();
            this.panelPerformance = new System.Windows.Forms.Panel();
            this.linkLabelPerformance = new System.Windows.Forms.LinkLabel();
            this.pictureBoxPerformance = new System.Windows.Forms.PictureBox();
            this.panelIntegrationContext = new System.Windows.Forms.Panel();
            this.linkLabelIntegrationContext = new System.Windows.Forms.LinkLabel();
            this.pictureBoxIntegrationContext = new System.Windows.Forms.PictureBox();
            this.panelWmiInformation = new System.Windows.Forms.Panel();
            this.linkLabelWmiInformation = new System.Windows.Forms.LinkLabel();
            this.pictureBoxWmiInformation = new System.Windows.Forms.PictureBox();
            this.panelIAM = new System.Windows.Forms.Panel();
            this.linkLabelIAM = new System.Windows.Forms.LinkLabel();
            this.pictureBoxIAM = new System.Windows.Forms.PictureBox();
            this.panelAvailableLocks = new System.Windows.Forms.Panel();
            this.linkLabelAvailableLocks = new System.Windows.Forms.LinkLabel();
            this.pictureBoxAccessLocks = new System.Windows.Forms.PictureBox();
            this.panelWorkItemLocks = new System.Windows.Forms.Panel();
            this.linkLabelWorkItemLocks = new System.Windows.Forms.LinkLabel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panelContextLocks = new System.Windows.Forms.Panel();
            this.linkLabelContextLocks = new System.Windows.Forms.LinkLabel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.panelDerivatLocks = new System.Windows.Forms.Panel();
            this.linkLabelDerivatLocks = new System.Windows.Forms.LinkLabel();
            this.pictureBoxDerivatLocks = new System.Windows.Forms.PictureBox();
            this.panelAccessLocks = new System.Windows.Forms.Panel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panelUnlockAccessLocks = new System.Windows.Forms.Panel();
            this.linkLabelUnlockAccessLocks = new System.Windows.Forms.LinkLabel();
            this.pictureBoxUnlockAccessLocks = new System.Windows.Forms.PictureBox();
            this.panelPlugInLoader = new System.Windows.Forms.Panel();
            this.linkLabelPlugInLoader = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelReports = new System.Windows.Forms.Panel();
            this.linkLabelReports = new System.Windows.Forms.LinkLabel();
            this.pictureBoxReports = new System.Windows.Forms.PictureBox();
            this.panelDumpTrace = new System.Windows.Forms.Panel();
            this.linkLabelDumpTrace = new System.Windows.Forms.LinkLabel();
            this.pictureBoxDumpTrace = new System.Windows.Forms.PictureBox();
            this.panelTraceViewer = new System.Windows.Forms.Panel();
            this.linkLabelTraceViewer = new System.Windows.Forms.LinkLabel();
            this.pictureBoxTraceViewer = new System.Windows.Forms.PictureBox();
            this.panelPropertyObjectExplorer = new System.Windows.Forms.Panel();
            this.checkBoxRuntimeObjectExplorer = new System.Windows.Forms.CheckBox();
            this.panelQueryStatus = new System.Windows.Forms.Panel();
            this.linkLabelQueryStatus = new System.Windows.Forms.LinkLabel();
            this.deckWorkspaceSearch = new Torderel.Framework.Windows.Forms.DeckWorkspace();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.panelActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActions)).BeginInit();
            this.panelControlExplorer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxControlExplorer)).BeginInit();
            this.panelWorkItems.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWorkItems)).BeginInit();
            this.panelTypeCatalog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTypeCatalog)).BeginInit();
            this.panelTraceListener.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTraceListener)).BeginInit();
            this.panelEventTopics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEventTopics)).BeginInit();
            this.panelPresentations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPresentations)).BeginInit();
            this.panelResources.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResources)).BeginInit();
            this.panelServices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServices)).BeginInit();
            this.panelMessages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessages)).BeginInit();
            this.panelDataelements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDataelements)).BeginInit();
            this.panelEnvironment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEnvironment)).BeginInit();
            this.panelPlugIns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPlugIns)).BeginInit();
            this.panelSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettings)).BeginInit();
            this.panelConfContexts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConfContexts)).BeginInit();
            this.panelTokenProviders.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTokenProviders)).BeginInit();
            this.panelValidation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxValidation)).BeginInit();
            this.panelPerformance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPerformance)).BeginInit();
            this.panelIntegrationContext.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIntegrationContext)).BeginInit();
            this.panelWmiInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWmiInformation)).BeginInit();
            this.panelIAM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIAM)).BeginInit();
            this.panelAvailableLocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccessLocks)).BeginInit();
            this.panelWorkItemLocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panelContextLocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.panelDerivatLocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDerivatLocks)).BeginInit();
            this.panelAccessLocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelUnlockAccessLocks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnlockAccessLocks)).BeginInit();
            this.panelPlugInLoader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelReports.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxReports)).BeginInit();
            this.panelDumpTrace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDumpTrace)).BeginInit();
            this.panelTraceViewer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTraceViewer)).BeginInit();
            this.panelPropertyObjectExplorer.SuspendLayout();
            this.panelQueryStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.deckWorkspaceSearch);
            this.flowLayoutPanel1.Controls.Add(this.panelActions);
            this.flowLayoutPanel1.Controls.Add(this.panelControlExplorer);
            this.flowLayoutPanel1.Controls.Add(this.panelWorkItems);
            this.flowLayoutPanel1.Controls.Add(this.panelTypeCatalog);
            this.flowLayoutPanel1.Controls.Add(this.panelTraceListener);
            this.flowLayoutPanel1.Controls.Add(this.panelEventTopics);
            this.flowLayoutPanel1.Controls.Add(this.panelPresentations);
            this.flowLayoutPanel1.Controls.Add(this.panelResources);
            this.flowLayoutPanel1.Controls.Add(this.panelServices);
            this.flowLayoutPanel1.Controls.Add(this.panelMessages);
            this.flowLayoutPanel1.Controls.Add(this.panelDataelements);
            this.flowLayoutPanel1.Controls.Add(this.panelEnvironment);
            this.flowLayoutPanel1.Controls.Add(this.panelPlugIns);
            this.flowLayoutPanel1.Controls.Add(this.panelSettings);
            this.flowLayoutPanel1.Controls.Add(this.panelConfContexts);
            this.flowLayoutPanel1.Controls.Add(this.panelTokenProviders);
            this.flowLayoutPanel1.Controls.Add(this.panelValidation);
            this.flowLayoutPanel1.Controls.Add(this.panelPerformance);
            this.flowLayoutPanel1.Controls.Add(this.panelIntegrationContext);
            this.flowLayoutPanel1.Controls.Add(this.panelWmiInformation);
            this.flowLayoutPanel1.Controls.Add(this.panelIAM);
            this.flowLayoutPanel1.Controls.Add(this.panelAvailableLocks);
            this.flowLayoutPanel1.Controls.Add(this.panelWorkItemLocks);
            this.flowLayoutPanel1.Controls.Add(this.panelContextLocks);
            this.flowLayoutPanel1.Controls.Add(this.panelDerivatLocks);
            this.flowLayoutPanel1.Controls.Add(this.panelAccessLocks);
            this.flowLayoutPanel1.Controls.Add(this.panelUnlockAccessLocks);
            this.flowLayoutPanel1.Controls.Add(this.panelPlugInLoader);
            this.flowLayoutPanel1.Controls.Add(this.panelReports);
            this.flowLayoutPanel1.Controls.Add(this.panelDumpTrace);
            this.flowLayoutPanel1.Controls.Add(this.panelTraceViewer);
            this.flowLayoutPanel1.Controls.Add(this.panelPropertyObjectExplorer);
            this.flowLayoutPanel1.Controls.Add(this.panelQueryStatus);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(196, 798);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // panelActions
            // 
            this.panelActions.Controls.Add(this.linkLabelActions);
            this.panelActions.Controls.Add(this.pictureBoxActions);
            this.panelActions.Location = new System.Drawing.Point(3, 32);
            this.panelActions.Name = "panelActions";
            this.panelActions.Size = new System.Drawing.Size(188, 16);
            this.panelActions.TabIndex = 0;
            // 
            // linkLabelActions
            // 
            this.linkLabelActions.AutoSize = true;
            this.linkLabelActions.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelActions.Location = new System.Drawing.Point(23, 2);
            this.linkLabelActions.Name = "linkLabelActions";
            this.linkLabelActions.Size = new System.Drawing.Size(42, 13);
            this.linkLabelActions.TabIndex = 0;
            this.linkLabelActions.TabStop = true;
            this.linkLabelActions.Text = "Actions";
            this.linkLabelActions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelActionsLinkClicked);
            // 
            // pictureBoxActions
            // 
            this.pictureBoxActions.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxActions.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxActions.Image")));
            this.pictureBoxActions.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxActions.Name = "pictureBoxActions";
            this.pictureBoxActions.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxActions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxActions.TabIndex = 0;
            this.pictureBoxActions.TabStop = false;
            // 
            // panelControlExplorer
            // 
            this.panelControlExplorer.Controls.Add(this.linkLabelControlExplorer);
            this.panelControlExplorer.Controls.Add(this.pictureBoxControlExplorer);
            this.panelControlExplorer.Location = new System.Drawing.Point(3, 54);
            this.panelControlExplorer.Name = "panelControlExplorer";
            this.panelControlExplorer.Size = new System.Drawing.Size(188, 16);
            this.panelControlExplorer.TabIndex = 1;
            // 
            // linkLabelControlExplorer
            // 
            this.linkLabelControlExplorer.AutoSize = true;
            this.linkLabelControlExplorer.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelControlExplorer.Location = new System.Drawing.Point(23, 2);
            this.linkLabelControlExplorer.Name = "linkLabelControlExplorer";
            this.linkLabelControlExplorer.Size = new System.Drawing.Size(78, 13);
            this.linkLabelControlExplorer.TabIndex = 0;
            this.linkLabelControlExplorer.TabStop = true;
            this.linkLabelControlExplorer.Text = "ControlExplorer";
            this.linkLabelControlExplorer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelControlExplorerLinkClicked);
            // 
            // pictureBoxControlExplorer
            // 
            this.pictureBoxControlExplorer.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxControlExplorer.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.ControlExplorer1;
            this.pictureBoxControlExplorer.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxControlExplorer.Name = "pictureBoxControlExplorer";
            this.pictureBoxControlExplorer.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxControlExplorer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxControlExplorer.TabIndex = 0;
            this.pictureBoxControlExplorer.TabStop = false;
            // 
            // panelWorkItems
            // 
            this.panelWorkItems.Controls.Add(this.linkLabelWorkItems);
            this.panelWorkItems.Controls.Add(this.pictureBoxWorkItems);
            this.panelWorkItems.Location = new System.Drawing.Point(3, 76);
            this.panelWorkItems.Name = "panelWorkItems";
            this.panelWorkItems.Size = new System.Drawing.Size(188, 16);
            this.panelWorkItems.TabIndex = 2;
            // 
            // linkLabelWorkItems
            // 
            this.linkLabelWorkItems.AutoSize = true;
            this.linkLabelWorkItems.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelWorkItems.Location = new System.Drawing.Point(23, 2);
            this.linkLabelWorkItems.Name = "linkLabelWorkItems";
            this.linkLabelWorkItems.Size = new System.Drawing.Size(58, 13);
            this.linkLabelWorkItems.TabIndex = 2;
            this.linkLabelWorkItems.TabStop = true;
            this.linkLabelWorkItems.Text = "WorkItems";
            this.linkLabelWorkItems.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelWorkItemsLinkClicked);
            // 
            // pictureBoxWorkItems
            // 
            this.pictureBoxWorkItems.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxWorkItems.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxWorkItems.Image")));
            this.pictureBoxWorkItems.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxWorkItems.Name = "pictureBoxWorkItems";
            this.pictureBoxWorkItems.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxWorkItems.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxWorkItems.TabIndex = 0;
            this.pictureBoxWorkItems.TabStop = false;
            // 
            // panelTypeCatalog
            // 
            this.panelTypeCatalog.Controls.Add(this.linkLabelTypeCatalog);
            this.panelTypeCatalog.Controls.Add(this.pictureBoxTypeCatalog);
            this.panelTypeCatalog.Location = new System.Drawing.Point(3, 98);
            this.panelTypeCatalog.Name = "panelTypeCatalog";
            this.panelTypeCatalog.Size = new System.Drawing.Size(188, 16);
            this.panelTypeCatalog.TabIndex = 3;
            // 
            // linkLabelTypeCatalog
            // 
            this.linkLabelTypeCatalog.AutoSize = true;
            this.linkLabelTypeCatalog.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelTypeCatalog.Location = new System.Drawing.Point(23, 2);
            this.linkLabelTypeCatalog.Name = "linkLabelTypeCatalog";
            this.linkLabelTypeCatalog.Size = new System.Drawing.Size(114, 13);
            this.linkLabelTypeCatalog.TabIndex = 3;
            this.linkLabelTypeCatalog.TabStop = true;
            this.linkLabelTypeCatalog.Text = "TypeCatalog && PlugIns";
            this.linkLabelTypeCatalog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTypeCatalogLinkClicked);
            // 
            // pictureBoxTypeCatalog
            // 
            this.pictureBoxTypeCatalog.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxTypeCatalog.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTypeCatalog.Image")));
            this.pictureBoxTypeCatalog.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTypeCatalog.Name = "pictureBoxTypeCatalog";
            this.pictureBoxTypeCatalog.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxTypeCatalog.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTypeCatalog.TabIndex = 0;
            this.pictureBoxTypeCatalog.TabStop = false;
            // 
            // panelTraceListener
            // 
            this.panelTraceListener.Controls.Add(this.linkLabelTraceListener);
            this.panelTraceListener.Controls.Add(this.pictureBoxTraceListener);
            this.panelTraceListener.Location = new System.Drawing.Point(3, 120);
            this.panelTraceListener.Name = "panelTraceListener";
            this.panelTraceListener.Size = new System.Drawing.Size(188, 16);
            this.panelTraceListener.TabIndex = 4;
            // 
            // linkLabelTraceListener
            // 
            this.linkLabelTraceListener.AutoSize = true;
            this.linkLabelTraceListener.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelTraceListener.Location = new System.Drawing.Point(23, 2);
            this.linkLabelTraceListener.Name = "linkLabelTraceListener";
            this.linkLabelTraceListener.Size = new System.Drawing.Size(72, 13);
            this.linkLabelTraceListener.TabIndex = 4;
            this.linkLabelTraceListener.TabStop = true;
            this.linkLabelTraceListener.Text = "TraceListener";
            this.linkLabelTraceListener.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTraceListenerLinkClicked);
            // 
            // pictureBoxTraceListener
            // 
            this.pictureBoxTraceListener.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxTraceListener.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTraceListener.Image")));
            this.pictureBoxTraceListener.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTraceListener.Name = "pictureBoxTraceListener";
            this.pictureBoxTraceListener.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxTraceListener.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTraceListener.TabIndex = 0;
            this.pictureBoxTraceListener.TabStop = false;
            // 
            // panelEventTopics
            // 
            this.panelEventTopics.Controls.Add(this.linkLabelEventTopics);
            this.panelEventTopics.Controls.Add(this.pictureBoxEventTopics);
            this.panelEventTopics.Location = new System.Drawing.Point(3, 142);
            this.panelEventTopics.Name = "panelEventTopics";
            this.panelEventTopics.Size = new System.Drawing.Size(188, 16);
            this.panelEventTopics.TabIndex = 5;
            // 
            // linkLabelEventTopics
            // 
            this.linkLabelEventTopics.AutoSize = true;
            this.linkLabelEventTopics.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelEventTopics.Location = new System.Drawing.Point(23, 2);
            this.linkLabelEventTopics.Name = "linkLabelEventTopics";
            this.linkLabelEventTopics.Size = new System.Drawing.Size(67, 13);
            this.linkLabelEventTopics.TabIndex = 5;
            this.linkLabelEventTopics.TabStop = true;
            this.linkLabelEventTopics.Text = "EventTopics";
            this.linkLabelEventTopics.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelEventTopicsLinkClicked);
            // 
            // pictureBoxEventTopics
            // 
            this.pictureBoxEventTopics.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxEventTopics.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxEventTopics.ErrorImage")));
            this.pictureBoxEventTopics.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEventTopics.Image")));
            this.pictureBoxEventTopics.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxEventTopics.Name = "pictureBoxEventTopics";
            this.pictureBoxEventTopics.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxEventTopics.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxEventTopics.TabIndex = 0;
            this.pictureBoxEventTopics.TabStop = false;
            // 
            // panelPresentations
            // 
            this.panelPresentations.Controls.Add(this.linkLabelPresentations);
            this.panelPresentations.Controls.Add(this.pictureBoxPresentations);
            this.panelPresentations.Location = new System.Drawing.Point(3, 164);
            this.panelPresentations.Name = "panelPresentations";
            this.panelPresentations.Size = new System.Drawing.Size(188, 16);
            this.panelPresentations.TabIndex = 6;
            // 
            // linkLabelPresentations
            // 
            this.linkLabelPresentations.AutoSize = true;
            this.linkLabelPresentations.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelPresentations.Location = new System.Drawing.Point(23, 2);
            this.linkLabelPresentations.Name = "linkLabelPresentations";
            this.linkLabelPresentations.Size = new System.Drawing.Size(71, 13);
            this.linkLabelPresentations.TabIndex = 6;
            this.linkLabelPresentations.TabStop = true;
            this.linkLabelPresentations.Text = "Presentations";
            this.linkLabelPresentations.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelPresentationsLinkClicked);
            // 
            // pictureBoxPresentations
            // 
            this.pictureBoxPresentations.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxPresentations.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPresentations.Image")));
            this.pictureBoxPresentations.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxPresentations.Name = "pictureBoxPresentations";
            this.pictureBoxPresentations.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxPresentations.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxPresentations.TabIndex = 0;
            this.pictureBoxPresentations.TabStop = false;
            // 
            // panelResources
            // 
            this.panelResources.Controls.Add(this.linkLabelResources);
            this.panelResources.Controls.Add(this.pictureBoxResources);
            this.panelResources.Location = new System.Drawing.Point(3, 186);
            this.panelResources.Name = "panelResources";
            this.panelResources.Size = new System.Drawing.Size(188, 16);
            this.panelResources.TabIndex = 7;
            // 
            // linkLabelResources
            // 
            this.linkLabelResources.AutoSize = true;
            this.linkLabelResources.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelResources.Location = new System.Drawing.Point(23, 2);
            this.linkLabelResources.Name = "linkLabelResources";
            this.linkLabelResources.Size = new System.Drawing.Size(58, 13);
            this.linkLabelResources.TabIndex = 7;
            this.linkLabelResources.TabStop = true;
            this.linkLabelResources.Text = "Resources";
            this.linkLabelResources.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelResourcesLinkClicked);
            // 
            // pictureBoxResources
            // 
            this.pictureBoxResources.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxResources.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxResources.Name = "pictureBoxResources";
            this.pictureBoxResources.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxResources.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxResources.TabIndex = 0;
            this.pictureBoxResources.TabStop = false;
            // 
            // panelServices
            // 
            this.panelServices.Controls.Add(this.linkLabelServices);
            this.panelServices.Controls.Add(this.pictureBoxServices);
            this.panelServices.Location = new System.Drawing.Point(3, 208);
            this.panelServices.Name = "panelServices";
            this.panelServices.Size = new System.Drawing.Size(188, 16);
            this.panelServices.TabIndex = 8;
            // 
            // linkLabelServices
            // 
            this.linkLabelServices.AutoSize = true;
            this.linkLabelServices.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelServices.Location = new System.Drawing.Point(23, 2);
            this.linkLabelServices.Name = "linkLabelServices";
            this.linkLabelServices.Size = new System.Drawing.Size(48, 13);
            this.linkLabelServices.TabIndex = 8;
            this.linkLabelServices.TabStop = true;
            this.linkLabelServices.Text = "Services";
            this.linkLabelServices.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelServicesLinkClicked);
            // 
            // pictureBoxServices
            // 
            this.pictureBoxServices.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxServices.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Navigation_Naechster_Posten_KR_32x32;
            this.pictureBoxServices.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxServices.Name = "pictureBoxServices";
            this.pictureBoxServices.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxServices.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxServices.TabIndex = 0;
            this.pictureBoxServices.TabStop = false;
            // 
            // panelMessages
            // 
            this.panelMessages.Controls.Add(this.linkLabelMessages);
            this.panelMessages.Controls.Add(this.pictureBoxMessages);
            this.panelMessages.Location = new System.Drawing.Point(3, 230);
            this.panelMessages.Name = "panelMessages";
            this.panelMessages.Size = new System.Drawing.Size(188, 16);
            this.panelMessages.TabIndex = 9;
            // 
            // linkLabelMessages
            // 
            this.linkLabelMessages.AutoSize = true;
            this.linkLabelMessages.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelMessages.Location = new System.Drawing.Point(23, 2);
            this.linkLabelMessages.Name = "linkLabelMessages";
            this.linkLabelMessages.Size = new System.Drawing.Size(55, 13);
            this.linkLabelMessages.TabIndex = 9;
            this.linkLabelMessages.TabStop = true;
            this.linkLabelMessages.Text = "Messages";
            this.linkLabelMessages.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelMessagesLinkClicked);
            // 
            // pictureBoxMessages
            // 
            this.pictureBoxMessages.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxMessages.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Message_Information_ALLG_32x321;
            this.pictureBoxMessages.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxMessages.Name = "pictureBoxMessages";
            this.pictureBoxMessages.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxMessages.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxMessages.TabIndex = 0;
            this.pictureBoxMessages.TabStop = false;
            // 
            // panelDataelements
            // 
            this.panelDataelements.Controls.Add(this.linkLabelDataelements);
            this.panelDataelements.Controls.Add(this.pictureBoxDataelements);
            this.panelDataelements.Location = new System.Drawing.Point(3, 252);
            this.panelDataelements.Name = "panelDataelements";
            this.panelDataelements.Size = new System.Drawing.Size(188, 16);
            this.panelDataelements.TabIndex = 10;
            // 
            // linkLabelDataelements
            // 
            this.linkLabelDataelements.AutoSize = true;
            this.linkLabelDataelements.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelDataelements.Location = new System.Drawing.Point(23, 2);
            this.linkLabelDataelements.Name = "linkLabelDataelements";
            this.linkLabelDataelements.Size = new System.Drawing.Size(72, 13);
            this.linkLabelDataelements.TabIndex = 10;
            this.linkLabelDataelements.TabStop = true;
            this.linkLabelDataelements.Text = "Dataelements";
            this.linkLabelDataelements.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDataelementsLinkClicked);
            // 
            // pictureBoxDataelements
            // 
            this.pictureBoxDataelements.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxDataelements.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Spezial_Akten_E74_32x32;
            this.pictureBoxDataelements.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxDataelements.Name = "pictureBoxDataelements";
            this.pictureBoxDataelements.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDataelements.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDataelements.TabIndex = 0;
            this.pictureBoxDataelements.TabStop = false;
            // 
            // panelEnvironment
            // 
            this.panelEnvironment.Controls.Add(this.linkLabelEnvironment);
            this.panelEnvironment.Controls.Add(this.pictureBoxEnvironment);
            this.panelEnvironment.Location = new System.Drawing.Point(3, 274);
            this.panelEnvironment.Name = "panelEnvironment";
            this.panelEnvironment.Size = new System.Drawing.Size(188, 16);
            this.panelEnvironment.TabIndex = 11;
            // 
            // linkLabelEnvironment
            // 
            this.linkLabelEnvironment.AutoSize = true;
            this.linkLabelEnvironment.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelEnvironment.Location = new System.Drawing.Point(23, 2);
            this.linkLabelEnvironment.Name = "linkLabelEnvironment";
            this.linkLabelEnvironment.Size = new System.Drawing.Size(66, 13);
            this.linkLabelEnvironment.TabIndex = 11;
            this.linkLabelEnvironment.TabStop = true;
            this.linkLabelEnvironment.Text = "Environment";
            this.linkLabelEnvironment.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelEnvironmentLinkClicked);
            // 
            // pictureBoxEnvironment
            // 
            this.pictureBoxEnvironment.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxEnvironment.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEnvironment.Image")));
            this.pictureBoxEnvironment.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxEnvironment.Name = "pictureBoxEnvironment";
            this.pictureBoxEnvironment.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxEnvironment.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxEnvironment.TabIndex = 0;
            this.pictureBoxEnvironment.TabStop = false;
            // 
            // panelPlugIns
            // 
            this.panelPlugIns.Controls.Add(this.linkLabelPlugIns);
            this.panelPlugIns.Controls.Add(this.pictureBoxPlugIns);
            this.panelPlugIns.Location = new System.Drawing.Point(3, 296);
            this.panelPlugIns.Name = "panelPlugIns";
            this.panelPlugIns.Size = new System.Drawing.Size(188, 16);
            this.panelPlugIns.TabIndex = 12;
            // 
            // linkLabelPlugIns
            // 
            this.linkLabelPlugIns.AutoSize = true;
            this.linkLabelPlugIns.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelPlugIns.Location = new System.Drawing.Point(23, 2);
            this.linkLabelPlugIns.Name = "linkLabelPlugIns";
            this.linkLabelPlugIns.Size = new System.Drawing.Size(106, 13);
            this.linkLabelPlugIns.TabIndex = 12;
            this.linkLabelPlugIns.TabStop = true;
            this.linkLabelPlugIns.Text = "PlugIns && Assemblies";
            this.linkLabelPlugIns.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelPlugInsLinkClicked);
            // 
            // pictureBoxPlugIns
            // 
            this.pictureBoxPlugIns.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxPlugIns.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPlugIns.Image")));
            this.pictureBoxPlugIns.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxPlugIns.Name = "pictureBoxPlugIns";
            this.pictureBoxPlugIns.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxPlugIns.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxPlugIns.TabIndex = 0;
            this.pictureBoxPlugIns.TabStop = false;
            // 
            // panelSettings
            // 
            this.panelSettings.Controls.Add(this.linkLabelSettings);
            this.panelSettings.Controls.Add(this.pictureBoxSettings);
            this.panelSettings.Location = new System.Drawing.Point(3, 318);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(188, 16);
            this.panelSettings.TabIndex = 13;
            // 
            // linkLabelSettings
            // 
            this.linkLabelSettings.AutoSize = true;
            this.linkLabelSettings.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelSettings.Location = new System.Drawing.Point(23, 2);
            this.linkLabelSettings.Name = "linkLabelSettings";
            this.linkLabelSettings.Size = new System.Drawing.Size(45, 13);
            this.linkLabelSettings.TabIndex = 13;
            this.linkLabelSettings.TabStop = true;
            this.linkLabelSettings.Text = "Settings";
            this.linkLabelSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelSettingsLinkClicked);
            // 
            // pictureBoxSettings
            // 
            this.pictureBoxSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxSettings.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSettings.Name = "pictureBoxSettings";
            this.pictureBoxSettings.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxSettings.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxSettings.TabIndex = 0;
            this.pictureBoxSettings.TabStop = false;
            // 
            // panelConfContexts
            // 
            this.panelConfContexts.Controls.Add(this.linkLabelConfContexts);
            this.panelConfContexts.Controls.Add(this.pictureBoxConfContexts);
            this.panelConfContexts.Location = new System.Drawing.Point(3, 340);
            this.panelConfContexts.Name = "panelConfContexts";
            this.panelConfContexts.Size = new System.Drawing.Size(188, 16);
            this.panelConfContexts.TabIndex = 14;
            // 
            // linkLabelConfContexts
            // 
            this.linkLabelConfContexts.AutoSize = true;
            this.linkLabelConfContexts.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelConfContexts.Location = new System.Drawing.Point(23, 2);
            this.linkLabelConfContexts.Name = "linkLabelConfContexts";
            this.linkLabelConfContexts.Size = new System.Drawing.Size(113, 13);
            this.linkLabelConfContexts.TabIndex = 0;
            this.linkLabelConfContexts.TabStop = true;
            this.linkLabelConfContexts.Text = "Configuration Contexts";
            this.linkLabelConfContexts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelConfContextsLinkClicked);
            // 
            // pictureBoxConfContexts
            // 
            this.pictureBoxConfContexts.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxConfContexts.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.VSProject_xml;
            this.pictureBoxConfContexts.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxConfContexts.Name = "pictureBoxConfContexts";
            this.pictureBoxConfContexts.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxConfContexts.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxConfContexts.TabIndex = 0;
            this.pictureBoxConfContexts.TabStop = false;
            // 
            // panelTokenProviders
            // 
            this.panelTokenProviders.Controls.Add(this.linkLabelTokenProviders);
            this.panelTokenProviders.Controls.Add(this.pictureBoxTokenProviders);
            this.panelTokenProviders.Location = new System.Drawing.Point(3, 362);
            this.panelTokenProviders.Name = "panelTokenProviders";
            this.panelTokenProviders.Size = new System.Drawing.Size(188, 16);
            this.panelTokenProviders.TabIndex = 15;
            // 
            // linkLabelTokenProviders
            // 
            this.linkLabelTokenProviders.AutoSize = true;
            this.linkLabelTokenProviders.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelTokenProviders.Location = new System.Drawing.Point(23, 2);
            this.linkLabelTokenProviders.Name = "linkLabelTokenProviders";
            this.linkLabelTokenProviders.Size = new System.Drawing.Size(85, 13);
            this.linkLabelTokenProviders.TabIndex = 15;
            this.linkLabelTokenProviders.TabStop = true;
            this.linkLabelTokenProviders.Text = "Token-Providers";
            this.linkLabelTokenProviders.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTokenProvidersLinkClicked);
            // 
            // pictureBoxTokenProviders
            // 
            this.pictureBoxTokenProviders.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxTokenProviders.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.HtmlBalanceBracesHS;
            this.pictureBoxTokenProviders.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTokenProviders.Name = "pictureBoxTokenProviders";
            this.pictureBoxTokenProviders.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxTokenProviders.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTokenProviders.TabIndex = 0;
            this.pictureBoxTokenProviders.TabStop = false;
            // 
            // panelValidation
            // 
            this.panelValidation.Controls.Add(this.linkLabelValidation);
            this.panelValidation.Controls.Add(this.pictureBoxValidation);
            this.panelValidation.Location = new System.Drawing.Point(3, 384);
            this.panelValidation.Name = "panelValidation";
            this.panelValidation.Size = new System.Drawing.Size(188, 16);
            this.panelValidation.TabIndex = 16;
            // 
            // linkLabelValidation
            // 
            this.linkLabelValidation.AutoSize = true;
            this.linkLabelValidation.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelValidation.Location = new System.Drawing.Point(23, 2);
            this.linkLabelValidation.Name = "linkLabelValidation";
            this.linkLabelValidation.Size = new System.Drawing.Size(58, 13);
            this.linkLabelValidation.TabIndex = 16;
            this.linkLabelValidation.TabStop = true;
            this.linkLabelValidation.Text = "Validations";
            this.linkLabelValidation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelValidationLinkClicked);
            // 
            // pictureBoxValidation
            // 
            this.pictureBoxValidation.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxValidation.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.RighsRestrictedHS;
            this.pictureBoxValidation.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxValidation.Name = "pictureBoxValidation";
            this.pictureBoxValidation.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxValidation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxValidation.TabIndex = 0;
            this.pictureBoxValidation.TabStop = false;
            // 
            // panelPerformance
            // 
            this.panelPerformance.Controls.Add(this.linkLabelPerformance);
            this.panelPerformance.Controls.Add(this.pictureBoxPerformance);
            this.panelPerformance.Location = new System.Drawing.Point(3, 406);
            this.panelPerformance.Name = "panelPerformance";
            this.panelPerformance.Size = new System.Drawing.Size(188, 16);
            this.panelPerformance.TabIndex = 17;
            // 
            // linkLabelPerformance
            // 
            this.linkLabelPerformance.AutoSize = true;
            this.linkLabelPerformance.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelPerformance.Location = new System.Drawing.Point(23, 2);
            this.linkLabelPerformance.Name = "linkLabelPerformance";
            this.linkLabelPerformance.Size = new System.Drawing.Size(67, 13);
            this.linkLabelPerformance.TabIndex = 17;
            this.linkLabelPerformance.TabStop = true;
            this.linkLabelPerformance.Text = "Performance";
            this.linkLabelPerformance.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelPerformanceLinkClicked);
            // 
            // pictureBoxPerformance
            // 
            this.pictureBoxPerformance.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxPerformance.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPerformance.Image")));
            this.pictureBoxPerformance.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxPerformance.Name = "pictureBoxPerformance";
            this.pictureBoxPerformance.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxPerformance.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxPerformance.TabIndex = 0;
            this.pictureBoxPerformance.TabStop = false;
            // 
            // panelIntegrationContext
            // 
            this.panelIntegrationContext.Controls.Add(this.linkLabelIntegrationContext);
            this.panelIntegrationContext.Controls.Add(this.pictureBoxIntegrationContext);
            this.panelIntegrationContext.Location = new System.Drawing.Point(3, 428);
            this.panelIntegrationContext.Name = "panelIntegrationContext";
            this.panelIntegrationContext.Size = new System.Drawing.Size(188, 16);
            this.panelIntegrationContext.TabIndex = 18;
            // 
            // linkLabelIntegrationContext
            // 
            this.linkLabelIntegrationContext.AutoSize = true;
            this.linkLabelIntegrationContext.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelIntegrationContext.Location = new System.Drawing.Point(23, 2);
            this.linkLabelIntegrationContext.Name = "linkLabelIntegrationContext";
            this.linkLabelIntegrationContext.Size = new System.Drawing.Size(96, 13);
            this.linkLabelIntegrationContext.TabIndex = 18;
            this.linkLabelIntegrationContext.TabStop = true;
            this.linkLabelIntegrationContext.Text = "Integration Context";
            this.linkLabelIntegrationContext.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelIntegrationContextLinkClicked);
            // 
            // pictureBoxIntegrationContext
            // 
            this.pictureBoxIntegrationContext.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxIntegrationContext.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Status_Auswertung_Individuelle_DAS_32x32;
            this.pictureBoxIntegrationContext.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxIntegrationContext.Name = "pictureBoxIntegrationContext";
            this.pictureBoxIntegrationContext.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxIntegrationContext.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxIntegrationContext.TabIndex = 0;
            this.pictureBoxIntegrationContext.TabStop = false;
            // 
            // panelWmiInformation
            // 
            this.panelWmiInformation.Controls.Add(this.linkLabelWmiInformation);
            this.panelWmiInformation.Controls.Add(this.pictureBoxWmiInformation);
            this.panelWmiInformation.Location = new System.Drawing.Point(3, 450);
            this.panelWmiInformation.Name = "panelWmiInformation";
            this.panelWmiInformation.Size = new System.Drawing.Size(188, 16);
            this.panelWmiInformation.TabIndex = 19;
            // 
            // linkLabelWmiInformation
            // 
            this.linkLabelWmiInformation.AutoSize = true;
            this.linkLabelWmiInformation.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelWmiInformation.Location = new System.Drawing.Point(23, 2);
            this.linkLabelWmiInformation.Name = "linkLabelWmiInformation";
            this.linkLabelWmiInformation.Size = new System.Drawing.Size(85, 13);
            this.linkLabelWmiInformation.TabIndex = 19;
            this.linkLabelWmiInformation.TabStop = true;
            this.linkLabelWmiInformation.Text = "WMI Information";
            this.linkLabelWmiInformation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelWmiInformationLinkClicked);
            // 
            // pictureBoxWmiInformation
            // 
            this.pictureBoxWmiInformation.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxWmiInformation.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Spezial_Lampe_Blau_RK_32x32;
            this.pictureBoxWmiInformation.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxWmiInformation.Name = "pictureBoxWmiInformation";
            this.pictureBoxWmiInformation.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxWmiInformation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxWmiInformation.TabIndex = 0;
            this.pictureBoxWmiInformation.TabStop = false;
            // 
            // panelIAM
            // 
            this.panelIAM.Controls.Add(this.linkLabelIAM);
            this.panelIAM.Controls.Add(this.pictureBoxIAM);
            this.panelIAM.Location = new System.Drawing.Point(3, 472);
            this.panelIAM.Name = "panelIAM";
            this.panelIAM.Size = new System.Drawing.Size(188, 16);
            this.panelIAM.TabIndex = 20;
            // 
            // linkLabelIAM
            // 
            this.linkLabelIAM.AutoSize = true;
            this.linkLabelIAM.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelIAM.Location = new System.Drawing.Point(23, 2);
            this.linkLabelIAM.Name = "linkLabelIAM";
            this.linkLabelIAM.Size = new System.Drawing.Size(58, 13);
            this.linkLabelIAM.TabIndex = 20;
            this.linkLabelIAM.TabStop = true;
            this.linkLabelIAM.Text = "IAM Locks";
            this.linkLabelIAM.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelIamLinkClicked);
            // 
            // pictureBoxIAM
            // 
            this.pictureBoxIAM.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxIAM.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxIAM.Image")));
            this.pictureBoxIAM.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxIAM.Name = "pictureBoxIAM";
            this.pictureBoxIAM.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxIAM.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxIAM.TabIndex = 0;
            this.pictureBoxIAM.TabStop = false;
            // 
            // panelAvailableLocks
            // 
            this.panelAvailableLocks.Controls.Add(this.linkLabelAvailableLocks);
            this.panelAvailableLocks.Controls.Add(this.pictureBoxAccessLocks);
            this.panelAvailableLocks.Location = new System.Drawing.Point(3, 494);
            this.panelAvailableLocks.Name = "panelAvailableLocks";
            this.panelAvailableLocks.Size = new System.Drawing.Size(188, 16);
            this.panelAvailableLocks.TabIndex = 21;
            // 
            // linkLabelAvailableLocks
            // 
            this.linkLabelAvailableLocks.AutoSize = true;
            this.linkLabelAvailableLocks.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelAvailableLocks.Location = new System.Drawing.Point(23, 2);
            this.linkLabelAvailableLocks.Name = "linkLabelAvailableLocks";
            this.linkLabelAvailableLocks.Size = new System.Drawing.Size(82, 13);
            this.linkLabelAvailableLocks.TabIndex = 21;
            this.linkLabelAvailableLocks.TabStop = true;
            this.linkLabelAvailableLocks.Text = "Available Locks";
            this.linkLabelAvailableLocks.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelAvailableLocksLinkClicked);
            // 
            // pictureBoxAccessLocks
            // 
            this.pictureBoxAccessLocks.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxAccessLocks.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxAccessLocks.Image")));
            this.pictureBoxAccessLocks.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxAccessLocks.Name = "pictureBoxAccessLocks";
            this.pictureBoxAccessLocks.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxAccessLocks.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxAccessLocks.TabIndex = 0;
            this.pictureBoxAccessLocks.TabStop = false;
            // 
            // panelWorkItemLocks
            // 
            this.panelWorkItemLocks.Controls.Add(this.linkLabelWorkItemLocks);
            this.panelWorkItemLocks.Controls.Add(this.pictureBox3);
            this.panelWorkItemLocks.Location = new System.Drawing.Point(3, 516);
            this.panelWorkItemLocks.Name = "panelWorkItemLocks";
            this.panelWorkItemLocks.Size = new System.Drawing.Size(188, 16);
            this.panelWorkItemLocks.TabIndex = 22;
            // 
            // linkLabelWorkItemLocks
            // 
            this.linkLabelWorkItemLocks.AutoSize = true;
            this.linkLabelWorkItemLocks.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelWorkItemLocks.Location = new System.Drawing.Point(23, 2);
            this.linkLabelWorkItemLocks.Name = "linkLabelWorkItemLocks";
            this.linkLabelWorkItemLocks.Size = new System.Drawing.Size(85, 13);
            this.linkLabelWorkItemLocks.TabIndex = 22;
            this.linkLabelWorkItemLocks.TabStop = true;
            this.linkLabelWorkItemLocks.Text = "WorkItem Locks";
            this.linkLabelWorkItemLocks.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelWorkItemLocksLinkClicked);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(0, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // panelContextLocks
            // 
            this.panelContextLocks.Controls.Add(this.linkLabelContextLocks);
            this.panelContextLocks.Controls.Add(this.pictureBox4);
            this.panelContextLocks.Location = new System.Drawing.Point(3, 538);
            this.panelContextLocks.Name = "panelContextLocks";
            this.panelContextLocks.Size = new System.Drawing.Size(188, 16);
            this.panelContextLocks.TabIndex = 23;
            // 
            // linkLabelContextLocks
            // 
            this.linkLabelContextLocks.AutoSize = true;
            this.linkLabelContextLocks.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelContextLocks.Location = new System.Drawing.Point(23, 2);
            this.linkLabelContextLocks.Name = "linkLabelContextLocks";
            this.linkLabelContextLocks.Size = new System.Drawing.Size(75, 13);
            this.linkLabelContextLocks.TabIndex = 23;
            this.linkLabelContextLocks.TabStop = true;
            this.linkLabelContextLocks.Text = "Context Locks";
            this.linkLabelContextLocks.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelContextLocksLinkClicked);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 16);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 0;
            this.pictureBox4.TabStop = false;
            // 
            // panelDerivatLocks
            // 
            this.panelDerivatLocks.Controls.Add(this.linkLabelDerivatLocks);
            this.panelDerivatLocks.Controls.Add(this.pictureBoxDerivatLocks);
            this.panelDerivatLocks.Location = new System.Drawing.Point(3, 560);
            this.panelDerivatLocks.Name = "panelDerivatLocks";
            this.panelDerivatLocks.Size = new System.Drawing.Size(188, 16);
            this.panelDerivatLocks.TabIndex = 24;
            // 
            // linkLabelDerivatLocks
            // 
            this.linkLabelDerivatLocks.AutoSize = true;
            this.linkLabelDerivatLocks.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelDerivatLocks.Location = new System.Drawing.Point(23, 2);
            this.linkLabelDerivatLocks.Name = "linkLabelDerivatLocks";
            this.linkLabelDerivatLocks.Size = new System.Drawing.Size(73, 13);
            this.linkLabelDerivatLocks.TabIndex = 24;
            this.linkLabelDerivatLocks.TabStop = true;
            this.linkLabelDerivatLocks.Text = "Derivat Locks";
            this.linkLabelDerivatLocks.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDerivatLocksLinkClicked);
            // 
            // pictureBoxDerivatLocks
            // 
            this.pictureBoxDerivatLocks.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxDerivatLocks.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDerivatLocks.Image")));
            this.pictureBoxDerivatLocks.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxDerivatLocks.Name = "pictureBoxDerivatLocks";
            this.pictureBoxDerivatLocks.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDerivatLocks.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDerivatLocks.TabIndex = 0;
            this.pictureBoxDerivatLocks.TabStop = false;
            // 
            // panelAccessLocks
            // 
            this.panelAccessLocks.Controls.Add(this.linkLabel1);
            this.panelAccessLocks.Controls.Add(this.pictureBox2);
            this.panelAccessLocks.Location = new System.Drawing.Point(3, 582);
            this.panelAccessLocks.Name = "panelAccessLocks";
            this.panelAccessLocks.Size = new System.Drawing.Size(188, 16);
            this.panelAccessLocks.TabIndex = 25;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabel1.Location = new System.Drawing.Point(23, 2);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(74, 13);
            this.linkLabel1.TabIndex = 25;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Access Locks";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelAccessLocksLinkClicked);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // panelUnlockAccessLocks
            // 
            this.panelUnlockAccessLocks.Controls.Add(this.linkLabelUnlockAccessLocks);
            this.panelUnlockAccessLocks.Controls.Add(this.pictureBoxUnlockAccessLocks);
            this.panelUnlockAccessLocks.Location = new System.Drawing.Point(3, 604);
            this.panelUnlockAccessLocks.Name = "panelUnlockAccessLocks";
            this.panelUnlockAccessLocks.Size = new System.Drawing.Size(188, 16);
            this.panelUnlockAccessLocks.TabIndex = 26;
            // 
            // linkLabelUnlockAccessLocks
            // 
            this.linkLabelUnlockAccessLocks.AutoSize = true;
            this.linkLabelUnlockAccessLocks.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelUnlockAccessLocks.Location = new System.Drawing.Point(23, 2);
            this.linkLabelUnlockAccessLocks.Name = "linkLabelUnlockAccessLocks";
            this.linkLabelUnlockAccessLocks.Size = new System.Drawing.Size(111, 13);
            this.linkLabelUnlockAccessLocks.TabIndex = 26;
            this.linkLabelUnlockAccessLocks.TabStop = true;
            this.linkLabelUnlockAccessLocks.Text = "Unlock Access Locks";
            this.linkLabelUnlockAccessLocks.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelUnlockAccessLocksLinkClicked);
            // 
            // pictureBoxUnlockAccessLocks
            // 
            this.pictureBoxUnlockAccessLocks.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxUnlockAccessLocks.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxUnlockAccessLocks.Image")));
            this.pictureBoxUnlockAccessLocks.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxUnlockAccessLocks.Name = "pictureBoxUnlockAccessLocks";
            this.pictureBoxUnlockAccessLocks.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxUnlockAccessLocks.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxUnlockAccessLocks.TabIndex = 0;
            this.pictureBoxUnlockAccessLocks.TabStop = false;
            // 
            // panelPlugInLoader
            // 
            this.panelPlugInLoader.Controls.Add(this.linkLabelPlugInLoader);
            this.panelPlugInLoader.Controls.Add(this.pictureBox1);
            this.panelPlugInLoader.Location = new System.Drawing.Point(3, 626);
            this.panelPlugInLoader.Name = "panelPlugInLoader";
            this.panelPlugInLoader.Size = new System.Drawing.Size(188, 16);
            this.panelPlugInLoader.TabIndex = 27;
            // 
            // linkLabelPlugInLoader
            // 
            this.linkLabelPlugInLoader.AutoSize = true;
            this.linkLabelPlugInLoader.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelPlugInLoader.Location = new System.Drawing.Point(23, 2);
            this.linkLabelPlugInLoader.Name = "linkLabelPlugInLoader";
            this.linkLabelPlugInLoader.Size = new System.Drawing.Size(70, 13);
            this.linkLabelPlugInLoader.TabIndex = 27;
            this.linkLabelPlugInLoader.TabStop = true;
            this.linkLabelPlugInLoader.Text = "PlugInLoader";
            this.linkLabelPlugInLoader.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelPlugInLoaderLinkClicked);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.LoadPlugIns;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panelReports
            // 
            this.panelReports.Controls.Add(this.linkLabelReports);
            this.panelReports.Controls.Add(this.pictureBoxReports);
            this.panelReports.Location = new System.Drawing.Point(3, 648);
            this.panelReports.Name = "panelReports";
            this.panelReports.Size = new System.Drawing.Size(188, 16);
            this.panelReports.TabIndex = 30;
            // 
            // linkLabelReports
            // 
            this.linkLabelReports.AutoSize = true;
            this.linkLabelReports.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelReports.Location = new System.Drawing.Point(23, 2);
            this.linkLabelReports.Name = "linkLabelReports";
            this.linkLabelReports.Size = new System.Drawing.Size(44, 13);
            this.linkLabelReports.TabIndex = 29;
            this.linkLabelReports.TabStop = true;
            this.linkLabelReports.Text = "Reports";
            this.linkLabelReports.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelReportsLinkClicked);
            // 
            // pictureBoxReports
            // 
            this.pictureBoxReports.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxReports.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.File_Print;
            this.pictureBoxReports.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxReports.Name = "pictureBoxReports";
            this.pictureBoxReports.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxReports.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxReports.TabIndex = 0;
            this.pictureBoxReports.TabStop = false;
            // 
            // panelDumpTrace
            // 
            this.panelDumpTrace.Controls.Add(this.linkLabelDumpTrace);
            this.panelDumpTrace.Controls.Add(this.pictureBoxDumpTrace);
            this.panelDumpTrace.Location = new System.Drawing.Point(3, 670);
            this.panelDumpTrace.Name = "panelDumpTrace";
            this.panelDumpTrace.Size = new System.Drawing.Size(188, 16);
            this.panelDumpTrace.TabIndex = 28;
            // 
            // linkLabelDumpTrace
            // 
            this.linkLabelDumpTrace.AutoSize = true;
            this.linkLabelDumpTrace.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelDumpTrace.Location = new System.Drawing.Point(23, 2);
            this.linkLabelDumpTrace.Name = "linkLabelDumpTrace";
            this.linkLabelDumpTrace.Size = new System.Drawing.Size(66, 13);
            this.linkLabelDumpTrace.TabIndex = 28;
            this.linkLabelDumpTrace.TabStop = true;
            this.linkLabelDumpTrace.Text = "Dump Trace";
            this.linkLabelDumpTrace.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelDumpTraceLinkClicked);
            // 
            // pictureBoxDumpTrace
            // 
            this.pictureBoxDumpTrace.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxDumpTrace.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Daten_Retourdatentraeger_Uebernehmen_KR_32x321;
            this.pictureBoxDumpTrace.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxDumpTrace.Name = "pictureBoxDumpTrace";
            this.pictureBoxDumpTrace.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxDumpTrace.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDumpTrace.TabIndex = 0;
            this.pictureBoxDumpTrace.TabStop = false;
            // 
            // panelTraceViewer
            // 
            this.panelTraceViewer.Controls.Add(this.linkLabelTraceViewer);
            this.panelTraceViewer.Controls.Add(this.pictureBoxTraceViewer);
            this.panelTraceViewer.Location = new System.Drawing.Point(3, 692);
            this.panelTraceViewer.Name = "panelTraceViewer";
            this.panelTraceViewer.Size = new System.Drawing.Size(188, 16);
            this.panelTraceViewer.TabIndex = 29;
            // 
            // linkLabelTraceViewer
            // 
            this.linkLabelTraceViewer.AutoSize = true;
            this.linkLabelTraceViewer.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelTraceViewer.Location = new System.Drawing.Point(23, 2);
            this.linkLabelTraceViewer.Name = "linkLabelTraceViewer";
            this.linkLabelTraceViewer.Size = new System.Drawing.Size(67, 13);
            this.linkLabelTraceViewer.TabIndex = 29;
            this.linkLabelTraceViewer.TabStop = true;
            this.linkLabelTraceViewer.Text = "TraceViewer";
            this.linkLabelTraceViewer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelTraceViewerLinkClicked);
            // 
            // pictureBoxTraceViewer
            // 
            this.pictureBoxTraceViewer.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBoxTraceViewer.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.Suche_Suchen_KR_32x32;
            this.pictureBoxTraceViewer.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTraceViewer.Name = "pictureBoxTraceViewer";
            this.pictureBoxTraceViewer.Size = new System.Drawing.Size(16, 16);
            this.pictureBoxTraceViewer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTraceViewer.TabIndex = 0;
            this.pictureBoxTraceViewer.TabStop = false;
            // 
            // panelPropertyObjectExplorer
            // 
            this.panelPropertyObjectExplorer.Controls.Add(this.checkBoxRuntimeObjectExplorer);
            this.panelPropertyObjectExplorer.Location = new System.Drawing.Point(3, 714);
            this.panelPropertyObjectExplorer.Name = "panelPropertyObjectExplorer";
            this.panelPropertyObjectExplorer.Size = new System.Drawing.Size(188, 30);
            this.panelPropertyObjectExplorer.TabIndex = 30;
            // 
            // checkBoxRuntimeObjectExplorer
            // 
            this.checkBoxRuntimeObjectExplorer.AutoSize = true;
            this.checkBoxRuntimeObjectExplorer.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxRuntimeObjectExplorer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.checkBoxRuntimeObjectExplorer.ForeColor = System.Drawing.Color.MediumBlue;
            this.checkBoxRuntimeObjectExplorer.Location = new System.Drawing.Point(0, 13);
            this.checkBoxRuntimeObjectExplorer.Name = "checkBoxRuntimeObjectExplorer";
            this.checkBoxRuntimeObjectExplorer.Size = new System.Drawing.Size(188, 17);
            this.checkBoxRuntimeObjectExplorer.TabIndex = 30;
            this.checkBoxRuntimeObjectExplorer.Text = "Use Property-ObjectExplorer";
            this.checkBoxRuntimeObjectExplorer.UseVisualStyleBackColor = false;
            this.checkBoxRuntimeObjectExplorer.CheckedChanged += new System.EventHandler(this.CheckBoxRuntimeObjectExplorerCheckedChanged);
            // 
            // panelQueryStatus
            // 
            this.panelQueryStatus.Controls.Add(this.linkLabelQueryStatus);
            this.panelQueryStatus.Location = new System.Drawing.Point(3, 750);
            this.panelQueryStatus.Name = "panelQueryStatus";
            this.panelQueryStatus.Size = new System.Drawing.Size(188, 16);
            this.panelQueryStatus.TabIndex = 31;
            // 
            // linkLabelQueryStatus
            // 
            this.linkLabelQueryStatus.AutoSize = true;
            this.linkLabelQueryStatus.LinkColor = System.Drawing.Color.MediumBlue;
            this.linkLabelQueryStatus.Location = new System.Drawing.Point(23, 2);
            this.linkLabelQueryStatus.Name = "linkLabelQueryStatus";
            this.linkLabelQueryStatus.Size = new System.Drawing.Size(65, 13);
            this.linkLabelQueryStatus.TabIndex = 31;
            this.linkLabelQueryStatus.TabStop = true;
            this.linkLabelQueryStatus.Text = "QueryStatus";
            this.linkLabelQueryStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelQueryStatusLinkClicked);
            // 
            // deckWorkspaceSearch
            // 
            this.deckWorkspaceSearch.Location = new System.Drawing.Point(3, 3);
            this.deckWorkspaceSearch.Name = "deckWorkspaceSearch";
            this.deckWorkspaceSearch.Size = new System.Drawing.Size(188, 23);
            this.deckWorkspaceSearch.TabIndex = 0;
            this.deckWorkspaceSearch.TabStop = false;
            this.deckWorkspaceSearch.WorkItem = null;
            this.deckWorkspaceSearch.WorkspaceManager = null;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "VSProject_cab.bmp");
            this.imageList1.Images.SetKeyName(1, "VSProject_imagefile.bmp");
            this.imageList1.Images.SetKeyName(2, "gear_2.bmp");
            this.imageList1.Images.SetKeyName(3, "VSProject_xml.bmp");
            // 
            // DiagnosticsCockpitView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "DiagnosticsCockpitView";
            this.Size = new System.Drawing.Size(196, 798);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panelActions.ResumeLayout(false);
            this.panelActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxActions)).EndInit();
            this.panelControlExplorer.ResumeLayout(false);
            this.panelControlExplorer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxControlExplorer)).EndInit();
            this.panelWorkItems.ResumeLayout(false);
            this.panelWorkItems.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWorkItems)).EndInit();
            this.panelTypeCatalog.ResumeLayout(false);
            this.panelTypeCatalog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTypeCatalog)).EndInit();
            this.panelTraceListener.ResumeLayout(false);
            this.panelTraceListener.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTraceListener)).EndInit();
            this.panelEventTopics.ResumeLayout(false);
            this.panelEventTopics.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEventTopics)).EndInit();
            this.panelPresentations.ResumeLayout(false);
            this.panelPresentations.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPresentations)).EndInit();
            this.panelResources.ResumeLayout(false);
            this.panelResources.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxResources)).EndInit();
            this.panelServices.ResumeLayout(false);
            this.panelServices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServices)).EndInit();
            this.panelMessages.ResumeLayout(false);
            this.panelMessages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessages)).EndInit();
            this.panelDataelements.ResumeLayout(false);
            this.panelDataelements.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDataelements)).EndInit();
            this.panelEnvironment.ResumeLayout(false);
            this.panelEnvironment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEnvironment)).EndInit();
            this.panelPlugIns.ResumeLayout(false);
            this.panelPlugIns.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPlugIns)).EndInit();
            this.panelSettings.ResumeLayout(false);
            this.panelSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSettings)).EndInit();
            this.panelConfContexts.ResumeLayout(false);
            this.panelConfContexts.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxConfContexts)).EndInit();
            this.panelTokenProviders.ResumeLayout(false);
            this.panelTokenProviders.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTokenProviders)).EndInit();
            this.panelValidation.ResumeLayout(false);
            this.panelValidation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxValidation)).EndInit();
            this.panelPerformance.ResumeLayout(false);
            this.panelPerformance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPerformance)).EndInit();
            this.panelIntegrationContext.ResumeLayout(false);
            this.panelIntegrationContext.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIntegrationContext)).EndInit();
            this.panelWmiInformation.ResumeLayout(false);
            this.panelWmiInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWmiInformation)).EndInit();
            this.panelIAM.ResumeLayout(false);
            this.panelIAM.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIAM)).EndInit();
            this.panelAvailableLocks.ResumeLayout(false);
            this.panelAvailableLocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAccessLocks)).EndInit();
            this.panelWorkItemLocks.ResumeLayout(false);
            this.panelWorkItemLocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panelContextLocks.ResumeLayout(false);
            this.panelContextLocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.panelDerivatLocks.ResumeLayout(false);
            this.panelDerivatLocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDerivatLocks)).EndInit();
            this.panelAccessLocks.ResumeLayout(false);
            this.panelAccessLocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelUnlockAccessLocks.ResumeLayout(false);
            this.panelUnlockAccessLocks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnlockAccessLocks)).EndInit();
            this.panelPlugInLoader.ResumeLayout(false);
            this.panelPlugInLoader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelReports.ResumeLayout(false);
            this.panelReports.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxReports)).EndInit();
            this.panelDumpTrace.ResumeLayout(false);
            this.panelDumpTrace.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDumpTrace)).EndInit();
            this.panelTraceViewer.ResumeLayout(false);
            this.panelTraceViewer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTraceViewer)).EndInit();
            this.panelPropertyObjectExplorer.ResumeLayout(false);
            this.panelPropertyObjectExplorer.PerformLayout();
            this.panelQueryStatus.ResumeLayout(false);
            this.panelQueryStatus.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panelPresentations;
        private System.Windows.Forms.LinkLabel linkLabelPresentations;
        private System.Windows.Forms.PictureBox pictureBoxPresentations;
        private System.Windows.Forms.Panel panelResources;
        private System.Windows.Forms.LinkLabel linkLabelResources;
        private System.Windows.Forms.PictureBox pictureBoxResources;
        private System.Windows.Forms.Panel panelTraceListener;
        private System.Windows.Forms.LinkLabel linkLabelTraceListener;
        private System.Windows.Forms.PictureBox pictureBoxTraceListener;
        private System.Windows.Forms.Panel panelActions;
        private System.Windows.Forms.LinkLabel linkLabelActions;
        private System.Windows.Forms.PictureBox pictureBoxActions;
        private System.Windows.Forms.Panel panelWorkItems;
        private System.Windows.Forms.LinkLabel linkLabelWorkItems;
        private System.Windows.Forms.PictureBox pictureBoxWorkItems;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panelIAM;
        private System.Windows.Forms.LinkLabel linkLabelIAM;
        private System.Windows.Forms.PictureBox pictureBoxIAM;
        private System.Windows.Forms.Panel panelAvailableLocks;
        private System.Windows.Forms.LinkLabel linkLabelAvailableLocks;
        private System.Windows.Forms.PictureBox pictureBoxAccessLocks;
        private System.Windows.Forms.Panel panelAccessLocks;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panelWorkItemLocks;
        private System.Windows.Forms.LinkLabel linkLabelWorkItemLocks;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel panelContextLocks;
        private System.Windows.Forms.LinkLabel linkLabelContextLocks;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Panel panelSettings;
        private System.Windows.Forms.LinkLabel linkLabelSettings;
        private System.Windows.Forms.PictureBox pictureBoxSettings;
        private System.Windows.Forms.Panel panelTypeCatalog;
        private System.Windows.Forms.LinkLabel linkLabelTypeCatalog;
        private System.Windows.Forms.PictureBox pictureBoxTypeCatalog;
        private System.Windows.Forms.Panel panelPlugIns;
        private System.Windows.Forms.LinkLabel linkLabelPlugIns;
        private System.Windows.Forms.PictureBox pictureBoxPlugIns;
        private System.Windows.Forms.Panel panelEventTopics;
        private System.Windows.Forms.LinkLabel linkLabelEventTopics;
        private System.Windows.Forms.PictureBox pictureBoxEventTopics;
        private System.Windows.Forms.Panel panelPlugInLoader;
        private System.Windows.Forms.LinkLabel linkLabelPlugInLoader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panelPerformance;
        private System.Windows.Forms.LinkLabel linkLabelPerformance;
        private System.Windows.Forms.PictureBox pictureBoxPerformance;
        private System.Windows.Forms.Panel panelEnvironment;
        private System.Windows.Forms.LinkLabel linkLabelEnvironment;
        private System.Windows.Forms.PictureBox pictureBoxEnvironment;
        private System.Windows.Forms.Panel panelControlExplorer;
        private System.Windows.Forms.LinkLabel linkLabelControlExplorer;
        private System.Windows.Forms.PictureBox pictureBoxControlExplorer;
        private System.Windows.Forms.Panel panelUnlockAccessLocks;
        private System.Windows.Forms.LinkLabel linkLabelUnlockAccessLocks;
        private System.Windows.Forms.PictureBox pictureBoxUnlockAccessLocks;
        private System.Windows.Forms.Panel panelDataelements;
        private System.Windows.Forms.LinkLabel linkLabelDataelements;
        private System.Windows.Forms.PictureBox pictureBoxDataelements;
        private System.Windows.Forms.Panel panelDerivatLocks;
        private System.Windows.Forms.LinkLabel linkLabelDerivatLocks;
        private System.Windows.Forms.PictureBox pictureBoxDerivatLocks;
        private System.Windows.Forms.Panel panelTokenProviders;
        private System.Windows.Forms.LinkLabel linkLabelTokenProviders;
        private System.Windows.Forms.PictureBox pictureBoxTokenProviders;
        private System.Windows.Forms.Panel panelConfContexts;
        private System.Windows.Forms.LinkLabel linkLabelConfContexts;
        private System.Windows.Forms.PictureBox pictureBoxConfContexts;
        private System.Windows.Forms.Panel panelMessages;
        private System.Windows.Forms.LinkLabel linkLabelMessages;
        private System.Windows.Forms.PictureBox pictureBoxMessages;
        private System.Windows.Forms.Panel panelValidation;
        private System.Windows.Forms.LinkLabel linkLabelValidation;
        private System.Windows.Forms.PictureBox pictureBoxValidation;
        private System.Windows.Forms.CheckBox checkBoxRuntimeObjectExplorer;
        private System.Windows.Forms.Panel panelServices;
        private System.Windows.Forms.LinkLabel linkLabelServices;
        private System.Windows.Forms.PictureBox pictureBoxServices;
        private System.Windows.Forms.Panel panelPropertyObjectExplorer;
        private System.Windows.Forms.Panel panelQueryStatus;
        private System.Windows.Forms.LinkLabel linkLabelQueryStatus;
        private System.Windows.Forms.Panel panelIntegrationContext;
        private System.Windows.Forms.LinkLabel linkLabelIntegrationContext;
        private System.Windows.Forms.PictureBox pictureBoxIntegrationContext;
        private System.Windows.Forms.Panel panelDumpTrace;
        private System.Windows.Forms.LinkLabel linkLabelDumpTrace;
        private System.Windows.Forms.PictureBox pictureBoxDumpTrace;
        private System.Windows.Forms.Panel panelTraceViewer;
        private System.Windows.Forms.LinkLabel linkLabelTraceViewer;
        private System.Windows.Forms.PictureBox pictureBoxTraceViewer;
        private System.Windows.Forms.Panel panelWmiInformation;
        private System.Windows.Forms.LinkLabel linkLabelWmiInformation;
        private System.Windows.Forms.PictureBox pictureBoxWmiInformation;
        private System.Windows.Forms.Panel panelReports;
        private System.Windows.Forms.LinkLabel linkLabelReports;
        private System.Windows.Forms.PictureBox pictureBoxReports;
        private Torderel.Framework.Windows.Forms.DeckWorkspace deckWorkspaceSearch;
    }
}
