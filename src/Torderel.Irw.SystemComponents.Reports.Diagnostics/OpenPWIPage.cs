/*
 * A page lists the job definitions held by work items in the tree below RootWorkItem. AddPWI
 * collects them recursively into a five-column table that is bound to a grid. When the grid
 * selection changes, the XML of each selected job definition is copied under
 * /Reports/SelectedReports, and the result becomes the work item's CurrentSelection. The same
 * handler sets CurrentState from the selected rows. The Refresh button rebuilds the list, and
 * LoadReps and Dispose both clear CurrentState.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Workflow;
using System.IO;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework;

using Torderel.Framework.Data;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	public class OpenPWIPage : System.Windows.Forms.UserControl
	{
		DiagnosticsWorkItem m_DiagnosticsWorkItem;
		public DiagnosticsWorkItem DiagnosticsWorkItem
		{
			get{return m_DiagnosticsWorkItem;}
			set{m_DiagnosticsWorkItem = value;}
		}
		public ReportServer ReportServer
		{
			// The `as` cast yields null when the server is not a ReportServer.
			get{return m_DiagnosticsWorkItem.ReportServer as ReportServer;}
		}

		private DataSet m_DataSet = new DataSet();
		private ExtendedGrid m_Grid;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel;
		private System.Windows.Forms.Button m_ButtonRefresh;

		public OpenPWIPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

			// Clearing CurrentState keeps the state of a selected row from outliving the page.
			if(this.DiagnosticsWorkItem != null)
			{
				this.DiagnosticsWorkItem.CurrentState = null;
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			Init();
		}

		private void Init()
		{
			m_DataSet.Tables.Add("Printworkitems");
			// The column order must match the object arrays passed to LoadDataRow in AddPWI: key,
			// application, name, job definition and state.
			m_DataSet.Tables[0].Columns.Add("GUID");
			m_DataSet.Tables[0].Columns.Add("Application");
			m_DataSet.Tables[0].Columns.Add("Name");
			m_DataSet.Tables[0].Columns.Add("JobDefinition",typeof(object));
			m_DataSet.Tables[0].Columns.Add("State",typeof(object));

			// This must follow table creation, because LoadReps fills rows only when table 0
			// exists.
			LoadReps();

			m_Grid = new ExtendedGrid();
			m_Grid.Dock = DockStyle.Fill;
			m_Grid.Visible = true;
			m_Grid.Parent = m_TableLayoutPanel;
			m_Grid.DataSource = m_DataSet.Tables[0].DefaultView;
			m_Grid.FilterVisible = true;
			m_Grid.Key = "{53474FDD-61D8-4B44-8CBE-181395EFD7BD}";
			m_Grid.SelectionChanged += new System.EventHandler<SelectionChangedEventArgs>(Grid_SelectionChanged);

		}

		private void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.Selection.Rows.Count > 0)
			{
				XmlDocumentEx xmlDoc = new XmlDocumentEx(this.DiagnosticsWorkItem.ReportServer,this.DiagnosticsWorkItem.Variablen);
				XPathNavigatorEx nav = xmlDoc.CreateNavigator() as XPathNavigatorEx; // Root node
				// nav now points at the SelectedReports element, and each job definition is
				// appended under it.
				nav = nav.AppendChilds("/Reports/SelectedReports") as XPathNavigatorEx;
				
				foreach(GridRow row in e.Selection.Rows)
				{
					DataRowView dataRowView = row.BindedObject as DataRowView;
					string strJobDefinition="";
					string strApplication="";
					if(dataRowView!=null)
					{
						// With several rows selected, CurrentState ends as the State of the last
						// row that has a DataRowView.
						this.DiagnosticsWorkItem.CurrentState = dataRowView.Row["State"];
						JobDefinition jobDefinition = dataRowView.Row["JobDefinition"] as JobDefinition;
						if (jobDefinition!=null&&jobDefinition.Node != null)
						{
							strJobDefinition = jobDefinition.Node.CreateNavigator().OuterXml;
						}
						else
						{
							// When no JobDefinition with a node is stored, the column may instead
							// hold an XPathNavigatorEx, whose outer XML is used.
							XPathNavigatorEx xPathNavigator = dataRowView.Row["JobDefinition"] as XPathNavigatorEx;
							if (xPathNavigator != null)
							{
								strJobDefinition = xPathNavigator.OuterXml;
							}
						}
						strApplication=dataRowView.Row["Application"].ToString();

					}

					// Rows without job-definition XML add nothing. The Application attribute is
					// created only when that value is non-empty.
					if(!string.IsNullOrEmpty(strJobDefinition))
					{
						StringReader sr = new StringReader(strJobDefinition);
						using (XmlReader xr = System.Xml.XmlReader.Create(sr))
						{
							nav.AppendChild(xr);
						}
						if(!string.IsNullOrEmpty(strApplication)) nav.CreateAttribute("","Application","",strApplication);

					}



				}
				this.DiagnosticsWorkItem.CurrentSelection = nav;
			}
		}

		private void LoadReps()
		{
			// CurrentState is reset and all rows are cleared before the tree is walked again from
			// the root.
			this.DiagnosticsWorkItem.CurrentState = null;
			WorkItem rootWorkItem = m_DiagnosticsWorkItem.RootWorkItem;
			if(m_DataSet.Tables.Count > 0 && m_DataSet.Tables[0] != null)
			{
				m_DataSet.Tables[0].Rows.Clear();
				AddPWI(rootWorkItem);
			}
		}

		/// <summary>
		/// It walks the tree depth first. An exception in one work item is swallowed and skips that
		/// item and its children, while its parent's loop goes on with the siblings.
		/// </summary>
		private void AddPWI(WorkItem wi)
		{
			try
			{
				if(wi==null)
					return;

				PrintWorkItem pwi = wi as PrintWorkItem;
				if(pwi!=null && pwi.JobDefinition.Node!=null)
				{
					// The table has no primary key, so LoadDataRow with acceptChanges true always
					// adds a new, unchanged row.
					m_DataSet.Tables[0].LoadDataRow(new object[]{pwi.Key,pwi.JobDefinition.Application,pwi.JobDefinition.Name,pwi.JobDefinition,pwi.State},true);
				}
                // Selection work items are recognized by a substring of their type's full name,
                // and their job definition is read from their State.
                var reportSelectionWorkItem = wi.GetType().FullName.Contains("Reports.Selection.Workflow.ReportSelectionWorkItem");
                if ( reportSelectionWorkItem )
                {
                    IJobDefinition jobdef=wi.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition ;
                    if (jobdef != null)
                    {
                     	m_DataSet.Tables[0].LoadDataRow(new object[]{wi.Key,jobdef.Application,jobdef.Name,jobdef,wi.State},true);
                	}
					
				}

				foreach(KeyValuePair<string,WorkItem> kvp in wi.WorkItems)
				{
					AddPWI(kvp.Value);				
				}
			}
			catch (Exception)
			{
				
			}

		}


		private void m_ButtonRefresh_Click(object sender, EventArgs e)
		{
			LoadReps();
		}

		private void InitializeComponent()
		{
			this.m_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_ButtonRefresh = new System.Windows.Forms.Button();
			this.m_TableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TableLayoutPanel
			// 
			this.m_TableLayoutPanel.AutoSize = true;
			this.m_TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_TableLayoutPanel.ColumnCount = 1;
			this.m_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TableLayoutPanel.Controls.Add(this.m_ButtonRefresh, 0, 1);
			this.m_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_TableLayoutPanel.Name = "m_TableLayoutPanel";
			this.m_TableLayoutPanel.RowCount = 2;
			this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TableLayoutPanel.Size = new System.Drawing.Size(474, 273);
			this.m_TableLayoutPanel.TabIndex = 0;
			// 
			// m_ButtonRefresh
			// 
			this.m_ButtonRefresh.AutoSize = true;
			this.m_ButtonRefresh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_ButtonRefresh.Location = new System.Drawing.Point(3, 247);
			this.m_ButtonRefresh.Name = "m_ButtonRefresh";
			this.m_ButtonRefresh.Size = new System.Drawing.Size(54, 23);
			this.m_ButtonRefresh.TabIndex = 0;
			this.m_ButtonRefresh.Text = "Refresh";
			this.m_ButtonRefresh.UseVisualStyleBackColor = true;
			this.m_ButtonRefresh.Click += new System.EventHandler(this.m_ButtonRefresh_Click);
			// 
			// OpenPWIPage
			// 
			this.Controls.Add(this.m_TableLayoutPanel);
			this.Name = "OpenPWIPage";
			this.Size = new System.Drawing.Size(474, 273);
			this.m_TableLayoutPanel.ResumeLayout(false);
			this.m_TableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


	}
}
