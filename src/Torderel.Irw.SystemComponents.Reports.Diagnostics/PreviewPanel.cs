/*
 * Produces a print preview of the selected report node inside a workspace named "Preview". OnInit
 * creates the workspace and stores its key. Every OnRefresh terminates the previous print work
 * item and creates a new one for that key. For "SelectedReports" nodes it adds a report previewer
 * smart part to the workspace and sends output to the previewer's own workspace before running the
 * job, while "Report" nodes run against the panel's workspace. The Export Text button asks the
 * current work item to refresh as a text-only export.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	/// <summary>
	/// Zusammenfassung für PreviewPanel.
	/// </summary>
	public class PreviewPanel : AuswertungenViewPanel
	{
		/// <summary>
		/// Null while no preview is active; OnClear terminates it and resets it to null.
		/// </summary>
		private IPrintNowWorkItem m_PrintNowWorkItem=null;
		private Torderel.Framework.PresentationModel.SmartParts.ISmartPart m_ReportPreviewerView;
		/// <summary>
		/// Key of the "Preview" workspace, set in CreateDeckWorkspacePreview and used as the
		/// default output target.
		/// </summary>
		private string m_Workspacekey;
		
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ToolStrip m_ToolStrip;
		private ToolStripButton m_ToolStripButtonExportText;
		private Panel m_PanelPreview;
		
		public PreviewPanel()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

				// This removes the workspace by the name "Preview" that this panel created; the
				// finalizer path leaves it alone.
				if (DiagnosticsWorkItem!=null)
					DiagnosticsWorkItem.RemoveWorkspace("Preview");
			}

			base.Dispose (disposing);
		}
		protected override void OnInit()
		{
			CreateDeckWorkspacePreview();
		}

		protected override void OnClear()
		{
			// The null check means repeated clears do nothing after the first.
			if (m_PrintNowWorkItem!=null)
			{
				(m_PrintNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).Terminate();
				m_PrintNowWorkItem=null;
			}
		}

		protected override void OnRefresh(System.IO.FileInfo fi)
		{
			OnClear();
		}

		protected override void OnRefresh(XPathNavigatorEx navi)
		{
			// Clearing first ends the previous job before a new one is created.
			OnClear();
			try
			{
				string wsk=m_Workspacekey;
				m_PrintNowWorkItem=DiagnosticsWorkItem.CreatePrintWorkitem(wsk);

				if(navi.Name == "Report")
				{
					
				}
				else if (navi.Name == "SelectedReports")
				{
					IWorkspace w = DiagnosticsWorkItem.Workspaces.Get(m_Workspacekey);
					m_ReportPreviewerView = DiagnosticsWorkItem.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.Reports.ReportPreviewerView", (m_PrintNowWorkItem as Torderel.Framework.PresentationModel.UIWorkItem));
					w.Show(m_ReportPreviewerView);
					// From here on, output goes to the viewer's workspace instead of the panel's.
					wsk = ((m_ReportPreviewerView.PlatformObject as IReportPreviewer).GetViewerWorkspaceKey());
				}
				else
				{
					return;
				}
				// The job definition is read from the work item's state under its full type name;
				// Node selects what is printed and DefaultWorkspaceKey selects where it appears.
				JobDefinition JobDef=(m_PrintNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as JobDefinition;
				JobDef.Node=navi;
				(m_PrintNowWorkItem as Torderel.Irw.Kernel.WorkItemBase).DefaultWorkspaceKey=wsk;
				m_PrintNowWorkItem.ShowAllMessagesModal=true;

				(m_PrintNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).Run();
			}
			catch(Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Common, ex);
			}
		}

		private void CreateDeckWorkspacePreview()
		{
			IWorkspace w=DiagnosticsWorkItem.CreateWorkspace(m_PanelPreview,"Preview");
			m_Workspacekey=w.Key;
		}

		private void m_ToolStripButtonExportText_Click(object sender, System.EventArgs e)
		{
			// Does nothing before a preview has started or after OnClear.
			if (m_PrintNowWorkItem!=null)
				m_PrintNowWorkItem.Refresh(JobTypes.PrintExportTextOnly);
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewPanel));
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_ToolStripButtonExportText = new System.Windows.Forms.ToolStripButton();
            this.m_PanelPreview = new System.Windows.Forms.Panel();
            this.m_ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripButtonExportText});
            this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.Size = new System.Drawing.Size(554, 25);
            this.m_ToolStrip.TabIndex = 0;
            this.m_ToolStrip.Text = "toolStrip1";
            // 
            // m_ToolStripButtonExportText
            // 
            this.m_ToolStripButtonExportText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonExportText.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripButtonExportText.Image")));
            this.m_ToolStripButtonExportText.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ToolStripButtonExportText.Name = "m_ToolStripButtonExportText";
            this.m_ToolStripButtonExportText.Size = new System.Drawing.Size(23, 22);
            this.m_ToolStripButtonExportText.Text = "Export Text";
            this.m_ToolStripButtonExportText.Click += new System.EventHandler(this.m_ToolStripButtonExportText_Click);
            // 
            // m_PanelPreview
            // 
            this.m_PanelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PanelPreview.Location = new System.Drawing.Point(0, 25);
            this.m_PanelPreview.Name = "m_PanelPreview";
            this.m_PanelPreview.Size = new System.Drawing.Size(554, 514);
            this.m_PanelPreview.TabIndex = 1;
            // 
            // PreviewPanel
            // 
            this.Controls.Add(this.m_PanelPreview);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "PreviewPanel";
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
