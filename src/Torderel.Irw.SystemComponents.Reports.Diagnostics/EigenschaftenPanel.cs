/*
 * Shows report properties for the node selected in the diagnostics tree by passing it to a
 * property work item hosted in a workspace named "Eigenschaften". OnInit creates that workspace
 * over the fill panel, along with the work item, so it must run before any OnRefresh, OnClear or
 * toolbar click, because all of them dereference m_PropertyWorkItem. OnRefresh sends a "Report"
 * node to CurrentReport and "Reports" or "SelectedReports" nodes to SelectedReports; a package
 * node that names an application is expanded first. The two toolbar buttons combine into the work
 * item's Mode flags, and each click hands the current selection over again.
 */
using System;
using System.ComponentModel;
using System.Resources;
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
	/// Zusammenfassung für EigenschaftenPanel.
	/// </summary>
	public class EigenschaftenPanel : AuswertungenViewPanel
	{
		/// <summary>
		/// Created in CreateDeckWorkspaceProps and null until OnInit has run.
		/// </summary>
		private IPropertyWorkItem m_PropertyWorkItem;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip m_ToolStrip;
		private System.Windows.Forms.ToolStripButton m_ToolStripButtonEinzelEigenschaften;
		private System.Windows.Forms.ToolStripButton m_ToolStripButtonPaketEigenschaften;
		private System.Windows.Forms.Panel m_PanelWorkspace;

		public EigenschaftenPanel()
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
			}

			// This sits outside the disposing check, so it runs on the finalizer path as well,
			// removing the workspace by the name CreateDeckWorkspaceProps gave it.
			if (DiagnosticsWorkItem!=null)
				DiagnosticsWorkItem.RemoveWorkspace("Eigenschaften");

			base.Dispose (disposing);
		}
		#region m_FnOnInit
		protected override void OnInit()
		{
			CreateDeckWorkspaceProps();
		}
		#endregion

		#region m_FnOnClear
		protected override void OnClear()
		{
			m_PropertyWorkItem.CurrentReport = null;
		}
		#endregion
		
		#region m_FnOnRefreshFileInfo
		protected override void OnRefresh(System.IO.FileInfo fi)
		{
			OnClear();
		}
		#endregion

		#region m_FnOnRefreshXPathNavigator
		protected override void OnRefresh(XPathNavigatorEx navi)
		{
			try
			{
				if(navi.Name == "Report")
				{
					m_PropertyWorkItem.CurrentReport=navi;
				}
				else if (navi.Name == "Reports")
				{//wenn nur die Kategorie anegklickt ist.
					m_PropertyWorkItem.SelectedReports=navi;
				}
				else if (navi.Name == "SelectedReports")
				{
					string application=navi.GetAttribute("Application","");
					// An empty or missing Application attribute means the package is used
					// unchanged.
					if (!string.IsNullOrEmpty(application)) // Packet aus einer DB
					{
						XPathNavigator n=DiagnosticsWorkItem.GetDocument(application);
						string s = navi.InnerXml;
						// The node's original content is kept in s and the node is emptied, so
						// ExtendPackage can rebuild it from s against the /Reports element of that
						// application's document.
						navi.InnerXml = "";
						ReportMerge.ExtendPackage(s,n.SelectSingleNode("/Reports"),navi,true);

						// Inside the expanded package, every Report with a nonempty GUID and every
						// Reports category with a nonempty Name gets Selected="true".
						foreach (XPathNavigatorEx rn in navi.Select(".//Report[@GUID!='']"))
						{
							rn.CreateAttribute("", "Selected", "", "true");
						}
						foreach (XPathNavigatorEx rn in navi.Select(".//Reports[@Name!='']"))
						{
							rn.CreateAttribute("", "Selected", "", "true");
						}
					}

					m_PropertyWorkItem.SelectedReports=navi;
				}
				else
				{
					// Any other node name clears the current report and leaves SelectedReports as
					// it was.
					OnClear();
					return;
				}
			}
			catch(Exception ex)
			{
				// Errors are traced and not rethrown, so a failed refresh leaves the work item
				// with whatever it last received.
				Helper.TraceError(ReportsOPCodes.Common, ex);
			}
		}
		#endregion

		private void CreateDeckWorkspaceProps()
		{
			IWorkspace w=DiagnosticsWorkItem.CreateWorkspace(m_PanelWorkspace,"Eigenschaften");
			m_PropertyWorkItem=DiagnosticsWorkItem.CreatePropertyWorkitem(w.Key);
			// Single mode matches the Einzel button, which the designer sets to checked.
			m_PropertyWorkItem.Mode=PropertyMode.Single;
			m_PropertyWorkItem.CurrentReport=null;
			m_PropertyWorkItem.OpenPropsCount=2;
		}

		private void m_ToolStrip_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem==m_ToolStripButtonEinzelEigenschaften)
			{
				m_ToolStripButtonEinzelEigenschaften.Checked=!m_ToolStripButtonEinzelEigenschaften.Checked;
			}
			if (m_ToolStripButtonPaketEigenschaften==e.ClickedItem)
			{
				m_ToolStripButtonPaketEigenschaften.Checked=!m_ToolStripButtonPaketEigenschaften.Checked;
			}

			// Mode is rebuilt from both button states: both checked gives Single|Package, neither
			// gives None.
			m_PropertyWorkItem.Mode=PropertyMode.None;
			if (m_ToolStripButtonEinzelEigenschaften.Checked)
				m_PropertyWorkItem.Mode|=PropertyMode.Single;
			if (m_ToolStripButtonPaketEigenschaften.Checked)
				m_PropertyWorkItem.Mode|=PropertyMode.Package;

			XPathNavigator n=m_PropertyWorkItem.SelectedReports;
			if (n!=null)
			{
				// Assigning null and then the same navigator makes the work item receive the
				// selection again under the new Mode; SelectedReports takes precedence over
				// CurrentReport.
				m_PropertyWorkItem.SelectedReports=null;
				m_PropertyWorkItem.SelectedReports=n;
			}
			else
			{
				n=m_PropertyWorkItem.CurrentReport;
				m_PropertyWorkItem.CurrentReport=null;
				m_PropertyWorkItem.CurrentReport=n;
			}
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EigenschaftenPanel));
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_ToolStripButtonEinzelEigenschaften = new System.Windows.Forms.ToolStripButton();
            this.m_ToolStripButtonPaketEigenschaften = new System.Windows.Forms.ToolStripButton();
            this.m_PanelWorkspace = new System.Windows.Forms.Panel();
            this.m_ToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripButtonEinzelEigenschaften,
            this.m_ToolStripButtonPaketEigenschaften});
            this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_ToolStrip.Name = "m_ToolStrip";
            this.m_ToolStrip.Size = new System.Drawing.Size(554, 25);
            this.m_ToolStrip.TabIndex = 0;
            this.m_ToolStrip.Text = "toolStrip1";
            this.m_ToolStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_ToolStrip_ItemClicked);
            // 
            // m_ToolStripButtonEinzelEigenschaften
            // 
            this.m_ToolStripButtonEinzelEigenschaften.Checked = true;
            this.m_ToolStripButtonEinzelEigenschaften.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ToolStripButtonEinzelEigenschaften.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonEinzelEigenschaften.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripButtonEinzelEigenschaften.Image")));
            this.m_ToolStripButtonEinzelEigenschaften.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ToolStripButtonEinzelEigenschaften.Name = "m_ToolStripButtonEinzelEigenschaften";
            this.m_ToolStripButtonEinzelEigenschaften.Size = new System.Drawing.Size(23, 22);
            this.m_ToolStripButtonEinzelEigenschaften.Text = "Einzel-Eigenschaften";
            this.m_ToolStripButtonEinzelEigenschaften.ToolTipText = "Einzel-Eigenschaften";
            // 
            // m_ToolStripButtonPaketEigenschaften
            // 
            this.m_ToolStripButtonPaketEigenschaften.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_ToolStripButtonPaketEigenschaften.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripButtonPaketEigenschaften.Image")));
            this.m_ToolStripButtonPaketEigenschaften.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_ToolStripButtonPaketEigenschaften.Name = "m_ToolStripButtonPaketEigenschaften";
            this.m_ToolStripButtonPaketEigenschaften.Size = new System.Drawing.Size(23, 22);
            this.m_ToolStripButtonPaketEigenschaften.Text = "Paket-Eigenschaften";
            this.m_ToolStripButtonPaketEigenschaften.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.m_ToolStripButtonPaketEigenschaften.ToolTipText = "Paket-Eigenschaften";
            // 
            // m_PanelWorkspace
            // 
            this.m_PanelWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PanelWorkspace.Location = new System.Drawing.Point(0, 25);
            this.m_PanelWorkspace.Name = "m_PanelWorkspace";
            this.m_PanelWorkspace.Size = new System.Drawing.Size(554, 514);
            this.m_PanelWorkspace.TabIndex = 1;
            // 
            // EigenschaftenPanel
            // 
            this.Controls.Add(this.m_PanelWorkspace);
            this.Controls.Add(this.m_ToolStrip);
            this.Name = "EigenschaftenPanel";
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
