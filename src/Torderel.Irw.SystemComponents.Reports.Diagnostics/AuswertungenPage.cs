/*
 * Hosts a tab control whose tabs each show a different view of the DiagnosticsWorkItem. A view
 * panel is created only when its tab is selected; it is given the work item and docked into the
 * page. It is disposed with the page's other controls when the tab is deselected, so at most the
 * selected tab holds a live panel. The work item must be assigned before the control is created,
 * because OnCreateControl subscribes to it.
 */
using System;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Diagnostics.Panels;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	public partial class AuswertungenPage : UserControl
	{
		public AuswertungenPage()
		{
			InitializeComponent();
		}

		DiagnosticsWorkItem m_DiagnosticsWorkItem;
		public DiagnosticsWorkItem DiagnosticsWorkItem
		{
			get { return m_DiagnosticsWorkItem; }
			set { m_DiagnosticsWorkItem = value; }
		}

		public ReportServer ReportServer
		{
			get { return m_DiagnosticsWorkItem.ReportServer as ReportServer; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (m_DiagnosticsWorkItem != null)
			{
				// Removes the handler added in OnCreateControl, so the work item no longer calls
				// into this page.
				m_DiagnosticsWorkItem.CurrentSelectionChanged -= new EventHandler(DiagnosticsWorkItem_CurrentNodesChanged);
			}
			m_DiagnosticsWorkItem = null;

			base.Dispose(disposing);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			DiagnosticsWorkItem.CurrentSelectionChanged += new EventHandler(DiagnosticsWorkItem_CurrentNodesChanged);

			// Moving the selection off every tab and back to index 0 makes Selected fire for the
			// first tab (XML), so that tab's panel is built at start-up.
			m_TabControl.SelectedTab = null;
			m_TabControl.SelectedIndex = 0;
		}

		private void DiagnosticsWorkItem_CurrentNodesChanged(object sender, EventArgs e)
		{
		}

		void m_TabControl_Selected(object sender, TabControlEventArgs e)
		{
			TabPage page = e.TabPage;

			if (page == null)
			{
				return;
			}

			// Pages not matched below leave viewPanel null and get no content.
			AuswertungenViewPanel viewPanel = null;

			if (page == m_TabPageEditXML)
			{
				viewPanel = new XMLEditPanel();
			}
			else if (page == m_TabPageXML)
			{
				viewPanel = new XmlViewPanel();
			}
			else if (page == m_TabPageEigenschaften)
			{
				viewPanel = new EigenschaftenPanel();
			}
            else if (page == m_TabPageJobControl)
            {
                viewPanel = new JobPanel();
            }
            else if (page == m_TabPageState)
            {
                viewPanel = new StateViewPanel();
            }
            else if (page == this.m_TabPageRtf)
            {
                viewPanel = new RtfViewPanel();
            }
            else if (page == m_TabPagePreview)
            {
                viewPanel = new PreviewPanel();
            }
            else if (page == m_TabPagePreviewState)
            {
                viewPanel = new PreviewStatePanel();
            }

			if (viewPanel != null)
			{
				// The work item is assigned before the panel is parented, so it is already in
				// place when the panel joins the page.
				viewPanel.DiagnosticsWorkItem = DiagnosticsWorkItem;
				viewPanel.Dock = DockStyle.Fill;
				viewPanel.Parent = page;
			}
		}

		void m_TabControl_Deselected(object sender, TabControlEventArgs e)
		{
			TabPage page = e.TabPage;

			if (page == null)
			{
				return;
			}

			// Reselecting this tab later builds a fresh panel rather than reusing the disposed
			// one.
			Helper.ClearControlsCollectionWithDispose(page);
		}
	}
}
