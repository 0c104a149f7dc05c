/*
 * Shows stored report packages from the database in a filterable grid and exports the checked ones
 * as print jobs. Init runs from OnCreateControl. It loads a packages table and a table of mandate
 * areas, binds them to the grid and to a combo box, and restores the user's settings from
 * DiagnosticsWorkItem.Settings. The two checkboxes rebuild a RowFilter on the packages view.
 * Selecting rows publishes their package XML as DiagnosticsWorkItem.CurrentSelection, and checking
 * rows enables export. Export takes its context from the combo's row, then for each checked
 * package merges the package into a report tree, runs a PrintWorkItem and writes the collected
 * messages to a text log in the export folder.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Torderel.Framework.Messages;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Workflow;
using Torderel.Irw.SystemComponents.Data.Interface;
#endregion

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	/// <summary>
	/// Summary description for PaketePage.
	/// </summary>
	public class PaketePage : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Supplies settings, services, context and report server. It must be assigned before the
		/// page is first created, because Init reads it from OnCreateControl.
		/// </summary>
		private DiagnosticsWorkItem m_DiagnosticsWorkItem;
		/// <summary>
		/// Created in Init, not by the designer, so it is null before then; SaveSettings and the
		/// history checkbox handler check for that.
		/// </summary>
		private Torderel.Framework.Windows.Controls.ExtendedGrid m_Grid;
		/// <summary>
		/// Bound to the MandBerBereich table; its selected row decides the context that every
		/// export uses.
		/// </summary>
		private Torderel.Framework.Windows.Controls.ExtendedGridComboBox m_BerMandCombobox;

		/// <summary>
		/// Non-blank only during one export started by ButtonExportJob_Click. While set, GetJobType
		/// returns ExportFromRepositoryJob and the path is passed on as the job variable
		/// PrintJobFilename.
		/// </summary>
		private string m_ExportJobFilename;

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

		/// <summary>
		/// Uses an as-cast, so this is null when the work item's server is of another type.
		/// </summary>
		public ReportServer ReportServer
		{
			get
			{
				return m_DiagnosticsWorkItem.ReportServer as ReportServer;
			}
		}

		/// <summary>
		/// Table "Pakete" must be index 0, because BuildFilter and the grid address it as
		/// Tables[0]; "MandBerBereich" feeds the combo box. Both tables are added in Init.
		/// </summary>
		private DataSet m_DataSet = new DataSet();
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel;
		private System.Windows.Forms.CheckBox m_CheckBoxAlleMandanten;
		private System.Windows.Forms.CheckBox m_CheckBoxOhneHistorie;
		private System.Windows.Forms.FlowLayoutPanel m_FlowLayoutPanelFilter;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanelExport;
		private System.Windows.Forms.ToolStripButton m_ToolStripButtonExport;
		private System.Windows.Forms.ToolStripTextBox m_ToolStripTextBoxFolder;
		private System.Windows.Forms.ToolStripComboBox m_ToolStripComboBoxExport;
		private System.Windows.Forms.ToolStripButton m_ToolStripButtonFolder;
		private myToolstrip m_ToolStrip;
		private System.Windows.Forms.ToolStripButton m_ToolStripButtonExportJob;

		public PaketePage()
		{
			// required for Windows.Forms Class Composition Designer support
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The reference is cleared whether or not disposing is true.
			if (m_DiagnosticsWorkItem != null)
			{
				m_DiagnosticsWorkItem = null;
			}
			base.Dispose( disposing );
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Init needs DiagnosticsWorkItem, so it runs here rather than in the constructor.
			Init();
		}

		/// <summary>
		/// Writes the checkbox states, folder text, export type and grid layout back to the work
		/// item's settings. The export type is kept unchanged when nothing is selected, and the
		/// grid layout is saved only once the grid exists.
		/// </summary>
		private void SaveSettings()
		{
			DiagnosticsWorkItem.Settings.PaketeAlleMandanten = m_CheckBoxAlleMandanten.Checked;
			DiagnosticsWorkItem.Settings.PaketeOhneHisorie = m_CheckBoxOhneHistorie.Checked;
			DiagnosticsWorkItem.Settings.ExportFolder = m_ToolStripTextBoxFolder.Text;
			if (m_ToolStripComboBoxExport.SelectedItem != null)
			{
				DiagnosticsWorkItem.Settings.ExportType = m_ToolStripComboBoxExport.SelectedItem.ToString();
			}
			if (m_Grid != null)
			{
				DiagnosticsWorkItem.Settings.PaketeGridSettings = m_Grid.SaveSettings(m_Grid);
			}
		}

		private void Init()
		{
			m_ToolStripButtonExport.Enabled = false;
			// Falls back to C:\ and PDF when nothing is stored; this replaces the designer's
			// default folder text.
			m_ToolStripTextBoxFolder.Text = DiagnosticsWorkItem.Settings.ExportFolder ?? "C:\\";
			m_ToolStripComboBoxExport.SelectedItem = DiagnosticsWorkItem.Settings.ExportType ?? "PDF";
			// Setting Checked can fire the CheckedChanged handlers here; they have no effect yet,
			// because BuildFilter returns while no table exists and m_Grid is still null.
			m_CheckBoxAlleMandanten.Checked = DiagnosticsWorkItem.Settings.PaketeAlleMandanten;
			m_CheckBoxOhneHistorie.Checked = DiagnosticsWorkItem.Settings.PaketeOhneHisorie;

			// The tables must exist before LoadReps fills them. LoadReps also calls BuildFilter,
			// which reads the checkbox states just restored.
			m_DataSet.Tables.Add("Pakete");
			m_DataSet.Tables.Add("MandBerBereich");
			LoadReps();

			m_Grid = new ExtendedGrid();
			m_Grid.Dock = DockStyle.Fill;
			m_Grid.Visible = true;
			m_Grid.Parent = m_TableLayoutPanel;
			// RowCount is 3, so the grid lands in row 2, the row sized at 100 percent.
			m_TableLayoutPanel.SetRow(m_Grid,m_TableLayoutPanel.RowCount-1);
			m_Grid.DataSource = m_DataSet.Tables[0].DefaultView;
			m_Grid.FilterVisible = true;
			m_Grid.Key = "{334D1221-A5C2-4f3e-9B07-A01E33156C0E}";
			m_Grid.ShowCheckBoxColumn = true;
			// Checking or unchecking rows drives the enabled state of both export buttons.
			m_Grid.CheckBoxColumnCellsUpdated += new EventHandler<EventArgs>(Grid_CheckBoxColumnCellsUpdated); 
			if (DiagnosticsWorkItem.Settings.PaketeGridSettings != null)
			{
				m_Grid.LoadSettings(m_Grid,DiagnosticsWorkItem.Settings.PaketeGridSettings);
			}
			m_Grid.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(Grid_SelectionChanged);
			// The version columns are hidden when the history filter shows only rows with
			// DelVersion at Int32.MaxValue.
			m_Grid.GetColumn(0,"DelVersion").Visible = !m_CheckBoxOhneHistorie.Checked;
			m_Grid.GetColumn(0,"InsVersion").Visible = !m_CheckBoxOhneHistorie.Checked;


			m_BerMandCombobox = new ExtendedGridComboBox();
			m_BerMandCombobox.Visible = true;
			m_BerMandCombobox.Parent = m_FlowLayoutPanelFilter;
			m_BerMandCombobox.ColumnHeadersVisible = true;
			m_BerMandCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_BerMandCombobox.AutoSize = true;
			// Items display as joined values, e.g. BerNr 3, MandNr 12, WJ 5 and Name N show as "3,
			// 12, 5, N".
			m_BerMandCombobox.SetDisplayMembers(new string[] {"BerNr","MandNr","WJ","Name"},", ");
			m_BerMandCombobox.Width = 300;
			m_BerMandCombobox.DataSource = m_DataSet.Tables["MandBerBereich"].DefaultView;
			// Preselects the first area so that export has a context without a user choice; an
			// empty table leaves nothing selected, and export then returns at once.
			if (m_DataSet.Tables["MandBerBereich"].DefaultView.Count > 0)
				m_BerMandCombobox.SelectedItem = m_DataSet.Tables["MandBerBereich"].DefaultView[0];
			// Forces the drop-down control to exist so that its grouping can be configured below.
			m_BerMandCombobox.CreateControl();
			m_BerMandCombobox.DropDownControl.AllowGroupBy = true;
			m_BerMandCombobox.DropDownControl.AddGroupByColumns(0,new Torderel.Framework.Windows.Controls.ColumnSort[] { new Torderel.Framework.Windows.Controls.ColumnSort("BerNr"),
				new Torderel.Framework.Windows.Controls.ColumnSort("MandNr"), new Torderel.Framework.Windows.Controls.ColumnSort("WJ")});
			m_BerMandCombobox.DropDownControl.GroupByBoxVisible = false;
			// Hooked last, so the preselection above does not raise this handler.
			m_BerMandCombobox.SelectedItemChanged += new System.EventHandler(BerMandCombobox_SelectedItemChanged);


		}

		/// <summary>
		/// Both buttons are enabled only while at least one row is checked, and the tooltip shows
		/// the count, e.g. "Export von 3 Paketen".
		/// </summary>
		private void Grid_CheckBoxColumnCellsUpdated(object sender, EventArgs e)
		{
			if (m_Grid.CheckedData.Rows.Count == 0)
			{
				m_ToolStripButtonExport.Enabled = false;
				m_ToolStripButtonExportJob.Enabled = false;
				m_ToolStripButtonExport.ToolTipText = "Export";
			}
			else
			{
				m_ToolStripButtonExportJob.Enabled = true;
				m_ToolStripButtonExport.Enabled = true;
				m_ToolStripButtonExport.ToolTipText = "Export von " + m_Grid.CheckedData.Rows.Count + " Paketen";
			}
		}
		/// <summary>
		/// Saves settings, then builds a fresh XML document with a /Reports/SelectedReports node
		/// that holds each selected row's package data. An empty selection leaves the previous
		/// CurrentSelection unchanged.
		/// </summary>
		private void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SaveSettings();
			if (e.Selection.Rows.Count > 0)
			{
				XmlDocumentEx xml = new XmlDocumentEx(this.DiagnosticsWorkItem.ReportServer,this.DiagnosticsWorkItem.Variablen);
				XPathNavigatorEx reports = xml.CreateNavigator() as XPathNavigatorEx;
				reports = reports.AppendChilds("/Reports/SelectedReports") as XPathNavigatorEx;
				foreach (GridRow gr in e.Selection.Rows)
				{
					// A row may bind either an IReportPackage or a DataRowView from the Pakete
					// table; both paths yield the Data and Application values.
					IReportPackage pack = gr.BindedObject as IReportPackage;
					string packstring = "";
					string application = "";
					if (pack != null)
					{
						packstring = pack.Data.ToString();
						application = pack.Application;
					}
					else
					{
						DataRowView drv = gr.BindedObject as DataRowView;
						if (drv != null)
						{
							packstring = drv.Row["Data"].ToString();
							application = drv.Row["Application"].ToString();
						}
					}
					// Rows without package data add nothing to the selection.
					if ((! String.IsNullOrEmpty(packstring)))
					{
						using(XmlReader reader = XmlReader.Create(new StringReader(packstring)))
						{
							reports.AppendChild(reader);
						}
						if(!string.IsNullOrEmpty(application))
						{
							// The application name is added as an attribute through the same
							// navigator that received the package XML.
							reports.CreateAttribute("","Application","",application);
						}
					}
				}
				this.DiagnosticsWorkItem.CurrentSelection = reports;
			}
		}

		/// <summary>
		/// Resolves a context for the selected area. When the area's client or consult differs from
		/// the current context, a new context comes from the CreateContextBmj service. Otherwise
		/// the current context is cloned.
		/// </summary>
		private void BerMandCombobox_SelectedItemChanged(object sender, System.EventArgs e)
		{
			DataRowView drv = m_BerMandCombobox.SelectedItem as DataRowView;
			if (drv == null)
				return;

			int wj = 0;
			int ber = 0;
			int mand = 0;
			int rechlzweckx = 0;
			int mdtidx = (int)drv["MdtId"];
			wj = (int)drv["WJ"];
			ber = (int)drv["BerNr"];
			mand = (int)drv["MandNr"];
			Object rezweCount = drv["Rechnungslegungszweck"];
			// The value is used only when it arrives as a byte; any other type, including DBNull,
			// leaves 0.
			if (rezweCount is byte)
				rechlzweckx = (byte)rezweCount;
			Torderel.Irw.Kernel.Context context;
			if (this.DiagnosticsWorkItem.Context.Client != mand || this.DiagnosticsWorkItem.Context.Consult != ber)
			{
				IDataAccessService dataAccessService = DiagnosticsWorkItem.Services.Get<Torderel.Irw.SystemComponents.Data.Interface.IDataAccessService>();
				InvokeServices invokeServices = new InvokeServices(DiagnosticsWorkItem.Services);
 				// The service method is called by its full name through InvokeServices, with the
 				// database info, BerNr, MandNr and WJ in that order.
 				context = invokeServices.ExecuteMethod("Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface.IContextService.CreateContextBmj", new object[] {DiagnosticsWorkItem.Context.DatabaseInfo, ber, mand, wj}) as Torderel.Irw.Kernel.Context;
				context.Rechnungslegungszweck = (short) rechlzweckx;
			}
			else
			{
				context = (Torderel.Irw.Kernel.Context)DiagnosticsWorkItem.Context.Clone();
			}
		}

		/// <summary>
		/// Loads every package joined to its management data, sorted by area, mandate, year and
		/// version. It applies the current filter, then loads the distinct mandate areas with
		/// RecyclerNr 0.
		/// </summary>
		private void LoadReps()
		{
			ISqlDataAccessService dataAccessService = DiagnosticsWorkItem.Services.Get<Torderel.Irw.SystemComponents.Data.Interface.ISqlDataAccessService>();
			IDataReader r = dataAccessService.ExecuteReader(DiagnosticsWorkItem.Context.DatabaseInfo,
				"Select verw.BerNr,verw.MandNr,verw.Name,pakete.WJ, InsVersion, DelVersion, pakete.Username, pakete.Application, pakete.Name as Paketname, Version, DateChanged, Data,pakete.mdtid as mdtid from [TORDEREL].[u_irw_ReportPackage] as pakete " +
				"left outer join [TORDEREL].v_irw_VerwaltBM as verw on(verw.mdtid=pakete.mdtid )order by verw.BerNr,verw.MandNr,pakete.wj,pakete.mdtid,pakete.insversion,pakete.delversion,pakete.application,pakete.name");
			m_DataSet.Load(r,LoadOption.OverwriteChanges,(DataTable) m_DataSet.Tables["Pakete"]);
			BuildFilter();
			// The sort by BerNr, MandNr, WJ matches the grouping columns set on the combo's
			// drop-down.
			string statement = "SELECT distinct [MdtId],[WJ],[WjId],[BerNr],[MandNr],[Jahr],[ZmsdNr],[WjBeg],[WjEnd],[Name],[Mandantenname],[BezBereichKurz],[Rechnungslegungszweck],[BeschreibenderTextBilanz] FROM [TORDEREL].[v_irw_VerwaltMdtBereich] where [RecyclerNr]=0 order by BerNr,MandNr,WJ";
			r = dataAccessService.ExecuteReader(DiagnosticsWorkItem.Context.DatabaseInfo, statement);
			m_DataSet.Load(r,LoadOption.OverwriteChanges,(DataTable) m_DataSet.Tables["MandBerBereich"]);
		}

		private void m_CheckBoxAlleMandanten_CheckedChanged(object sender, System.EventArgs e)
		{
			BuildFilter();
		}
		/// <summary>
		/// Combines up to two conditions with "and". With Alle Mandanten unchecked and Ohne
		/// Historie checked, and MdtId 17 in the context, the filter is "MdtId=17 and
		/// DelVersion=2147483647 ". With neither condition the filter is empty and shows all rows.
		/// </summary>
		private void BuildFilter()
		{
			// The checkbox handlers can fire before Init has added any table.
			if (m_DataSet.Tables.Count == 0)
				return;
			string filter = "";
			if (!m_CheckBoxAlleMandanten.Checked)
				filter += String.Format((String.IsNullOrEmpty(filter)?"":"and ")+"MdtId={0} ",DiagnosticsWorkItem.Context.MdtId);
			if (m_CheckBoxOhneHistorie.Checked)
				filter += String.Format((String.IsNullOrEmpty(filter)?"":"and ")+"DelVersion={0} ",Int32.MaxValue);
			m_DataSet.Tables[0].DefaultView.RowFilter = filter;
		}

		private void m_CheckBoxOhneHistorie_CheckedChanged(object sender, System.EventArgs e)
		{
			BuildFilter();
			if (m_Grid != null)
			{
				m_Grid.GetColumn(0,"DelVersion").Visible = !m_CheckBoxOhneHistorie.Checked;
				m_Grid.GetColumn(0,"InsVersion").Visible = !m_CheckBoxOhneHistorie.Checked;
			}
		}

		private void RunPaket()
		{
		}

		private void m_ToolStripButtonExport_Click(object sender, System.EventArgs e)
		{
			SaveSettings();
			// Without a selected area row nothing is exported.
			DataRowView drv = m_BerMandCombobox.SelectedItem as DataRowView;
			if (drv == null)
				return;

			int mdtid = 0;
			int wj = 0;
			int ber = 0;
			int mand = 0;
			int rechlzweckx = 0;
			int mdtidx = (int)drv["MdtId"];
			wj = (int)drv["WJ"];
			ber = (int)drv["BerNr"];
			mand = (int)drv["MandNr"];
			Object rezweCount = drv["Rechnungslegungszweck"];
			if (rezweCount is byte)
				rechlzweckx = (byte)rezweCount;
			Torderel.Irw.Kernel.Context context;
			// Same context choice as in BerMandCombobox_SelectedItemChanged: a new context for
			// another client or consult, otherwise a clone.
			if (this.DiagnosticsWorkItem.Context.Client != mand || this.DiagnosticsWorkItem.Context.Consult != ber)
			{
				IDataAccessService dataAccessService = DiagnosticsWorkItem.Services.Get<Torderel.Irw.SystemComponents.Data.Interface.IDataAccessService>();
				InvokeServices invokeServices = new InvokeServices(DiagnosticsWorkItem.Services);
				context = invokeServices.ExecuteMethod("Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface.IContextService.CreateContextBmj", new object[] {DiagnosticsWorkItem.Context.DatabaseInfo, ber, mand, wj}) as Torderel.Irw.Kernel.Context;
				context.Rechnungslegungszweck = (short) rechlzweckx;
			}
			else
			{
				context = (Torderel.Irw.Kernel.Context)DiagnosticsWorkItem.Context.Clone();
			}

			// Each checked package becomes its own print job with its own log file.
			foreach (GridRow gr in m_Grid.CheckedData.Rows)
			{
				IReportPackage pack = gr.BindedObject as IReportPackage;
				string packstring = "";
				string application = "";
				if (pack != null)
				{
					packstring = pack.Data.ToString();
					application = pack.Application;
					mdtid = pack.MdtId;
					wj = pack.WJ;
				}
				else
				{
					DataRowView drv1 = gr.BindedObject as DataRowView;
					if (drv1 != null)
					{
						packstring = drv1.Row["Data"].ToString();
						application = drv1.Row["Application"].ToString();
					}
				}
				if ((! String.IsNullOrEmpty(packstring)))
				{
					XPathNavigatorEx testreports = null;
					if(!string.IsNullOrEmpty(application))
					{
						// Loads the application's Common report tree and appends a testreports
						// child under /Reports. It then gives both navigators' documents the same
						// report server and the same BaseVariablen, so that the merge and the job
						// share those variables.
						XmlDocumentEx xml = ReportServer.GetReportNavigable("Common",application) as XmlDocumentEx;
						XPathNavigatorEx nav = (XPathNavigatorEx) xml.CreateNavigator();
						testreports = (XPathNavigatorEx)((XPathNavigator)nav).SelectSingleNode("/Reports");
						testreports = (XPathNavigatorEx)testreports.AppendChilds("testreports");
						nav.DocEx.ReportServer = ReportServer;
						nav.DocEx.Variablen = new BaseVariablen(testreports);
						testreports.DocEx.ReportServer = nav.DocEx.ReportServer;
						testreports.DocEx.Variablen = nav.DocEx.Variablen;
						testreports.Variablen = nav.DocEx.Variablen;
						// Fills the shared variables with defaults for the chosen context before
						// the package is merged.
						DiagnosticsWorkItem.DefaultVariablenService.Get(context,nav.DocEx.Variablen,DiagnosticsWorkItem);
						ReportMerge.ExtendPackage(packstring,((XPathNavigator)nav).SelectSingleNode("/Reports"),testreports, false);
					}
					else
					{
						// Leaves the whole handler, so no checked row after a package without an
						// application is processed.
						return;
					}
					WorkItem printWorkItem = this.DiagnosticsWorkItem.WorkItemManager.GetWorkItem(this.DiagnosticsWorkItem,"Torderel.Irw.SystemComponents.Reports.PrintWorkItem");
					(printWorkItem as PrintWorkItem).Context = context;
					JobDefinition myJobDef = new JobDefinition();
					myJobDef.Node = ((XPathNavigator)testreports).SelectSingleNode("Reports");
					myJobDef.Variablen = testreports.Variablen;
					myJobDef.Variablen["PrintJobFilename"] = m_ExportJobFilename;
					// Throws ApplicationException when the combo text is not one of the five
					// supported types.
					myJobDef.Job = GetJobType();

					myJobDef.DataMode = Interface.DataModes.Night;
					myJobDef.JobSub = Interface.JobSubTypes.ManualStart;
					myJobDef.Application = application;
					if (string.IsNullOrWhiteSpace(myJobDef.Application))
					{
						// An application name made only of whitespace passes the check above and
						// is replaced by bilanz here.
						myJobDef.Application = "bilanz";
					}
					myJobDef.MessageManager = DiagnosticsWorkItem.Services.Get<IMessageManager>();
					myJobDef.MessageCollection =  myJobDef.MessageManager.CreateMessageCollection();
					myJobDef.Server = testreports.DocEx.ReportServer;
					IPrintManagerFactory printManagerFactory = DiagnosticsWorkItem.Services.Get<IPrintManagerFactory>();
					// The manager is started, then the job, then duplicate 0. The End calls
					// further down close them in the reverse order.
					myJobDef.PrintManager = printManagerFactory.Create(PrintManagerType.IrwPrint, myJobDef);
					myJobDef.PrintManager.ActivWindowForExportFileDialog = this;
					myJobDef.PrintManager.StartManager();
					myJobDef.PrintManager.StartJob(myJobDef);
					myJobDef.PrintManager.StartOriginalDuplicate(myJobDef, 0);
					(printWorkItem as PrintWorkItem).JobDefinition = myJobDef;
					myJobDef.PrintManager.Settings.BuildLogicExportFilename = true;
					myJobDef.PrintManager.Settings.DruckAuftraegeZusammmenhalten = true;
					myJobDef.PrintManager.Settings.PDFExportGesamtDoku = 1;
					myJobDef.PrintManager.Settings.ExportAuswertungenUserSettings.CheckDialogSpeichernUnterAnzeigen = true;
					myJobDef.PrintManager.Settings.ExportAuswertungenUserSettings.CheckFilenameAdd = false;
					myJobDef.PrintManager.Settings.ExportAuswertungenUserSettings.CheckFileWriteOver = true;

					// Index 0 holds the target folder and index 4 holds an XPath naming
					// expression, e.g. consult 3, client 12, year 5, application bilanz and report
					// A give "3_12_5_bilanz_A".
					myJobDef.PrintManager.Settings.ExportPaketStringarray[0] = m_ToolStripTextBoxFolder.Text;
					myJobDef.PrintManager.Settings.ExportPaketStringarray[4] = "concat($Consult,'_',$Client,'_',$Year,'_','" + application +  "','_',@Name)";
					myJobDef.PrintManager.Settings.ExportItemStringarray[0] = m_ToolStripTextBoxFolder.Text;
					myJobDef.PrintManager.Settings.ExportItemStringarray[4] = "concat($Consult,'_',$Client,'_',$Year,'_','" + application + "','_',@Name)";
					// The log name comes from the same expression evaluated on the Reports node.
					// Invalid file-name characters become 'x', and the extension becomes .txt,
					// which also replaces any text after a final dot. Invalid path characters in
					// the combined path also become 'x', so "3_12_5_bilanz_A/B" ends as
					// "3_12_5_bilanz_AxB.txt" in the folder.
					string destination = XPathExpressionEx.EvalExpressionToString((XPathNavigatorEx) ((XPathNavigator)testreports).SelectSingleNode("Reports"),myJobDef.PrintManager.Settings.ExportPaketStringarray[4]);
					foreach (char c in Path.GetInvalidFileNameChars())
					{
						destination = destination.Replace(c, 'x');
					}
					destination = Path.Combine(m_ToolStripTextBoxFolder.Text,Path.ChangeExtension(destination,"txt"));
					foreach (char c in Path.GetInvalidPathChars())
					{
						destination = destination.Replace(c, 'x');
					}
					// Runs the job synchronously from this handler; CurrentSelection then points
					// at the job's Reports node.
					printWorkItem.Run();
					this.DiagnosticsWorkItem.CurrentSelection = myJobDef.Node;

					IMessageObject messageObject = myJobDef.MessageManager.CreateMessageObject("");
					IMessageCollection col = myJobDef.MessageManager.CreateMessageCollection();
					IMessageCollection messages = myJobDef.MessageManager.CreateMessageCollection();
					int affected = 0;
					int skipped = 0;
					int warned = 0;
					int error = 0;
					(printWorkItem as PrintWorkItem).GetCollection(col,messageObject.Messages,ref affected,ref skipped,ref warned , ref error,false);
					string logstring = DoMessages(col);
					using (StreamWriter writer = File.CreateText(destination))
					{
						writer.Write(logstring as String);
					}
					// Ends the duplicate and the job, terminates the work item unless it has
					// already terminated, and releases this row's document and variables.
					myJobDef.PrintManager.EndOriginalDuplicate(myJobDef,0);
					myJobDef.PrintManager.EndJob(myJobDef);
					if(printWorkItem.Status != WorkItemStatus.Terminated)
						(printWorkItem as PrintWorkItem).Terminate();
					Helper.DisposeIDisposable(testreports.DocEx);
					Helper.DisposeIDisposable(myJobDef.Variablen);
				}
			}
			// The context is released after all rows.
			Helper.DisposeIDisposable(context);
		}

		/// <summary>
		/// Flattens messages depth-first into one line per message, "Title Severity: text", with
		/// each message's children following it. On an exception the error is traced and the text
		/// built so far is returned.
		/// </summary>
		private string DoMessages(IMessageCollection collection)
		{
			string ret = "";
			try
			{
				foreach (IMessageObject messagesRow in collection)
				{
					ret += messagesRow.Title + " " + messagesRow.Severity + ": "+ messagesRow.TextWithReplacedParameters;
					ret += Environment.NewLine;
					ret += DoMessages(messagesRow.Messages);
				}
			}
			catch (System.Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Common,ex);
				return ret;
			}
			return ret;
		}

		/// <summary>
		/// A pending job file name takes priority over the chosen format; otherwise the combo text
		/// maps to the matching job type.
		/// </summary>
		private JobTypes GetJobType()
		{
			if (!string.IsNullOrWhiteSpace((m_ExportJobFilename)))
			{
				return JobTypes.ExportFromRepositoryJob;
			}

			switch (m_ToolStripComboBoxExport.SelectedItem.ToString())
			{
				case "XML":
					return JobTypes.XML;
				case "TXT":
					return JobTypes.TXT;
				case "PDF":
					return JobTypes.PDF;
				case "RTF":
					return JobTypes.RTF;
				case "XLS":
					return JobTypes.XLS;
				default:
					throw new ApplicationException("unsupported JobType");

			}
		}

		/// <summary>
		/// The dialog starts at the current folder text. Settings are saved even when the dialog is
		/// cancelled.
		/// </summary>
		private void m_ToolStripButtonFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog d = new FolderBrowserDialog();
			d.ShowNewFolderButton = true;
			d.Description = "Bitte das Export Verzeichnis auswählen";
			d.SelectedPath = m_ToolStripTextBoxFolder.Text;
			if (d.ShowDialog(this) == DialogResult.OK)
			{
				m_ToolStripTextBoxFolder.Text = d.SelectedPath;
			}
			SaveSettings();
		}

		/// <summary>
		/// Asks for a target file, by default jobfile.xml, and runs one export in job-file mode.
		/// The finally block clears the file name even if the export throws, so later exports use
		/// the chosen format again.
		/// </summary>
		private void ButtonExportJob_Click(object sender, EventArgs e)
		{
			var fileDialog = new SaveFileDialog();

			fileDialog.OverwritePrompt = true;
			fileDialog.Title = "Save Reportjobfile as";
			fileDialog.AddExtension = true;
			fileDialog.DefaultExt = "xml";
			fileDialog.FileName = "jobfile";
			fileDialog.Filter = "xml files (*.xml)|*.xml";

			if (fileDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					m_ExportJobFilename = fileDialog.FileName;
					m_ToolStripButtonExport_Click(null, EventArgs.Empty);
				}
				finally
				{
					m_ExportJobFilename = null;
				}
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaketePage));
			this.m_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_FlowLayoutPanelFilter = new System.Windows.Forms.FlowLayoutPanel();
			this.m_CheckBoxAlleMandanten = new System.Windows.Forms.CheckBox();
			this.m_CheckBoxOhneHistorie = new System.Windows.Forms.CheckBox();
			this.m_TableLayoutPanelExport = new System.Windows.Forms.TableLayoutPanel();
			this.m_ToolStrip = new Torderel.Irw.SystemComponents.Reports.Diagnostics.myToolstrip();
			this.m_ToolStripComboBoxExport = new System.Windows.Forms.ToolStripComboBox();
			this.m_ToolStripTextBoxFolder = new System.Windows.Forms.ToolStripTextBox();
			this.m_ToolStripButtonFolder = new System.Windows.Forms.ToolStripButton();
			this.m_ToolStripButtonExport = new System.Windows.Forms.ToolStripButton();
			this.m_ToolStripButtonExportJob = new System.Windows.Forms.ToolStripButton();
			this.m_TableLayoutPanel.SuspendLayout();
			this.m_FlowLayoutPanelFilter.SuspendLayout();
			this.m_TableLayoutPanelExport.SuspendLayout();
			this.m_ToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_TableLayoutPanel
			// 
			this.m_TableLayoutPanel.AutoSize = true;
			this.m_TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_TableLayoutPanel.ColumnCount = 1;
			this.m_TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TableLayoutPanel.Controls.Add(this.m_FlowLayoutPanelFilter, 0, 1);
			this.m_TableLayoutPanel.Controls.Add(this.m_TableLayoutPanelExport, 0, 0);
			this.m_TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.m_TableLayoutPanel.Name = "m_TableLayoutPanel";
			this.m_TableLayoutPanel.RowCount = 3;
			this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TableLayoutPanel.Size = new System.Drawing.Size(474, 273);
			this.m_TableLayoutPanel.TabIndex = 0;
			// 
			// m_FlowLayoutPanelFilter
			// 
			this.m_FlowLayoutPanelFilter.AutoSize = true;
			this.m_FlowLayoutPanelFilter.Controls.Add(this.m_CheckBoxAlleMandanten);
			this.m_FlowLayoutPanelFilter.Controls.Add(this.m_CheckBoxOhneHistorie);
			this.m_FlowLayoutPanelFilter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_FlowLayoutPanelFilter.Location = new System.Drawing.Point(3, 34);
			this.m_FlowLayoutPanelFilter.Name = "m_FlowLayoutPanelFilter";
			this.m_FlowLayoutPanelFilter.Size = new System.Drawing.Size(468, 23);
			this.m_FlowLayoutPanelFilter.TabIndex = 1;
			// 
			// m_CheckBoxAlleMandanten
			// 
			this.m_CheckBoxAlleMandanten.AutoSize = true;
			this.m_CheckBoxAlleMandanten.Checked = true;
			this.m_CheckBoxAlleMandanten.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_CheckBoxAlleMandanten.Location = new System.Drawing.Point(3, 3);
			this.m_CheckBoxAlleMandanten.Name = "m_CheckBoxAlleMandanten";
			this.m_CheckBoxAlleMandanten.Size = new System.Drawing.Size(100, 17);
			this.m_CheckBoxAlleMandanten.TabIndex = 0;
			this.m_CheckBoxAlleMandanten.Text = "Alle Mandanten";
			this.m_CheckBoxAlleMandanten.UseVisualStyleBackColor = true;
			this.m_CheckBoxAlleMandanten.CheckedChanged += new System.EventHandler(this.m_CheckBoxAlleMandanten_CheckedChanged);
			// 
			// m_CheckBoxOhneHistorie
			// 
			this.m_CheckBoxOhneHistorie.AutoSize = true;
			this.m_CheckBoxOhneHistorie.Location = new System.Drawing.Point(109, 3);
			this.m_CheckBoxOhneHistorie.Name = "m_CheckBoxOhneHistorie";
			this.m_CheckBoxOhneHistorie.Size = new System.Drawing.Size(115, 17);
			this.m_CheckBoxOhneHistorie.TabIndex = 0;
			this.m_CheckBoxOhneHistorie.Text = "Ohne Historie___X";
			this.m_CheckBoxOhneHistorie.UseVisualStyleBackColor = true;
			this.m_CheckBoxOhneHistorie.CheckedChanged += new System.EventHandler(this.m_CheckBoxOhneHistorie_CheckedChanged);
			// 
			// m_TableLayoutPanelExport
			// 
			this.m_TableLayoutPanelExport.AutoSize = true;
			this.m_TableLayoutPanelExport.ColumnCount = 1;
			this.m_TableLayoutPanelExport.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TableLayoutPanelExport.Controls.Add(this.m_ToolStrip, 0, 0);
			this.m_TableLayoutPanelExport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TableLayoutPanelExport.Location = new System.Drawing.Point(3, 3);
			this.m_TableLayoutPanelExport.Name = "m_TableLayoutPanelExport";
			this.m_TableLayoutPanelExport.RowCount = 1;
			this.m_TableLayoutPanelExport.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TableLayoutPanelExport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_TableLayoutPanelExport.Size = new System.Drawing.Size(468, 25);
			this.m_TableLayoutPanelExport.TabIndex = 2;
			// 
			// m_ToolStrip
			// 
			this.m_ToolStrip.AllowMerge = false;
			this.m_ToolStrip.BackColor = System.Drawing.Color.Transparent;
			this.m_ToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_ToolStripComboBoxExport,
            this.m_ToolStripTextBoxFolder,
            this.m_ToolStripButtonFolder,
            this.m_ToolStripButtonExport,
            this.m_ToolStripButtonExportJob});
			this.m_ToolStrip.Location = new System.Drawing.Point(0, 0);
			this.m_ToolStrip.Name = "m_ToolStrip";
			this.m_ToolStrip.Padding = new System.Windows.Forms.Padding(0);
			this.m_ToolStrip.Size = new System.Drawing.Size(468, 25);
			this.m_ToolStrip.Stretch = true;
			this.m_ToolStrip.TabIndex = 4;
			this.m_ToolStrip.Text = "toolStrip1";
			// 
			// m_ToolStripComboBoxExport
			// 
			this.m_ToolStripComboBoxExport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ToolStripComboBoxExport.Items.AddRange(new object[] {
            "PDF",
            "XML",
            "TXT",
            "RTF",
            "XLS"});
			this.m_ToolStripComboBoxExport.Name = "m_ToolStripComboBoxExport";
			this.m_ToolStripComboBoxExport.Size = new System.Drawing.Size(100, 25);
			// 
			// m_ToolStripTextBoxFolder
			// 
			this.m_ToolStripTextBoxFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.m_ToolStripTextBoxFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			this.m_ToolStripTextBoxFolder.Name = "m_ToolStripTextBoxFolder";
			this.m_ToolStripTextBoxFolder.Size = new System.Drawing.Size(250, 25);
			this.m_ToolStripTextBoxFolder.Text = "d:\\Export";
			// 
			// m_ToolStripButtonFolder
			// 
			this.m_ToolStripButtonFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ToolStripButtonFolder.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripButtonFolder.Image")));
			this.m_ToolStripButtonFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ToolStripButtonFolder.Name = "m_ToolStripButtonFolder";
			this.m_ToolStripButtonFolder.Size = new System.Drawing.Size(23, 22);
			this.m_ToolStripButtonFolder.Text = "Exportverzeichnis";
			this.m_ToolStripButtonFolder.Click += new System.EventHandler(this.m_ToolStripButtonFolder_Click);
			// 
			// m_ToolStripButtonExport
			// 
			this.m_ToolStripButtonExport.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.m_ToolStripButtonExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ToolStripButtonExport.Image = ((System.Drawing.Image)(resources.GetObject("m_ToolStripButtonExport.Image")));
			this.m_ToolStripButtonExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ToolStripButtonExport.Name = "m_ToolStripButtonExport";
			this.m_ToolStripButtonExport.Size = new System.Drawing.Size(23, 22);
			this.m_ToolStripButtonExport.Text = "Export";
			this.m_ToolStripButtonExport.Click += new System.EventHandler(this.m_ToolStripButtonExport_Click);
			// 
			// m_ToolStripButtonExportJob
			// 
			this.m_ToolStripButtonExportJob.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.m_ToolStripButtonExportJob.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_ToolStripButtonExportJob.Enabled = false;
			this.m_ToolStripButtonExportJob.Image = global::Torderel.Irw.SystemComponents.Reports.Diagnostics.Properties.Resources.save_1_;
			this.m_ToolStripButtonExportJob.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_ToolStripButtonExportJob.Name = "m_ToolStripButtonExportJob";
			this.m_ToolStripButtonExportJob.Size = new System.Drawing.Size(23, 22);
			this.m_ToolStripButtonExportJob.Text = "Saves Reportjob-File";
			this.m_ToolStripButtonExportJob.Click += new System.EventHandler(this.ButtonExportJob_Click);
			// 
			// PaketePage
			// 
			this.Controls.Add(this.m_TableLayoutPanel);
			this.Name = "PaketePage";
			this.Size = new System.Drawing.Size(474, 273);
			this.m_TableLayoutPanel.ResumeLayout(false);
			this.m_TableLayoutPanel.PerformLayout();
			this.m_FlowLayoutPanelFilter.ResumeLayout(false);
			this.m_FlowLayoutPanelFilter.PerformLayout();
			this.m_TableLayoutPanelExport.ResumeLayout(false);
			this.m_TableLayoutPanelExport.PerformLayout();
			this.m_ToolStrip.ResumeLayout(false);
			this.m_ToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
