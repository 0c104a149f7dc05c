namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Torderel.Framework.PresentationModel;
	using Torderel.Framework.PresentationModel.SmartParts;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Framework.Windows.Forms;
	using Torderel.Irw.SystemComponents.AppFrame.Interface;
	using Torderel.Irw.SystemComponents.Reports.Kernel;
	using Torderel.Irw.Windows.Forms.ViewBinding;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.ObjectBuilder;

	[SmartPart("Torderel.Irw.SystemComponents.Reports.ReportPrintJobView")]
	public class ReportPrintJobView : UserControlBase, ISmartPartInfoProvider
	{
		private int m_Seks;
		private WaitUserControl m_WaitUserControl;
		private ReportPrintJobController m_Controller;
		private WindowSmartPartInfo m_WindowSmartPartInfo;
		private System.ComponentModel.IContainer components = null;
		private SmartPartInfo smartPartInfo1;
		private SmartPartInfoProvider infoProvider;
		private Button m_ButtonOk;
		private Label m_LabelHinweis;
		private Timer m_Timer;
		private Label m_LabelPaket;
		private Label m_LabelTimer;
		private Panel m_PanelWaitControl;
		private PictureBox pictureBox1;
		public event EventHandler RefreshSmartPartInfo;

		#region public ReportPrintJobView()

		public ReportPrintJobView()
		{
			InitializeComponent();
			m_WaitUserControl = new WaitUserControl();
			m_WaitUserControl.Dock = DockStyle.Fill;
			m_WaitUserControl.Parent = m_PanelWaitControl;
			m_WaitUserControl.Visible = false;
			m_LabelHinweis.Visible = false;
			m_LabelTimer.Visible = false;
			m_LabelPaket.Visible = false;
			m_LabelHinweis.Text = "";
			m_LabelTimer.Text = "";
			m_LabelPaket.Text = "";
			InitializeSmartPartInfos();
		}
		#endregion

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			InitializeSmartPartInfos();
			WorkItem.State["WaitUserControl"] = m_WaitUserControl;
			FireRefreshSmartPartInfo();
		}

		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			return infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		private void Controller_TextChanged(object sender, EventArgs e)
		{
			m_LabelPaket.Visible = true;
			m_LabelPaket.Text = Controller.Text;
		}

		private void Controller_PartChanged(object sender, EventArgs e)
		{
			switch (Controller.Part)
			{
				case "Error":
					m_LabelHinweis.Text = "Die Ausgabe wurde abgebrochen";
					StartFinish();
					break;
				case "Ok":
					m_LabelHinweis.Text = "Die Ausgabe wurde erfolgreich abgeschlossen.";
					StartFinish();
					break;
				default:
					m_LabelHinweis.Text = Controller.Part;
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (Controller != null)
			{
				Controller.PartChanged -= Controller_PartChanged;
				Controller.TextChanged -= Controller_TextChanged;
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[CreateNew]
		public ReportPrintJobController Controller
		{
			get
			{
				return m_Controller;
			}
			set
			{
				m_Controller = value;
				Controller.PartChanged += Controller_PartChanged;
				Controller.TextChanged += Controller_TextChanged;
			}
		}

		private void InitializeSmartPartInfos()
		{
			if (m_WindowSmartPartInfo == null)
			{
				m_WindowSmartPartInfo = new WindowSmartPartInfo();
				m_WindowSmartPartInfo.AllowClose = false;
				m_WindowSmartPartInfo.BorderStyle = FormBorderStyle.FixedSingle;
				m_WindowSmartPartInfo.MaximizeBox = false;
				m_WindowSmartPartInfo.MinimizeBox = false;
				m_WindowSmartPartInfo.ControlBox = false;
				m_WindowSmartPartInfo.ShowInTaskbar = true;
				m_WindowSmartPartInfo.Size = new Size(Width, Height);
				m_WindowSmartPartInfo.StartPosition = FormStartPosition.WindowsDefaultLocation;
				infoProvider.Items.Add(m_WindowSmartPartInfo);
			}
			if (this.WorkItem != null)
			{
				ISpecificEnvironmentService ActualProgram = WorkItem.Services.Get<ISpecificEnvironmentService>();
				m_WindowSmartPartInfo.Title = string.Format("{0} {1} Hintergrundausgabe", ActualProgram.GetProductNameDerivat(), ActualProgram.GetProductVersionDerivat());
			}
		}

		private void FireRefreshSmartPartInfo()
		{
			EventHandler ev = RefreshSmartPartInfo;
			if (ev != null)
			{
				ev(this, EventArgs.Empty);
			}
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			if (BackColor != Color.White)
			{
				BackColor = Color.White;
			}
		}

		private void StartFinish()
		{
		    m_PanelWaitControl.Visible = false;
			m_LabelHinweis.Visible = true;
			 m_LabelTimer.Visible = true;
			m_ButtonOk.Visible = true;
			m_Seks = 10;
			m_Timer.Enabled = true;
			m_Timer.Start();
			this.Refresh();
		}

		private void m_Timer_Tick(object sender, EventArgs e)
        {
            if (m_Seks > 0)
            {
                m_Seks--;
		        m_LabelTimer.Text = string.Format("Der Dialog wird in {0} Sekunden automatisch geschlossen", m_Seks);
            }
	        else
		    {
                Finish();
            }
        }

        private void Finish()
        {
            m_Timer.Stop();
		    m_Timer.Enabled = false;
            if (WorkItem.Status != WorkItemStatus.Terminated)
            {
                WorkItem.Terminate();
            }
        }

	    private void m_ButtonOk_Click(object sender, EventArgs e)
        {
            Finish();
        }

		#region private void InitializeComponent()
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportPrintJobView));
			this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
			this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
			this.m_ButtonOk = new System.Windows.Forms.Button();
			this.m_LabelHinweis = new System.Windows.Forms.Label();
			this.m_Timer = new System.Windows.Forms.Timer(this.components);
			this.m_LabelPaket = new System.Windows.Forms.Label();
			this.m_LabelTimer = new System.Windows.Forms.Label();
			this.m_PanelWaitControl = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// smartPartInfo1
			// 
			this.smartPartInfo1.Description = "";
			this.smartPartInfo1.Title = "ReportPrintView";
			// 
			// m_ButtonOk
			// 
			this.m_ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonOk.Location = new System.Drawing.Point(185, 146);
			this.m_ButtonOk.Name = "m_ButtonOk";
			this.m_ButtonOk.Size = new System.Drawing.Size(75, 23);
			this.m_ButtonOk.TabIndex = 0;
			this.m_ButtonOk.Text = "Schließen";
			this.m_ButtonOk.UseVisualStyleBackColor = true;
			this.m_ButtonOk.Visible = false;
			this.m_ButtonOk.Click += new System.EventHandler(this.m_ButtonOk_Click);
			// 
			// m_LabelHinweis
			// 
			this.m_LabelHinweis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_LabelHinweis.Location = new System.Drawing.Point(13, 73);
			this.m_LabelHinweis.Name = "m_LabelHinweis";
			this.m_LabelHinweis.Size = new System.Drawing.Size(418, 20);
			this.m_LabelHinweis.TabIndex = 1;
			this.m_LabelHinweis.Text = "test";
			this.m_LabelHinweis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_Timer
			// 
			this.m_Timer.Interval = 1000;
			this.m_Timer.Tick += new System.EventHandler(this.m_Timer_Tick);
			// 
			// m_LabelPaket
			// 
			this.m_LabelPaket.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_LabelPaket.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_LabelPaket.Location = new System.Drawing.Point(48, 10);
			this.m_LabelPaket.Name = "m_LabelPaket";
			this.m_LabelPaket.Size = new System.Drawing.Size(386, 50);
			this.m_LabelPaket.TabIndex = 1;
			this.m_LabelPaket.Text = "test";
			this.m_LabelPaket.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// m_LabelTimer
			// 
			this.m_LabelTimer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_LabelTimer.Location = new System.Drawing.Point(13, 100);
			this.m_LabelTimer.Name = "m_LabelTimer";
			this.m_LabelTimer.Size = new System.Drawing.Size(418, 20);
			this.m_LabelTimer.TabIndex = 1;
			this.m_LabelTimer.Text = "test";
			this.m_LabelTimer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_PanelWaitControl
			// 
			this.m_PanelWaitControl.Location = new System.Drawing.Point(13, 63);
			this.m_PanelWaitControl.Name = "m_PanelWaitControl";
			this.m_PanelWaitControl.Size = new System.Drawing.Size(421, 106);
			this.m_PanelWaitControl.TabIndex = 2;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(15, 19);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Padding = new System.Windows.Forms.Padding(1);
			this.pictureBox1.Size = new System.Drawing.Size(26, 26);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// ReportPrintJobView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.m_LabelPaket);
			this.Controls.Add(this.m_LabelHinweis);
			this.Controls.Add(this.m_LabelTimer);
			this.Controls.Add(this.m_ButtonOk);
			this.Controls.Add(this.m_PanelWaitControl);
			this.MaximumSize = new System.Drawing.Size(450, 268);
			this.MinimumSize = new System.Drawing.Size(100, 100);
			this.Name = "ReportPrintJobView";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.Size = new System.Drawing.Size(444, 181);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion private void InitializeComponent()
	}
}
