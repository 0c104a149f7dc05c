/*
 * DerivatLocksForm shows the lock table from the use-case locking manager on the left and, for the
 * lock selected there, its conditions on the right. DerivatLocksWorkItem is a global singleton
 * that creates the form on its first run and only reactivates it on later runs. The form gets the
 * manager and the configuration service from the work item's services. Closing the form terminates
 * the work item, and terminating the work item closes the form. The Terminating status check stops
 * that pair from calling each other again.
 */
#region   Using directives
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.AppFrame.InternalShares;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.Windows.Controls;
#endregion

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows the lock table of the current variant and, for the selected lock, its conditions; the
    /// form lives only as long as its work item.
    /// </summary>
    internal class DerivatLocksForm : Form
    {
        /// <summary>
        /// Supplies the services the form resolves and the Terminated event it subscribes to.
        /// </summary>
        readonly WorkItem parentWorkItem;
        /// <summary>
        /// May be null, so every handler below checks it before use.
        /// </summary>
        readonly IUseCaseLockingManager useCaseLockingManager;

        /// <summary>
        /// InitializeComponent must run first, because the tooltip and grid settings that follow
        /// use controls it creates.
        /// </summary>
        public DerivatLocksForm(WorkItem parentWorkItem)
        {
            this.parentWorkItem = parentWorkItem;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            refreshToolTip = new ToolTip();
            refreshToolTip.SetToolTip(buttonRefresh, "Refresh");

            // Runs after InitializeComponent, so it replaces the designer's UseDefaultColors =
            // true; the alternate row color equals the form's BackColor.
            extendedGridDerivatLocks.UseDefaultColors = false;
            extendedGridDerivatLocks.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridDerivatLocks.SelectionBackColor = Color.FromArgb(165, 200, 130);

            extendedGridDerivatLockConditions.UseDefaultColors = false;
            extendedGridDerivatLockConditions.RowAlternateBackColor = Color.FromArgb(216, 231, 190);
            extendedGridDerivatLockConditions.SelectionBackColor = Color.FromArgb(165, 200, 130);

            // Resolved once here; null when no manager is registered, which later code checks.
            useCaseLockingManager =
                this.parentWorkItem.Services.Get<IUseCaseLockingManager>();

            // work item terminated event
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        /// <summary>
        /// Disposes the tooltip, the designer container and then the base form, in that order.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The tooltip is created outside the designer container, so it needs its own disposal;
            // the IsDisposed check keeps a second call from touching the nulled field.
            if (disposing && !IsDisposed)
            {
                refreshToolTip.Dispose();
                refreshToolTip = null;
            }

            //
            // Clean up any resources being used.
            //
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Events

        /// <summary>
        /// Close raises FormClosed, which the work item handles; by then its status is Terminating,
        /// so it does not call Terminate a second time.
        /// </summary>
        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Load "DerivatLocksForm" components
        /// </summary>
        void DerivatLocksFormLoad(object sender, EventArgs e)
        {
            // When the manager has no current Derivat, the text box keeps whatever text it already
            // held.
            if (useCaseLockingManager != null && useCaseLockingManager.CurrentDerivat != null)
                textBoxCurrentDerivat.Text = useCaseLockingManager.CurrentDerivat;
            // The grid must be filled before InitWelcomeText, which counts its rows.
            InitExtendedGridDerivatLocks();
            InitWelcomeText();
        }

        /// <summary>
        /// Refresh "DerivatLocksForm" components
        /// </summary>
        void ButtonRefreshClick(object sender, EventArgs e)
        {
            // Only the locks grid and the count are reloaded; the conditions grid changes only
            // when the selection changes.
            if (useCaseLockingManager != null && useCaseLockingManager.CurrentDerivat != null)
                textBoxCurrentDerivat.Text = useCaseLockingManager.CurrentDerivat;
            InitExtendedGridDerivatLocks();
            InitWelcomeText();
        }

        private void ExtendedGridDerivatLocksSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Group-by and other non-data rows, as well as an empty selection, leave the
            // conditions grid unchanged.
            if (e.Selection == null || e.Selection.Rows.Count <= 0 ||
                !e.Selection.Rows[0].IsDataRow)
                return;

            // The cast relies on the rows being bound to a DataRowView, which is what binding the
            // grid to a DataSet produces.
            DataRowView dataRowView =
                (DataRowView)e.Selection.Rows[0].BindedObject;
            // A null or non-string ActionKey reaches the condition query as null.
            string actionKey = dataRowView.Row["ActionKey"] as string;

            // Replaces the conditions grid's data source with the conditions for this one lock.
            InitExtendedGridDerivatLockConditions(actionKey);
        }

        /// <summary>
        /// Close "DerivatLocksForm"
        /// </summary>
        void ButtonCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Change Derivat of "UseCaseLockingManager"
        /// </summary>
        void ButtonChangeCurrentDerivatClick(object sender, EventArgs e)
        {
            // An empty text box is ignored, so the current variant can never be set to an empty
            // string.
            if (useCaseLockingManager != null && !string.IsNullOrEmpty(textBoxCurrentDerivat.Text))
            {
                // Applied to the manager before the refresh handler is called directly with this
                // click's sender and arguments.
                useCaseLockingManager.CurrentDerivat = textBoxCurrentDerivat.Text;
                // Reloads with the new variant so both the lock list and the count match it.
                ButtonRefreshClick(sender, e);
            }
        }

        private void ButtonExcludedActionsClick(object sender, EventArgs e)
        {
            // The cast assumes the registered configuration service also implements the internal
            // interface; otherwise this throws InvalidCastException.
            IKonfigurationsManagerInternal konfigurationsManager =
                (IKonfigurationsManagerInternal)parentWorkItem.Services.
                Get< IKonfigurationsManager>();

            // The modal dialog is disposed as soon as ShowDialog returns.
            using (SelectorForm form = new SelectorForm(konfigurationsManager.ExcludedActions, true))
            {
                form.Text = "List of excluded actions";
                form.ShowDialog(this);
            }
        }

        #endregion Events

        #region GUI Handling/Extensions

        private void InitWelcomeText()
        {
            // Counts the rows the grid now holds; for example, 12 rows gives "12 Derivat Lock(s)
            // in UseCaseLockingManager found.", and invariant culture keeps the number format the
            // same on every machine.
            labelWelcome.Text = useCaseLockingManager != null
                                    ? string.Format(CultureInfo.InvariantCulture,
                                                    "{0} Derivat Lock(s) in UseCaseLockingManager found.",
                                                    extendedGridDerivatLocks.GetRows().Count)
                                    : "No UseCaseLockingManager found";
        }

        /// <summary>
        /// Registers the sort on the first column before the data source is set, and fetches a
        /// fresh DataSet from the manager on every call.
        /// </summary>
        private void InitExtendedGridDerivatLocks()
        {
            if (useCaseLockingManager != null)
            {
                DataSet dataSet = useCaseLockingManager.
                                               GetDiagnosticsDerivatLockDataSet();
                // Sorting on the first column of the first table assumes the returned DataSet
                // holds at least one table with one column.
                extendedGridDerivatLocks.AddSortedColumns(0,
                    dataSet.Tables[0].Columns[0].ColumnName);
                extendedGridDerivatLocks.DataSource = dataSet;
            }
        }

        /// <summary>
        /// actionKey may be null when the selected row has no string ActionKey; it is passed on
        /// unchanged.
        /// </summary>
        private void InitExtendedGridDerivatLockConditions(string actionKey)
        {
            if (useCaseLockingManager != null)
            {
                DataSet dataSet = useCaseLockingManager.
                                  GetDiagnosticsDerivatConditionDataSet(actionKey);
                // Like the locks grid, this assumes the returned DataSet has at least one table
                // with at least one column.
                extendedGridDerivatLockConditions.AddSortedColumns(0,
                    dataSet.Tables[0].Columns[0].ColumnName);
                extendedGridDerivatLockConditions.DataSource = dataSet;
            }
        }

        /// <summary>
        /// Does nothing when no manager is registered.
        /// </summary>
        private void ButtonResetLocksClick(object sender, EventArgs e)
        {
            if (useCaseLockingManager != null)
            {
                // The grids keep showing the old locks until Refresh is pressed.
                useCaseLockingManager.ResetAllDerivatLocks();
            }
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof (DerivatLocksForm));
            splitContainer1 = new SplitContainer();
            labelCurrentDerivat = new Label();
            textBoxCurrentDerivat = new TextBox();
            labelWelcome = new Label();
            splitContainer2 = new SplitContainer();
            splitContainer3 = new SplitContainer();
            extendedGridDerivatLocks = new ExtendedGrid();
            extendedGridDerivatLockConditions = new ExtendedGrid();
            buttonChangeCurrentDerivat = new Button();
            buttonResetLocks = new Button();
            buttonRefresh = new Button();
            buttonClose = new Button();
            buttonExcludedActions = new Button();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            splitContainer2.Panel1.SuspendLayout();
            splitContainer2.Panel2.SuspendLayout();
            splitContainer2.SuspendLayout();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            SuspendLayout();
            //
            // splitContainer1
            //
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            //
            // splitContainer1.Panel1
            //
            splitContainer1.Panel1.Controls.Add(labelCurrentDerivat);
            splitContainer1.Panel1.Controls.Add(textBoxCurrentDerivat);
            splitContainer1.Panel1.Controls.Add(labelWelcome);
            //
            // splitContainer1.Panel2
            //
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            splitContainer1.Size = new Size(792, 453);
            splitContainer1.SplitterDistance = 35;
            splitContainer1.TabIndex = 0;
            //
            // labelCurrentDerivat
            //
            labelCurrentDerivat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelCurrentDerivat.AutoSize = true;
            labelCurrentDerivat.Location = new Point(449, 12);
            labelCurrentDerivat.Name = "labelCurrentDerivat";
            labelCurrentDerivat.Size = new Size(81, 13);
            labelCurrentDerivat.TabIndex = 2;
            labelCurrentDerivat.Text = "Current Derivat:";
            //
            // textBoxCurrentDerivat
            //
            textBoxCurrentDerivat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            textBoxCurrentDerivat.BackColor = Color.FromArgb(255, 255, 192);
            textBoxCurrentDerivat.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            textBoxCurrentDerivat.Location = new Point(536, 9);
            textBoxCurrentDerivat.Name = "textBoxCurrentDerivat";
            textBoxCurrentDerivat.Size = new Size(244, 20);
            textBoxCurrentDerivat.TabIndex = 1;
            textBoxCurrentDerivat.TabStop = false;
            //
            // labelWelcome
            //
            labelWelcome.AutoSize = true;
            labelWelcome.Location = new Point(12, 12);
            labelWelcome.Name = "labelWelcome";
            labelWelcome.Size = new Size(74, 13);
            labelWelcome.TabIndex = 0;
            labelWelcome.Text = "labelWelcome";
            //
            // splitContainer2
            //
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.FixedPanel = FixedPanel.Panel2;
            splitContainer2.IsSplitterFixed = true;
            splitContainer2.Location = new Point(0, 0);
            splitContainer2.Name = "splitContainer2";
            splitContainer2.Orientation = Orientation.Horizontal;
            //
            // splitContainer2.Panel1
            //
            splitContainer2.Panel1.Controls.Add(splitContainer3);
            //
            // splitContainer2.Panel2
            //
            splitContainer2.Panel2.Controls.Add(buttonExcludedActions);
            splitContainer2.Panel2.Controls.Add(buttonChangeCurrentDerivat);
            splitContainer2.Panel2.Controls.Add(buttonResetLocks);
            splitContainer2.Panel2.Controls.Add(buttonRefresh);
            splitContainer2.Panel2.Controls.Add(buttonClose);
            splitContainer2.Size = new Size(792, 414);
            splitContainer2.SplitterDistance = 369;
            splitContainer2.TabIndex = 0;
            //
            // splitContainer3
            //
            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Location = new Point(0, 0);
            splitContainer3.Name = "splitContainer3";
            //
            // splitContainer3.Panel1
            //
            splitContainer3.Panel1.Controls.Add(extendedGridDerivatLocks);
            //
            // splitContainer3.Panel2
            //
            splitContainer3.Panel2.Controls.Add(extendedGridDerivatLockConditions);
            splitContainer3.Size = new Size(792, 369);
            splitContainer3.SplitterDistance = 365;
            splitContainer3.TabIndex = 0;
            //
            // extendedGridDerivatLocks
            //
            extendedGridDerivatLocks.BodyContextMenuKey = null;
            extendedGridDerivatLocks.CalcFrequency = CalcFrequency.Immediate;
            extendedGridDerivatLocks.CommandBarHost = null;
            extendedGridDerivatLocks.DataSourceChangedOption = DataSourceChangedOptions.ShowAllColumns;
            extendedGridDerivatLocks.DefaultSettingsContextKey = null;
            extendedGridDerivatLocks.Dock = DockStyle.Fill;
            extendedGridDerivatLocks.FilterVisible = true;
            extendedGridDerivatLocks.GridSettingsChanged = true;
            extendedGridDerivatLocks.GroupByRowContextMenuKey = null;
            extendedGridDerivatLocks.HeaderContextMenuKey = null;
            extendedGridDerivatLocks.HeadersStyle = GridHeadersStyle.Excel;
            extendedGridDerivatLocks.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            extendedGridDerivatLocks.Key = null;
            extendedGridDerivatLocks.Location = new Point(0, 0);
            extendedGridDerivatLocks.MenuStyle = MenuStyle.Simple;
            extendedGridDerivatLocks.MouseHoverEffectRows = true;
            extendedGridDerivatLocks.Name = "extendedGridDerivatLocks";
            extendedGridDerivatLocks.NoDataPrompt = "null";
            extendedGridDerivatLocks.OwnerWorkItem = null;
            extendedGridDerivatLocks.PrintTorderelIcon = false;
            extendedGridDerivatLocks.PrintFooter = false;
            extendedGridDerivatLocks.PrintHeader = false;
            extendedGridDerivatLocks.PrintOrientationLandscape = false;
            extendedGridDerivatLocks.ResetColumnCaption = true;
            extendedGridDerivatLocks.SelectedValue = null;
            extendedGridDerivatLocks.SimpleSearchProvider = null;
            extendedGridDerivatLocks.SingleBand = true;
            extendedGridDerivatLocks.Size = new Size(365, 369);
            extendedGridDerivatLocks.TabIndex = 3;
            extendedGridDerivatLocks.SelectionChanged +=
                ExtendedGridDerivatLocksSelectionChanged;
            extendedGridDerivatLocks.UseDefaultColors = true;
            extendedGridDerivatLocks.ValueMember = null;
            //
            // extendedGridDerivatLockConditions
            //
            extendedGridDerivatLockConditions.BodyContextMenuKey = null;
            extendedGridDerivatLockConditions.CalcFrequency = CalcFrequency.Immediate;
            extendedGridDerivatLockConditions.CommandBarHost = null;
            extendedGridDerivatLockConditions.DataSourceChangedOption =
                DataSourceChangedOptions.ShowAllColumns;
            extendedGridDerivatLockConditions.DefaultSettingsContextKey = null;
            extendedGridDerivatLockConditions.Dock = DockStyle.Fill;
            extendedGridDerivatLockConditions.FilterVisible = true;
            extendedGridDerivatLockConditions.GridSettingsChanged = true;
            extendedGridDerivatLockConditions.GroupByRowContextMenuKey = null;
            extendedGridDerivatLockConditions.HeaderContextMenuKey = null;
            extendedGridDerivatLockConditions.HeadersStyle = GridHeadersStyle.Excel;
            extendedGridDerivatLockConditions.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            extendedGridDerivatLockConditions.Key = null;
            extendedGridDerivatLockConditions.Location = new Point(0, 0);
            extendedGridDerivatLockConditions.MenuStyle = MenuStyle.Simple;
            extendedGridDerivatLockConditions.MouseHoverEffectRows = true;
            extendedGridDerivatLockConditions.Name = "extendedGridDerivatLockConditions";
            extendedGridDerivatLockConditions.NoDataPrompt = "null";
            extendedGridDerivatLockConditions.OwnerWorkItem = null;
            extendedGridDerivatLockConditions.PrintTorderelIcon = false;
            extendedGridDerivatLockConditions.PrintFooter = false;
            extendedGridDerivatLockConditions.PrintHeader = false;
            extendedGridDerivatLockConditions.PrintOrientationLandscape = false;
            extendedGridDerivatLockConditions.ResetColumnCaption = true;
            extendedGridDerivatLockConditions.SelectedValue = null;
            extendedGridDerivatLockConditions.SimpleSearchProvider = null;
            extendedGridDerivatLockConditions.SingleBand = true;
            extendedGridDerivatLockConditions.Size = new Size(423, 369);
            extendedGridDerivatLockConditions.TabIndex = 4;
            extendedGridDerivatLockConditions.UseDefaultColors = true;
            extendedGridDerivatLockConditions.ValueMember = null;
            //
            // buttonChangeCurrentDerivat
            //
            buttonChangeCurrentDerivat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonChangeCurrentDerivat.BackColor = SystemColors.Control;
            buttonChangeCurrentDerivat.Location = new Point(647, 8);
            buttonChangeCurrentDerivat.Name = "buttonChangeCurrentDerivat";
            buttonChangeCurrentDerivat.Size = new Size(133, 23);
            buttonChangeCurrentDerivat.TabIndex = 5;
            buttonChangeCurrentDerivat.Text = "Change Current Derivat";
            buttonChangeCurrentDerivat.UseVisualStyleBackColor = false;
            buttonChangeCurrentDerivat.Click +=
                ButtonChangeCurrentDerivatClick;
            //
            // buttonResetLocks
            //
            buttonResetLocks.BackColor = SystemColors.Control;
            buttonResetLocks.Location = new Point(206, 8);
            buttonResetLocks.Name = "buttonResetLocks";
            buttonResetLocks.Size = new Size(78, 23);
            buttonResetLocks.TabIndex = 4;
            buttonResetLocks.Text = "Reset Locks";
            buttonResetLocks.UseVisualStyleBackColor = false;
            buttonResetLocks.Click += ButtonResetLocksClick;
            //
            // buttonRefresh
            //
            buttonRefresh.BackColor = SystemColors.Control;
            buttonRefresh.Location = new Point(108, 8);
            buttonRefresh.Name = "buttonRefresh";
            buttonRefresh.Size = new Size(80, 23);
            buttonRefresh.TabIndex = 3;
            buttonRefresh.Text = "Refresh";
            buttonRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            buttonRefresh.UseVisualStyleBackColor = false;
            buttonRefresh.Click += ButtonRefreshClick;
            //
            // buttonClose
            //
            buttonClose.BackColor = SystemColors.Control;
            buttonClose.Location = new Point(12, 8);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 0;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = false;
            buttonClose.Click += ButtonCloseClick;
            //
            // buttonExcludedActions
            //
            buttonExcludedActions.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonExcludedActions.BackColor = SystemColors.Control;
            buttonExcludedActions.Location = new Point(508, 8);
            buttonExcludedActions.Name = "buttonExcludedActions";
            buttonExcludedActions.Size = new Size(133, 23);
            buttonExcludedActions.TabIndex = 6;
            buttonExcludedActions.Text = "View excluded Actions";
            buttonExcludedActions.UseVisualStyleBackColor = false;
            buttonExcludedActions.Click += ButtonExcludedActionsClick;
            //
            // DerivatLocksForm
            //
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(216, 231, 190);
            ClientSize = new Size(792, 453);
            Controls.Add(splitContainer1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "DerivatLocksForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Diagnostics - DerivatLocks (UseCaseLockingManager)";
            Load += DerivatLocksFormLoad;
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            splitContainer2.Panel1.ResumeLayout(false);
            splitContainer2.Panel2.ResumeLayout(false);
            splitContainer2.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            splitContainer3.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Attributes

        ToolTip refreshToolTip;
        IContainer components;
        SplitContainer splitContainer1;
        SplitContainer splitContainer2;
        Button buttonClose;
        Button buttonRefresh;
        Label labelWelcome;
        Button buttonResetLocks;
        SplitContainer splitContainer3;
        ExtendedGrid extendedGridDerivatLocks;
        ExtendedGrid extendedGridDerivatLockConditions;
        TextBox textBoxCurrentDerivat;
        Label labelCurrentDerivat;
        Button buttonChangeCurrentDerivat;
        Button buttonExcludedActions;

        #endregion
    }

    /// <summary>
    /// WorkItem for Diagnostics Derivat Locks in IRW Framework.
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.Diagnostics.DiagnosticsDerivatLocksWorkItem",
       GlobalSingleton = true)]
    public sealed class DerivatLocksWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Null until the first run; after that it keeps the same form so later runs reuse it.
        /// </summary>
        private DerivatLocksForm derivatLocksForm;

        /// <summary>
        /// Global singleton: a repeated run brings the existing window to the front instead of
        /// opening a second one.
        /// </summary>
        protected override void OnRunStarted()
        {
            // The base start-up logic runs before the form is created or activated.
            base.OnRunStarted();

            if (derivatLocksForm == null)
            {
                derivatLocksForm = new DerivatLocksForm(this);
                // Subscribed before Show, so closing the form always reaches the handler that ends
                // the work item.
                derivatLocksForm.FormClosed += OnDerivatLocksFormClosed;
                // Show is modeless, so the work item's run continues without waiting for the form
                // to close; Activate then brings the window to the front.
                derivatLocksForm.Show();
                derivatLocksForm.Activate();
            }
            else
            {
                derivatLocksForm.Activate();
            }
        }

        /// <summary>
        /// Ends the work item when the user closes the form, for example with the Close button.
        /// </summary>
        void OnDerivatLocksFormClosed(object sender, FormClosedEventArgs e)
        {
            // Skips Terminate when the close was itself caused by termination.
            if (Status != WorkItemStatus.Terminating)
            {
                Terminate();
            }
        }
    }
}
