/*
 * Shows a live preview of the report that an IrwDruckDesignerController is editing, in an
 * RDLViewer that fills the control. OnLoaded keeps a clone of the controller's Report as a
 * baseline and renders once. After that, the viewer's refresh button and the controller's
 * PropertyChanged events for "Report" or "ReportImportWord" each run FireOnRefresh. FireOnRefresh
 * builds a new report from the baseline plus a repaired clone of the controller's model, resolved
 * through the report server. Controller must be set before loading, and nothing renders while
 * ReportServer is null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerControlPreviewSmartPart")]
    public partial class DesignerControlPreviewToolView : UserControlBase, IDesignerObserver, IDesignerControlVarTool, ISmartPartInfoProvider
    {
        /// <summary>
        /// This baseline is taken once at load. Every refresh takes its name, variables and data
        /// sources from it, not from the controller's current Report.
        /// </summary>
        private Report m_SaveOldReport;
        private RDLViewer m_Viewer;
        private Torderel.Irw.SystemComponents.Reports.Interface.IReportServer m_ReportServer;

        /// <summary>
        /// The service framework injects this through the attribute. If it stays null,
        /// FireOnRefresh skips rendering without any message.
        /// </summary>
        [ServiceDependency(Type = typeof(Torderel.Irw.SystemComponents.Reports.Interface.IReportServer))]
        public Torderel.Irw.SystemComponents.Reports.Interface.IReportServer ReportServer
        {
            get { return m_ReportServer; }
            set { m_ReportServer = value; }
        }

        /// <summary>
        /// After each render, this value is combined with the controller's Report in
        /// Report.CalculateMargins to set the viewer's print margin.
        /// </summary>
        public MarginsF PrintMargin { get; set; }

        public DesignerControlPreviewToolView()
        {
            InitializeComponent();
            // The viewer is created here in code, not in InitializeComponent, so it is disposed
            // explicitly in Dispose.
            m_Viewer = new RDLViewer();
            m_Viewer.Parent = this;
            m_Viewer.Dock = DockStyle.Fill;
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check makes the managed cleanup run only on the first disposing call.
            if (disposing
                && !IsDisposed)
            {
                if (m_Viewer != null)
                {
                    m_Viewer.OnRefreshClick -= m_Viewer_OnRefreshClick;
                    m_Viewer.Dispose();
                    m_Viewer = null;
                }

                // This removes the handler added in OnLoaded.
                if (Controller != null)
                    Controller.PropertyChanged -= Controller_PropertyReportChanged;

                m_SaveOldReport = null;
                m_ReportServer = null;
                PrintMargin = null;
            }
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }


        public IrwDruckDesignerController Controller { get; set; }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate to a local means a subscriber removed after the null check
            // cannot cause a null invocation.
            EventHandler handler = RefreshSmartPartInfo;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }



        protected override void OnLoaded(EventArgs e)
        {
            base.OnLoaded(e);

            // Of the viewer's optional toolbar buttons, only Refresh stays visible.
            m_Viewer.CloseButtonVisible = false;
            m_Viewer.LinksButtonsVisible = false;
            m_Viewer.EditButtonVisible = false;
            m_Viewer.RefreshButtonVisible = true;
            m_Viewer.PDFButtonVisible = false;
            m_Viewer.PrintButtonVisible = false;
            m_Viewer.PrintButtonScalePrint = true;
            m_Viewer.Dock = DockStyle.Fill;

            try
            {
                // Controller must not be null here. If Clone throws, the baseline stays null, and
                // every later refresh fails inside FireOnRefresh and shows the error dialog again.
                m_SaveOldReport = Controller.Report.Clone();
                FireOnRefresh();
            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
                ExceptionInfoDialog.Show(this, "Fehler im Report", null, ex);
             }
            m_Viewer.ButtonOpenWithVisible = false;
            m_Viewer.ButtonExportVisible = false;

            if (!Controller.Modal)
            {
                m_Viewer.SetPreviewZoom("100%");
            }
            // These subscriptions are made after the first render, and they still happen when that
            // render failed.
            m_Viewer.OnRefreshClick +=m_Viewer_OnRefreshClick;
            Controller.PropertyChanged+=(Controller_PropertyReportChanged);

            if (Controller.EditBackgroundImage)
            {
                m_Viewer.PageForegroundImages = new[] { Controller.PageBackgroundImage };
            }
        }

        void Controller_PropertyReportChanged(object sender, PropertyChangedEventArgs e)
        {
            if (null != e.PropertyName)
            {
                // A null PropertyName, and any other name, does not trigger a refresh.
                if (e.PropertyName.Equals("Report") || e.PropertyName.Equals("ReportImportWord"))
                {
                    FireOnRefresh();
                }
            }
        }

        void m_Viewer_OnRefreshClick(object sender, EventArgs e)
        {
            FireOnRefresh();
        }


        void FireOnRefresh()
        {
            try
            {
                // Each refresh starts from a fresh clone of the baseline, so earlier renders do
                // not accumulate. The name is copied separately after cloning.
                Report rep = m_SaveOldReport.Clone();
                rep.Name = m_SaveOldReport.Name;

                // The model is cloned before RepairReport so that repairs never change the model
                // the designer is editing.
                RDL.Model.Report cloneModel = (RDL.Model.Report)Controller.ModelReport.Clone();
                ReportCreator.RepairReport(cloneModel);
                if (m_ReportServer != null)
                {
                    // The server and the baseline variables are passed in so that references in
                    // the XML can be resolved. ResolveMode is set after loading and before the
                    // navigator that Init reads from is created.
                    XmlDocumentEx doc = new XmlDocumentEx(ReportServer, m_SaveOldReport.Variablen);
                    doc.LoadXml(cloneModel.XEle.ToString());
                    doc.ResolveMode = XmlDocumentEx.ResolveModes.All;
                    rep.Init(doc.CreateNavigator(), false);
                    rep.SetDataSources(m_SaveOldReport.DataSources);
                    rep.Variablen = m_SaveOldReport.Variablen;
                    if (rep != null)
                    {
                        m_Viewer.RenderReport(rep);
                    }
                    if (Controller.EditBackgroundImage)
                    {
                        m_Viewer.PageForegroundImages = new[] { Controller.PageBackgroundImage };
                    }
                    // Margins come from the controller's current Report, not from the baseline.
                    m_Viewer.PrintMargin = Report.CalculateMargins(Controller.Report, PrintMargin);
                }
            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
                ExceptionInfoDialog.Show(this, "Fehler im Report", null, ex);
            }
        }



        public object ControllerIrwDruck
        {
            get { return Controller; }
            // Any value that is not an IrwDruckDesignerController sets Controller to null.
            set { Controller = value as IrwDruckDesignerController; }
        }


        public string Anwendung
        {
            get;
            set;
        }



        public int ContentTyp
        {
            get;
            set;
        }


    }



}
