namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal {
    using Torderel.Framework.PresentationModel.SmartParts;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Globalization;
    using global::System.Resources;
    using global::System.Windows.Forms;

    using Torderel.Framework.Diagnostics;
    using runtime = global::System.Windows.Forms;

    using global::Torderel.Framework.ObjectBuilder;
    using global::Torderel.Framework.PresentationModel;
    using global::Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.StateModel;
    using System;
    using Torderel.Framework.ActionModel;
    using global::TORDEREL.PDFIntegration.Interop;
    using global::Torderel.Irw.Kernel;
    using global::Torderel.Irw.SystemComponents.Reports.Interface;
    using global::Torderel.Irw.SystemComponents.Reports.PrintManager;
    using global::Torderel.Irw.Windows.Forms.ViewBinding;
    using Torderel.Irw.SystemComponents.Reports.Kernel;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml.XPath;
    using System.IO;

    using global::Torderel.Framework.Dataelements;

    /// <summary>
    /// This view is the core for every report
    /// </summary>
    [UserControlBase(SetDataElementProperties = false)]
    [SmartPartAttribute("Torderel.Irw.SystemComponents.Reports.Crystal13SmartPart")]
    [ActionContextAttribute("View")]
    public class CrystalView13 : UserControlBase, ISmartPartInfoProvider, IOutput {

        const string SpracheEnglisch = "en-GB";
        const string SpracheItalien = "it-IT";
        const string SpracheFrankreich = "fr-FR";
        const string SpracheDeutsch = "de-DE";
        const string SpracheEnglischFixtxt = "5";
        const string SpracheItalienFixtxt = "9";
        const string SpracheFrankreichFixtxt = "7";
        const string SpracheDeutschFixtxt = "1";

        PrintDocumentPC myPsDocInfo;
        BaseVariablen myvars;
        global::Torderel.Framework.Dataelements.IDataelementManager dataelementManager;
        List<string> m_ImageFiles;

        bool m_HoldBindings;

        IJobDefinition m_JobDefinition;
        SortedList m_ConnectionProps;

        PrintController m_Controller;

        IActionManager m_Actionmanager;

        IContainer components;
        Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        public CrystalView13() {
            InitializeComponent();
            this.smartPartInfo1.Description = "Crystal_2013_RDC";
            this.smartPartInfo1.Title = "Crystal_2013_RDC";
            this.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        [StateAttribute("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition {
            get { return this.m_JobDefinition; }
            set {
                this.m_JobDefinition = value;

                if (this.m_JobDefinition.Node != null) {
                    this.smartPartInfo1.Description = this.m_JobDefinition.Node.CreateNavigator().
                        GetAttribute("Name", String.Empty);

                    if (this.smartPartInfo1.Description.Length == 0) {
                        this.smartPartInfo1.Description = this.m_JobDefinition.Name;
                    }

                    this.smartPartInfo1.Title = this.smartPartInfo1.Description;
                }
            }
        }
        
        [ServiceDependency]
        public IDataelementManager DataelementManager {
            get { return this.dataelementManager; }
            set { this.dataelementManager = value; }
        }

        [CreateNew]
        public PrintController Controller {
            get { return this.m_Controller; }
            set { this.m_Controller = value; }
        }

        public Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType) {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
        }

        /// <summary>
        /// Central method for display the report
        /// </summary>
        public void Execute() {
            CrystalInterface.PrepareU2LNet.LoadU2LNet();
            ShowData();
        }

        void ShowData() {
        }

        public event EventHandler RefreshSmartPartInfo;
        public event EventHandler AfterAusgeben1;

        void FireAfterAusgeben1() {
            if (AfterAusgeben1 != null) {
                AfterAusgeben1(this, EventArgs.Empty);
            }
        }

        void FireRefreshSmartPartInfo() {
            if (this.RefreshSmartPartInfo != null) {
                this.RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr PostMessage(IntPtr hWnd, Int32 msg, Int32 wParam, Int32 lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetWindow(IntPtr hWnd, Int32 cmd);

        void CrystalView13_Resize(object sender, EventArgs e) {
            if (this.JobDefinition != null) {
                Control obj = sender as Control;

                if (obj != null) {
                    if (myPsDocInfo != null && !m_Inside_SCClose)
                        myPsDocInfo.ResizePreviewWindow(0, obj.ClientSize.Width, obj.ClientSize.Height);
                }
            }
        }

        IAction GetAction(String name) {
            IAction action = null;

            if (m_Actionmanager == null && this.WorkItem != null) {
                m_Actionmanager = this.WorkItem.Services.Get<IActionManager>();
                Guard.ArgumentNotNull(m_Actionmanager, "no ActionManager");
            }

            if (m_Actionmanager != null) {
                action = m_Actionmanager.GetAction(name);
            }

            return action;
        }

        bool m_Inside_SCClose = false;
        protected override void WndProc(ref Message m) {
            // Disable window from Menu
            if (m.Msg == 0x10) {
                return;
            } else if (m.Msg == 0x0002) {
                Dispose();
            } else if (m.Msg == 0x0210) {
                if (m.WParam.ToInt32() == 0x201 || m.WParam.ToInt32() == 0x204) {
                    PostMessage(this.Handle, 0x7, 0, 0);
                }
            } else if (m.Msg == 0x0112) { // WM_SYSCOMMAND
				if(m.WParam.ToInt32() == 0xF060) { // SC_CLOSE
                    if (m_Inside_SCClose) return;

                    try {
                        m_Inside_SCClose = true;

                        if (!this.IsDisposed &&
                            (m_JobDefinition.Job == JobTypes.Preview &&
                            (m_JobDefinition.JobSub & JobSubTypes.noOutput) != JobSubTypes.noOutput)) { // crystalview hat einen eigenen Abbruch

                            IAction action = GetAction("Torderel.Irw.Common.Report.ClosePreview");

                            if (action != null &&
                                this.WorkItem.Status != WorkItemStatus.Terminated) {
                                action.Execute();
                            }

                            m.Result = System.IntPtr.Zero;
                        }
                    } finally {
                        m_Inside_SCClose = false;
                    }

                    return;
                }
			}

            base.WndProc(ref m);
        }

        public override bool PreProcessMessage(ref Message msg) {
            const int WM_KEYDOWN = 0x0100;
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_CLOSE = 0xF060;

            if (msg.Msg == WM_KEYDOWN) {
                if (msg.WParam.ToInt32() == (int)Keys.Tab ||
                    msg.WParam.ToInt32() == (int)Keys.Enter) {
                    this.Focus();
                    return true;
                }
            } else if (msg.Msg == WM_SYSCOMMAND) {
                if (msg.WParam.ToInt32() == SC_CLOSE) {
                    return true;
                }
            }

			return base.PreProcessMessage(ref msg);
		}

        protected override void Dispose(bool disposing) {
            try {
                if (disposing) {
                    if (components != null) {
                        components.Dispose();
                        components = null;
                    }
                    if (myPsDocInfo != null) {
                        XPathNavigator nav = this.m_JobDefinition.Node.CreateNavigator();

                        try {
                            if ((this.m_JobDefinition.PrintManager is Torderel.Irw.SystemComponents.Reports.PrintManager.PrintManagerPC) && m_JobDefinition.Job == JobTypes.Preview) {
                                ((Torderel.Irw.SystemComponents.Reports.PrintManager.PrintManagerPC)m_JobDefinition.PrintManager).RemoveSaveDoc(nav);
                            } else {
                                this.m_JobDefinition.PrintManager.RemoveDoc(nav);
                            }
                        }
                        
                        catch (Exception) {
                        }

                        if (m_HoldBindings) {
                            Hashtable ht = CrystalTabellen.m_Data as Hashtable;

                            if (ht != null)
                                ht.Clear();

                            CrystalTabellen.m_Data = null;
                        }
                        
                        CrystalInterface.CrystalProxy.Create().EndReport(m_VarsGuid.ToString());

                        this.myPsDocInfo = null;
                    }
                    this.myvars = null;
                }
                base.Dispose(disposing);
            } catch (Exception ex) {
                Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
            }
        }

        Guid m_VarsGuid = Guid.NewGuid();

        private void CrystalView13_Enter(object sender, EventArgs e) {
            IntPtr wndDesktop = GetWindow(this.Handle, 5);
            wndDesktop = GetWindow(wndDesktop, 2);
            wndDesktop = GetWindow(wndDesktop, 5);
            wndDesktop = GetWindow(wndDesktop, 5);
            SetFocus(wndDesktop);
        }

        private object ReadImageToState(
            string fullFileName,
            out double crystalWidthImage
        ) {
            Image img = Kernel.Helper.LoadImage(fullFileName, true);

            double sizeCmWidth = img.Width * 25.4 / img.HorizontalResolution / 10;
            crystalWidthImage = sizeCmWidth * 5668 / 10;
            crystalWidthImage = crystalWidthImage * 1.011; // F_X000216_

            using (MemoryStream ms = new MemoryStream()) {
                img.Save(ms, img.RawFormat);

                return ms.GetBuffer();
            }
        }

        private int GetCrystalWithReportWithoutMargin() {
            //Standardbreite in CrystalViewer
            int defaultWidth = (myPsDocInfo.Orientation == 1) ? 11904 : 16834;
            int CrystalWidth = defaultWidth - myPsDocInfo.MarginLeft * 5668 / 1000 - myPsDocInfo.MarginRight * 5668 / 1000;
            return CrystalWidth;
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrystalView13));
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.SuspendLayout();
            //
            // smartPartInfo1
            //
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // CrystalView13
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CrystalView13";
            this.Size = new System.Drawing.Size(774, 700);
            this.Resize += new System.EventHandler(this.CrystalView13_Resize);
            this.Enter += new System.EventHandler(this.CrystalView13_Enter);
            this.ResumeLayout(false);

        }
    }
}
