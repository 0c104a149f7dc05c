/*
 * Hosts an RDLViewer that fills this user control and ties it to the work item. OnLoaded sets the
 * viewer's buttons from JobSub bits and state flags, renders the Report stored in work item state,
 * and then hooks the viewer events that are forwarded to Controller or republished. Any later
 * change to the work item state subscribes Application.Idle once. The idle handler then
 * unsubscribes and renders the stored report again on the control's thread. The viewer's
 * WasPrinted flag is copied into the work item state and the top-level work item state both when
 * the viewer closes and when the view is disposed.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.StateModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

#endregion

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// IrwDruckView
    /// </summary>
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.IrwDruckSmartPart")]
    public class IrwDruckView : UserControlBase, ISmartPartInfoProvider, IIrwDruckView
    {
        /// <summary>
        /// Created in the constructor and set to null in Dispose. GetPage checks for that null.
        /// </summary>
        private RDLViewer m_Viewer;
        /// <summary>
        /// Filled lazily by GetAction on first use and then reused.
        /// </summary>
        private IActionManager m_Actionmanager;
        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        private SmartPartInfoProvider infoProvider;

        /// <summary>
        /// IrwDruckView
        /// </summary>
        public IrwDruckView()
        {
            Tracer.Information(TraceCategories.Default, "IrwDruckView: ctor");

            InitializeComponent();

            // Only CloseEvent is hooked here; the other viewer events are hooked in OnLoaded.
            m_Viewer = new RDLViewer { Parent = this, Dock = DockStyle.Fill };
            m_Viewer.CloseEvent += m_Viewer_CloseEvent;
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a repeated Dispose call from touching the viewer a second
            // time.
            if (disposing && !IsDisposed)
            {
                if (m_Viewer != null)
                {
                    // Any failure while writing WasPrinted is swallowed, so the unhooking and
                    // disposal below still run.
                    try
                    {
                        if (base.WorkItem != null)
                        {
                            WorkItem workItem = (WorkItem)base.WorkItem;
                            if (workItem.State != null)
                            {
                                workItem.State["WasPrinted"] = m_Viewer.WasPrinted;
                            }

                            WorkItem topLevelWorkItem = WorkItemBase.GetTopLevelWorkItem(workItem);
                            if (topLevelWorkItem != null && topLevelWorkItem.State != null)
                            {
                                topLevelWorkItem.State["WasPrinted"] = m_Viewer.WasPrinted;
                            }
                        }
                    }
                    catch
                    {
                    }

                    // Handlers are removed before disposal so the viewer holds no references back
                    // into this view.
                    m_Viewer.CloseEvent -= m_Viewer_CloseEvent;
                    m_Viewer.OnRefreshClick -= m_Viewer_OnRefreshClick;
                    m_Viewer.OnReportChanged -= m_Viewer_OnReportChanged;
                    m_Viewer.DoEditEvent -= m_Viewer_DoEditEvent;
                    m_Viewer.Dispose();
                }
                m_Viewer = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void Prepare4Pages()
        {
        }

        /// <summary>
        /// The event forwarders call Controller without a null check, so it must be set before
        /// viewer events arrive.
        /// </summary>
        [CreateNew]
        public IrwDruckController Controller { get; set; }

        /// <summary>
        /// Read once in OnLoaded by CalculateMargins, so it must be set before the view loads to
        /// take effect.
        /// </summary>
        public MarginsF PrintMargin { get; set; }

        #region SmartPart Info

        /// <summary>
        /// GetSmartPartInfo
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// RefreshSmartPartInfo
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate to a local first means a subscriber removed after the null
            // check cannot cause a null call.
            EventHandler handler = RefreshSmartPartInfo;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion

        protected override void OnLoaded(EventArgs e)
        {
            WorkItem workItem = (WorkItem)base.WorkItem;

            JobDefinition jobDefinition = (JobDefinition)workItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"];
            if (jobDefinition == null)
            {
                // A default JobDefinition stands in when the state holds none, so the JobSub
                // checks below still run.
                jobDefinition = new JobDefinition();
            }

            m_Viewer.SkinningManager = SkinningManager;
            m_Viewer.CloseButtonVisible = false;
            // Each button reads one bit of JobSub. For example, JobSub 33024 = 32768 + 256 turns
            // on the links and print buttons, while 33024 & 262144 = 0 leaves scale print off.
            m_Viewer.LinksButtonsVisible = ((long)jobDefinition.JobSub & 256L) == 256L;
            // A missing state entry counts as false. A bool or "True"/"False" string works, but
            // another string makes Convert.ToBoolean throw FormatException outside the try.
            m_Viewer.EditButtonVisible = !Convert.ToBoolean(
                (workItem.State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.RDLEditHide"] ?? false).ToString());
            m_Viewer.RefreshButtonVisible = false;
            m_Viewer.PDFButtonVisible = false;
            m_Viewer.PrintButtonVisible = ((long)jobDefinition.JobSub & 32768L) == 32768L;
            m_Viewer.PrintButtonScalePrint = ((long)jobDefinition.JobSub & 262144L) == 262144L;

            try
            {
                Torderel.Irw.SystemComponents.IrwDruck.RDL.Report report =
                    workItem.State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report"] as Torderel.Irw.SystemComponents.IrwDruck.RDL.Report;
                if (report != null)
                {
                    m_Viewer.RenderReport(report);
                }
                // CalculateMargins is called whether or not a report was found.
                m_Viewer.PrintMargin = Torderel.Irw.SystemComponents.IrwDruck.RDL.Report.CalculateMargins(report, PrintMargin);
            }
            catch (Exception ex)
            {
                // Errors are traced and shown rather than rethrown, so the button setup and event
                // hooks below still run.
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
                ExceptionInfoDialog.Show(this, "Fehler im Report", null, ex);
            }

            // Both buttons use bit 131072, so they are always shown or hidden together, and the
            // condition below reduces to that one bit.
            m_Viewer.ButtonOpenWithVisible = ((long)jobDefinition.JobSub & 131072L) == 131072L;
            m_Viewer.ButtonExportVisible = ((long)jobDefinition.JobSub & 131072L) == 131072L;
            if (m_Viewer.ButtonOpenWithVisible && m_Viewer.ButtonExportVisible)
            {
                m_Viewer_SetToolStripMenuEnabelDisable();
            }

            // These handlers are attached only here, so refresh, change, edit and give-out events
            // raised before OnLoaded are not forwarded.
            m_Viewer.OnRefreshClick += m_Viewer_OnRefreshClick;
            m_Viewer.OnReportChanged += m_Viewer_OnReportChanged;
            m_Viewer.DoEditEvent += m_Viewer_DoEditEvent;
            m_Viewer.GiveOutEvent += m_Viewer_GiveOut;
            ((StateElement)workItem.State).Changed += State_Changed;

            if (jobDefinition.PrintManager != null && jobDefinition.PrintManager.Settings != null)
            {
                m_Viewer.PrinterName = jobDefinition.PrintManager.Settings.GeneralPrinterName;
            }
        }

        #region Weiterleitung der Events

        /// <summary>
        /// Wird ausgelöst, wenn "Gestalten" angeklickt wird
        /// </summary>
        [EventPublication("TG_ButtonEditRDL_Click", PublicationScope.Global)]
        public event EventHandler<EventArgs> ReportGestaltenClicked;

        private void m_Viewer_DoEditEvent(object sender, EventArgs e)
        {
            // The published event gets the work item as sender, while Controller receives the
            // viewer's original sender.
            EventHandler<EventArgs> handler = ReportGestaltenClicked;
            if (handler != null) handler(base.WorkItem, e);
            Controller.FireDoEdit(sender, e);
        }

        /// <summary>
        /// Wird ausgelöst, wenn eine Ausgabe angefordert wird
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.EventTopics.GiveOut", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string>> GiveOutClicked;

        private void m_Viewer_GiveOut(object sender, DataEventArgs<string> e)
        {
            EventHandler<DataEventArgs<string>> handler = GiveOutClicked;
            if (handler != null) handler(base.WorkItem, e);
        }

        private void m_Viewer_OnRefreshClick(object sender, EventArgs e)
        {
            // Unlike the other forwarders, this passes the view itself and empty args, not the
            // viewer's sender and args.
            Controller.FireOnRefresh(this, EventArgs.Empty);
        }

        private void m_Viewer_OnReportChanged(object sender, EventArgs e)
        {
            Controller.FireReportChanged(sender, e);
        }

        #endregion

        private void m_Viewer_SetToolStripMenuEnabelDisable()
        {
            // Each item's Enabled mirrors its action's Executable status; items with no matching
            // action keep their current state.
            foreach (ToolStripMenuItem item in m_Viewer.GetChildrenExportButton())
            {
                IAction action = GetAction(m_Viewer.GetActionConstantToolStripMenu(item));
                if (action != null)
                {
                    item.Enabled = action.Status.Executable;
                }
            }

            foreach (ToolStripMenuItem item in m_Viewer.GetChildrenOpenWithButton())
            {
                IAction action = GetAction(m_Viewer.GetActionConstantToolStripMenu(item));
                if (action != null)
                {
                    item.Enabled = action.Status.Executable;
                }
            }
        }

        private IAction GetAction(string name)
        {
            IAction action = null;
            // The action manager is looked up only on the first call that has a work item, then
            // cached. With no work item, the result is null.
            if (m_Actionmanager == null && base.WorkItem != null)
            {
                m_Actionmanager = ((WorkItem)base.WorkItem).Services.Get<IActionManager>();
                Guard.ArgumentNotNull(m_Actionmanager, "no ActionManager");
            }

            if (m_Actionmanager != null)
            {
                action = m_Actionmanager.GetAction(name);
            }
            return action;
        }

        private void m_Viewer_CloseEvent(object sender, EventArgs e)
        {
            if (base.WorkItem == null)
            {
                return;
            }

            WorkItem workItem = (WorkItem)base.WorkItem;
            if (workItem.State != null)
            {
                // Records WasPrinted the same way Dispose does, before the close action can tear
                // things down.
                workItem.State["WasPrinted"] = m_Viewer.WasPrinted;
                WorkItem topLevelWorkItem = WorkItemBase.GetTopLevelWorkItem(workItem);
                if (topLevelWorkItem != null)
                {
                    topLevelWorkItem.State["WasPrinted"] = m_Viewer.WasPrinted;
                }
            }

            IAction closeAction = GetAction("Torderel.Irw.Common.Report.ClosePreview");
            // ClosePreview is skipped once the work item is terminated.
            if (closeAction != null && workItem.Status != WorkItemStatus.Terminated)
            {
                closeAction.Execute();
            }
        }

        private void State_Changed(object sender, EventArgs e)
        {
            // Removing the handler twice before adding it once keeps at most one subscription.
            // Many state changes before the next idle therefore lead to one render.
            System.Windows.Forms.Application.Idle -= Application_Idle;
            System.Windows.Forms.Application.Idle -= Application_Idle;
            System.Windows.Forms.Application.Idle += Application_Idle;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            // Mono raises Idle on every thread with a message loop (also a wait dialog's own thread): the view
            // renders on its own thread only.
            if (InvokeRequired)
            {
                // Returning before unsubscribing leaves the handler in place, so the idle event on
                // the control's own thread still renders.
                return;
            }

            System.Windows.Forms.Application.Idle -= Application_Idle;
            System.Windows.Forms.Application.Idle -= Application_Idle;

            // Bails out only when the control is both disposed and hidden.
            if (IsDisposed && !Visible)
            {
                return;
            }

            try
            {
                // The handle check prevents rendering before the viewer's window exists.
                if (m_Viewer != null && !m_Viewer.IsDisposed && m_Viewer.IsHandleCreated)
                {
                    Torderel.Irw.SystemComponents.IrwDruck.RDL.Report report =
                        ((WorkItem)base.WorkItem).State["Torderel.Irw.SystemComponents.IrwDruck.InternalShares.State.Report"] as Torderel.Irw.SystemComponents.IrwDruck.RDL.Report;
                    if (report != null)
                    {
                        m_Viewer.RenderReport(report);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.TraceException(ReportsOpcodes.PresentationErrors, ex);
                ExceptionInfoDialog.Show(this, "Fehler im Report", null, ex);
            }
        }

        public void Add(object page)
        {
            EMFStream emfStream = page as EMFStream;
            // Pages that are not an EMFStream are ignored.
            if (emfStream == null)
            {
                return;
            }

            // The viewer receives the result of Clone rather than the caller's object.
            emfStream = (EMFStream)emfStream.Clone();
            m_Viewer.AddEMF(emfStream);
        }

        public Metafile GetPage(int nr)
        {
            // Returns null once Dispose has cleared the viewer.
            if (m_Viewer == null)
            {
                return null;
            }
            return m_Viewer.GetPage(nr);
        }

        /// <summary>
        /// Creates infoProvider with one SmartPartInfo titled IrwDruckView. It runs in the
        /// constructor, before GetSmartPartInfo can be used.
        /// </summary>
        private void InitializeComponent()
        {
            smartPartInfo1 = new SmartPartInfo();
            infoProvider = new SmartPartInfoProvider();
            SuspendLayout();
            // 
            // smartPartInfo1
            // 
            smartPartInfo1.Description = "";
            smartPartInfo1.Title = "IrwDruckView";
            infoProvider.Items.Add(smartPartInfo1);
            // 
            // IrwDruckView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "IrwDruckView";
            Size = new Size(459, 339);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
