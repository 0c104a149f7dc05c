/*
 * Shows the report model's elements as a multi-band tree grid, keeps the grid's selection and the
 * hovered row in step with the designer controller, and lets the user rename one element inline.
 * Init binds a fresh RDLReportBindingList on load and again through RefreshOnReportModelChange,
 * and the selection flows both ways: GridSelectionChanged pushes rows to the controller, while
 * SelectedReportElements pulls them back without re-raising the event. Renaming starts from a
 * delayed second click on the same row or the Rename menu action (F2). It validates each keystroke
 * through ReportCreator and ends on Enter, Escape, leaving the cell or leaving the panel. While
 * the panel has focus it puts its Rename entry into the shared "RDLViewMenue" template and takes
 * out "RDLView.Select", putting it back on leave.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer.ToolPanels
{
    [ActionContext("View")]
    [SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.DesignerToolWndElementsContainsEle")]
    public class PanelContainsEle : UserControlBase, ISmartPartInfoProvider
    {
        #region Datenelemente...
        /// <summary>
        /// Resolved lazily by GetAction from the WorkItem's services on first use.
        /// </summary>
        private IActionManager m_Actionmanager;
        /// <summary>
        /// Runs for 5 s after a rename is committed and then removes the hint tooltip.
        /// </summary>
        private Timer m_TimerForErrorWindow = new Timer();

        /// <summary>
        /// True while the name cell of m_RowToEdit is open for editing; CellChange validation,
        /// Escape and LeaveEditModus only act while it is set.
        /// </summary>
        private bool m_EditModus = false;
        private bool m_CanEditModus = false;

        /// <summary>
        /// Created with the control so that it exists before Init; it is parented and docked in the
        /// constructor.
        /// </summary>
        private ExtendedGrid m_Grid = new ExtendedGrid();
        /// <summary>
        /// The row armed for renaming; DoEditReportEleName opens it only while it is still the
        /// single selected row.
        /// </summary>
        private GridRow m_RowToEdit = null;

        private ToolTip m_Tool = null;
        /// <summary>
        /// Counts click-timer ticks: 0 means the next tick arms or starts a rename, any other value
        /// makes the tick stop and reset the timer.
        /// </summary>
        private int m_TimeCounter = 0;

        /// <summary>
        /// Menu template created in OnLoad, added to "RDLViewMenue" on enter and removed on leave.
        /// </summary>
        ICommandBarControlTemplate m_Rename = null;
        /// <summary>
        /// The "RDLView.Select" template, cached the first time it is found and kept out of the
        /// shared menu while this panel is active.
        /// </summary>
        ICommandBarControlTemplate m_TemplateAuswaehlen = null;

        /// <summary>
        /// 300 ms delay that separates a slow second click (rename) from a double click.
        /// </summary>
        Timer m_ClickTimer = new Timer();

        private IContainer components;
        private SmartPartInfo smartPartInfo1;
        /// <summary>
        /// Holds smartPartInfo1 from InitializeComponent and answers GetSmartPartInfo.
        /// </summary>
        private SmartPartInfoProvider infoProvider;

        #endregion

#region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PanelContainsEle()
        {
            // The grid is configured after InitializeComponent so that it becomes a child of the
            // finished control and fills it.
            InitializeComponent();

            m_Grid.Parent = this;
            m_Grid.Name = "PanelContainsEleGrid";
            m_Grid.Dock = System.Windows.Forms.DockStyle.Fill;
            m_Grid.MaxBandDepth = 10;
            m_Grid.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            m_Grid.SelectionChanged += this.GridSelectionChanged;
            m_Grid.MouseMove += this.GridMouseMove;
            m_Grid.InitializeLayout += this.GridInitializeLayout;
            m_Grid.RowInitialize += this.Grid_RowInitialize;
            m_Grid.RowExpanding += this.Grid_RowExpanding;
            m_Grid.BeforeExitEditMode += this.Grid_BeforeExitEditMode;
            m_Grid.CellChange += this.m_Grid_CellChange;
            ((Control)m_Grid.PlatformObject).MouseDown += this.PanelContainsEle_MouseDown;

            m_TimerForErrorWindow.Tick += this.timerForErrorWindow_Tick;
            // Gives the hint tooltip 5 s before timerForErrorWindow_Tick removes it.
            m_TimerForErrorWindow.Interval = 5000;
            m_ClickTimer.Interval = 300;

            m_ClickTimer.Tick += this.ClickTimer_Tick;
        }

        #endregion

        #region Properties...

        /// <summary>
        /// Hauptform
        /// </summary>
        public IParent4Panels ParentView { get; set; }

        /// <summary>
        /// Refreshes the panel on changes on the report.
        /// </summary>
        public void RefreshOnReportModelChange()
        {
            // The old binding list is disposed before Init creates a new one, whether it is bound
            // directly or wrapped in a BindingSource.
            if (m_Grid != null && m_Grid.DataSource != null)
            {
                var source = m_Grid.DataSource as BindingSource;
                var binding = source == null ? m_Grid.DataSource as RDLReportBindingList : source.DataSource as RDLReportBindingList;
                if (binding != null)
                    binding.Dispose();
            }

            Init();
        }

#endregion

        IAction GetAction(string name)
        {
            IAction action = null;
            // The Guard throws when the WorkItem has no IActionManager; without a WorkItem, null
            // is returned and StarteAction does nothing.
            if (m_Actionmanager == null)
            {
                if (WorkItem != null)
                {
                    m_Actionmanager = ((WorkItem)this.WorkItem).Services.Get<IActionManager>();
                    Guard.ArgumentNotNull(m_Actionmanager, "no ActionManager");
                }
            }
            if (m_Actionmanager != null)
            {
                action = m_Actionmanager.GetAction(name);
            }
            return action;
        }

        /// <summary>
        /// Dispose(true) Behandlung
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Setting components to null at the end makes a second Dispose(true) skip all of this
            // cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
                m_Rename = null;
                m_TemplateAuswaehlen = null;

                if (m_Grid != null)
                {
                    // Every grid handler added in the constructor is removed before the grid is
                    // disposed, and the skin applied in Init is released.
                    ParentView.ReleaseSkin(m_Grid);
                    m_Grid.SelectionChanged -= this.GridSelectionChanged;
                    m_Grid.MouseMove -= this.GridMouseMove;
                    m_Grid.InitializeLayout -= this.GridInitializeLayout;
                    m_Grid.RowInitialize -= this.Grid_RowInitialize;
                    m_Grid.RowExpanding -= this.Grid_RowExpanding;
                    m_Grid.BeforeExitEditMode -= this.Grid_BeforeExitEditMode;
                    m_Grid.CellChange -= this.m_Grid_CellChange;
                    ((Control)m_Grid.PlatformObject).MouseDown -= this.PanelContainsEle_MouseDown;
                        

                    m_Grid.Dispose();
                    m_Grid = null;
                    m_RowToEdit = null;
                }

                if (m_TimerForErrorWindow != null)
                {
                    m_TimerForErrorWindow.Tick -= this.timerForErrorWindow_Tick;
                    m_TimerForErrorWindow.Dispose();
                    m_TimerForErrorWindow = null;
                }

                if (m_ClickTimer != null)
                {
                    m_ClickTimer.Tick -= this.ClickTimer_Tick;
                    m_ClickTimer.Dispose();
                    m_ClickTimer = null;
                }

                if (m_Tool != null)
                {
                    m_Tool.Dispose();
                    m_Tool = null;
                }

                if (ParentView != null)
                    ParentView.CommandBarHost.BeforeContextMenuShowing -= BeforeContextMenuShowing;

                // Also disposes a hint tooltip that may still be on screen.
                DestroyToolsStrip();

                m_Actionmanager = null;
                components = null;
            }
            // wichtig: Aufruf der Basisklassenimplementierung
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialisierung
        /// </summary>
        public void Init()
        {
            if (null != ParentView)
            {
                ((UserControlBase)ParentView).SetSettingsLoadingEnabled(false, m_Grid);
                ((UserControlBase)ParentView).SetSettingsSavingEnabled(false, m_Grid);
                // Skin and settings handling apply to the grid only; loading and saving of its
                // settings are switched off each time.
                ParentView.ApplySkin(m_Grid);

                // Init runs on every report model change as well as on load, so any earlier
                // subscription is removed before it is added again.
                ParentView.CommandBarHost.BeforeContextMenuShowing -= BeforeContextMenuShowing;
                ParentView.CommandBarHost.BeforeContextMenuShowing += BeforeContextMenuShowing;

                if (ParentView.Controller.ModelReport != null)
                {
                    // With no model report, no new list is bound.
                    this.m_Grid.DataSource = new RDLReportBindingList(ParentView.Controller.ModelReport);
                }

                // Deaktiviert für das "PanelContainsEleGrid" das "Torderel.Framework.Windows.Controls.SelectAll" Shortcut
                var actionmanager = ((WorkItem)this.WorkItem).Services.Get<IExtendedActionManager>(true);
                actionmanager.RemoveActionStatus("WorkItem", "Torderel.Framework.Windows.Controls.SelectAll", m_Grid);
                actionmanager.RemoveActionTarget("WorkItem", "Torderel.Framework.Windows.Controls.SelectAll", m_Grid);
            }

            // Sizes the displayed rows of band 0; RowExpanding and RowInitialize size the deeper
            // bands.
            m_Grid.PerformAutoSize(0, PerformAutoSizeType.DisplayedRows, false);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Requires ParentView to be set before the panel gets focus.
            if (ParentView.CommandBarHost != null)
            {
                var templateIst = ParentView.CommandBarHost.GetControlTemplate("RDLViewMenue");
                if (templateIst != null)
                {
                    // Checked by key so that repeated focus changes do not add the Rename entry
                    // twice.
                    if (!templateIst.ControlTemplates.Any(menu => menu.Key == m_Rename.Key))
                    {
                        templateIst.AddControlTemplate(m_Rename);
                    }

                    if (m_TemplateAuswaehlen == null)
                        m_TemplateAuswaehlen = templateIst.ControlTemplates.FirstOrDefault(menu => menu.Key == "RDLView.Select");

                    if (m_TemplateAuswaehlen != null)
                    {
                        // "Select" is hidden while this panel is active and restored in OnLeave.
                        templateIst.RemoveControlTemplate(m_TemplateAuswaehlen);
                    }
                }
            }
        }

        /// <summary>
        /// before the contextmenu is shown the actions will be refreshed in our self.
        /// </summary>
        public void BeforeContextMenuShowing(object sender, DataEventArgs<ICommandBarControlTemplate> e)
        {
            // Runs the base handling first and then refreshes the routes so that the menu items
            // show the current enabled state of this panel's actions.
            base.OnBeforeContextMenuShowing(sender, e);
            UpdateActionStatusAndTargetRoutes();
        }

        /// <summary>
        /// Refresh command actions
        /// </summary>
        private void UpdateActionStatusAndTargetRoutes()
        {
            // Status and target routes are rebuilt for this control before QueryStatus evaluates
            // them.
            this.ActionManager.UpdateActionStatusRoutes(this);
            this.ActionManager.UpdateActionTargetRoutes(this);
            this.ActionManager.QueryStatus(this);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (ParentView.CommandBarHost != null)
            {
                // Leaving the panel commits any rename still in progress before the menu entries
                // are changed.
                LeaveEditModus();

                ICommandBarControlTemplate templateIst = ParentView.CommandBarHost.GetControlTemplate("RDLViewMenue");
                if (templateIst != null)
                {
                    templateIst.RemoveControlTemplate(m_Rename);

                    if (m_TemplateAuswaehlen != null)
                    {
                        if (!templateIst.ControlTemplates.Any(menu => menu.Key == m_TemplateAuswaehlen.Key))
                        {
                            // Puts "Select" back after "RDLView.ToBack"; the result of
                            // FirstOrDefault is passed on even when that entry is not found.
                            var templateContainerNach = templateIst.ControlTemplates.FirstOrDefault(menu => menu.Key == "RDLView.ToBack");
                            templateIst.AddControlTemplateAfter(m_TemplateAuswaehlen, templateContainerNach);
                        }
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Init runs before the Rename template exists, so m_Rename is set only after the first
            // binding.
            Init();
            if (ParentView.CommandBarHost != null)
            {
                m_Rename = ParentView.CommandBarHost.AddNewControlTemplate("RDLViewMenue.Rename", "Umbenennen", CommandBarControlTemplateStyle.Normal);
                if (m_Rename != null)
                    m_Rename.Shortcut = Shortcut.F2.ToString();
            }
        }

        /// <summary>
        /// Handles the Tick event of the ClickTimer control for the delay of the edit modus
        /// </summary>
        void ClickTimer_Tick(object sender, EventArgs e)
        {
            // Worked case: a first click selects a row, and the tick 300 ms later arms that row. A
            // later single click on the same row finds it armed and opens the editor on the next
            // tick. The tick after that stops the timer and resets the counter.
            if (m_TimeCounter == 0)
            {
                m_CanEditModus = true;
                m_TimeCounter++;

                if (m_RowToEdit == null && m_Grid.Selection.Rows.Count == 1)
                {
                    m_RowToEdit = m_Grid.Selection.Rows.FirstOrDefault();
                    return;
                }

                // m_CanEditModus is set just above, so only m_EditModus decides here;
                // DoEditReportEleName then checks that the armed row is still the single
                // selection.
                if (!m_EditModus && (m_CanEditModus))
                {
                    DoEditReportEleName();
                }

                return;
            }
            this.m_ClickTimer.Stop();
            m_CanEditModus = false;
            m_TimeCounter = 0;
        }

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        void PanelContainsEle_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a single left click starts the delay; a double click or another button stops
            // it, so a double click never starts a rename.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                m_ClickTimer.Start();
            }
            else
            {
                this.m_ClickTimer.Stop();
                m_CanEditModus = false;
            }
        }

        #region Event Handler...

        private void timerForErrorWindow_Tick(object sender, EventArgs e)
        {
            // Removes the tooltip after the 5 s delay and stops, so it fires once per
            // LeaveEditModus.
            DestroyToolsStrip();
            this.m_TimerForErrorWindow.Stop();
        }

        private void m_Grid_CellChange(object sender, CellEventArgs e)
        {
            if (m_EditModus)
            {
                // Passing false only validates the typed name; nothing is written to the element
                // until the edit ends.
                bool nameIsOk = this.AktionReportElementRenameEnd(false);

                if (nameIsOk)
                    DestroyToolsStrip();
                else
                    DrawToolTipp(Resources.HinweisUngeultigeReportEleName);
            }
        }

        private void Grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Any way of leaving the cell goes through LeaveEditModus, which validates and commits
            // the name.
            LeaveEditModus();
        }

        private void Grid_RowExpanding(object sender, RowCancelEventArgs e)
        {
            m_Grid.PerformAutoSize(e.CurrentRow.BandIndex, PerformAutoSizeType.DisplayedRows, false);
        }

        /// <summary>
        /// Rows the grid initialize.
        /// </summary>
        private void Grid_RowInitialize(object sender, RowInitializeEventArgs e)
        {
            // The first column of each band carries the element image and the type text.
            int bandIndex = e.CurrentRow.BandIndex;
            GridColumn column = m_Grid.GetColumn(bandIndex, 0);
    
            // image column initialization Performance
            if (column.Tag == null)
            {
                column.Tag = bandIndex;
                column.SetValueList(RDLReportBindingList.Images, GridValueListDisplayStyle.CombinedImageText);
                column.ImageAlignment = Alignment.MiddleLeft;
                m_Grid.PerformAutoSize(bandIndex, PerformAutoSizeType.DisplayedRows, true);
            }
        }

        private void GridInitializeLayout(object sender, EventArgs e)
        {
            // The tree is fully expanded with headers hidden; multi-select allows several elements
            // to go to the controller at once.
            m_Grid.MultiSelect = true;

            m_Grid.PerformAutoSizeIncludeHeaders = false;
            m_Grid.PerformAutoSizeType = PerformAutoSizeType.DisplayedRows;
            m_Grid.MouseHoverEffectRows = true;
            m_Grid.SetAllColumnHeadersVisible(false);
            m_Grid.ExpandAll();
        }

        private void GridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Bound objects that are not ReportElement are dropped, so the controller receives
            // only report elements.
            var gridRows = e.Selection.Rows.Select(gr => gr.BindedObject).OfType<ReportElement>();
            ParentView.Controller.SelectedReportElements = gridRows.ToArray();

            // Outside edit mode any selection change disarms the rename, so a new row needs a
            // fresh slow click.
            if (!m_EditModus)
                m_RowToEdit = null;
        }

        /// <summary>
        /// Called when [mouse hovered]. for the adorner. Optimization and removal of bottleneck issue
        /// </summary>
        private void GridMouseMove(object sender, EventArgs e)
        {
            // Control.MousePosition is in screen coordinates; a point over no row sets the hovered
            // element to null.
            var mousePos = Control.MousePosition;
            GridRow hoveredRow = m_Grid.GetRowFromPoint(mousePos);
            if (hoveredRow != null)
            {
                // A bound object that is not a ReportElement also gives null here.
                ParentView.Controller.HoveredReportElement = hoveredRow.BindedObject as ReportElement;
            }
            else
            {
                ParentView.Controller.HoveredReportElement = null;
            }
        }

        /// <summary>
        /// Gets all grid rows.
        /// </summary>
        /// <param name="grid">The grid.</param>
        /// <returns></returns>
        internal static IEnumerable<GridRow> GetAllGridRows(ExtendedGrid grid)
        {
            // Yields lazily, band by band in index order, and skips rows that are not visible.
            for (int bandIndex = 0; bandIndex < grid.BandsCount; bandIndex++)
            {
                foreach (var row in grid.GetRows(bandIndex))
                {
                    if (row.Visible)
                        yield return row;
                }
            }
        }

        /// <summary>
        /// Interpretiere die Tastatur-Befehle.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // A key handled by ProcessKey returns true, so the grid and the base class never see
            // it.
            if (ProcessKey(new KeyEventArgs(keyData)))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Runs actions depending on key presses
        /// </summary>
        private bool ProcessKey(KeyEventArgs keyEventArgs)
        {
            var result = false;

            switch (keyEventArgs.KeyCode)
            {
                case Keys.Escape:

                    // Escape cancels the rename without validating, removes the hint and reports
                    // the now inactive state; it is consumed even when no rename is running.
                    m_TimerForErrorWindow.Stop();

                    // Abbrechen des RenameModus
                    this.AktionReportRenameElementEndMitReset();

                    this.DestroyToolsStrip();

                    ParentView.Controller.RenameAktiv = m_EditModus;
                    result = true;
                    break;

                case Keys.Enter:

                    // Enter commits through LeaveEditModus and is always consumed, even outside
                    // edit mode.
                    this.LeaveEditModus();
                    result = true;
                    break;

                case Keys.Delete:
                    result = true;
                    // KeyCode has the modifiers stripped, so Delete with Ctrl or Shift also
                    // reaches this case.
                    StarteAction("RDLView.Delete");
                    break;

                default:
                    break;
            }

            // strg - Taste
            if (keyEventArgs.Control)
            {
                switch (keyEventArgs.KeyCode)
                {
                    case Keys.W:

                    break;

                    case Keys.C:
                        result = true;
                        StarteAction("RDLView.Copy");

                    break;

                    case Keys.V:
                        result = true;
                       StarteAction("RDLView.PasteOptions"); 

                    break;

                    case Keys.X:
                        result = true;
                        StarteAction("RDLView.Cut"); 

                        break;
                }
            }

            return result;
        }

        private void StarteAction(string actionkey)
        {
            // An unknown key or a missing action manager yields null, and the key is still
            // reported as handled.
            var action = GetAction(actionkey);
            if (action != null)
            {
                // The status is refreshed right before the check so that Executable reflects the
                // current selection.
                action.QueryStatus();
                if (action.Status.Executable)
                {
                    action.Execute();
                }
            }
        }

        /// <summary>
        /// ContextMenuItem "ContextCopyItem_Click" that is in the parents context menu.
        /// </summary>
        [ActionTarget("RDLViewMenue.Rename")]
        public void ContextCopyItem_Click()
        {
            // Renaming from the menu skips the click delay but still needs exactly one selected
            // row.
            if (m_Grid.Selection.Rows.Count == 1)
            {
                m_RowToEdit = m_Grid.Selection.Rows.FirstOrDefault();

                DoEditReportEleName();
            }
        }

        /// <summary>
        /// ContextMenuItem "ContextCopyItem_Status" CopyQueryStatus.
        /// </summary>
        [ActionStatus("RDLViewMenueExtenion.Rename")]
        public void ContextCopyItem_Status(CommandStatusQueryResult status)
        {
            // The entry is active only while this control itself reports focus.
            if (this.Focused)
            {
                // Zusatzbedingung aktiv machen
                ActionStatusDefault.SetActive(status);
            }
            else
            {
                // Zusatzbedingung inaktiv machen
                ActionStatusDefault.SetInactive(status);
            }
        }

        #endregion

        /// <summary>
        /// Aktion zur Prüfung des Namens
        /// </summary>
        /// <returns></returns>
        private bool AktionReportElementRenameEnd(bool withRename = true)
        {
            GridRow row = m_RowToEdit;
            // Cell 1 of the armed row holds the name; m_RowToEdit must be set here.
            string neuerName = row.GridCells[1].Text;
            var reportElement = row.BindedObject as ReportElement;
            if (ReportCreator.ValidateName(reportElement, neuerName))
            {
                if (withRename)
                {
                    if (reportElement != null)
                    {
                        reportElement.Name = neuerName;
                        // The name is assigned first and then handed to ReportCreator for the
                        // uniqueness check.
                        ReportCreator.ValidateUniqueName(reportElement);
                    }
                    m_EditModus = false;
                    m_Grid.ReadOnly = true;
                    m_Grid.StopEditMode();
                }
                // The return value is the validation result, whether or not the rename was
                // applied.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Beendet den Edit Modus
        /// </summary>
        private void LeaveEditModus()
        {
            if (m_EditModus)
            {
                try
                {
                    // Started before validating so that a tooltip shown below disappears after 5
                    // s.
                    m_TimerForErrorWindow.Start();

                    if (!AktionReportElementRenameEnd())
                    {
                        // An invalid name ends edit mode without writing it to the element and
                        // then shows the hint.
                        AktionReportRenameElementEndMitReset();
                        DrawToolTipp(Resources.HinweisUngeultigeReportEleName);
                    }

                    // After a commit or a reset m_EditModus is false here, so the controller
                    // learns that renaming has ended.
                    ParentView.Controller.RenameAktiv = m_EditModus;
                }
                finally
                {
                    // Reattaches the context menu detached in DoEditReportEleName, even when
                    // validation throws.
                    ParentView.CommandBarHost.AttachContextMenu(this, "RDLViewMenue");
                }
            }
        }

        /// <summary>
        /// Entfernt die Hinweisfenster aus dem RDL-Designer
        /// </summary>
        private void DestroyToolsStrip()
        {
            if (m_Tool != null)
            {
                m_Tool.Dispose();
                m_Tool = null;
            }
        }

        private void DrawToolTipp(string toolTippText)
        {
            // Only one tooltip exists at a time, so repeated invalid keystrokes do not stack
            // hints.
            if (m_Tool == null)
            {
                m_Tool = new ToolTip();
                m_Tool.IsBalloon = false;
                m_Tool.ForeColor = Color.FromArgb(158, 20, 53);
                m_Tool.BackColor = Color.FromArgb(255, 255, 225);
                m_Tool.ShowAlways = true;

                var editRect = m_RowToEdit.GridCells[1].Rect;
                // Placed 20 px above the name cell, in grid coordinates.
                m_Tool.Show(toolTippText, m_Grid, new Point(editRect.Left, editRect.Top - 20));
            }
        }

        private void DoEditReportEleName()
        {
            // All three checks stop the editor from opening on a row that the user has clicked
            // away from.
            if ((m_RowToEdit != null) &&
                (m_Grid.Selection.Rows.Count == 1) &&
                (m_RowToEdit.Equals(m_Grid.Selection.Rows.FirstOrDefault())))
            {
                m_Grid.ReadOnly = false;
                m_EditModus = true;
                ParentView.Controller.RenameAktiv = m_EditModus;
                // SelectionChanged is detached while the editor opens so that a selection event
                // raised by StartEditMode does not reach the controller.
                m_Grid.SelectionChanged -= this.GridSelectionChanged;
                // The context menu stays detached during editing, and LeaveEditModus reattaches
                // it.
                ParentView.CommandBarHost.DetachContextMenu(m_Grid);
                m_Grid.StartEditMode(m_RowToEdit.GridCells[1]);
                m_Grid.SelectionChanged += this.GridSelectionChanged;
            }
        }

        /// <summary>
        /// Beendet den Edit Modus
        /// </summary>
        private void AktionReportRenameElementEndMitReset()
        {
            // Closes the editor without validating or writing the name; outside edit mode it does
            // nothing.
            if (m_EditModus)
            {
                m_EditModus = false;
                m_Grid.ReadOnly = true;
                m_Grid.StopEditMode();
            }
        }

        public ReportElement[] SelectedReportElements
        {
            get
            {
                // Same filter as GridSelectionChanged: only bound ReportElement objects are
                // returned.
                return m_Grid.Selection.Rows.Select(gr => gr.BindedObject).OfType<ReportElement>().ToArray();
            }
            set
            {
                // Does nothing after Dispose has released the grid.
                if (m_Grid == null)
                    return;

                // BeginUpdate and EndUpdate group all row changes, and the unsubscription keeps
                // them from going back to the controller through GridSelectionChanged.
                m_Grid.BeginUpdate();
                
                // Disable event handling
                m_Grid.SelectionChanged -= this.GridSelectionChanged;

                m_Grid.SelectionChanged -= this.GridSelectionChanged;
                GridRow firstSelectedRow = null;
                foreach (GridRow row in DesignerToolWndElementsView.GetAllGridRows(this.m_Grid))
                {
                    bool wasSelected = false;
                    ReportElement element = row.BindedObject as ReportElement;
                    if (element != null)
                    {
                        // value.Contains uses the default equality of ReportElement; rows bound to
                        // other objects end up deselected.
                        wasSelected = value.Contains(element);
                    }
                    
                    // Only rows whose state differs are touched.
                    if (row.Selected != wasSelected)
                        row.Selected = wasSelected;

                    if (wasSelected && firstSelectedRow == null)
                        firstSelectedRow = row;
                }

                m_Grid.EndUpdate();

                // Enable event handling
                m_Grid.SelectionChanged += this.GridSelectionChanged;

                // Scrolls to the first selected row in enumeration order, that is, the lowest band
                // first.
                if (firstSelectedRow != null)
                    m_Grid.ScrollGridRowIntoView(firstSelectedRow);
            }
        }

        #region ISmartPartInfoProvider members
        /// <summary>
        /// Gibt ein SmartPartInfo Objekt zurück, das von DVW zur Anzeige
        /// im UI eingesetzt wird.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to the provider that holds the SmartPartInfo built in InitializeComponent.
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        public event EventHandler RefreshSmartPartInfo;
        private void FireRefreshSmartPartInfo()
        {
            // The handler is copied to a local first so that an unsubscribe between the null check
            // and the call cannot cause a null invocation.
            var eh = this.RefreshSmartPartInfo;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }
        #endregion

        #region Designer
        /// <summary>
        /// Builds the one SmartPartInfo with its title and registers it with infoProvider; layout
        /// is suspended while this happens.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.SuspendLayout();
            this.smartPartInfo1.Description = "";
            this.smartPartInfo1.Title = "DesignerToolWndPanelContainsEle";
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
