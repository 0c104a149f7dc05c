/*
 * Runs a print preview of a report without output and lets the user browse the state entries the
 * print work item produced. OnRefresh resolves package or category nodes to their first child
 * Report, runs the job, finds the child IPrintWorkItem, and passes its State to ShowData before
 * terminating the job. ShowData fills the combo box with state keys and fills m_StateList with the
 * matching values at the same indices. Selecting an entry binds it to a data grid; when the grid
 * cannot show it, the property grid displays it instead. ListBinding resolves a binding's Source
 * attribute against a state, either as a plain key or as a list inside a DataObjectSet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using Torderel.Framework.Collections;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Interop;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	/// <summary>
	/// Zusammenfassung für PreviewStatePanel.
	/// </summary>
	public class PreviewStatePanel : AuswertungenViewPanel
	{
		/// <summary>
		/// Created in OnInit inside m_Gridpanel, which it shares with the property grid; only one
		/// of the two is visible at a time.
		/// </summary>
		private ExtendedGrid m_Grid;
		/// <summary>
		/// Runs parallel to the combo box items: entry i holds the value of the key at item i.
		/// </summary>
		private List<object> m_StateList = new List<object>();
		
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ToolStrip toolStrip1;
		private ToolStripComboBox m_ToolStripComboBoxState;
		private Panel m_Gridpanel;
		private PropertyGrid m_PropertyGrid;

		public PreviewStatePanel()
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

			base.Dispose (disposing);
		}
        protected override void OnInit()
		{
			// Das DataGridView für ein Set
			m_Grid = new ExtendedGrid();

			m_Grid.Dock = DockStyle.Fill;
			m_Grid.Visible = true;
			m_Grid.Parent = m_Gridpanel;
        }

        protected override void OnClear()
        {
        }

        protected override void OnRefresh(FileInfo fi)
		{
			OnClear();
		}

		protected override void OnRefresh(XPathNavigatorEx navi)
		{
			OnClear();
			try
			{
				if (navi.Name!="Report")
				{
					// "SelectedReports" and "Reports" nodes are replaced by their first direct
					// Report child; if there is none, navi becomes null and nothing is shown.
					// Nodes with any other name are used as they are.
					if (navi.Name=="SelectedReports" || navi.Name=="Reports") //Datei Export von Paket muss ermittelt werden
					{
						navi=navi.SelectSingleNode("./Report") as XPathNavigatorEx;
					}
				}

				if (navi!=null)
				{
					// A null workspace key gives the job no display target.
					IPrintNowWorkItem printNowWorkItem=DiagnosticsWorkItem.CreatePrintWorkitem(null);

					JobDefinition JobDef=(printNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as JobDefinition;
					// Job type PrintPreview, with NoOutput set and CreatePreviewList cleared.
					JobDef.Job=JobTypes.PrintPreview;
					JobDef.JobSub|=JobSubTypes.NoOutput;
					JobDef.JobSub&=~JobSubTypes.CreatePreviewList;
					JobDef.Node=navi;

                    (printNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).Run();

					// Only the first child work item that implements IPrintWorkItem is inspected;
					// if there is none, ShowData receives null and the list stays empty.
					Torderel.Framework.WorkItemModel.WorkItem printWI=(printNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).WorkItems.Find(delegate(Torderel.Framework.WorkItemModel.WorkItem wi ) 
						{return wi is IPrintWorkItem;});

					if (printWI!=null)
						ShowData(navi,printWI.State);
					else
						ShowData(navi,null);
                    (printNowWorkItem as Torderel.Framework.WorkItemModel.WorkItem).Terminate();
				}
			}
			catch(Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Common, ex);
			}
		}

		#region m_FnShowData
		private void ShowData(XPathNavigatorEx navireport, Torderel.Framework.StateModel.State s)
		{
			try
			{
				// Both lists are cleared together so that their indices stay aligned.
				m_StateList.Clear();
				m_ToolStripComboBoxState.Items.Clear();
				m_ToolStripComboBoxState.SelectedIndex=-1;
				if (s!=null)
				{
					foreach(string key in s)
					{ 
						m_ToolStripComboBoxState.Items.Add(key);
						m_StateList.Add(s[key]);
					}
				}
				// Selecting the first entry raises SelectedIndexChanged, which displays it; with
				// no entries the assignment throws and the catch below traces it.
				m_ToolStripComboBoxState.SelectedIndex=0;
			}
			catch(Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Common, ex);
			}
		}

		public object ListBinding(XPathNavigator navibinding, Torderel.Framework.StateModel.State state)
		{
			// Source has the form "prefix:name" or "name", and only the part after the colon is
			// used; for example, "ds:Orders[2]" gives sourceall "Orders[2]".
			string[] parts=navibinding.GetAttribute("Source","").Split(new char[]{':'});
			string sourceall="";
			string name=navibinding.GetAttribute("Name","");
			if (parts.Length==2) //kann list oder collection(dataset) sein
			{
				string prefix=parts[0];
				sourceall=parts[1];
			}
			else
			{
				sourceall = parts[0];
			}
			object sources = null;
	
			// Tabellenname ist exakt wie zurück geliefert (Genauso auch die Spaltennamen in der Tabelle)
			int bigClauseStart =sourceall.IndexOf('[');

			// A bracket after at least one character marks a list reference: "Orders[2]" gives
			// listname "Orders" and listindex "2". No bracket, or a bracket at position 0, falls
			// through to a plain state lookup.
			if (bigClauseStart>0)
			{
				string listname=sourceall.Remove(bigClauseStart);
				int bigClauseEnd =sourceall.IndexOf(']');

				string listindex=sourceall.Substring(bigClauseStart+1,bigClauseEnd-bigClauseStart-1);
				DataObjectSet mySet=state[listname] as DataObjectSet;
				if (mySet!=null)
				{
					DataObjectList MyList;

					bool bnumber=true;
					// An index made only of digits selects the list by position; any other text
					// selects it by name.
					for (int j=0;j<listindex.Length;j++)
					{
						bnumber=Char.IsNumber(listindex,j);
						if (!bnumber)
							break;
					}
					if (bnumber)
					{
						int index=Convert.ToInt32(listindex);
						MyList = mySet.DataObjectLists[index] as DataObjectList;
					}
					else
					{
						MyList = mySet.DataObjectLists[listindex] as DataObjectList;
					}
					// Stays null if the key is missing or does not hold a DataObjectSet.
					sources = MyList;
				}
			}
			else
			{
				sources = state[sourceall];
				if (sources == null)
					Helper.TraceInfo(ReportsOPCodes.Common,"State "+sourceall+" ist null oder nicht vorhanden");
			}
			return sources;
		}
		#endregion
		
		private void m_ToolStripComboBoxState_DropDown(object sender, System.EventArgs e)
		{
			
		}

		private void m_ToolStripComboBoxState_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			object o = null;
			// Index -1 after a clear leaves o null.
			if (m_ToolStripComboBoxState.SelectedIndex>=0)
				o=m_StateList[m_ToolStripComboBoxState.SelectedIndex];

			try
			{
				m_Grid.DataSource = null;
                m_Grid.DataSource = o;

                // The grid stays visible only if its DataSource is a BindingSource with a non-null
                // inner source; if it is not a BindingSource, this line throws and the catch hides
                // the grid.
                m_Grid.Visible = (m_Grid.DataSource as BindingSource).DataSource != null;
			}
			catch(Exception ex)
			{
                Helper.TraceError(ReportsOPCodes.Common, ex);
				m_Grid.Visible = false;
			}

			
			// Values the grid cannot show go to the property grid instead.
			m_PropertyGrid.Visible = !m_Grid.Visible;

			if (m_PropertyGrid.Visible)
			{
				m_PropertyGrid.SelectedObject =o;
			}
			else
			{
				m_PropertyGrid.SelectedObject = null;
			}
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_ToolStripComboBoxState = new System.Windows.Forms.ToolStripComboBox();
            this.m_Gridpanel = new System.Windows.Forms.Panel();
            this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.toolStrip1.SuspendLayout();
            this.m_Gridpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripComboBoxState});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(554, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // m_ToolStripComboBoxState
            // 
            this.m_ToolStripComboBoxState.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_ToolStripComboBoxState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ToolStripComboBoxState.DropDownWidth = 400;
            this.m_ToolStripComboBoxState.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_ToolStripComboBoxState.Name = "m_ToolStripComboBoxState";
            this.m_ToolStripComboBoxState.Size = new System.Drawing.Size(321, 25);
            this.m_ToolStripComboBoxState.SelectedIndexChanged += new System.EventHandler(this.m_ToolStripComboBoxState_SelectedIndexChanged);
            this.m_ToolStripComboBoxState.DropDown += new System.EventHandler(this.m_ToolStripComboBoxState_DropDown);
            // 
            // m_Gridpanel
            // 
            this.m_Gridpanel.Controls.Add(this.m_PropertyGrid);
            this.m_Gridpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Gridpanel.Location = new System.Drawing.Point(0, 25);
            this.m_Gridpanel.Name = "m_Gridpanel";
            this.m_Gridpanel.Size = new System.Drawing.Size(554, 514);
            this.m_Gridpanel.TabIndex = 1;
            // 
            // m_PropertyGrid
            // 
            this.m_PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_PropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.m_PropertyGrid.Name = "m_PropertyGrid";
            this.m_PropertyGrid.Size = new System.Drawing.Size(554, 514);
            this.m_PropertyGrid.TabIndex = 0;
            this.m_PropertyGrid.Visible = false;
            // 
            // PreviewDataPanel
            // 
            this.Controls.Add(this.m_Gridpanel);
            this.Controls.Add(this.toolStrip1);
            this.Name = "PreviewDataPanel";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.m_Gridpanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
