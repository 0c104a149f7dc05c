/*
 * Shows the welcome screen's data and turns clicks, menu actions and keys into calls on
 * WelcomeController. The view listens to the controller's PropertyChanged and copies Filename,
 * TmUpdate and TmCaseList into its labels and grid. When a change comes from another thread, the
 * refresh is moved to the UI thread first; afterwards the ActionManager re-queries the menu items.
 * Every button and menu action forwards to a single controller broadcast, and closing first
 * publishes TmFreeHandles with the work item as sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// The welcome screen of the WelcomeWorkItem: the cases handed over (<see cref="WelcomeController.TmCaseList"/>)
    /// and the file loaded (<see cref="WelcomeController.Filename"/>), below them the update check's answer
    /// (<see cref="WelcomeController.TmUpdate"/>). Choosing a case tells the work
    /// item through the controller; sending, checking and the preview are the menu's actions. Its buttons open the
    /// case selection, the help and close the program (the certificate handles freed first); F1 is the help,
    /// Ctrl+F12 the hidden test sending.
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.WelcomeSmartPart"), ActionContext("View")]
    [UserControlBase(SetDataElementProperties = false)]
    public class WelcomeView : UserControlBase, ISmartPartInfoProvider
    {
        private SmartPartInfo smartPartInfo1;

        private SmartPartInfoProvider infoProvider;

        private Label labelFilename;

        private Label labelUpdate;

        private DataGridView gridCases;

        private FlowLayoutPanel panelButtons;

        private Button buttonOpen;

        private Button buttonHelp;

        private Button buttonClose;

        /// <summary>
        /// Backing field for Controller. Only ProcessCmdKey and the double click check it for null,
        /// so the other handlers need a controller to be set before they fire.
        /// </summary>
        private WelcomeController controller;

        public WelcomeView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the controller; the view shows its case list and file name and follows their changes.
        /// </summary>
        [CreateNew]
        public WelcomeController Controller
        {
            get
            {
                return this.controller;
            }

            set
            {
                this.controller = value;
                if (this.controller != null)
                {
                    // Subscribing and showing at once fills the view as soon as the controller is
                    // set, without waiting for a first change.
                    this.controller.PropertyChanged += this.OnControllerPropertyChanged;
                    this.ShowControllerData();
                }
            }
        }

        /// <summary>
        /// Asks the work item to free the handles of the certificates it opened.
        /// </summary>
        [EventPublication("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmFreeHandles", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string>> TmFreeHandles;

        /// <summary>
        /// Forwards subscriptions to infoProvider, so the event belongs to the provider that holds
        /// the "Willkommen" info.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo
        {
            add { this.infoProvider.RefreshSmartPartInfo += value; }
            remove { this.infoProvider.RefreshSmartPartInfo -= value; }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged may be raised off the UI thread. BeginInvoke queues the refresh
            // there without blocking the raising thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.ShowControllerData));
            }
            else
            {
                this.ShowControllerData();
            }
        }

        private void ShowControllerData()
        {
            // A refresh queued through BeginInvoke can run after the view was disposed, and this
            // return keeps it away from disposed controls.
            if (this.IsDisposed)
            {
                return;
            }

            // Any property change refreshes all three values, whichever property was named. Null
            // texts show as empty labels.
            this.labelFilename.Text = this.controller.Filename ?? string.Empty;
            this.labelUpdate.Text = this.controller.TmUpdate ?? string.Empty;
            // The grid is rebound only for a different list object, so a repeated refresh with the
            // same BindingList does not reassign the grid's DataSource.
            if (!ReferenceEquals(this.gridCases.DataSource, this.controller.TmCaseList))
            {
                this.gridCases.DataSource = this.controller.TmCaseList;
            }

            // A case loaded, sent or reset changes what the file actions may do: their menu and toolbar items ask again.
            if (this.ActionManager != null)
            {
                this.ActionManager.QueryStatus(this);
            }
        }

        #region Menu actions

        /// <summary>
        /// The menu's file and extras actions that the work item answers through the controller's topics.
        /// </summary>
        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.Check")]
        public void OnCheck()
        {
            this.controller.BroadcastCheckClicked();
        }

        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.Preview")]
        public void OnPreview()
        {
            this.controller.BroadcastPreviewClicked();
        }

        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.Crypt")]
        public void OnCrypt()
        {
            this.controller.BroadcastVerschluesselnClicked();
        }

        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.DeCrypt")]
        public void OnDeCrypt()
        {
            this.controller.BroadcastEntschluesselnClicked();
        }

        [ActionTarget("Others.CheckForUpdate")]
        public void OnCheckForUpdate()
        {
            this.controller.BroadcastCheckForUpdateClicked();
        }

        [ActionTarget("Others.ShowLogData")]
        public void OnShowLogData()
        {
            this.controller.BroadcastShowLogDataClicked();
        }

        [ActionTarget("Others.CheckForInternet")]
        public void OnCheckForInternet()
        {
            this.controller.BroadcastCheckForInternetClicked();
        }

        [ActionTarget("Others.DataAccessTest")]
        public void OnDataAccessTest()
        {
            this.controller.BroadcastDataAccessTestClicked();
        }

        [ActionTarget("Others.CheckForELSTERServer")]
        public void OnCheckForElsterServer()
        {
            this.controller.BroadcastCheckForELSTERServerClicked();
        }

        #endregion

        /// <summary>
        /// F1 opens the help, Ctrl+F12 starts the hidden test sending.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Both keys work only with a controller. Returning true marks the key as handled, so
            // it does not reach the focused control. The comparison is exact, so Shift+F1 or
            // Ctrl+Shift+F12 falls through to the base class.
            if (this.controller != null && keyData == Keys.F1)
            {
                this.controller.BroadcastHelpClicked();
                return true;
            }

            if (this.controller != null && keyData == (Keys.Control | Keys.F12))
            {
                this.controller.BroadcastCtrlF12Clicked();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void OnOpenClick(object sender, EventArgs e)
        {
            // The selection reads the settings the work item holds: they are loaded first.
            this.controller.BroadcastGetOptionenMix();
            this.controller.StartSelectionWorkitem();
        }

        private void OnHelpClick(object sender, EventArgs e)
        {
            this.controller.BroadcastHelpClicked();
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            // The handles are freed before the close is broadcast, and only when there is a
            // subscriber and a work item. The work item is passed as the sender.
            if (this.TmFreeHandles != null && this.WorkItem != null)
            {
                this.TmFreeHandles(this.WorkItem, new DataEventArgs<string>(string.Empty));
            }

            this.controller.BroadcastCloseClicked();
        }

        private void OnCaseDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a double click on the header row. The count check keeps the index
            // inside the controller's current list.
            if (e.RowIndex >= 0 && this.controller != null && e.RowIndex < this.controller.TmCaseList.Count)
            {
                // A case read from a file (Id -1) is loaded from its file, a case of the database through its row.
                var tmCase = this.controller.TmCaseList[e.RowIndex];
                if (tmCase.Id == -1)
                {
                    this.controller.BroadcastFileLoaded(tmCase.FilenameFull);
                }
                else
                {
                    this.controller.BroadcastFallLoaded(tmCase);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching here stops later controller changes from calling into the disposed view.
            if (disposing && this.controller != null)
            {
                this.controller.PropertyChanged -= this.OnControllerPropertyChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking runs in reverse order of adding. panelButtons, added last, takes the bottom edge
        /// first; labelUpdate sits above it, labelFilename takes the top, and gridCases fills what
        /// is left. In the right-to-left panel the first added button, Close, ends up rightmost and
        /// Open leftmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.labelFilename = new Label();
            this.labelUpdate = new Label();
            this.gridCases = new DataGridView();
            this.panelButtons = new FlowLayoutPanel();
            this.buttonOpen = new Button();
            this.buttonHelp = new Button();
            this.buttonClose = new Button();
            ((ISupportInitialize)this.gridCases).BeginInit();
            this.SuspendLayout();
            this.smartPartInfo1.Description = "Telemodul DÜ Rechnungswesen";
            this.smartPartInfo1.Title = "Willkommen";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.labelFilename.Dock = DockStyle.Top;
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Height = 24;
            this.labelFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelUpdate.Dock = DockStyle.Bottom;
            this.labelUpdate.Name = "labelUpdate";
            this.labelUpdate.Height = 24;
            this.labelUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.gridCases.Dock = DockStyle.Fill;
            this.gridCases.Name = "gridCases";
            this.gridCases.ReadOnly = true;
            this.gridCases.AllowUserToAddRows = false;
            this.gridCases.AllowUserToDeleteRows = false;
            this.gridCases.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridCases.CellDoubleClick += this.OnCaseDoubleClick;
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Text = "Öffnen...";
            this.buttonOpen.AutoSize = true;
            this.buttonOpen.Click += this.OnOpenClick;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Text = "Hilfe";
            this.buttonHelp.AutoSize = true;
            this.buttonHelp.Click += this.OnHelpClick;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Text = "Schließen";
            this.buttonClose.AutoSize = true;
            this.buttonClose.Click += this.OnCloseClick;
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Height = 34;
            this.panelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Controls.Add(this.buttonHelp);
            this.panelButtons.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.gridCases);
            this.Controls.Add(this.labelFilename);
            this.Controls.Add(this.labelUpdate);
            this.Controls.Add(this.panelButtons);
            this.Name = "WelcomeView";
            this.Size = new System.Drawing.Size(640, 480);
            ((ISupportInitialize)this.gridCases).EndInit();
            this.ResumeLayout(false);
        }
    }
}
