/*
 * A WinForms page lists rows from a package table joined to an administrative view, and publishes
 * the XmlDaten of the selected rows to the work item as an XPath navigator. DiagnosticsWorkItem
 * must be assigned before the control is created, because OnCreateControl runs Init, which reads
 * saved settings, calls LoadReps and builds the grid and the area combo box. Two checkboxes narrow
 * the grid through BuildFilter, which rewrites the row filter of table 0. Every grid selection
 * change writes the checkbox states and grid layout back to the work item's Settings.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Workflow;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework;

using Torderel.Framework.Data;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Messages;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System.Data.SqlClient;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
	public class DeckblattTestatePage : System.Windows.Forms.UserControl
	{
		DiagnosticsWorkItem _mDiagnosticsWorkItem;
		/// <summary>
		/// Init, LoadReps, BuildFilter and every handler dereference this without a null check, so
		/// it has to be set before the control is created.
		/// </summary>
		public DiagnosticsWorkItem DiagnosticsWorkItem
		{
			get{return _mDiagnosticsWorkItem;}
			set{_mDiagnosticsWorkItem = value;}
		}
		/// <summary>
		/// The `as` cast yields null when the work item's server is not a ReportServer.
		/// </summary>
		public ReportServer ReportServer
		{
			get{return DiagnosticsWorkItem.ReportServer as ReportServer;}
		}

		/// <summary>
		/// Init adds two tables: table 0, "DeckblattTestat", feeds the grid, and "MandBerBereich"
		/// feeds the combo box.
		/// </summary>
		readonly DataSet _mDataSet = new DataSet();

		/// <summary>
		/// Stays null until Init builds the grid; SaveSettings and the history checkbox handler
		/// test for that.
		/// </summary>
		private ExtendedGrid _mGrid = null;
		private ExtendedGridComboBox _mBerMandCombobox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel;
		private System.Windows.Forms.CheckBox m_CheckBoxAlleMandanten;
		private System.Windows.Forms.CheckBox m_CheckBoxOhneHistorie;
		private System.Windows.Forms.FlowLayoutPanel m_FlowLayoutPanelFilter;
		private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanelExport;

		public DeckblattTestatePage()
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

			if (DiagnosticsWorkItem != null)
			{
				DiagnosticsWorkItem = null;
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Init runs here rather than in the constructor, so the work item can be assigned
			// after construction.
			Init();
		}

		/// <summary>
		/// Speichert die Einstellungen.
		/// </summary>
		private void SaveSettings()
		{
			// Called on every grid selection change, so the stored checkbox states and layout
			// always match the last selection.
			DiagnosticsWorkItem.Settings.DeckblattTestatAlleMandanten = m_CheckBoxAlleMandanten.Checked;
			DiagnosticsWorkItem.Settings.DeckblattTestatOhneHisorie = m_CheckBoxOhneHistorie.Checked;
			if (_mGrid != null)
				DiagnosticsWorkItem.Settings.DeckblattTestatGridSettings = _mGrid.SaveSettings(_mGrid);
		}

		private void Init()
		{
			// At this point no tables exist yet, so any CheckedChanged raised here reaches
			// BuildFilter's Tables.Count guard and does nothing, and the history handler skips the
			// still-null grid.
			m_CheckBoxAlleMandanten.Checked = DiagnosticsWorkItem.Settings.DeckblattTestatAlleMandanten;
			m_CheckBoxOhneHistorie.Checked = DiagnosticsWorkItem.Settings.DeckblattTestatOhneHisorie;

			// The order matters, because the grid and BuildFilter address the first table by index
			// 0.
			_mDataSet.Tables.Add("DeckblattTestat");
			_mDataSet.Tables.Add("MandBerBereich");

			// LoadReps fills both tables and applies the filter before the grid binds to the view.
			LoadReps();

			#region GridL
			_mGrid = new ExtendedGrid();
			_mGrid.Dock = DockStyle.Fill;
			_mGrid.Visible = true;
			_mGrid.Parent = m_TableLayoutPanel;
			// RowCount is 3, so the grid goes into row 2, the designer's 100% row, below the
			// export and filter panels.
			m_TableLayoutPanel.SetRow(_mGrid, m_TableLayoutPanel.RowCount - 1);
			_mGrid.DataSource = _mDataSet.Tables[0].DefaultView;
			_mGrid.FilterVisible = true;
			_mGrid.Key = "{86BF7C82-9C29-43A2-AADB-21F909EF794F}";
			_mGrid.ShowCheckBoxColumn = true;    
			
			if (DiagnosticsWorkItem.Settings.DeckblattTestatGridSettings != null)
				_mGrid.LoadSettings(_mGrid, DiagnosticsWorkItem.Settings.DeckblattTestatGridSettings);

			_mGrid.SelectionChanged += new System.EventHandler<SelectionChangedEventArgs>(Grid_SelectionChanged);
			// This is the same visibility rule as in m_CheckBoxOhneHistorie_CheckedChanged,
			// applied once for the initial checkbox state.
			_mGrid.GetColumn(0,"DelVersion").Visible=!m_CheckBoxOhneHistorie.Checked;
			_mGrid.GetColumn(0,"InsVersion").Visible=!m_CheckBoxOhneHistorie.Checked;
			#endregion
			#region Combobox
			_mBerMandCombobox = new ExtendedGridComboBox();
			_mBerMandCombobox.Visible = true;
			_mBerMandCombobox.Parent = m_FlowLayoutPanelFilter;
			_mBerMandCombobox.ColumnHeadersVisible = true;
			_mBerMandCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
			_mBerMandCombobox.AutoSize = true;
			// Each entry shows its columns joined by ", ", for example "3, 12, 2020, Name".
			_mBerMandCombobox.SetDisplayMembers(new string[] { "BerNr", "MandNr", "WJ", "Name" }, ", ");
			_mBerMandCombobox.Width = 300;
			_mBerMandCombobox.DataSource = _mDataSet.Tables["MandBerBereich"].DefaultView;
			// Row 0 is preselected only when the area query returns rows.
			if (_mDataSet.Tables["MandBerBereich"].DefaultView.Count > 0)
				_mBerMandCombobox.SelectedItem = _mDataSet.Tables["MandBerBereich"].DefaultView[0];
			_mBerMandCombobox.CreateControl();
			_mBerMandCombobox.DropDownControl.AllowGroupBy = true;

			// The drop-down groups by BerNr, MandNr and WJ, while the group-by box itself stays
			// hidden.
			_mBerMandCombobox.DropDownControl.AddGroupByColumns(0, new ColumnSort[] { new ColumnSort("BerNr"), new ColumnSort("MandNr"), new ColumnSort("WJ") });

			_mBerMandCombobox.DropDownControl.GroupByBoxVisible = false;
			// The handler is attached after row 0 is preselected, so that first selection does not
			// run it.
			_mBerMandCombobox.SelectedItemChanged += new EventHandler(BerMandCombobox_SelectedItemChanged);
			#endregion

		}

		private void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SaveSettings();
			// An empty selection saves settings but leaves CurrentSelection unchanged.
			if (e.Selection.Rows.Count > 0)
			{
				XmlDocumentEx xmlDoc = new XmlDocumentEx(DiagnosticsWorkItem.ReportServer, DiagnosticsWorkItem.Variablen);
				XPathNavigatorEx nav = xmlDoc.CreateNavigator() as XPathNavigatorEx; // Root node

				foreach (GridRow row in e.Selection.Rows)
				{
					DataRowView dataRowView = row.BindedObject as DataRowView;
					if (dataRowView != null)
					{

						long xmllength = ((byte[])(dataRowView["xmlDaten"])).Length;
						byte[] byteArray = new byte[xmllength];
						byteArray = (byte[])(dataRowView["XmlDaten"]);
						string str = "";
                        int iterator = 0;
                        // This skips a UTF-8 byte order mark (EF BB BF). For a 10-byte array that
                        // starts with one, bytes 3 to 9 are decoded.
                        if (byteArray[0] == 0xef && byteArray[1] == 0xbb && byteArray[2] == 0xbf)
                        {
                            iterator = 3;
                        }
						// The remaining bytes are decoded as UTF-8.
						str = System.Text.Encoding.UTF8.GetString(byteArray, iterator, byteArray.Length - iterator);
						// A row whose XML fails to parse only shows a message box, and the loop
						// goes on with the next row.
						try
						{
							xmlDoc.LoadXml(str);
						}
						catch (Exception ex)
						{
							MessageBox.Show("Beim Load-XML:" + ex.Message);
						}
					}
				}
				// The navigator is taken from the shared document created before the loop.
				this.DiagnosticsWorkItem.CurrentSelection = nav;
			}

		}


		/// <summary>
		/// It reads the key columns of the selected combo row. Rechnungslegungszweck is taken only
		/// when stored as a byte and otherwise stays 0.
		/// </summary>
		private void BerMandCombobox_SelectedItemChanged(object sender, EventArgs e)
		{
			DataRowView drv = _mBerMandCombobox.SelectedItem as DataRowView;
			if (drv == null) return;

			int MdtId = 0;
			int WJ = 0;
			int BerNr = 0;
			int MandNr = 0;
			Int32 Rechnungslegungszweck = 0;

			MdtId = (int)drv["MdtId"];
			WJ = (int)drv["WJ"];
			BerNr = (int)drv["BerNr"];
			MandNr = (int)drv["MandNr"];
			object obj = drv["Rechnungslegungszweck"];
			if (obj is byte)
				Rechnungslegungszweck = (byte)obj;

			// When the selected MandNr or BerNr differs from the current context, a context is
			// built by invoking CreateContextBmj by name with DatabaseInfo, BerNr, MandNr and WJ.
			// Otherwise the current context is cloned.
			if (DiagnosticsWorkItem.Context.Client != MandNr || DiagnosticsWorkItem.Context.Consult != BerNr)
			{
				IDataAccessService das = DiagnosticsWorkItem.Services.Get<Torderel.Irw.SystemComponents.Data.Interface.IDataAccessService>();
				var invokes = new Kernel.InvokeServices(DiagnosticsWorkItem.Services);
				Context cont = invokes.ExecuteMethod("Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface.IContextService.CreateContextBmj", new object[] { DiagnosticsWorkItem.Context.DatabaseInfo, BerNr, MandNr, WJ }) as Context;
				cont.Rechnungslegungszweck = (short)Rechnungslegungszweck;


			}
			else
			{				
				Context cont = DiagnosticsWorkItem.Context.Clone()  as Context;

			}

		}

		/// <summary>
		/// Each reader loads into its named table with OverwriteChanges. BuildFilter runs right
		/// after the first load, so the grid's view is filtered before binding.
		/// </summary>
		private void LoadReps()
		{
			ISqlDataAccessService das = this.DiagnosticsWorkItem.Services.Get<ISqlDataAccessService>();
			// Because of the left outer join, package rows without a matching entry in
			// v_irw_VerwaltBM still appear, with null BerNr, MandNr and Name.
			IDataReader dr = das.ExecuteReader(DiagnosticsWorkItem.Context.DatabaseInfo,"Select verw.BerNr,verw.MandNr,verw.Name,pakete.WJ, InsVersion, DelVersion, pakete.Bezeichnung, pakete.Name as Paketname, TabTyp, Herkunft, nr, SprachId, FileVersion, VersZaehler, AendDatumUhrzeit, NummerVers, BasisSprache, Basis, BasisBasis, BasisBezeichnung, Kategorie, Kopierschutz, TestatEinschrVorh, LayoutVarianteAktiv, GrossSchreibung, AnzahlSeiten, XmlDaten, pakete.mdtid as mdtid \r\n                from [TORDEREL].[u_krw_6050] as pakete left outer join [TORDEREL].v_irw_VerwaltBM as verw on(verw.mdtid=pakete.mdtid )order by verw.BerNr,verw.MandNr,pakete.wj,pakete.mdtid,pakete.insversion,pakete.delversion");
			_mDataSet.Load(dr,LoadOption.OverwriteChanges,new DataTable[]{_mDataSet.Tables["DeckblattTestat"]});
			BuildFilter();

			// Only rows with RecyclerNr 0 are loaded, deduplicated and ordered by BerNr, MandNr
			// and WJ.
			dr=das.ExecuteReader(DiagnosticsWorkItem.Context.DatabaseInfo,"SELECT distinct [MdtId],[WJ],[WjId],[BerNr],[MandNr],[Jahr],[ZmsdNr],[WjBeg],[WjEnd],[Name],[Mandantenname],[BezBereichKurz],[Rechnungslegungszweck],[BeschreibenderTextBilanz] FROM [TORDEREL].[v_irw_VerwaltMdtBereich] where [RecyclerNr]=0 order by BerNr,MandNr,WJ");
			_mDataSet.Load(dr,LoadOption.OverwriteChanges,new DataTable[]{_mDataSet.Tables["MandBerBereich"]});
		}

		private void m_CheckBoxAlleMandanten_CheckedChanged(object sender, EventArgs e)
		{
			BuildFilter();
		}

		/// <summary>
		/// Baut den Filter für die Deckblatt-/Testat-Liste.
		/// </summary>
		private void BuildFilter()
		{
			// The tables do not exist until Init adds them, so early checkbox events end here.
			if (_mDataSet.Tables.Count == 0)
				return;


			string strFilter = "";

			// Each clause is prefixed with "and " only when one precedes it. With MdtId 17 and
			// both filters active the result is "MdtId=17 and DelVersion=2147483647 ", and with
			// AlleMandanten checked and OhneHistorie unchecked it is empty, so all rows show.
			if (!m_CheckBoxAlleMandanten.Checked)
				strFilter += String.Format((string.IsNullOrEmpty(strFilter) ? "" : "and ") + "MdtId={0} ", DiagnosticsWorkItem.Context.MdtId);

			if (this.m_CheckBoxOhneHistorie.Checked) strFilter += String.Format((string.IsNullOrEmpty(strFilter) ? "" : "and ") + "DelVersion={0} ", int.MaxValue);


			_mDataSet.Tables[0].DefaultView.RowFilter = strFilter;
		}

		private void m_CheckBoxOhneHistorie_CheckedChanged(object sender, EventArgs e)
		{
			BuildFilter();
			// The history columns are hidden while only rows with DelVersion equal to int.MaxValue
			// are shown.
			if (_mGrid != null)
			{
				_mGrid.GetColumn(0,"DelVersion").Visible=!m_CheckBoxOhneHistorie.Checked;
				_mGrid.GetColumn(0,"InsVersion").Visible=!m_CheckBoxOhneHistorie.Checked;
			}
		}

		/// <summary>
		/// It flattens a message tree depth first, one line per message in the form "Title
		/// Severity: text", each followed by its nested messages. On an exception it traces the
		/// error and returns the text gathered so far.
		/// </summary>
		private string DoMessages(IMessageCollection collection)
		{
			string strText = "";
			try
			{
				foreach (IMessageObject msg in collection)
				{
					strText = strText + msg.Title + " " + msg.Severity.ToString() + ": " + msg.TextWithReplacedParameters;
					strText += Environment.NewLine;
					strText += DoMessages(msg.Messages);
				}
			}
			catch (Exception ex)
			{
				Helper.TraceError(ReportsOPCodes.Common, ex);
			}
			return strText;
		}

		/// <summary>
		/// Row 0 holds the export panel, row 1 the filter checkboxes and row 2 (100%) the grid
		/// added later. AlleMandanten starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.m_FlowLayoutPanelFilter = new System.Windows.Forms.FlowLayoutPanel();
			this.m_CheckBoxAlleMandanten = new System.Windows.Forms.CheckBox();
			this.m_CheckBoxOhneHistorie = new System.Windows.Forms.CheckBox();
			this.m_TableLayoutPanelExport = new System.Windows.Forms.TableLayoutPanel();
			this.m_TableLayoutPanel.SuspendLayout();
			this.m_FlowLayoutPanelFilter.SuspendLayout();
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
			this.m_FlowLayoutPanelFilter.Location = new System.Drawing.Point(3, 9);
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
			this.m_CheckBoxOhneHistorie.Size = new System.Drawing.Size(90, 17);
			this.m_CheckBoxOhneHistorie.TabIndex = 0;
			this.m_CheckBoxOhneHistorie.Text = "Ohne Historie";
			this.m_CheckBoxOhneHistorie.UseVisualStyleBackColor = true;
			this.m_CheckBoxOhneHistorie.CheckedChanged += new System.EventHandler(this.m_CheckBoxOhneHistorie_CheckedChanged);
			// 
			// m_TableLayoutPanelExport
			// 
			this.m_TableLayoutPanelExport.AutoSize = true;
			this.m_TableLayoutPanelExport.ColumnCount = 1;
			this.m_TableLayoutPanelExport.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.m_TableLayoutPanelExport.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TableLayoutPanelExport.Location = new System.Drawing.Point(3, 3);
			this.m_TableLayoutPanelExport.Name = "m_TableLayoutPanelExport";
			this.m_TableLayoutPanelExport.RowCount = 1;
			this.m_TableLayoutPanelExport.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.m_TableLayoutPanelExport.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.m_TableLayoutPanelExport.Size = new System.Drawing.Size(468, 1);
			this.m_TableLayoutPanelExport.TabIndex = 2;
			// 
			// DeckblattTestatePage
			// 
			this.Controls.Add(this.m_TableLayoutPanel);
			this.Name = "DeckblattTestatePage";
			this.Size = new System.Drawing.Size(474, 273);
			this.m_TableLayoutPanel.ResumeLayout(false);
			this.m_TableLayoutPanel.PerformLayout();
			this.m_FlowLayoutPanelFilter.ResumeLayout(false);
			this.m_FlowLayoutPanelFilter.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


	}
	class MyToolstrip2:ToolStrip
	{		
		protected override bool ProcessCmdKey(ref Message m, Keys keyData )
		{
			// When keyData carries Alt and every bit of OemOpenBrackets, the method returns false
			// without base processing, so the toolstrip does not handle it as a command key.
			if ((keyData & (Keys.OemOpenBrackets | Keys.Alt)) == (Keys.OemOpenBrackets | Keys.Alt))
				return false;
			return base.ProcessCmdKey(ref m,keyData);
		}
	}
}
