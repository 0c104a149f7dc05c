namespace Torderel.Irw.SystemComponents.Reports.Engines {
    using Torderel.Framework.PresentationModel.SmartParts;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.Drawing.Imaging;
    using global::System.Globalization;
    using global::System.Resources;
    using global::System.Windows.Forms;

    using Torderel.Framework.Diagnostics;
    using runtime = global::System.Windows.Forms;

    using global::Torderel.Framework.ObjectBuilder;
    using global::Torderel.Framework.WorkItemModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.StateModel;
    using System;
    using Torderel.Framework.ActionModel;
    using global::TORDEREL.PDFIntegration.Interop;
    using global::TORDEREL.Crystal.Interop;
    using global::Torderel.Irw.Kernel;
    using global::Torderel.Irw.SystemComponents.Reports.Interface;
    using Torderel.Irw.SystemComponents.Reports.Kernel;
    using System.Windows.Forms;
    using System.Xml.XPath;
    using System.IO;

    using global::Torderel.Framework.Dataelements;
using Torderel.Framework.Windows.Controls;
using System.Drawing.Printing;
using Torderel.PDFIntegration.TorderelPDFViewer;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System.Xml.Serialization;

    /// <summary>
    /// Base view for all chart based reports
    /// </summary>
    public abstract class ChartView : UserControlBase, ISmartPartInfoProvider {

        protected ChartView()
            : base() {
            InitializeComponent();
        }

        protected ChartView(bool printingServiceOnly)
            : this() {
            m_PrintingServiceOnly = printingServiceOnly;
        }

        IJobDefinition m_JobDefinition;
        PrintController m_Controller;
        bool m_PrintingServiceOnly;
        ExtendedChart m_ExtendedChart;

        IContainer components;
        Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo smartPartInfo1;
        Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider infoProvider;

        [StateAttribute("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition {
            get { return this.m_JobDefinition; }
            set {
                m_JobDefinition = value;
                if (JobDefinition != null) {
                    this.smartPartInfo1.Description = "Grafik " + JobDefinition.Name + " aus " + JobDefinition.Application;
                    this.smartPartInfo1.Title = this.smartPartInfo1.Description;
                }
            }
        }

        [CreateNew]
        public PrintController PrintController {
            get { return this.m_Controller; }
            set { this.m_Controller = value; }
        }

        public ExtendedChart ExtendedChart {
            get { return this.m_ExtendedChart; }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (m_ExtendedChart != null) {
                    m_ExtendedChart.InputDispatcher.DataItemMouseDoubleClick -= InputDispatcher_DataItemMouseDoubleClick;
                }
                if (components != null) {
                    components.Dispose();
                }
                if (m_ExtendedChart != null) {
                    SaveSettings(m_ExtendedChart);
                    SkinningManager.ReleaseSkin(m_ExtendedChart);
                    ((Component)m_ExtendedChart).Dispose();
                    m_ExtendedChart = null;
                }
            }
            base.Dispose(disposing);
        }

        public event EventHandler RefreshSmartPartInfo;

        public Torderel.Framework.PresentationModel.SmartParts.ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType) {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public void ExportEmf(string pathName, Size desiredSize) {
            Guard.ArgumentNotNullOrEmptyString(pathName, "pathName");

            ExtendedChartPrinter printer = new ExtendedChartPrinter();
            ChartDataInfo dataInfo = GetData();
            if (dataInfo != null) {
                printer.ExtendedChart.DataSource = dataInfo.DataSource;
                printer.ExtendedChart.DataMember = dataInfo.DataMember;

                ApplyExtendedChartProperties(printer.ExtendedChart);
                printer.ExtendedChart.Skinning.BackColor = Color.White;

                PrinterSettings printerSettings = new PrinterSettings();
                using (Graphics gMeasure = printerSettings.CreateMeasurementGraphics()) {
                    global::System.IO.File.Delete(pathName);

                    //drawing size is in 1/100 inch
                    Size size = desiredSize;

                    Metafile mf = new Metafile(pathName, gMeasure.GetHdc(),
                        new Rectangle(new Point(0, 0), size), MetafileFrameUnit.Millimeter);

                    using (Graphics gToChart = Graphics.FromImage(mf)) {
                        Size chartSize = new Size(
                            (int)((size.Width / 25.4) * 100),
                            (int)((size.Height / 25.4) * 100)
                        );
                        printer.ExtendedChart.Size = chartSize; // also necessary as chartSize

                        printer.RenderContent(gToChart, chartSize);
                    }

                    mf.Dispose();
                    gMeasure.ReleaseHdc();
                }
            }
            printer.Dispose();
        }

        public object GetStreamToPrint(Size desiredSize, string currentPrinterName) {
            ChartDataInfo dataInfo = GetData();

            if (dataInfo != null) {
                PrinterSettings printerSettings = null;
                Graphics gMeasure = null;

                ExtendedChartPrinter printer = new ExtendedChartPrinter();
                printer.ExtendedChart.DataSource = dataInfo.DataSource;
                printer.ExtendedChart.DataMember = dataInfo.DataMember;

                ApplyExtendedChartProperties(printer.ExtendedChart);
                printer.ExtendedChart.Skinning.BackColor = Color.White;

                if (printerSettings == null) {
                    printerSettings = new PrinterSettings();
                    if (currentPrinterName != "Standarddrucker")
                        printerSettings.PrinterName = currentPrinterName;

                    try {
                        gMeasure = printerSettings.CreateMeasurementGraphics();
                    }
                    catch {
                        printerSettings = null;
                        printerSettings = new PrinterSettings();
                        gMeasure = printerSettings.CreateMeasurementGraphics();
                    }
                }

                using (MemoryStream mStream = new MemoryStream()) {
                    Metafile mf = new Metafile(mStream, gMeasure.GetHdc(),
                        new Rectangle(new Point(0, 0), desiredSize), MetafileFrameUnit.Millimeter);

                    using (Graphics gToChart = Graphics.FromImage(mf)) {
                        Size chartSize = new Size(
                            (int)((desiredSize.Width / 25.4) * 100),
                            (int)((desiredSize.Height / 25.4) * 100)
                        );
                        printer.ExtendedChart.Size = chartSize; // also necessary as chartSize

                        printer.RenderContent(gToChart, chartSize);
                    }

                    gMeasure.ReleaseHdc();
                    mf.Dispose();
                    printer.Dispose();

                    return mStream.GetBuffer();
                }
            }

            return null;
        }

        public Metafile CreateMetafile(Size desiredSize) {
            ExtendedChartPrinter printer = new ExtendedChartPrinter();

            Metafile mf = null;
            ChartDataInfo dataInfo = GetData();
            if (dataInfo != null) {
                printer.ExtendedChart.DataSource = dataInfo.DataSource;
                printer.ExtendedChart.DataMember = dataInfo.DataMember;
                ApplyExtendedChartProperties(printer.ExtendedChart);

                mf = printer.CreateMetafile(desiredSize, printer.ExtendedChart.PaintingMode);
            }

            printer.Dispose();

            return mf;
        }

        protected override void OnLoad(EventArgs e) {
            try {
                if (this.JobDefinition != null) {
                    this.smartPartInfo1.Description = this.JobDefinition.Name;
                    this.smartPartInfo1.Title = this.JobDefinition.Name;
                }
                base.OnLoad(e);
                if (!m_PrintingServiceOnly) {
                    ShowChart();
                }
            }
            catch (Exception) {
                throw;
            }
        }

        protected void FireRefreshSmartPartInfo() {
            if (this.RefreshSmartPartInfo != null) {
                this.RefreshSmartPartInfo(this, EventArgs.Empty);
            }
        }

        public virtual ChartDataInfo GetData() {
            throw new NotImplementedException("Todo");
        }

        public virtual string GetSettingsKey() {
            return null;
        }

        public virtual void ApplyExtendedChartProperties(ExtendedChart extendedChart) {
            ApplySkinningExtendedChartProperties(extendedChart);
            ApplyCustomExtendedChartProperties(extendedChart);
            ApplySettingsExtendedChartProperties(extendedChart);
        }

        protected virtual void ApplySkinningExtendedChartProperties(ExtendedChart extendedChart) {
            if (SkinningManager != null) {
                SkinningManager.ApplySkin(extendedChart);
            }
        }

        protected virtual void ApplyCustomExtendedChartProperties(ExtendedChart extendedChart) {
        }

        protected virtual void ApplySettingsExtendedChartProperties(ExtendedChart extendedChart) {
            string settingsKey = GetSettingsKey();

            if (!string.IsNullOrEmpty(settingsKey)) {
                ExtendedChartSettings chartSettings = (ExtendedChartSettings)SettingsManager.ReadSettings(
                    SettingsManager.ActiveSettingsContextKey,
                    settingsKey,
                    typeof(ExtendedChartSettings),
                    false,
                    Torderel.Framework.SettingsModel.NotPresentBehavior.Defaults
                );

                if (chartSettings != null) {
                    extendedChart.LoadSettings(extendedChart, chartSettings);
                }
            }
        }

        protected virtual void SaveSettings(ExtendedChart extendedChart) {
            string settingsKey = GetSettingsKey();

            if (!string.IsNullOrEmpty(settingsKey)) {
                ExtendedChartSettings chartSettings =
                    (ExtendedChartSettings)extendedChart.SaveSettings(extendedChart);

                if (chartSettings.IsDirty) {
                    SettingsManager.WriteSettings(chartSettings, settingsKey);
                }
            }
        }

        private void ShowChart() {
            m_ExtendedChart = new ExtendedChart();

            m_ExtendedChart.Dock = System.Windows.Forms.DockStyle.Fill;
            m_ExtendedChart.Location = new System.Drawing.Point(0, 0);
            m_ExtendedChart.Name = "m_ExtendedChart";
            m_ExtendedChart.Size = new System.Drawing.Size(774, 678);
            m_ExtendedChart.TabIndex = 1;


            m_ExtendedChart.OwnerWorkItem = WorkItem;

            // Grafikexport, wenn der Exporter registriert ist
            Torderel.Irw.SystemComponents.Goal.Interface.IExtendedChartExportService exportSvc =
                WorkItem.Services.Get<Torderel.Irw.SystemComponents.Goal.Interface.IExtendedChartExportService>();
            if (exportSvc != null) {
                Torderel.Irw.SystemComponents.Goal.Interface.IExtendedChartExporter erx = exportSvc.CreateExporter();
                m_ExtendedChart.RegisterChartExporter(erx);
            }

            base.SetSettingsLoadingEnabled(false, m_ExtendedChart);
            base.SetSettingsSavingEnabled(false, m_ExtendedChart);

            if (this.JobDefinition != null) {
                this.ExtendedChart.NameOfProgram = this.JobDefinition.Variablen["ProductName"].ToString() + " " + this.JobDefinition.Variablen["ComponentProductVersion"].ToString();

                Context context = this.JobDefinition.Variablen["Context"] as Context;
                String identifierName = context.ToString();
                int lastPos = identifierName.LastIndexOf("/");
                identifierName = identifierName.Substring(0, lastPos + 5);

                this.ExtendedChart.NameOfIdentifier = identifierName;

                XPathNavigator nav = this.JobDefinition.Node.CreateNavigator();
                if (nav.Name == "Report") {
                    this.ExtendedChart.NameOfResult = nav.GetAttribute("DisplayDetails", "");
                }
            }
            this.Controls.Add(m_ExtendedChart);
            m_ExtendedChart.Visible = true;

            m_ExtendedChart.InputDispatcher.DataItemMouseDoubleClick += InputDispatcher_DataItemMouseDoubleClick;

            using (m_ExtendedChart.CreateUpdateFreezer()) {
                ChartDataInfo chartDataInfo = GetData();

                if (chartDataInfo == null) {
                    m_ExtendedChart.Visible = false;
                } else {
                    try {
                        m_ExtendedChart.AutomaticBinding = false;
                        m_ExtendedChart.DataSource = chartDataInfo.DataSource;
                        m_ExtendedChart.DataMember = chartDataInfo.DataMember;
                        m_ExtendedChart.Visible = true;
                    }
                    finally {
                        m_ExtendedChart.Bind();
                    }
                }

                if (m_ExtendedChart.Visible) {
                    ApplyExtendedChartProperties(m_ExtendedChart);
                }
            }
        }

        private void InputDispatcher_DataItemMouseDoubleClick(object sender, DataItemEventArgs e) {
            PieSliceAppearance piesliceApp = e.DataItemAppearance as PieSliceAppearance;
            if (piesliceApp != null) {
                piesliceApp.Broken = !piesliceApp.Broken;
            }
            SaveSettings(m_ExtendedChart);
        }

        private void InitializeComponent() {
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
            // ChartView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ChartView";
            this.Size = new System.Drawing.Size(419, 255);
            this.ResumeLayout(false);
        }
    }

    public class ChartDataInfo {
        private object m_DataSource;
        private string m_DataMember;

        public ChartDataInfo(object dataSource, string dataMember) {
            this.m_DataSource = dataSource;
            this.m_DataMember = dataMember;
        }

        public object DataSource {
            get { return m_DataSource; }
        }

        public string DataMember {
            get { return m_DataMember; }
        }
    }
}
