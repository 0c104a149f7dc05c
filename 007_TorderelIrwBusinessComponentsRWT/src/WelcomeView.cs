using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// The welcome screen of the WelcomeWorkItem: the cases handed over (<see cref="WelcomeController.TmCaseList"/>)
    /// and the file loaded (<see cref="WelcomeController.Filename"/>), below them the update check's answer
    /// (<see cref="WelcomeController.TmUpdate"/>). Choosing a case tells the work
    /// item through the controller; sending, checking and the preview are the menu's actions.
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
                    this.controller.PropertyChanged += this.OnControllerPropertyChanged;
                    this.ShowControllerData();
                }
            }
        }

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
            if (this.IsDisposed)
            {
                return;
            }

            this.labelFilename.Text = this.controller.Filename ?? string.Empty;
            this.labelUpdate.Text = this.controller.TmUpdate ?? string.Empty;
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

        private void OnCaseDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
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
            if (disposing && this.controller != null)
            {
                this.controller.PropertyChanged -= this.OnControllerPropertyChanged;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.labelFilename = new Label();
            this.labelUpdate = new Label();
            this.gridCases = new DataGridView();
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
            this.Controls.Add(this.gridCases);
            this.Controls.Add(this.labelFilename);
            this.Controls.Add(this.labelUpdate);
            this.Name = "WelcomeView";
            this.Size = new System.Drawing.Size(640, 480);
            ((ISupportInitialize)this.gridCases).EndInit();
            this.ResumeLayout(false);
        }
    }
}
