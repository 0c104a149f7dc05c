/*
 * Turns one bound object or a list of them into RDL report definitions, and saves the result to a
 * file the user chooses. The constructor turns the input into a ListBinding and a cleaned data set
 * name, and reads the property descriptors. Every later step builds on these three. On save, the
 * form takes a new report or the loaded one. It adds a DataSet with one Field per property, and
 * with embedded data it first clears old sources, sets and tablixes and adds an XML DataSource. It
 * can also add a Tablix whose header cells show the property display names. Names are then made
 * unique and the report is written to disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
  /// <summary>
  /// Dialogfenster zum Erstellen eines DataSets in der RDL-Datei
  /// </summary>
  public class CreateRdlDataSource : Form
  {
    /// <summary>
    /// Save dialog filter, which matches both .rdl and .rdlc files.
    /// </summary>
    private const string RdLfilter = "Reports|*.rdl;*.rdlc";
    /// <summary>
    /// Set by Button1_Click when a file is loaded, or by BtCreate_Click for a new report. If
    /// "existing" is chosen and no file was loaded, it stays null and BtCreate_Click does nothing.
    /// </summary>
    private Report mReport;
    readonly ListBinding mDataList;
    readonly string mDataListName;
    /// <summary>
    /// Property descriptors of the bound items. Their order sets the field names, the XML element
    /// names and which header cell gets which display name. Null when no data was passed.
    /// </summary>
    readonly PropertyDescriptorCollection mDataPropertyDes;
    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private CheckBox chBoxTabelle;
    private Button btCreate;
    private RadioButton rbtBestehendeRDL;
    private RadioButton rbtNeueRdl;
    private CheckBox chBoxDatensätze;
    private Panel panel1;
    private Button button1;
    private TextBox textBox1;
    private Button btCancel;
    private Label lbHinweis;
    private readonly ToolTip mToolTip1 = new ToolTip();
    /// <summary>
    /// CreateRdlDataSource Konstruktor
    /// </summary>
    /// <param name="state">Die angezeigten Daten</param>
    /// <param name="dataListName">Die gewählte Datenquelle</param>
    public CreateRdlDataSource(object state, string dataListName)
    {
      InitializeComponent();
      // A ListBinding is used as it is. Any other non-null object is wrapped in a one-element
      // array of its runtime type, so a single record is handled as a one-row list.
      this.mDataList = state as ListBinding;
      if (this.mDataList == null && state != null)
      {
        var array = Array.CreateInstance(state.GetType(), 1);
        array.SetValue(state, 0);
        this.mDataList = new ListBinding(array);
      }
      // The name is cleaned for use as a DataSet name. Example: "3 Kunden-Liste" becomes
      // "x_Kunden_Liste": the leading '3' is not a letter and becomes 'x', and the space and the
      // '-' become '_'.
      if (!string.IsNullOrEmpty(dataListName))
      {
        //first char must be a letter somehow
        //punctuation is replaced with underline
        Func<char, char> replaceFirstCharIfNotLetter = c => char.IsLetter(c) ? c : 'x';
        Func<char, char> replaceDigitPunctWithUnderline = c => char.IsLetterOrDigit(c) ? c : '_';
        var firstChar = dataListName.Take(1).Select(replaceFirstCharIfNotLetter);
        var otherChars = dataListName.Skip(1).Select(replaceDigitPunctWithUnderline);
        mDataListName = new string(firstChar.Concat(otherChars).ToArray());
      }
      else
      {
        // Used when no name was given.
        mDataListName = "Test1";
      }
      if (mDataList != null)
      {
        mDataPropertyDes = this.mDataList.GetPropertyDescCollection();
      }
      else
      {
        // With no data the descriptors stay null. The Load handler then closes the form.
        MessageBox.Show(@"Keine gültigen Daten", @"Fehler",MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    private void CreateRdlDataSource_Load(object sender, EventArgs e)
    {
      // Set up the ToolTip text for the Checkbox.
      this.mToolTip1.AutoPopDelay = 5000;
      this.mToolTip1.InitialDelay = 1000;
      this.mToolTip1.ReshowDelay = 500;
      this.mToolTip1.SetToolTip(chBoxDatensätze, "Diese Funktion empfielt sich bei einer neu Anlage einer RDL-Datei, da nicht nur Tabellen sondern auch andere ReportItems abhängig von Datasets sein können");

      //close opened Window if the datalist is null
      if (mDataList == null)
      {
        Close();
      }
    }

    private void Button1_Click(object sender, EventArgs e)
    {
      var dialog = new OpenFileDialog();
      dialog.ShowDialog();
      // Contains(".rdl") also accepts .rdlc. A cancelled dialog gives an empty name, so nothing is
      // loaded. The path left in textBox1 is reused later by SaveReport.
      if (dialog.FileName.Contains(".rdl"))
      {
        mReport = Report.Load(Convert.ToString(dialog.FileName));
        textBox1.Text = Convert.ToString(dialog.FileName);
      }
    }

    private void BtCreate_Click(object sender, EventArgs e)
    {
      // A new report replaces any report loaded earlier.
      if (rbtNeueRdl.Checked)
        mReport = ReportCreator.CreateReport(); 
      if (mReport != null)
      {
        // Must run before the table is built, because the table is created from this data set.
        var set = SetDataSourceAndDataSet();
        if (chBoxTabelle.Checked)
        {
          if (mReport.Body.ReportItems == null)
            mReport.Body.ReportItems = (ReportItems)ReportItems.Create();
          Tablix table = TablixCreator.CreateTable(set);
          SetTablixHeader(table);
          mReport.Body.ReportItems.Add(table);
        }
        // Runs after the optional table is added, so the new items also get unique names.
        ReportCreator.ValidateUniqueName(mReport.Body);
        SaveReport();
        // Closes even when the save dialog was cancelled.
        Close(); 
      }
    }

    private void RbtBestehendeRDL_CheckedChanged(object sender, EventArgs e)
    {
      // The file picker panel shows only for an existing report. The red warning shows only when
      // embedded data is chosen for an existing report, because that path deletes its sources,
      // sets and tablixes.
      panel1.Visible = rbtBestehendeRDL.Checked;
      btCreate.Enabled = true;
      lbHinweis.Visible = rbtBestehendeRDL.Checked && chBoxDatensätze.Checked;

    }

    private void chBoxDatensätze_CheckedChanged(object sender, EventArgs e)
    {
      lbHinweis.Visible = rbtBestehendeRDL.Checked && chBoxDatensätze.Checked;
    }

    /// <summary>
    /// Option zum ToolTip anzeigen oder nicht
    /// </summary>
    /// <param name="sender">Das auslösende Control</param>
    /// <param name="e">Die Mausposition</param>
    private void tableLayoutPanel1_MouseMove(object sender, MouseEventArgs e)
    {
      // ShowAlways serves as a flag, so the tooltip is shown once each time the pointer enters the
      // checkbox. It is reset when the pointer moves over another control or over empty panel
      // area.
      Control c = tableLayoutPanel1.GetChildAtPoint(e.Location);
      if (c != null)
      {
        if (c.Name == "chBoxDatensätze")
        {
          if (!mToolTip1.ShowAlways)
          {
            var str = mToolTip1.GetToolTip(c);
            mToolTip1.ShowAlways = true;
            mToolTip1.Show(str, c, c.Width / 2, c.Height / 2);
          }
        }
        else
        {
          mToolTip1.ShowAlways = false;
        }
      }
      else
      {
        mToolTip1.ShowAlways = false;
      }
    }

    private void SetTablixHeader(Tablix tablix)
    {
      //set header names
      var reportItems = new List<ReportItem>();
      // Header cell i gets the display name of property i. This relies on row 0 having at least as
      // many textboxes as there are properties.
      reportItems.AddRange(tablix.GetRowTextboxes(0));
      if (reportItems.Count() > 0)
      {
        var index = 0;
        foreach (PropertyDescriptor property in mDataPropertyDes)
        {
          ((Textbox)(object)reportItems[index]).ReplaceText(0, 1000, property.DisplayName);
          index++;
        }
      }
    }

    private DataSet SetDataSourceAndDataSet()
    {
      var createRdlDataSet = (DataSet)DataSet.Create();
      // Embedded path: the data source gets the name "XmlDatasource" plus the data set name, and
      // its connect string holds one empty row skeleton. CleanRdl runs before the add, so the new
      // source and set are the only ones left. Otherwise the query refers to "TorderelIrw" plus
      // the name, and no data source is added.
      if (chBoxDatensätze.Checked == true)
      {
        var datasource = (DataSource)DataSource.Create();
        datasource.ConnectionProperties = (ConnectionProperties)ConnectionProperties.Create();
        datasource.Name = "XmlDatasource" + mDataListName;
        datasource.ConnectionProperties.DataProvider = "XML";
        datasource.ConnectionProperties.ConnectString = CreateConnectString();
        CleanRdl();
        mReport.DataSources.Add(datasource);
        createRdlDataSet.Query = CreateQueryWithData(datasource.Name);
      }
      else
        createRdlDataSet.Query = CreateQueryWithoutData();
      // Fields are filled after the query is set, and the set is added to the report last.
      CreateDataSetFields(createRdlDataSet);
      mReport.DataSets.Add(createRdlDataSet);
      return createRdlDataSet;

    }

    private void CleanRdl()
    {
      if (mReport != null && mReport.Body != null && mReport.Body.ReportItems != null)
      {
        foreach (var item in mReport.Body.ReportItems)
        {
          if (item is Tablix)
          {
            mReport.Body.ReportItems.Remove(item);
          }
        }
      }

      if (mReport != null && mReport.DataSources != null)
      {
        foreach (DataSource dataSource in mReport.DataSources)
        {
          mReport.DataSources.Remove(dataSource);
        }
      }

      if (mReport != null && mReport.DataSets != null)
      {
        foreach (DataSet dataSet in mReport.DataSets)
        {
          mReport.DataSets.Remove(dataSet);
        }
      }
    }

    private string CreateConnectString()
    {
      // Example for properties Id and Name: Query/XmlData/Zeilen/Zeile with empty Id and Name
      // elements. ToString without options writes it indented.
      var xmlQuery = new XElement("Query");
      var xmlData = new XElement("XmlData");
      var xmlZeilen = new XElement("Zeilen");
      xmlData.Add(xmlZeilen);
      xmlQuery.Add(xmlData);
      var xmlZeile = new XElement("Zeile");

      foreach (PropertyDescriptor property in mDataPropertyDes)
      {
        xmlZeile.Add(new XElement(property.Name));
      }
      xmlZeilen.Add(xmlZeile);
      return xmlQuery.ToString();
    }

    /// <summary>
    /// Query wenn keine Daten eingebettet werden nur DataSource angebunden wird
    /// </summary>
    /// <returns>ein RDL-Query</returns>
    private Query CreateQueryWithoutData()
    {
      var query = (Query)Query.Create();
      query.CommandText = "/* Local Query */";
      query.DataSourceName = "TorderelIrw"+mDataListName;
      return query;
    }

    /// <summary>
    /// Query wenn Daten in die RDL-Datei eingebettet werden sollen
    /// </summary>
    /// <param name="datasourceName">Ein verfügbarer Datasourcename</param>
    /// <returns>ein RDL-Query</returns>
    private Query CreateQueryWithData(string datasourceName)
    {
      var xmlQuery = new XElement("Query");
      var xmlData = new XElement("XmlData");
      var xmlZeilen = new XElement("Zeilen");
      xmlData.Add(xmlZeilen);
      xmlQuery.Add(xmlData);

      // Writes one Zeile per item, with one child per property holding that item's value. A null
      // value gives an empty element.
      var dataEnum = mDataList.GetEnumerator();
      while (dataEnum.MoveNext())
      {
        var xmlZeile = new XElement("Zeile");

        foreach (PropertyDescriptor property in mDataPropertyDes)
        {
          var propertyvalue = mDataList.GetValue(dataEnum.Current, property, null, false);
          xmlZeile.Add(new XElement(property.Name, propertyvalue));
        }
        xmlZeilen.Add(xmlZeile);
      }

      var query = (Query)Query.Create();
      // DisableFormatting writes the whole row XML on one line as the command text.
      query.CommandText = xmlQuery.ToString(SaveOptions.DisableFormatting);
      query.DataSourceName = datasourceName;
      return query;
    }

    private void SaveReport()
    {
      string fileName;
      var save = new SaveFileDialog() 
      {
        CheckPathExists = true,
        DefaultExt = "rdl",
        RestoreDirectory = true,
        Filter = RdLfilter,
        ValidateNames = true
      };
      // For an existing report, the file name is the first backslash-separated segment of the path
      // that contains ".rdl". The full path text is also given as the initial directory.
      if (rbtBestehendeRDL.Checked)
      {
        save.CreatePrompt = true;
        save.InitialDirectory = textBox1.Text;
        save.FileName = textBox1.Text.Split('\\')
                            .Select(s => s)
                            .FirstOrDefault(s => s.Contains(@".rdl"));
      }
      else
      {
        // For a new report, a blank Name proposes "Name". A Name like "a/b" proposes "a". A single
        // segment leaves the file name empty.
        if (String.IsNullOrWhiteSpace(mReport.Name))
          save.FileName = @"Name";
        else
        {
          var rdlFileName = mReport.Name.Split(new [] {'/'}, StringSplitOptions.RemoveEmptyEntries);
          if (rdlFileName.Length > 1)
            save.FileName = rdlFileName[0];
        }
        save.InitialDirectory = @"c:\";
      }
      // The report XML is written only when the user confirms the dialog.
      if (save.ShowDialog(this) == DialogResult.OK)
      {
        fileName = save.FileName;
        mReport.XEle.Save(fileName);
      }
    }
    private void CreateDataSetFields(DataSet createRdlDataSet)
    {
      createRdlDataSet.Name = mDataListName;

      // DataField is written in the RDL 2010 namespace and TypeName in the report designer
      // namespace. TypeName holds the property type's string form, for example System.String.
      XNamespace defAttr = "http://schemas.microsoft.com/SQLServer/reporting/reportdesigner";
      XNamespace rd = Report.nsRDL2010;

      createRdlDataSet.Fields = (Fields)Fields.Create();
      if (mDataList != null)
      {
        foreach (PropertyDescriptor property in mDataPropertyDes)
        {
          var fieldEle = new XElement(rd + "Field", new object[]
          {
            new XElement(rd + "DataField", property.Name),
            new XElement(defAttr + "TypeName", property.PropertyType)
          });
          // The field name is the property name, which also matches the element names in the XML
          // rows.
          var field = new Field(fieldEle);
          field.Name = property.Name;

          createRdlDataSet.Fields.Add(field);

        }
        
      }
    }

    /// <summary>
    /// Disposes the designer components container, then the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. "Neue RDL" starts checked, so a new report is the default, and the file
    /// panel and warning label start hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.chBoxTabelle = new CheckBox();
      this.rbtBestehendeRDL = new RadioButton();
      this.rbtNeueRdl = new RadioButton();
      this.chBoxDatensätze = new CheckBox();
      this.panel1 = new Panel();
      this.button1 = new Button();
      this.textBox1 = new TextBox();
      this.lbHinweis = new Label();
      this.btCancel = new Button();
      this.btCreate = new Button();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 5;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 14F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 157F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 93F));
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 26F));
      this.tableLayoutPanel1.Controls.Add(this.chBoxTabelle, 1, 2);
      this.tableLayoutPanel1.Controls.Add(this.rbtBestehendeRDL, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.rbtNeueRdl, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.chBoxDatensätze, 1, 3);
      this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.lbHinweis, 1, 4);
      this.tableLayoutPanel1.Controls.Add(this.btCancel, 2, 6);
      this.tableLayoutPanel1.Controls.Add(this.btCreate, 3, 6);
      this.tableLayoutPanel1.Dock = DockStyle.Fill;
      this.tableLayoutPanel1.Location = new Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 7;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 7.194244F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 92.80576F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 38F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
      this.tableLayoutPanel1.Size = new Size(477, 174);
      this.tableLayoutPanel1.TabIndex = 0;
      this.tableLayoutPanel1.MouseMove += new MouseEventHandler(this.tableLayoutPanel1_MouseMove);
      // 
      // chBoxTabelle
      // 
      this.chBoxTabelle.AutoSize = true;
      this.chBoxTabelle.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.chBoxTabelle.Location = new Point(17, 31);
      this.chBoxTabelle.Name = "chBoxTabelle";
      this.chBoxTabelle.Size = new Size(135, 19);
      this.chBoxTabelle.TabIndex = 1;
      this.chBoxTabelle.Text = "Mit Tabelle (Tablix)";
      this.chBoxTabelle.UseVisualStyleBackColor = true;
      // 
      // rbtBestehendeRDL
      // 
      this.rbtBestehendeRDL.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.rbtBestehendeRDL, 2);
      this.rbtBestehendeRDL.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.rbtBestehendeRDL.Location = new Point(174, 5);
      this.rbtBestehendeRDL.Name = "rbtBestehendeRDL";
      this.rbtBestehendeRDL.Size = new Size(169, 19);
      this.rbtBestehendeRDL.TabIndex = 2;
      this.rbtBestehendeRDL.Text = "In bestehende RDL-Datei";
      this.rbtBestehendeRDL.UseVisualStyleBackColor = true;
      this.rbtBestehendeRDL.CheckedChanged += new EventHandler(this.RbtBestehendeRDL_CheckedChanged);
      // 
      // rbtNeueRdl
      // 
      this.rbtNeueRdl.AutoSize = true;
      this.rbtNeueRdl.Checked = true;
      this.rbtNeueRdl.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.rbtNeueRdl.Location = new Point(17, 5);
      this.rbtNeueRdl.Name = "rbtNeueRdl";
      this.rbtNeueRdl.Size = new Size(81, 19);
      this.rbtNeueRdl.TabIndex = 3;
      this.rbtNeueRdl.TabStop = true;
      this.rbtNeueRdl.Text = "Neue RDL";
      this.rbtNeueRdl.UseVisualStyleBackColor = true;
      // 
      // chBoxDatensätze
      // 
      this.chBoxDatensätze.AutoSize = true;
      this.chBoxDatensätze.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.chBoxDatensätze.Location = new Point(17, 69);
      this.chBoxDatensätze.Name = "chBoxDatensätze";
      this.chBoxDatensätze.Size = new Size(150, 19);
      this.chBoxDatensätze.TabIndex = 4;
      this.chBoxDatensätze.Text = "Mit integrierten Daten";
      this.chBoxDatensätze.UseVisualStyleBackColor = true;
      this.chBoxDatensätze.CheckedChanged += new EventHandler(this.chBoxDatensätze_CheckedChanged);
      // 
      // panel1
      // 
      this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
      this.panel1.Controls.Add(this.button1);
      this.panel1.Controls.Add(this.textBox1);
      this.panel1.Dock = DockStyle.Fill;
      this.panel1.Location = new Point(174, 31);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(274, 32);
      this.panel1.TabIndex = 5;
      this.panel1.Visible = false;
      // 
      // button1
      // 
      this.button1.Location = new Point(241, 2);
      this.button1.Name = "button1";
      this.button1.Size = new Size(33, 27);
      this.button1.TabIndex = 7;
      this.button1.Text = "...";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new EventHandler(this.Button1_Click);
      // 
      // textBox1
      // 
      this.textBox1.Location = new Point(3, 5);
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new Size(232, 21);
      this.textBox1.TabIndex = 6;
      // 
      // lbHinweis
      // 
      this.lbHinweis.Anchor = AnchorStyles.Left;
      this.lbHinweis.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.lbHinweis, 3);
      this.lbHinweis.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
      this.lbHinweis.ForeColor = Color.Red;
      this.lbHinweis.Location = new Point(17, 101);
      this.lbHinweis.Name = "lbHinweis";
      this.tableLayoutPanel1.SetRowSpan(this.lbHinweis, 2);
      this.lbHinweis.Size = new Size(420, 30);
      this.lbHinweis.TabIndex = 7;
      this.lbHinweis.Text = "Hinweis: Wenn Daten als XML in die RDL-Datei integriert werden sollen, werden schon bestehende DataSources, Datasets und Tablixe gelöscht!";
      this.lbHinweis.Visible = false;
      // 
      // btCancel
      // 
      this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btCancel.DialogResult = DialogResult.Cancel;
      this.btCancel.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.btCancel.Location = new Point(265, 144);
      this.btCancel.Name = "btCancel";
      this.btCancel.Size = new Size(90, 27);
      this.btCancel.TabIndex = 6;
      this.btCancel.Text = "Abbrechen";
      this.btCancel.UseVisualStyleBackColor = true;
      // 
      // btCreate
      // 
      this.btCreate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btCreate.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.btCreate.Location = new Point(361, 144);
      this.btCreate.Name = "btCreate";
      this.btCreate.Size = new Size(87, 27);
      this.btCreate.TabIndex = 0;
      this.btCreate.Text = "Speichern";
      this.btCreate.UseVisualStyleBackColor = true;
      this.btCreate.Click += new EventHandler(this.BtCreate_Click);
      // 
      // CreateRdlDataSource
      // 
      this.AcceptButton = this.btCancel;
      this.AutoScaleDimensions = new SizeF(7F, 15F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btCancel;
      this.ClientSize = new Size(477, 174);
      this.ControlBox = false;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Font = new Font("MS Reference Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.Name = "CreateRdlDataSource";
      this.Text = "Generierung eines DataSets";
      this.TopMost = true;
      this.Load += new EventHandler(this.CreateRdlDataSource_Load);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
