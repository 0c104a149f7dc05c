/*
 * A modal dialog that lists the public fields of HelpLinkPresentation as help-link presentations
 * and returns the key of the one the user picks. On Load it uses reflection to build a one-table
 * DataSet, filtered by each field's Browsable attribute. For each field it asks the presentation
 * manager, taken from the root work item of HelpDataIssues, for an image and a text. OK,
 * double-click and Cancel all close the form, and the FormClosed handler copies the key of the
 * selected row into SelectedPresentation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Torderel.Framework.CommonId;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Collections;
using System.Drawing;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal class HelpPresentationSelectionForm : Form
    {
        /// <summary>
        /// Assigned only by the HelpDataIssues constructor and null otherwise, in which case
        /// AddHelpPresentationToTableRow makes no lookups.
        /// </summary>
        private readonly IPresentationManager presentationManager;
        /// <summary>
        /// Supplies the WorkItem passed to every presentation lookup.
        /// </summary>
        private HelpDataIssues helpDataIssues;
        private IContainer components;
        private SplitContainer splitContainer1;
        private Button buttonCancel;
        private Button buttonOK;
        private ExtendedGrid extendedGridHelpPresentations;
        /// <summary>
        /// Keeps its current value when the form closes with no bound data or no selected row.
        /// </summary>
        private string selectedPresentation = string.Empty;

        public HelpPresentationSelectionForm(HelpDataIssues helpDataIssues)
        {
            this.helpDataIssues = helpDataIssues;
            // helpDataIssues and its WorkItem must be non-null and of type WorkItem, or
            // construction throws.
            presentationManager = ((WorkItem)helpDataIssues.WorkItem).RootWorkItem.Services.Get<IPresentationManager>();

            InitializeComponent();
            // Runs after InitializeComponent so these texts and colors replace the designer
            // values.
            InitConstructor();
        }

        /// <summary>
        /// Without HelpDataIssues no presentation manager is set, so rows carry only keys and no
        /// symbol or text.
        /// </summary>
        public HelpPresentationSelectionForm()
        {
            InitializeComponent();
            InitConstructor();
        }

        private void InitConstructor()
        {
            buttonCancel.Text = Properties.Resources.CancelButton;
            buttonOK.Text = Properties.Resources.OkButton;
            Text = Properties.Resources.RtdSelectHelpLinkPresentation;
            extendedGridHelpPresentations.NoDataPrompt = Properties.Resources.NoPresentationsAvailable;
            extendedGridHelpPresentations.UseDefaultColors = false;
            extendedGridHelpPresentations.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridHelpPresentations.SelectionBackColor = Color.FromArgb(165, 200, 130);
        }

        /// <summary>
        /// Replacing HelpDataIssues here does not change presentationManager, which was resolved
        /// once from the constructor argument.
        /// </summary>
        public HelpDataIssues HelpDataIssues
        {
            get { return helpDataIssues; }
            set { helpDataIssues = value; }
        }

        /// <summary>
        /// A value set by the caller is overwritten on close whenever a row is selected.
        /// </summary>
        public string SelectedPresentation
        {
            get { return selectedPresentation; }
            set { selectedPresentation = value; }
        }

        /// <summary>
        /// The grid is rebuilt from reflection each time the form loads.
        /// </summary>
        private void HelpPresentationSelectionFormLoad(object sender, EventArgs e)
        {
            InitExtendedGridHelpPresentations();
        }

        private void HelpPresentationSelectionFormFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close, Cancel included. Callers read SelectedPresentation only after
            // OK.
            SetSelectedPresentation();
        }

        private void SetSelectedPresentation()
        {
            // DataSource is still null if the form closes before Load has bound the grid.
            if(extendedGridHelpPresentations.DataSource != null && extendedGridHelpPresentations.Selection.Rows.Count > 0)
            {
                // Only the first selected row counts. The value comes from the PresentationKey
                // column, which may hold the type-qualified fallback key.
                var row = ((DataRowView) extendedGridHelpPresentations.Selection.Rows[0].BindedObject).Row;
                if(row != null)
                    selectedPresentation = row[Properties.Resources.PresentationKey] as string;
            }
        }

        /// <summary>
        /// A double-click on a row accepts it exactly like OK.
        /// </summary>
        private void ExtendedGridHelpLinksDoubleClickSelectedRow(object sender, DoubleClickEventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonOkClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitExtendedGridHelpPresentations()
        {
            extendedGridHelpPresentations.BeginUpdate();

            extendedGridHelpPresentations.DataSource = null;
            var set = new DataSet();
            var table = new DataTable();
            // Column order matches the value order in AddHelpPresentationToTableRow: field name,
            // image, text, key.
            table.Columns.Add(Properties.Resources.HelpLinkPresentation);
            table.Columns.Add(Properties.Resources.Symbol, typeof (Bitmap));
            table.Columns.Add(Properties.Resources.Text);
            // SetSelectedPresentation reads this column by the same resource name.
            table.Columns.Add(Properties.Resources.PresentationKey);

            // This flag is not reset for each field, so a field without a Browsable attribute
            // inherits the last value seen. For example, with fields A [Browsable(false)] then B
            // (no attribute), both are hidden; a field before any attributed field is shown.
            var showBackupPresentationsFilter = true;
            BrowsableAttribute[] boolAttributes;

            // Only public fields of HelpLinkPresentation are candidates, and the Browsable flag
            // decides which of them appear.
            foreach (FieldInfo fieldInfo in typeof (HelpLinkPresentation).GetFields())
            {
                // Attributes are also searched on inherited members, and only the first Browsable
                // attribute found is read.
                boolAttributes = fieldInfo.GetCustomAttributes(typeof (BrowsableAttribute), true) as BrowsableAttribute[];
                if (boolAttributes != null && boolAttributes.Length > 0)
                {
                    showBackupPresentationsFilter = boolAttributes[0].Browsable;
                }

                if (showBackupPresentationsFilter)
                {
                    // ReflectedType is HelpLinkPresentation here, so its name becomes the prefix
                    // of the fallback key.
                    AddHelpPresentationToTableRow(table, fieldInfo.Name, fieldInfo.ReflectedType.Name);
                }
            }

            set.Tables.Add(table);
            // Binding through a DataSet makes each grid row's bound object a DataRowView, which
            // SetSelectedPresentation casts back to reach the DataRow.
            extendedGridHelpPresentations.DataSource = set;

            extendedGridHelpPresentations.PerformAutoSize(0);

            // With no browsable fields, the grid shows its NoDataPrompt and nothing is
            // preselected, so closing leaves SelectedPresentation unchanged.
            IList<Torderel.Framework.Windows.Controls.GridRow> rows = extendedGridHelpPresentations.GetRows();
            if(rows.Count > 0)
            {
                // Preselecting the first row means OK without a click returns that presentation.
                rows[0].Selected = true;
                rows[0].Activate();
                extendedGridHelpPresentations.ScrollGridRowIntoView(rows[0]);
            }

            extendedGridHelpPresentations.EndUpdate();
        }

        /// <summary>
        /// Appends one row per field. helpDataIssues.WorkItem is read only when a presentation
        /// manager exists, so the parameterless constructor works with HelpDataIssues unset. For
        /// example, a field F with no presentation under F but one under HelpLinkPresentation.F
        /// gets that presentation's image and text, and the key HelpLinkPresentation.F.
        /// </summary>
        private void AddHelpPresentationToTableRow(DataTable dataTable, string helpPresentation, string presentationType)
        {
            IPresentation presentation = null;
            string presentationKey = helpPresentation;
            if (presentationManager != null)
            {
                presentation = presentationManager.GetPresentation(presentationKey, helpDataIssues.WorkItem);
            }
            if (presentation == null)
            {
                // Fallback to a type-qualified key: for a field F the lookups are F, then
                // HelpLinkPresentation.F. The last key tried is stored even when neither is found,
                // with empty text and no image.
                presentationKey = presentationType + "." + helpPresentation;
                if (presentationManager != null)
                {
                    presentation = presentationManager.GetPresentation(presentationKey, helpDataIssues.WorkItem);
                }
            }
            // A presentation that was found supplies its own Image and Text; without one the row
            // gets no image and empty text.
            dataTable.Rows.Add(helpPresentation, presentation == null ? null : presentation.Image, presentation == null ? string.Empty : presentation.Text, presentationKey);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here; the child controls are
            // disposed by the base Form through its Controls collection.
            if (disposing)
            {
                if (components != null)
                    components.Dispose(); 
            }

            base.Dispose(disposing);
        }

        #region Designer generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (HelpPresentationSelectionForm));
            splitContainer1 = new SplitContainer();
            extendedGridHelpPresentations = new ExtendedGrid();
            buttonCancel = new Button();
            buttonOK = new Button();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();

            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel2;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(extendedGridHelpPresentations);
            splitContainer1.Panel2.Controls.Add(buttonCancel);
            splitContainer1.Panel2.Controls.Add(buttonOK);
            splitContainer1.Size = new Size(492, 373);
            splitContainer1.SplitterDistance = 330;
            splitContainer1.TabIndex = 0;

            extendedGridHelpPresentations.BodyContextMenuKey = null;
            extendedGridHelpPresentations.BorderColor = SystemColors.GradientInactiveCaption;
            extendedGridHelpPresentations.DefaultSettingsContextKey = null;
            extendedGridHelpPresentations.Dock = DockStyle.Fill;
            extendedGridHelpPresentations.FilterVisible = true;
            extendedGridHelpPresentations.DataSourceChangedOption = DataSourceChangedOptions.RowsChanged;
            extendedGridHelpPresentations.GridLinesColor = SystemColors.ControlLight;
            extendedGridHelpPresentations.GroupByBoxVisible = true;
            extendedGridHelpPresentations.GroupByRowContextMenuKey = null;
            extendedGridHelpPresentations.HeaderContextMenuKey = null;
            extendedGridHelpPresentations.HeadersBackColor = SystemColors.Window;
            extendedGridHelpPresentations.HeadersForeColor = SystemColors.ControlText;
            extendedGridHelpPresentations.HeadersStyle = GridHeadersStyle.AutoSizeDisabled;
            extendedGridHelpPresentations.Key = null;
            extendedGridHelpPresentations.Location = new Point(0, 0);
            extendedGridHelpPresentations.MenuStyle = MenuStyle.MenuContextRoot;
            extendedGridHelpPresentations.MouseHoverEffectRows = true;
            extendedGridHelpPresentations.Name = "extendedGridHelpStates";
            extendedGridHelpPresentations.OwnerWorkItem = null;
            extendedGridHelpPresentations.PrintTorderelIcon = false;
            extendedGridHelpPresentations.PrintFooter = false;
            extendedGridHelpPresentations.PrintHeader = false;
            extendedGridHelpPresentations.PrintOrientationLandscape = false;
            extendedGridHelpPresentations.RowAlternateBackColor = SystemColors.InactiveCaptionText;
            extendedGridHelpPresentations.RowBackColor = SystemColors.Window;
            extendedGridHelpPresentations.SelectedValue = null;
            extendedGridHelpPresentations.SelectionBackColor = Color.FromArgb(252, 236, 188);
            extendedGridHelpPresentations.SelectionForeColor = SystemColors.ControlText;
            extendedGridHelpPresentations.SingleBand = true;
            extendedGridHelpPresentations.Size = new Size(492, 295);
            extendedGridHelpPresentations.TabIndex = 7;
            extendedGridHelpPresentations.UseDefaultColors = true;
            extendedGridHelpPresentations.ValueMember = null;
            extendedGridHelpPresentations.DoubleClickSelectedRow += ExtendedGridHelpLinksDoubleClickSelectedRow;

            buttonCancel.BackColor = SystemColors.Control;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(99, 8);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 6;
            buttonCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += ButtonCancelClick;

            buttonOK.BackColor = SystemColors.Control;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(11, 8);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 5;
            buttonOK.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonOK.UseVisualStyleBackColor = false;
            buttonOK.Click += ButtonOkClick;

            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            CancelButton = buttonCancel;
            ClientSize = new Size(492, 373);
            Controls.Add(splitContainer1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MinimumSize = new Size(500, 400);
            Name = "HelpPresentationSelectionForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += HelpPresentationSelectionFormLoad;
            FormClosed += HelpPresentationSelectionFormFormClosed;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
