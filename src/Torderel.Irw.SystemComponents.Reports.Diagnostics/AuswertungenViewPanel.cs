/*
 * A base panel that shows the work item's current selection and redraws it when that changes. When
 * the control is created it calls OnInit, subscribes to the work item's CurrentSelectionChanged
 * and ArchiveChanged events and renders CurrentSelection once, so DiagnosticsWorkItem must be set
 * before creation or no events are wired. DoRefresh always clears first and then picks the
 * OnRefresh overload by the object's runtime type. Subclasses override those overloads along with
 * OnInit and OnClear. Dispose removes both handlers again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public class AuswertungenViewPanel : UserControl
    {
        private IContainer components;

        private DiagnosticsWorkItem m_DiagnosticsWorkItem;
        public DiagnosticsWorkItem DiagnosticsWorkItem
        {
            get
            {
                return m_DiagnosticsWorkItem;
            }
            set
            {
                m_DiagnosticsWorkItem = value;
            }
        }

        public ReportServer ReportServer
        {
            get
            {
                // Null when the work item's ReportServer is not a ReportServer; throws
                // NullReferenceException if DiagnosticsWorkItem is unset.
                return m_DiagnosticsWorkItem.ReportServer as ReportServer;
            }
        }

        // Constructor
        public AuswertungenViewPanel()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true. The new delegates compare equal to those
            // added in OnCreateControl because they target the same method on this instance, so
            // the removal succeeds.
            if (m_DiagnosticsWorkItem != null)
            {
                m_DiagnosticsWorkItem.CurrentSelectionChanged -= new EventHandler(this.DiagnosticsWorkItem_CurrentNodesChanged);
                m_DiagnosticsWorkItem.ArchiveChanged -= new EventHandler<DataEventArgs<string>>(DiagnosticsWorkItem_ArchiveChanged);
                m_DiagnosticsWorkItem = null;
            }
            base.Dispose(disposing);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            OnInit();
            if (this.DiagnosticsWorkItem != null)
            {
                this.DiagnosticsWorkItem.CurrentSelectionChanged += new EventHandler(this.DiagnosticsWorkItem_CurrentNodesChanged);
                this.DiagnosticsWorkItem.ArchiveChanged += new EventHandler<DataEventArgs<string>>(DiagnosticsWorkItem_ArchiveChanged);
                DoRefresh(this.DiagnosticsWorkItem.CurrentSelection);
            }
        }

        protected virtual void OnInit()
        {

        }

        protected virtual void OnRefresh(XPathNavigatorEx navi)
        {
            OnClear();
        }

        protected virtual void OnRefresh(FileInfo fileinfo)
        {
            OnClear();
        }

        protected virtual void OnClear()
        {

        }

        /// <summary>
        /// Any other object, including null, leaves the view as OnClear left it. Exceptions from
        /// the overrides are traced, not rethrown, so a failed render does not reach the code that
        /// raised the event.
        /// </summary>
        protected void DoRefresh(object o)
        {
            try
            {
                OnClear();
                XPathNavigatorEx navi = o as XPathNavigatorEx;
                FileInfo fileinfo = o as FileInfo;
                if (navi != null)
                {
                    OnRefresh(navi);
                }
                else if (fileinfo != null)
                {
                    OnRefresh(fileinfo);
                }
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }

        }

        /// <summary>
        /// The sender, not the event data, is rendered, so it must itself be an XPathNavigatorEx or
        /// FileInfo to show anything; the string in ArchiveChanged's data is not read.
        /// </summary>
        protected virtual void DiagnosticsWorkItem_CurrentNodesChanged(object sender, EventArgs e)
        {
            DoRefresh(sender);
        }

        protected virtual void DiagnosticsWorkItem_ArchiveChanged(object sender, DataEventArgs<string> e)
        {
            DoRefresh(sender);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // XmlViewPanel
            // 
            this.Name = "XmlViewPanel";
            this.Size = new System.Drawing.Size(554, 539);
            this.ResumeLayout(false);
            // 
            // RtfViewPanel
            // 
            this.Name = "RtfViewPanel";
            this.Size = new System.Drawing.Size(554, 539);
            this.ResumeLayout(false);

        }
    }
}
