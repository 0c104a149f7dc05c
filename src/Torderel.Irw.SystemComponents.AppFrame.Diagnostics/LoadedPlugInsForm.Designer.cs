using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Kernel;

using Torderel.Framework.WorkItemModel;

/// <summary>
/// Namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
/// </summary>
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    internal class LoadedPlugInsForm : Form
    {
        private readonly Dictionary<string, Assembly> loadedPlugIns;

        private readonly WorkItem parentWorkItem;

        private IContainer components;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Button buttonClose;
        private Label labelWelcome;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer4;
        private ExtendedGrid extendedGridLoadedPlugIns;
        private PropertyGrid propertyGridAssembly;
        private Button buttonExportToClipboard;

        public LoadedPlugInsForm(WorkItem parentWorkItem, Dictionary<string, Assembly> loadedPlugIns) 
        {
            this.parentWorkItem = parentWorkItem;
            this.InitializeComponent();
   
            this.extendedGridLoadedPlugIns.UseDefaultColors = false;
            this.extendedGridLoadedPlugIns.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            this.extendedGridLoadedPlugIns.SelectionBackColor = Color.FromArgb(165, 200, 130);

            this.loadedPlugIns = loadedPlugIns;

            this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
        }

		/// <summary>
		/// Ons the parent work item terminated.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// Loaded plug ins forms the load.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void LoadedPlugInsFormLoad(object sender, EventArgs e)
        {
            this.InitExtendedGridLoadedPlugIns();
            this.InitWelcomeText();
        }

        private void ExtendedGridLoadedPlugInsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Selection != null && e.Selection.Rows.Count > 0 && e.Selection.Rows[0].IsDataRow)
            {
                var row = ((DataRowView)e.Selection.Rows[0].BindedObject).Row;
                // ReSharper disable once UsePatternMatching
                var plugIn = row["PlugIn"] as string;
                if (plugIn != null)
                {
                    this.propertyGridAssembly.SelectedObject = this.loadedPlugIns[plugIn];
                }
            }
            else
            {
                this.propertyGridAssembly.SelectedObject = null;
            }
        }

		/// <summary>
		/// Buttons the close click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// Buttons the export to clipboard click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonExportToClipboardClick(object sender, EventArgs e)
        {
            if (this.loadedPlugIns == null || this.loadedPlugIns.Count == 0)
            {
                return;
            }

            var builder = new StringBuilder();
            foreach (var plugIn in this.loadedPlugIns.Keys)
            {
                builder.Append("<plugInRef>").Append(plugIn).Append("</plugInRef>");
                builder.AppendLine();
            }

            Clipboard.SetText(builder.ToString());
        }

		/// <summary>
		/// Inits the welcome text.
		/// </summary>
        private void InitWelcomeText() 
        {
            if (this.loadedPlugIns != null ) 
            {
                this.labelWelcome.Text = string.Format(CultureInfo.InvariantCulture, "{0} loaded plug ins found.", this.loadedPlugIns.Count);
            } 
            else 
            {
                this.labelWelcome.Text = "No assembly loader service found!";
            }
        }

		/// <summary>
		/// Inits the extended grid loaded plug ins.
		/// </summary>
        private void InitExtendedGridLoadedPlugIns() 
        {
            if (this.loadedPlugIns != null ) 
            {
                var dataSet = new DataSet();
                var dataTableLoadedPlugIns = new DataTable();
                dataTableLoadedPlugIns.Columns.Add("PlugIn");
                dataTableLoadedPlugIns.Columns.Add("Directory");
                
                foreach (var entry in this.loadedPlugIns) 
                {
                    var filePath = string.Empty;
                    
                    if (entry.Value != null )
                    {
                        var directoryName = Path.GetDirectoryName(entry.Value.Location);
                        if ( directoryName != null )
							filePath = directoryName.ToUpper(CultureInfo.InvariantCulture);
                    }

                    dataTableLoadedPlugIns.Rows.Add(entry.Key, filePath);
                }
                
                dataSet.Tables.Add(dataTableLoadedPlugIns);
                this.extendedGridLoadedPlugIns.DataSource = dataSet;
                this.extendedGridLoadedPlugIns.AddSortedColumns(0, "PlugIn");
                this.extendedGridLoadedPlugIns.GetColumn(0, "PlugIn").Width = 500;
                GridHelpers.SelectFirstGridRow(this.extendedGridLoadedPlugIns);
            }
        }

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(LoadedPlugInsForm));
            this.splitContainer1 = new SplitContainer();
            this.labelWelcome = new Label();
            this.splitContainer2 = new SplitContainer();
            this.splitContainer3 = new SplitContainer();
            this.splitContainer4 = new SplitContainer();
            this.extendedGridLoadedPlugIns = new ExtendedGrid();
            this.propertyGridAssembly = new PropertyGrid();
            this.buttonClose = new Button();
            this.buttonExportToClipboard = new Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.labelWelcome);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new Size(637, 416);
            this.splitContainer1.SplitterDistance = 35;
            this.splitContainer1.TabIndex = 0;
            // 
            // labelWelcome
            // 
            this.labelWelcome.AutoSize = true;
            this.labelWelcome.Location = new Point(12, 12);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new Size(74, 13);
            this.labelWelcome.TabIndex = 0;
            this.labelWelcome.Text = "labelWelcome";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.FixedPanel = FixedPanel.Panel2;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel2.Controls.Add(this.buttonExportToClipboard);
            this.splitContainer2.Panel2.Controls.Add(this.buttonClose);
            this.splitContainer2.Size = new Size(637, 377);
            this.splitContainer2.SplitterDistance = 332;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = DockStyle.Fill;
            this.splitContainer3.Location = new Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer4);
            this.splitContainer3.Panel2Collapsed = true;
            this.splitContainer3.Size = new Size(637, 332);
            this.splitContainer3.SplitterDistance = 287;
            this.splitContainer3.TabIndex = 0;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = DockStyle.Fill;
            this.splitContainer4.Location = new Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Panel1.Controls.Add(this.extendedGridLoadedPlugIns);
            this.splitContainer4.Panel2.Controls.Add(this.propertyGridAssembly);
            this.splitContainer4.Size = new Size(637, 332);
            this.splitContainer4.SplitterDistance = 419;
            this.splitContainer4.TabIndex = 0;
            // 
            // extendedGridLoadedPlugIns
            // 
            this.extendedGridLoadedPlugIns.AlphaNumericComparisonMode = AlphaNumericComparisonMode.None;
            this.extendedGridLoadedPlugIns.BodyContextMenuKey = null;
            this.extendedGridLoadedPlugIns.CalcFrequency = CalcFrequency.Synchronous;
            this.extendedGridLoadedPlugIns.ColumnKeysToPrint = (IList<string>)resources.GetObject("extendedGridLoadedPlugIns.ColumnKeysToPrint");
            this.extendedGridLoadedPlugIns.CommandBarHost = null;
            this.extendedGridLoadedPlugIns.DataSourceChangedOption = DataSourceChangedOptions.KeepSettings;
            this.extendedGridLoadedPlugIns.DefaultSettingsContextKey = null;
            this.extendedGridLoadedPlugIns.Dock = DockStyle.Fill;
            this.extendedGridLoadedPlugIns.FilterVisible = true;
            this.extendedGridLoadedPlugIns.GridSettingsChanged = true;
            this.extendedGridLoadedPlugIns.GroupByRowContextMenuKey = null;
            this.extendedGridLoadedPlugIns.HeaderContextMenuKey = null;
            this.extendedGridLoadedPlugIns.HeadersStyle = GridHeadersStyle.Standard;
            this.extendedGridLoadedPlugIns.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridLoadedPlugIns.Key = null;
            this.extendedGridLoadedPlugIns.Location = new Point(0, 0);
            this.extendedGridLoadedPlugIns.MenuStyle = MenuStyle.Default;
            this.extendedGridLoadedPlugIns.MouseHoverEffectRows = true;
            this.extendedGridLoadedPlugIns.Name = "extendedGridLoadedPlugIns";
            this.extendedGridLoadedPlugIns.NoDataPrompt = "null";
            this.extendedGridLoadedPlugIns.OwnerWorkItem = null;
            this.extendedGridLoadedPlugIns.PrintTorderelIcon = false;
            this.extendedGridLoadedPlugIns.PrintFooter = false;
            this.extendedGridLoadedPlugIns.PrintHeader = false;
            this.extendedGridLoadedPlugIns.PrintOrientationLandscape = false;
            this.extendedGridLoadedPlugIns.ResetColumnCaption = true;
            this.extendedGridLoadedPlugIns.SelectedValue = null;
            this.extendedGridLoadedPlugIns.SimpleSearchProvider = null;
            this.extendedGridLoadedPlugIns.SingleBand = true;
            this.extendedGridLoadedPlugIns.Size = new Size(419, 332);
            this.extendedGridLoadedPlugIns.TabIndex = 4;
            this.extendedGridLoadedPlugIns.UseDefaultColors = true;
            this.extendedGridLoadedPlugIns.ValueMember = null;
            this.extendedGridLoadedPlugIns.SelectionChanged += this.ExtendedGridLoadedPlugInsSelectionChanged;
            // 
            // propertyGridAssembly
            // 
            this.propertyGridAssembly.Dock = DockStyle.Fill;
            this.propertyGridAssembly.HelpVisible = false;
            this.propertyGridAssembly.LineColor = Color.FromArgb(165, 200, 130);
            this.propertyGridAssembly.Location = new Point(0, 0);
            this.propertyGridAssembly.Name = "propertyGridAssembly";
            this.propertyGridAssembly.Size = new Size(214, 332);
            this.propertyGridAssembly.TabIndex = 1;
            this.propertyGridAssembly.ToolbarVisible = false;
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = SystemColors.Control;
            this.buttonClose.Location = new Point(12, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += this.ButtonCloseClick;
            // 
            // buttonExportToClipboard
            // 
            this.buttonExportToClipboard.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonExportToClipboard.BackColor = SystemColors.Control;
            this.buttonExportToClipboard.Location = new Point(514, 8);
            this.buttonExportToClipboard.Name = "buttonExportToClipboard";
            this.buttonExportToClipboard.Size = new Size(111, 23);
            this.buttonExportToClipboard.TabIndex = 1;
            this.buttonExportToClipboard.Text = "Export to Clipboard";
            this.buttonExportToClipboard.UseVisualStyleBackColor = false;
            this.buttonExportToClipboard.Click += this.ButtonExportToClipboardClick;
            // 
            // LoadedPlugInsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(216, 231, 190);
            this.ClientSize = new Size(637, 416);
            this.Controls.Add(this.splitContainer1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "LoadedPlugInsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Loaded PlugIns";
            this.Load += this.LoadedPlugInsFormLoad;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
