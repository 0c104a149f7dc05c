/*
 * Shows the PDF file named by an injected job definition inside an embedded viewer control, hosted
 * as a docked smart part. Setting JobDefinition sets the smart part title and description. Execute
 * then opens the file and publishes PDFViewOpen, but only for transmission jobs that are not
 * single jobs. The viewer stays hidden until the first idle event after construction, when it is
 * sized to the client area and shown. Close and the IsDisposing handler share the isClosed flag,
 * so the viewer is closed and PDFViewClose is published at most once. WndProc and
 * PreProcessMessage intercept close and key messages so the view is not closed by them directly.
 */
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;
using System;
using System.Windows.Forms;
using System.Threading;


namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// PDFViewer
    /// </summary>
    [UserControlBase(SetDataElementProperties = false)]
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmPdfView")]
    public partial class PdfView : UserControlBase, ISmartPartInfoProvider, IPdfView
    {
        /// <summary>
        /// Path of the shown file, set in ShowData and sent as the payload of PDFViewClose; it is
        /// still null if the view closes before Execute has run.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Shared by Close and PdfView_IsDisposing; whichever runs first closes the viewer and
        /// publishes the close event, and the other then does nothing.
        /// </summary>
        private bool isClosed = false;
        /// <summary>
        /// True only while WndProc handles an Alt+F4 system command, so a nested close command that
        /// arrives while the form is closing returns at once.
        /// </summary>
        private bool m_Inside_SCClose = false;

        /// <summary>
        /// Raised by ShowData after the file has been opened, with the file path as payload.
        /// </summary>
        [EventPublication(EventConstants.PDFViewOpen)]
        public event EventHandler<DataEventArgs<string>> PDFViewOpen;

        /// <summary>
        /// Raised on the first close, with the file path as payload, unless the work item is
        /// terminating.
        /// </summary>
        [EventPublication(EventConstants.PDFViewClose)]
        public event EventHandler<DataEventArgs<string>> PDFViewClose;

        private IJobDefinition m_JobDefinition;

        /// <summary>
        /// Fetched lazily from the work item services by GetAction and cached here.
        /// </summary>
        private IActionManager m_Actionmanager;

        // ---------------------------------------
        // Hier sind alle Konstruktoren angesiedelt
        // ---------------------------------------
        public PdfView()
        {
            Tracer.Information(TraceCategories.Default, "PdfView: ctor");

            InitializeComponent();
            smartPartInfo1.Description = "PdfView";
            smartPartInfo1.Title = "PdfView";
            this.Dock = DockStyle.Fill;
            // The handler removes itself on the first idle event, so the viewer is sized and made
            // visible exactly once, after the control has been created and laid out.
            System.Windows.Forms.Application.Idle += new EventHandler(IdleAfterLoaded);
            torderelPDFViewer1.Visible = false;
        }

        ///<summary>Übergabe des Job</summary>
        [State("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get { return m_JobDefinition; }
            set
            {
                m_JobDefinition = value;
                if (m_JobDefinition != null)
                {
                    if (m_JobDefinition.Node != null)
                    {
                        // Reads the Name attribute of the job node with an empty namespace URI.
                        // XPathNavigator.GetAttribute returns an empty string when the attribute
                        // is missing, which is why the length check falls back to the job name.
                        smartPartInfo1.Description = m_JobDefinition.Node.CreateNavigator().GetAttribute("Name", "");
                        if (smartPartInfo1.Description.Length == 0)
                            smartPartInfo1.Description = m_JobDefinition.Name;
                        smartPartInfo1.Title = smartPartInfo1.Description;
                    }

                    // Overwrites the node-based values: the title becomes the last
                    // backslash-separated segment of the file name. For example, C:\out\a.pdf
                    // gives the title a.pdf and the description "PdfView a.pdf"; a name with no
                    // backslash is used whole.
                    string filename = m_JobDefinition.Filename;
                    string[] files = filename.Split('\\');
                    string file_seitenursprung = files[files.GetLength(0) - 1];

                    smartPartInfo1.Title = file_seitenursprung;
                    smartPartInfo1.Description = "PdfView " + file_seitenursprung;

                }
            }
        }
        ///<summary>Anzeige und Handling des pdf-Viewers</summary>
        private void ShowData()
        {
            // Guard throws when the file name is null or empty, before anything is opened or
            // published.
            fileName = m_JobDefinition.Filename;
            Guard.ArgumentNotNullOrEmptyString(fileName, "fileName is empty");

            //bei Einzelabarbeitung keine Automatik
            if (((m_JobDefinition.JobSub & JobSubTypes.Einzeljob) != JobSubTypes.Einzeljob))
            {
                // Only the two transmission job types open the file automatically; for any other
                // job type nothing is shown and no event is raised.
                if (m_JobDefinition.Job == JobTypes.Uebermittlung || m_JobDefinition.Job == JobTypes.UebermittlungXRechnungEinzel)
                {
                    // Ansicht-Tab zum Anzeigen des PDF
                    long pages = OpenPdfFile(fileName);
                    PDFViewOpen(this, new DataEventArgs<string>(fileName));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                try
                {
                    // Removes the Idle handler in case the view is disposed before any idle event
                    // has run. Any exception is only traced, so disposal continues.
                    System.Windows.Forms.Application.Idle -= new EventHandler(IdleAfterLoaded);
                }
                catch (Exception e)
                {
                    Tracer.Error(TraceCategories.Default, e);
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to the designer-created provider, which holds smartPartInfo1, so the title
            // and description set in JobDefinition are what callers read.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            EventHandler handler = RefreshSmartPartInfo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns the viewer's page count after opening; the -1 start value is always replaced.
        /// The message the viewer writes into lmsg stays local.
        /// </summary>
        private long OpenPdfFile(string fileNamePar)
        {
            long lpages = -1;
            string lmsg = "";
            torderelPDFViewer1.OpenPdfFile(fileNamePar, ref lmsg, true);
            lpages = torderelPDFViewer1.PDFPageCount;
            return lpages;
        }

        public event System.EventHandler AfterAusgeben1;
        private void FireAfterAusgeben1()
        {
            if (AfterAusgeben1 != null)
            {
                AfterAusgeben1(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Entry point for the owner, to be called after JobDefinition is set, since ShowData reads
        /// the job definition.
        /// </summary>
        public void Execute()
        {
            ShowData();
        }

        private void torderelPDFViewer1_Load(object sender, EventArgs e)
        {
        }

        private void IdleAfterLoaded(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= new EventHandler(IdleAfterLoaded);
            // By the first idle event the control has its docked size, so the viewer is set to the
            // full client area before it becomes visible.
            torderelPDFViewer1.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
            Thread.Sleep(500);
            torderelPDFViewer1.Visible = true;
        }
        public void Close()
        {
            if (!this.isClosed)
            {
                torderelPDFViewer1.Close();
                isClosed = true;
                // No close event is published while the work item is terminating.
                if (WorkItem.Status != WorkItemStatus.Terminating)
                {
                    PDFViewClose(this, new DataEventArgs<string>(fileName));
                }
            }
        }

        private void PdfView_IsDisposing(object sender, EventArgs e)
        {
            if (!this.isClosed)
            {
                torderelPDFViewer1.Close();
                isClosed = true;
                if (WorkItem.Status != WorkItemStatus.Terminating)
                {
                    PDFViewClose(this, new DataEventArgs<string>(fileName));
                }
            }
        }

        /// <summary>
        /// Returns null when there is no work item yet. Guard throws if the work item has no action
        /// manager.
        /// </summary>
        private IAction GetAction(String name)
        {
            IAction action = null;
            if ((m_Actionmanager == null) && (WorkItem != null))
            {
                m_Actionmanager = WorkItem.Services.Get<IActionManager>();
                Guard.ArgumentNotNull(m_Actionmanager, "no ActionManager");
            }

            if (m_Actionmanager != null)
            {
                action = m_Actionmanager.GetAction(name);
            }

            return action;
        }

        // --------------------------------------------
        // Hier beginnen alle Systemmethoden
        // --------------------------------------------

        #region WndProc

        protected override void WndProc(ref Message m)
        {
            // A direct close message is dropped and never reaches base.WndProc, so the control
            // cannot be closed that way.
            if (m.Msg == 0x0010) // WM_CLOSE
            {
                return;
            }
            // Not while the view is being disposed: Mono destroys the handle inside Dispose and
            // sends WM_DESTROY at once, so disposing again would recurse.
            if (m.Msg == NativeMethods.WM_DESTROY && !this.Disposing)
            {
                // A destroy message that arrives when the view is not already disposing disposes
                // the view, which also runs the IsDisposing close handling.
                Dispose();
            }
            // When a left or right button is pressed in a child window, a focus message is posted
            // to this control's own handle.
            if (m.Msg == 0x0210) // WM_PARENTNOTIFY
            {
                switch (m.WParam.ToInt32())
                {
                    case 0x0201: // WM_LBUTTONDOWN
                    case 0x0204: // WM_RBUTTONDOWN
                        //
                        // Do not forward the following mouse down message to 
                        // the DocNavigator automatically generated child window,
                        // since it is taking the focus when we call SetFocus(). 
                        // this is done during rubber banding to prevent the 
                        // mouse down message to trickle down to the ShapeBand.
                        NativeMethods.PostMessage(this.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero); // WM_SETFOCUS
                        break;
                }
            }
            //Verhindern, dass ALT+F4 den Viewer schließt, sondern nur die Tab
            if (m.Msg == 0x0112) // WM_SYSCOMMAND)
            {
                if ((int)m.WParam == 0xF060) // close ALT+F4
                {
                    if (m_Inside_SCClose)
                        return;
                    try
                    {
                        m_Inside_SCClose = true;
                        // Only transmission jobs that are not single jobs close the containing
                        // form; for all other jobs the command is dropped. In both cases
                        // base.WndProc is skipped, so the default close never runs.
                        if ((!IsDisposed)
                            &&
                            (m_JobDefinition.Job == JobTypes.Uebermittlung)
                            &&
                            ((m_JobDefinition.JobSub & JobSubTypes.Einzeljob) != JobSubTypes.Einzeljob)
                            )
                        {
                            Form form = FindForm();
                            if (form != null)
                                form.Close();
                            m.Result = IntPtr.Zero;
                        }
                    }
                    finally
                    {
                        // Reset in finally, so a later Alt+F4 is handled again even if closing the
                        // form throws.
                        m_Inside_SCClose = false;
                    }
                    return;
                }
            }
            base.WndProc(ref m);
        }
        #endregion


        #region ProcessKeys für den Editor
        public override bool PreProcessMessage(ref Message msg)
        {
            // Tab and Enter key-downs move focus to this control and are reported as handled, so
            // they are not passed on.
            if (msg.Msg == 0x0100) // WM_KEYDOWN
            {
                switch ((int)msg.WParam)
                {
                    case (int)Keys.Tab:
                    case (int)Keys.Enter:
                        this.Focus();
                        return true;
                }
            }
            //Verhindern, dass ALT+F4 den Viewer schließt, sondern nur die Tab
            if (msg.Msg == 0x0112) // WM_SYSCOMMAND)
            {
                // Returning true marks the close command as already processed, so it is not passed
                // on.
                if ((int)msg.WParam == 0xF060) // close ALT+F4
                {
                    return true;
                }
            }
            return base.PreProcessMessage(ref msg);
        }
        #endregion

        // --------------------------------------------
        // Hier beginnt include InitializeComponent();
        // --------------------------------------------
        #region Component Designer generated code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfo();
            this.infoProvider = new Torderel.Framework.PresentationModel.SmartParts.SmartPartInfoProvider();
            this.torderelPDFViewer1 = new Torderel.PDFIntegration.TorderelPDFViewer.TorderelPDFViewer();
            this.SuspendLayout();
            // 
            // smartPartInfo1
            // 
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "PdfView";
            // 
            // infoProvider
            // 
            this.infoProvider.Items.Add(this.smartPartInfo1);
            // 
            // torderelPDFViewer1
            // 
            this.torderelPDFViewer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.torderelPDFViewer1.Visible = false;
            this.torderelPDFViewer1.ErrorCode = 0;
            this.torderelPDFViewer1.Name = "torderelPDFViewer1";
            this.torderelPDFViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.torderelPDFViewer1.TabIndex = 0;
            this.torderelPDFViewer1.ToolbarEdit = true;
            this.torderelPDFViewer1.ToolbarMain = true;
            this.torderelPDFViewer1.ToolbarPage = true;
            this.torderelPDFViewer1.ToolbarSearch = true;
            this.torderelPDFViewer1.ToolbarZoom = true;
            this.torderelPDFViewer1.Load += new System.EventHandler(this.torderelPDFViewer1_Load);
            // 
            // PdfView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.torderelPDFViewer1);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "PdfView";
            this.IsDisposing += new System.EventHandler(this.PdfView_IsDisposing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
