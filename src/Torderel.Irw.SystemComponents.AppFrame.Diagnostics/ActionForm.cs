/*
 * Provides a diagnostic window that lists every action registered with the parent work item's
 * IActionManager and lets the user inspect, fire or query one of them. InitExtendedGridActions
 * rebuilds the action list and binds it to the grid, and InitWelcomeLabel shows the row count;
 * both run on Load and again on every activation or Refresh click. A selection change binds the
 * two property grids and text boxes to the selected action's status and target, and records its
 * key so that the next rebuild selects the same row again. The context menus, buttons and
 * double-click read the first selected row and route to the ActionManager or to modal inspector
 * forms. The ActionContext and ActionSourceHost windows are kept as single non-modal instances,
 * and their fields are cleared when they close.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Collections;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.Windows.Forms.ViewBinding;

    /// <summary>
    /// Dialog, der zur Diagnose von Aktionen verwendet wird.
    /// </summary>
    public class ActionForm : Form
    {
        /// <summary>
        /// Die Liste der Actions.
        /// </summary>
        private readonly List<ActionObject> actionList = new List<ActionObject>();

        /// <summary>
        /// Der ActionManager.
        /// </summary>
        private readonly IActionManager actionManager;

        /// <summary>
        /// Das aufrufende WorkItem.
        /// </summary>
        private readonly WorkItem parentWorkItem;

        /// <summary>
        /// Der Container für die Komponenten.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Dialog zum Darstellen der ActionContexts.
        /// </summary>
        private ActionContextForm actionContextForm;

        /// <summary>
        /// Dialog zum Darstellen der ActionSourceHosts.
        /// </summary>
        private ActionSourceHostForm actionSourceHostForm;

        /// <summary>
        /// Der PropertyGrid, der Focus haben.
        /// </summary>
        private PropertyGrid focusedPropertyGrid;

        /// <summary>
        /// Dieses ToolTip ist für den Refresh-Button.
        /// </summary>
        private ToolTip refreshToolTip;

        /// <summary>
        /// Enthält den zuletzt ausgewählten Schlüssel der Action.
        /// </summary>
        private string lastSelectedKey;

        /// <summary>
        /// Der Hauptcontainer.
        /// </summary>
        private SplitContainer splitContainer1;

        /// <summary>
        /// Der Container für Kopfbereich und Inhalt.
        /// </summary>
        private SplitContainer splitContainer2;

        /// <summary>
        /// Das Label mit der Anzahl der Actions.
        /// </summary>
        private Label labelWelcome;

        /// <summary>
        /// Der Container für Grid und Detailbereich.
        /// </summary>
        private SplitContainer splitContainer3;

        /// <summary>
        /// Das Bild im Kopfbereich.
        /// </summary>
        private PictureBox pictureBox1;

        /// <summary>
        /// Der Refresh-Button.
        /// </summary>
        private Button buttonRefresh;

        /// <summary>
        /// Der Schließen-Button.
        /// </summary>
        private Button buttonOK;

        /// <summary>
        /// Der PropertyGrid1
        /// </summary>
        private PropertyGrid propertyGrid1;

        /// <summary>
        /// Der Hinweistext im Kopfbereich.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Der Container für Target- und Statusbereich.
        /// </summary>
        private SplitContainer splitContainer4;

        /// <summary>
        /// Der Container für den Targetbereich.
        /// </summary>
        private SplitContainer splitContainer5;

        /// <summary>
        /// Der Container für den Statusbereich.
        /// </summary>
        private SplitContainer splitContainer6;

        /// <summary>
        /// Der PropertyGrid2
        /// </summary>
        private PropertyGrid propertyGrid2;

        /// <summary>
        /// Die Info zum ActionTarget.
        /// </summary>
        private TextBox textBoxActionTarget;

        /// <summary>
        /// Die Info zum ActionStatus.
        /// </summary>
        private TextBox textBoxActionStatus;

        /// <summary>
        /// Der Button für die ActionSourceHosts.
        /// </summary>
        private Button buttonActionSourceHosts;

        /// <summary>
        /// Das Grid für die Anzeige der Actions
        /// </summary>
        private Torderel.Framework.Windows.Controls.ExtendedGrid extendedGridActions;

        /// <summary>
        /// Der Button für die ActionContexts.
        /// </summary>
        private Button buttonActionContexts;

        /// <summary>
        /// Der Button, um den Inhalt des ausgewählten aktiven GridItems in PropertyGridform anzuzeigen.
        /// </summary>
        private Button buttonViewSelectedGridItem;

        /// <summary>
        /// ContextMenu für den PropertyGrid von einer Aktion
        /// </summary>
        private ContextMenuStrip contextMenuStripPropertyGrid;

        /// <summary>
        /// Indikator zum Anzeigen des Inhalts von PropertyGrid oder RuntimeObjectExplorer.
        /// </summary>
        private ToolStripMenuItem viewPropertyToolStripMenuItem;

        /// <summary>
        /// ContextMenu für Actions
        /// </summary>
        private ContextMenuStrip contextMenuStripAction;

        /// <summary>
        /// Zum Feuern der Action
        /// </summary>
        private ToolStripMenuItem fireActionToolStripMenuItem;

        /// <summary>
        /// Zum Anzeigen der Eigenschaften (Properties) der Action
        /// </summary>
        private ToolStripMenuItem viewPropertyToolStripMenuItem1;

        /// <summary>
        /// Zum Feuern der Action mit Parameter
        /// </summary>
        private ToolStripMenuItem fireActionWithParamToolStripMenuItem;

        /// <summary>
        /// Der Menüpunkt für die QueryStatus der ausgewählten Action
        /// </summary>
        private ToolStripMenuItem queryStatusForThisActionToolStripMenuItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionForm" /> class.
        /// </summary>
        /// <param name="parentWorkItem">Das aufrufende WorkItem.</param>
        public ActionForm(WorkItem parentWorkItem)
        {
            // The work item is stored first because the ActionManager lookup, the Terminated
            // subscription and every child diagnostic form depend on it.
            this.parentWorkItem = parentWorkItem;
            // This must run before the lines below, because the button and grid they configure are
            // created here.
            this.InitializeComponent();

            // This tooltip is not added to the components container, so Dispose releases it
            // explicitly.
            this.refreshToolTip = new ToolTip();
            this.refreshToolTip.SetToolTip(this.buttonRefresh, "Refresh");

            // These lines override the UseDefaultColors = true set in InitializeComponent. The
            // alternate row colour uses the same RGB as the form and text box backgrounds.
            this.extendedGridActions.UseDefaultColors = false;
            this.extendedGridActions.RowAlternateBackColor = System.Drawing.Color.FromArgb(216, 231, 190); // rgb(216, 231, 190) 
            this.extendedGridActions.SelectionBackColor = System.Drawing.Color.FromArgb(165, 200, 130); // rgb(165, 200, 130)

            // All later grid building, firing and QueryStatus calls go through this ActionManager
            // instance.
            this.actionManager = this.parentWorkItem.Services.Get<IActionManager>();
            // When the parent work item terminates, this window closes itself.
            this.parentWorkItem.Terminated += this.OnParentWorkItemTerminated;
        }

        /// <summary>
        ///  Gibt die von einer Komponente verwendeten Ressourcen frei.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c>, wenn verwaltete Ressourcen gelöscht werden sollen, andernfalls <c>false</c>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check means the tooltip is disposed and cleared at most once, even if
            // Dispose is called again.
            if (disposing && !this.IsDisposed)
            {
                this.refreshToolTip.Dispose();
                this.refreshToolTip = null;
            }

            // The components container owns the two context menus, because they were created with
            // it in InitializeComponent.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The base call runs last, after the form's own resources have been released.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when [parent work item terminated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnParentWorkItemTerminated(object sender, System.EventArgs e)
        {
            // Close is called rather than Dispose, so closing follows the normal FormClosing and
            // FormClosed path.
            this.Close();
        }

        #region Controlevents.
        /// <summary>
        /// Beim Laden des Dialoges.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ActionFormLoad(object sender, System.EventArgs e)
        {
            // Die Gridinhalte holen
            this.InitExtendedGridActions();
            // The label counts the grid rows, so it must be set after the grid has been filled.
            // Load runs before the first Activated event, so on first display the list is built
            // here and then built again by the activation refresh.
            this.InitWelcomeLabel();
        }

        /// <summary>
        /// Beim Aktivieren des Dialoges.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ActionFormActivated(object sender, System.EventArgs e)
        {
            // Every activation rebuilds the grid, including a return from a child dialog or the
            // ActionContext window. This keeps the list in step with the current actions.
            this.DoTheRefresh();
        }

        /// <summary>
        /// Beim Klick auf den OK-Button
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ButtonOkClick(object sender, System.EventArgs e)
        {
            // The button only closes the window; it sets no DialogResult.
            this.Close();
        }

        /// <summary>
        /// Der kleine Refresh-Button.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ButtonRefreshClick(object sender, System.EventArgs e)
        {
            // This does the same work as an activation.
            this.DoTheRefresh();
        }

        /// <summary>
        /// Diese Methode refresht das Form.
        /// </summary>
        private void DoTheRefresh()
        {
            // Any exception inside this block is caught and ignored. A failure after the rebuild
            // therefore leaves the property grids bound as they were, and nothing is shown to the
            // user.
            try
            {
                // Die Gridinhalte holen
                this.InitExtendedGridActions();

                // The label is updated after the data source is replaced, so the count reflects
                // the new rows.
                this.InitWelcomeLabel();

                // Die PropertyGrids an die aktuelle Action binden
                IAction action = ((ActionObject)this.extendedGridActions.Selection.Rows[0].BindedObject).Action;
                // Unlike the selection-change handler, this rebinds only the property grids and
                // leaves the two text boxes as they were.
                this.propertyGrid1.SelectedObject = action.Status;
                // A target without an action target shows an empty property grid rather than
                // failing.
                this.propertyGrid2.SelectedObject = action.Target != null ? action.Target.BoundTarget : null;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Callen der ActionContext-Diagnoseform.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ButtonActionContextsClick(object sender, System.EventArgs e)
        {
            // Only one ActionContext window exists at a time. A second click brings the existing
            // window to the front instead of opening another.
            if (this.actionContextForm == null)
            {
                this.actionContextForm = new ActionContextForm(this.parentWorkItem);
                // The FormClosed handler clears the field, so the next click after closing creates
                // a new window.
                this.actionContextForm.FormClosed += this.OnActionContextFormClosed;
                this.actionContextForm.Show();
            }
            else
            {
                // The window is non-modal, so Activate only brings it to the front and does not
                // block this form.
                this.actionContextForm.Activate();
            }
        }

        /// <summary>
        /// Aufräumen für die ActionContext-Form.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void OnActionContextFormClosed(object sender, FormClosedEventArgs e)
        {
            // Dropping the reference is what allows ButtonActionContextsClick to create a new
            // instance next time.
            this.actionContextForm = null;
        }

        /// <summary>
        /// Callen der ActionSourceHost-Diagnoseform
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ButtonActionSourceHostsClick(object sender, System.EventArgs e)
        {
            // The ActionSourceHost window follows the same single-instance pattern as the
            // ActionContext window above.
            if (this.actionSourceHostForm == null)
            {
                this.actionSourceHostForm = new ActionSourceHostForm(this.parentWorkItem);
                this.actionSourceHostForm.FormClosed += this.OnActionSourceHostFormClosed;
                this.actionSourceHostForm.Show();
            }
            else
            {
                this.actionSourceHostForm.Activate();
            }
        }

        /// <summary>
        /// Aufräumen für die ActionSourceHost-Form.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void OnActionSourceHostFormClosed(object sender, FormClosedEventArgs e)
        {
            // This clears the reference so the next button click opens a fresh window.
            this.actionSourceHostForm = null;
        }

        /// <summary>
        /// Der PropertyGrid2 bekommt Focus.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void PropertyGrid2Enter(object sender, System.EventArgs e)
        {
            // The field keeps pointing to this grid after focus leaves it, so the View Property
            // actions use whichever property grid was entered last.
            this.focusedPropertyGrid = this.propertyGrid2;
        }

        /// <summary>
        /// Der PropertyGrid1 bekommt Focus.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void PropertyGrid1Enter(object sender, System.EventArgs e)
        {
            // This is the counterpart of PropertyGrid2Enter for the status grid.
            this.focusedPropertyGrid = this.propertyGrid1;
        }

        /// <summary>
        /// Callen der PropertyGrid-Diagnoseform für den ausgewählten GridItem.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ButtonViewSelectedGridItemClick(object sender, System.EventArgs e)
        {
            // There are three levels of guard. With no property grid entered yet, the user is told
            // to select one. With an entered grid that has no bound object, nothing happens at
            // all. With no selected row, a hint is shown.
            if (this.focusedPropertyGrid != null)
            {
                if (this.focusedPropertyGrid.SelectedObject != null)
                {
                    if (this.focusedPropertyGrid.SelectedGridItem != null)
                    {
                        // Zeigen des Inhaltes von PropertyGrid oder RuntimeObjectExplorer
                        if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                        {
                            // The selected property value is shown modally, and the using block
                            // disposes the form once ShowDialog returns. The static
                            // UseRuntimeObjectExplorer switch decides which of the two viewer
                            // forms is used.
                            using (PropertyGridForm form = new PropertyGridForm(this.parentWorkItem, this.focusedPropertyGrid.SelectedGridItem.Value))
                            {
                                // The row label becomes the viewer's object name, so the dialog
                                // shows which property is being inspected.
                                form.ObjectName = this.focusedPropertyGrid.SelectedGridItem.Label;
                                form.ShowDialog(this);
                            }
                        }
                        else
                        {
                            // This is the alternative viewer, given the same value and label as
                            // the PropertyGridForm branch.
                            using (var runtimeObjectExplorerForm = new RuntimeObjectExplorerForm(this.parentWorkItem, this.focusedPropertyGrid.SelectedGridItem.Value))
                            {
                                runtimeObjectExplorerForm.ObjectName = this.focusedPropertyGrid.SelectedGridItem.Label;
                                runtimeObjectExplorerForm.ShowDialog(this);
                            }
                        }
                    }
                    else
                    {
                        // This is reached when a property grid was entered and has a bound object,
                        // but no row in it is selected.
                        MessageBox.Show(this, "No grid item is selected", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            else
            {
                // This is reached only before either property grid has raised Enter.
                MessageBox.Show(this, "No property grid item is selected. Please select a grid item.", "Show selected grid item", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Callen der PropertyGrid-Diagnoseform für den ausgewählten GridItem im ContextMenü für den PropertyGrid.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ViewPropertyToolStripMenuItemClick(object sender, System.EventArgs e)
        {
            // Both property grids share this context menu. It delegates to the button handler, so
            // it acts on the grid recorded by the Enter events.
            this.ButtonViewSelectedGridItemClick(sender, e);
        }

        /// <summary>
        /// Feuern der ausgewählten Aktion im ContextMenü vom Grid.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void FireActionToolStripMenuItemClick(object sender, System.EventArgs e)
        {
            // This guard, repeated in the other action handlers, requires a selection whose first
            // row is a data row, so a group row or an empty grid fires nothing.
            if (this.extendedGridActions.Selection != null && this.extendedGridActions.Selection.Rows.Count > 0 && this.extendedGridActions.Selection.Rows[0].IsDataRow)
            {
                // Falls MDI vorhanden - zum primären Fenster wechseln
                if (System.Windows.Forms.Application.OpenForms.Count > 0)
                {
                    // This dialog is itself open, so the count is at least one. Index 0 is the
                    // earliest open form, and it is brought to the front before the action
                    // executes.
                    System.Windows.Forms.Application.OpenForms[0].Activate();
                }

                // The action is looked up again by key in the ActionManager instead of using the
                // instance held in the grid row. An action removed since the last refresh
                // therefore comes back as null and is skipped.
                var action = this.actionManager.GetAction(((IKeyedObject)((ActionObject)this.extendedGridActions.Selection.Rows[0].BindedObject).Action).Key);
                // Execute is called only for an action still registered under that key.
                if (action != null)
                {
                    action.Execute();
                }
            }
        }

        /// <summary>
        /// Feuern der ausgewählten Aktion im ContextMenü vom Grid, mit Parametern.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void FireActionWithParamToolStripMenuItemClick(object sender, System.EventArgs e)
        {
            // This uses the same data-row guard as the plain fire command.
            if (this.extendedGridActions.Selection != null && this.extendedGridActions.Selection.Rows.Count > 0 && this.extendedGridActions.Selection.Rows[0].IsDataRow)
            {
                // The action is looked up by key again, as in the plain fire command, so a stale
                // row does nothing.
                var action = this.actionManager.GetAction(((IKeyedObject)((ActionObject)this.extendedGridActions.Selection.Rows[0].BindedObject).Action).Key);
                if (action != null)
                {
                    // Dialog darstellen, auf dem für alle parameterfähigen Aktionen, die WorkItemOpenMode eingestellt werden kann
                    WorkItemBaseActionParam actionParam = new WorkItemBaseActionParam(action.Key);

                    // The main context manager is optional. Without it, or without a main context,
                    // the parameter keeps the Context it was constructed with.
                    IMainContextManager cm = this.parentWorkItem.Services.Get<IMainContextManager>();
                    if (cm != null && cm.MainContext != null)
                    {
                        // A clone is assigned, so changes made in the dialog do not alter the main
                        // context. If the clone is not a Context, the as-cast assigns null.
                        actionParam.Context = cm.MainContext.Clone() as Context;
                    }

                    // The dialog edits actionParam in place, for example its OpenMode. Only OK
                    // leads to execution.
                    using (ActionParamForm form = new ActionParamForm(this.parentWorkItem, actionParam))
                    {
                        // Cancel or close leaves the action unexecuted, and no parameter is
                        // registered.
                        if (form.ShowDialog(this) == DialogResult.OK)
                        {
                            // Neuen ActionParameter an die Aktion hängen, feuern und am Ende vom ActionManager entfernen lassen
                            ActionParameter parameter = this.actionManager.AddNewActionParameter(action.Key, this, action.Target, actionParam);
                            // The finally block removes the parameter that was just registered,
                            // whether Execute returns or throws, so it does not remain attached to
                            // the action in the ActionManager.
                            try
                            {
                                // Exceptions from Execute are swallowed here, so a failing action
                                // shows no error in this window.
                                try
                                {
                                    // Falls MDI vorhanden - zum primären Fenster wechseln, falls das neue WorkItem als Dialog (RotatingView) gestartet werden soll
                                    if (actionParam.OpenMode == Torderel.Irw.Kernel.WorkItemOpenMode.Dialog && System.Windows.Forms.Application.OpenForms.Count > 0)
                                    {
                                        // The main window is activated only when the chosen open
                                        // mode is Dialog; other modes execute with this window
                                        // still in front.
                                        System.Windows.Forms.Application.OpenForms[0].Activate();
                                    }

                                    // The ActionManager holds the parameter added above while this
                                    // call runs.
                                    action.Execute();
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            finally
                            {
                                // Removal uses the exact ActionParameter object returned by
                                // AddNewActionParameter.
                                this.actionManager.RemoveActionParameter(parameter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callen der PropertyGrid-Diagnoseform für die ausgewählte Aktion im ContextMenü für Actions.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ViewPropertyToolStripMenuItem1Click(object sender, System.EventArgs e)
        {
            // This uses the same data-row guard as the fire commands.
            if (this.extendedGridActions.Selection != null && this.extendedGridActions.Selection.Rows.Count > 0 && this.extendedGridActions.Selection.Rows[0].IsDataRow)
            {
                // Unlike the fire commands, this uses the action instance stored in the row rather
                // than a fresh lookup by key.
                IAction action = ((ActionObject)this.extendedGridActions.Selection.Rows[0].BindedObject).Action;
                if (action != null)
                {
                    // Zeigen des Inhaltes von PropertyGrid oder RuntimeObjectExplorer
                    if (!DiagnosticsCockpitWorkItem.UseRuntimeObjectExplorer)
                    {
                        // The action object itself is inspected in the viewer selected by
                        // UseRuntimeObjectExplorer.
                        using (PropertyGridForm form = new PropertyGridForm(this.parentWorkItem, action))
                        {
                            // The action key serves as the viewer title in both branches.
                            form.ObjectName = action.Key;
                            form.ShowDialog(this);
                        }
                    }
                    else
                    {
                        using (var runtimeObjectExplorerForm = new RuntimeObjectExplorerForm(this.parentWorkItem, action))
                        {
                            runtimeObjectExplorerForm.ObjectName = action.Key;
                            runtimeObjectExplorerForm.ShowDialog(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alle sichtbaren ActionSourceHosts beibehalten. Service QueryStatus ausführen. Alle ActionSourceHosts, die nicht beibehalten wurden auf inaktiv setzen.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void QueryStatusForThisActionToolStripMenuItemClick(object sender, System.EventArgs e)
        {
            // The command makes every action source host active for the duration of one
            // QueryStatus call, then puts back the original active set. For example, with host A
            // active and host B inactive, A is kept and B is switched on. After the query B is
            // active but not kept, so it is switched off again, and A stays active.
            if (this.extendedGridActions.Selection != null && this.extendedGridActions.Selection.Rows.Count > 0 && this.extendedGridActions.Selection.Rows[0].IsDataRow)
            {
                var action = ((ActionObject)this.extendedGridActions.Selection.Rows[0].BindedObject).Action;
                if (action != null)
                {
                    // This list records exactly the hosts that were active before the query, so
                    // the second loop knows which ones to leave on.
                    List<IActionSourceHost> actionSourceHosts = new List<IActionSourceHost>();
                    // Alle sichtbaren ASH beibehalten.
                    foreach (IActionSourceHost ash in this.actionManager.ActionSourceHosts)
                    {
                        // Already active hosts are remembered. Inactive ones are switched on so
                        // the query reaches them as well.
                        if (ash.IsActive)
                        {
                            actionSourceHosts.Add(ash);
                        }
                        else
                        {
                            // This host is not added to the kept list, so the loop after
                            // QueryStatus turns it off again.
                            ash.IsActive = true;
                        }
                    }

                    // Service QueryStatus
                    this.actionManager.QueryStatus(action);

                    // Alle ASH, die nach dem Service QueryStatus hinzugekommen sind und nicht beibehalten wurden auf inaktiv setzen.
                    foreach (IActionSourceHost ash in this.actionManager.ActionSourceHosts)
                    {
                        // The check runs over the collection as it is after the query. Any host
                        // that is active now but was not active before is deactivated, including
                        // hosts the query may have added.
                        if (ash.IsActive && !actionSourceHosts.Contains(ash))
                        {
                            ash.IsActive = false;
                        }
                    }

                    // The confirmation is shown once the host states have been restored.
                    MessageBox.Show(this, "QueryStatus for\n" + action.Key + "\nperformed.", "QueryStatus", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        #endregion

        #region Fill grid and refresh.
        /// <summary>
        /// Diese Methode holt die Actions aus dem ActionManager und trägt diese in das Grid ein.
        /// </summary>
        private void InitExtendedGridActions()
        {
            // Aktuelle Actions bearbeiten und die Infos in OBJ-Klasse aufbereiten
            this.actionList.Clear();
            // This collects action contexts that are not found under any ActionContext level. Each
            // one is added only once.
            List<IActionContext> actionContextList = new List<IActionContext>();
            // Each registered action becomes one ActionObject row, and actionList is cleared first
            // so that a refresh never duplicates rows.
            foreach (IAction action in this.actionManager.Actions)
            {
                // This is the index of the last dot in the full name, or -1 when the name has no
                // dot.
                int classLength = action.Name.LastIndexOf(".");
                // This takes the text after the last dot. For example, "A.B.Cmd" gives index 3,
                // start 4 and length 7 - 4 = 3, so the result is "Cmd". A name without a dot gives
                // index -1, start 0 and its full length, so the whole name is used.
                string actionName = action.Name.Substring(classLength + 1, action.Name.Length - (classLength + 1));
                // The literal text "null" is what the grid shows for a missing target or status
                // context.
                string actionContextLevelTarget = "null";
                string actionContextLevelStatus = "null";
                // The ActionKey column holds the full action name, while ActionName holds only its
                // last segment.
                string actionKey = action.Name;

                // Bitte diesen String so übernehmen- keine Lokalisierung, da das Grid mit der Schlüsselbezeichnung auf die Action zugreift
                if (action.Target != null)
                {
                    // A target without a context keeps "null" as its level.
                    actionContextLevelTarget = action.Target.ActionContext != null ? action.Target.ActionContext.ActionContextLevel.Key : actionContextLevelTarget;

                    // ActionContexts ohne Level und ActionSource sammeln.
                    if (action.Target.ActionContext != null && !this.ActionContextExists(action.Target.ActionContext) && !actionContextList.Contains(action.Target.ActionContext))
                    {
                        // A context is added only if it has not been recorded already and
                        // ActionContextExists finds no context with its key under any level.
                        actionContextList.Add(action.Target.ActionContext);
                    }
                }

                // The status is handled in the same way as the target, but it is checked
                // independently, so an action can have one without the other.
                if (action.Status != null)
                {
                    // As for the target, a status without a context keeps "null" as its level.
                    actionContextLevelStatus = action.Status.ActionContext != null ? action.Status.ActionContext.ActionContextLevel.Key : actionContextLevelStatus;

                    // ActionContexts ohne Level und ActionSource sammeln.
                    if (action.Status.ActionContext != null && !this.ActionContextExists(action.Status.ActionContext) && !actionContextList.Contains(action.Status.ActionContext))
                    {
                        actionContextList.Add(action.Status.ActionContext);
                    }
                }

                // The ActionObject keeps the live IAction alongside its display strings. The
                // selection and fire handlers read that action back through the row's
                // BindedObject.
                ActionObject actObj = new ActionObject
                {
                    ActionName = actionName,
                    ActionKey = actionKey,
                    ActionContextLevelTarget = actionContextLevelTarget,
                    ActionContextLevelStatus = actionContextLevelStatus,
                    Action = action
                };

                // The object is added in ActionManager enumeration order; display order comes from
                // the grid's sorting.
                this.actionList.Add(actObj);
            }

            // Filtering sichern
            var curFilter = this.extendedGridActions.GetFilter();

            // Datenquelle festlegen
            this.extendedGridActions.DataSource = this.actionList;

            // Filtering wieder herstellen
            if (curFilter != null && curFilter.Count > 0)
            {
                // The filter captured before the DataSource assignment is added back, so a refresh
                // keeps the user's filtering. It is applied only when at least one filter entry
                // existed.
                this.extendedGridActions.AddFilter(curFilter);
            }

            // Letztselektierter Eintrag wieder selektieren, falls die Aktion noch vorhanden ist,
            // und in den sichtbaren Bereich scrollen
            if (!string.IsNullOrEmpty(this.lastSelectedKey))
            {
                // Reselection runs only after some row has been selected once, because
                // lastSelectedKey is set only by the selection-change handler.
                if (this.extendedGridActions.GetRows().Count > 0)
                {
                    // Non-data rows, such as group rows, carry no ActionObject, so they are
                    // skipped below.
                    IList<Torderel.Framework.Windows.Controls.GridRow> rows = this.extendedGridActions.GetRows();
                    foreach (Torderel.Framework.Windows.Controls.GridRow row in rows)
                    {
                        // Only data rows can be cast to ActionObject here.
                        if (row.IsDataRow)
                        {
                            IAction act = ((ActionObject)row.BindedObject).Action;
                            // The comparison uses the action's Key against the value stored on the
                            // last selection. Every data row that matches is selected, activated
                            // and scrolled into view.
                            if (act.Key == this.lastSelectedKey)
                            {
                                row.Selected = true;
                                row.Activate();
                                this.extendedGridActions.ScrollGridRowIntoView(row);
                            }
                        }
                    }
                }
            }
            else
            {
                // The column order is changed only while no selection has been recorded: column 0
                // moves to position 3, and columns 1, 2 and 3 move to positions 0, 1 and 2. After
                // the first selection, refreshes keep whatever order and sorting the user has set.
                this.extendedGridActions.GetColumn(0, 0).DisplayIndex = 3;
                this.extendedGridActions.GetColumn(0, 1).DisplayIndex = 0;
                this.extendedGridActions.GetColumn(0, 2).DisplayIndex = 1;
                this.extendedGridActions.GetColumn(0, 3).DisplayIndex = 2;

                // Sortieren nach ActionName und ActionKey
                string[] sortieren = { "ActionName", "ActionKey" };
                // The rows in band 0 are sorted first by the short name and then by the full name,
                // so actions with the same last segment are ordered by their full name.
                this.extendedGridActions.AddSortedColumns(0, sortieren);
            }
        }

        /// <summary>
        /// Kontrolliert die angegebenen ActionContext mit den vorhandenen ActionContext-Objekten.
        /// </summary>
        /// <param name="searchActionContext">Der gesuchte ActionContext.</param>
        /// <returns>
        /// <c>true</c> wenn der ActionContext gefunden wurde, ansonsten <c>false</c>.
        /// </returns>
        private bool ActionContextExists(IKeyedObject searchActionContext)
        {
            // This is a linear search through every context of every level, comparing keys only.
            // With no levels or no contexts it returns false.
            foreach (var level in this.actionManager.ActionContextLevels)
            {
                foreach (var context in level.ActionContexts)
                {
                    // A match is made by key equality, not by reference, so a different context
                    // object with the same key counts as existing.
                    if (context.Key == searchActionContext.Key)
                    {
                        return true;
                    }
                }
            }

            // This is reached only when no context under any level has the searched key.
            return false;
        }

        /// <summary>
        /// Feuert die selektierte Aktion im Extended Grid.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ExtendedGridActionsDoubleClickSelectedRow(object sender, Torderel.Framework.Windows.Controls.DoubleClickEventArgs e)
        {
            // A double-click behaves exactly like the Fire Action menu item, including the
            // data-row guard and the lookup by key.
            this.FireActionToolStripMenuItemClick(sender, System.EventArgs.Empty);
        }

        /// <summary>
        /// Beim Wechseln der Selektion im Grid.
        /// </summary>
        /// <param name="sender">Der Auslöser.</param>
        /// <param name="e">Die EventArgs.</param>
        private void ExtendedGridActionsSelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Falls im Grid etwas selektiert wurde...
            if (this.extendedGridActions.Selection != null && this.extendedGridActions.Selection.Rows.Count > 0 && this.extendedGridActions.Selection.Rows[0].IsDataRow)
            {
                // Die PropertyGrids an die aktuelle Action binden
                IAction action = ((ActionObject)this.extendedGridActions.Selection.Rows[0].BindedObject).Action;
                // This matches the header text: the status goes to the lower grid (propertyGrid1)
                // and the bound target to the upper grid (propertyGrid2).
                this.propertyGrid1.SelectedObject = action.Status;
                // The property grid shows the target's BoundTarget, not the action target object
                // itself.
                this.propertyGrid2.SelectedObject = action.Target != null ? action.Target.BoundTarget : null;

                // Info-Fenster fuellen
                if (action.Status == null)
                {
                    // A missing status is reported as text, and the commands section is skipped.
                    this.textBoxActionStatus.Text = "Bound ActionStatus: null";
                }
                else
                {
                    // The status target is inserted through string concatenation, so it appears
                    // via its ToString output, and a null target adds nothing.
                    this.textBoxActionStatus.Text = "Bound ActionStatus: " + action.Status.Target;
                    // The ObjectId suffix is appended for each of the two base types the target
                    // turns out to be.
                    Torderel.Irw.Kernel.WorkItemBase statusWorkItem = action.Status.Target as Torderel.Irw.Kernel.WorkItemBase;
                    if (statusWorkItem != null)
                    {
                        // The ObjectId is shown as an integer so this instance can be told apart
                        // from other instances of the same type.
                        this.textBoxActionStatus.Text += " (ObjectId: " + statusWorkItem.ObjectId.ToInt32() + ")";
                    }

                    UserControlBase statusUserControl = action.Status.Target as UserControlBase;
                    if (statusUserControl != null)
                    {
                        this.textBoxActionStatus.Text += " (ObjectId: " + statusUserControl.ObjectId.ToInt32() + ")";
                    }

                    // An exception while listing the command statuses stops the list but keeps the
                    // text built so far.
                    try
                    {
                        // This newline, followed by the newline before each method, leaves one
                        // blank line between the header and the list of executer methods.
                        this.textBoxActionStatus.Text += System.Environment.NewLine;
                        foreach (ICommandStatus commandStatus in action.Status.CommandStatuses)
                        {
                            if (commandStatus.Executer != null && commandStatus.Executer.Method != null)
                            {
                                // Each command status whose executer and method are both set adds
                                // one line with the method's string form. Entries without them are
                                // skipped.
                                this.textBoxActionStatus.Text += System.Environment.NewLine + commandStatus.Executer.Method;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }

                // A target that exists but has no BoundTarget is reported as null, the same as a
                // missing target.
                if (action.Target == null || action.Target.BoundTarget == null)
                {
                    this.textBoxActionTarget.Text = "Bound ActionTarget: null";
                }
                else
                {
                    // The target section is built in the same way as the status section, but from
                    // BoundTarget and its Commands.
                    this.textBoxActionTarget.Text = "Bound ActionTarget: " + action.Target.BoundTarget;
                    Torderel.Irw.Kernel.WorkItemBase targetWorkItem = action.Target.BoundTarget as Torderel.Irw.Kernel.WorkItemBase;
                    if (targetWorkItem != null)
                    {
                        // This uses the same ObjectId suffix logic as for the status target.
                        this.textBoxActionTarget.Text += " (ObjectId: " + targetWorkItem.ObjectId.ToInt32() + ")";
                    }

                    UserControlBase targetUserControl = action.Target.BoundTarget as UserControlBase;
                    if (targetUserControl != null)
                    {
                        this.textBoxActionTarget.Text += " (ObjectId: " + targetUserControl.ObjectId.ToInt32() + ")";
                    }

                    // An exception while listing the target's commands keeps the partial text, as
                    // in the status section.
                    try
                    {
                        // This produces the same blank-line separation as in the status text box.
                        this.textBoxActionTarget.Text += System.Environment.NewLine;
                        foreach (ICommand command in action.Target.Commands)
                        {
                            if (command.Executer != null && command.Executer.Method != null)
                            {
                                this.textBoxActionTarget.Text += System.Environment.NewLine + command.Executer.Method;
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }

                // Den Focus wieder ins Grid setzen
                this.extendedGridActions.Focus();

                // The key is saved so that InitExtendedGridActions can select this action again
                // after a refresh. Once it is set, later refreshes also stop resetting the column
                // order and sorting.
                this.lastSelectedKey = action.Key;
            }
        }

        /// <summary>
        /// Statusbeschreibung ändern.
        /// </summary>
        private void InitWelcomeLabel()
        {
            // The default count "0" is used when GetRows returns null.
            string actionCount = "0";
            // The count is taken from the grid's rows rather than from actionList, so it counts
            // whatever rows GetRows returns.
            if (this.extendedGridActions.GetRows() != null)
            {
                // The integer count is formatted with the current culture. The surrounding message
                // uses the invariant culture.
                actionCount = this.extendedGridActions.GetRows().Count.ToString();
            }

            // The welcome-label
            this.labelWelcome.Text = string.Format(CultureInfo.InvariantCulture, "{0} Actions in TestContainer found. Please select an Action to fire.", actionCount);
        }
        #endregion

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.extendedGridActions = new Torderel.Framework.Windows.Controls.ExtendedGrid();
            this.contextMenuStripAction = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fireActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fireActionWithParamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewPropertyToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.queryStatusForThisActionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.textBoxActionTarget = new System.Windows.Forms.TextBox();
            this.propertyGrid2 = new System.Windows.Forms.PropertyGrid();
            this.contextMenuStripPropertyGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.textBoxActionStatus = new System.Windows.Forms.TextBox();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.buttonViewSelectedGridItem = new System.Windows.Forms.Button();
            this.buttonActionContexts = new System.Windows.Forms.Button();
            this.buttonActionSourceHosts = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.contextMenuStripAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).BeginInit();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.contextMenuStripPropertyGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).BeginInit();
            this.splitContainer6.Panel1.SuspendLayout();
            this.splitContainer6.Panel2.SuspendLayout();
            this.splitContainer6.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buttonViewSelectedGridItem);
            this.splitContainer1.Panel2.Controls.Add(this.buttonActionContexts);
            this.splitContainer1.Panel2.Controls.Add(this.buttonActionSourceHosts);
            this.splitContainer1.Panel2.Controls.Add(this.buttonRefresh);
            this.splitContainer1.Panel2.Controls.Add(this.buttonOK);
            this.splitContainer1.Size = new System.Drawing.Size(784, 562);
            this.splitContainer1.SplitterDistance = 511;
            this.splitContainer1.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.label1);
            this.splitContainer2.Panel1.Controls.Add(this.pictureBox1);
            this.splitContainer2.Panel1.Controls.Add(this.labelWelcome);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(784, 511);
            this.splitContainer2.SplitterDistance = 55;
            this.splitContainer2.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(68, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(538, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "The bound ActionTarget is shown in the upper right PropertyGrid, the ActionStatus in the lower right PropertyGrid.";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.ErrorImage")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(62, 55);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // labelWelcome
            // 
            this.labelWelcome.AutoSize = true;
            this.labelWelcome.Location = new System.Drawing.Point(68, 9);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new System.Drawing.Size(74, 13);
            this.labelWelcome.TabIndex = 0;
            this.labelWelcome.Text = "labelWelcome";
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.extendedGridActions);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer3.Size = new System.Drawing.Size(784, 452);
            this.splitContainer3.SplitterDistance = 502;
            this.splitContainer3.TabIndex = 0;
            // 
            // extendedGridActions
            // 
            this.extendedGridActions.ActiveCell = null;
            this.extendedGridActions.ActiveRow = null;
            this.extendedGridActions.AlphaNumericComparisonMode = Torderel.Framework.Windows.Controls.AlphaNumericComparisonMode.Default;
            this.extendedGridActions.BodyContextMenuKey = null;
            this.extendedGridActions.CalcFrequency = Torderel.Framework.Windows.Controls.CalcFrequency.None;
            this.extendedGridActions.CommandBarHost = null;
            this.extendedGridActions.ContextMenuStrip = this.contextMenuStripAction;
            this.extendedGridActions.DataSourceChangedOption = Torderel.Framework.Windows.Controls.DataSourceChangedOptions.GridSettings;
            this.extendedGridActions.DefaultSettingsContextKey = null;
            this.extendedGridActions.DeferredCalculationsEnabled = false;
            this.extendedGridActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedGridActions.FilterVisible = true;
            this.extendedGridActions.GotoSearchStrategy = null;
            this.extendedGridActions.GridSettingsChanged = true;
            this.extendedGridActions.GroupByBoxVisible = true;
            this.extendedGridActions.GroupByRowContextMenuKey = null;
            this.extendedGridActions.HeaderContextMenuKey = null;
            this.extendedGridActions.HeadersStyle = Torderel.Framework.Windows.Controls.GridHeadersStyle.Simple;
            this.extendedGridActions.InputDataPrompt = "Bitte geben Sie ein Filterkriterium ein.";
            this.extendedGridActions.Key = null;
            this.extendedGridActions.Location = new System.Drawing.Point(0, 0);
            this.extendedGridActions.MenuStyle = Torderel.Framework.Windows.Controls.MenuStyle.ImageList;
            this.extendedGridActions.MouseHoverEffectRows = true;
            this.extendedGridActions.Name = "extendedGridActions";
            this.extendedGridActions.NoDataPrompt = "null";
            this.extendedGridActions.OwnerWorkItem = null;
            this.extendedGridActions.PrintTorderelIcon = false;
            this.extendedGridActions.PrintFooter = false;
            this.extendedGridActions.PrintHeader = false;
            this.extendedGridActions.PrintOrientationLandscape = false;
            this.extendedGridActions.ResetColumnCaption = true;
            this.extendedGridActions.SelectedValue = null;
            this.extendedGridActions.SimpleSearchProvider = null;
            this.extendedGridActions.SingleBand = true;
            this.extendedGridActions.Size = new System.Drawing.Size(502, 452);
            this.extendedGridActions.TabIndex = 1;
            this.extendedGridActions.UniversalLayoutGridSettings = null;
            this.extendedGridActions.UniversalLayoutGridSettingsContext = null;
            this.extendedGridActions.UseCalcManager = false;
            this.extendedGridActions.UseDefaultColors = true;
            this.extendedGridActions.ValueMember = null;
            this.extendedGridActions.SelectionChanged += new System.EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(this.ExtendedGridActionsSelectionChanged);
            this.extendedGridActions.DoubleClickSelectedRow += new System.EventHandler<Torderel.Framework.Windows.Controls.DoubleClickEventArgs>(this.ExtendedGridActionsDoubleClickSelectedRow);
            // 
            // contextMenuStripAction
            // 
            this.contextMenuStripAction.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fireActionToolStripMenuItem,
            this.fireActionWithParamToolStripMenuItem,
            this.viewPropertyToolStripMenuItem1,
            this.queryStatusForThisActionToolStripMenuItem});
            this.contextMenuStripAction.Name = "contextMenuStripAction";
            this.contextMenuStripAction.Size = new System.Drawing.Size(238, 92);
            // 
            // fireActionToolStripMenuItem
            // 
            this.fireActionToolStripMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fireActionToolStripMenuItem.ForeColor = System.Drawing.Color.Red;
            this.fireActionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("fireActionToolStripMenuItem.Image")));
            this.fireActionToolStripMenuItem.Name = "fireActionToolStripMenuItem";
            this.fireActionToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.fireActionToolStripMenuItem.Text = "Fire Action";
            this.fireActionToolStripMenuItem.Click += new System.EventHandler(this.FireActionToolStripMenuItemClick);
            // 
            // fireActionWithParamToolStripMenuItem
            // 
            this.fireActionWithParamToolStripMenuItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fireActionWithParamToolStripMenuItem.ForeColor = System.Drawing.Color.Red;
            this.fireActionWithParamToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("fireActionWithParamToolStripMenuItem.Image")));
            this.fireActionWithParamToolStripMenuItem.Name = "fireActionWithParamToolStripMenuItem";
            this.fireActionWithParamToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.fireActionWithParamToolStripMenuItem.Text = "Fire Action with ActionParam";
            this.fireActionWithParamToolStripMenuItem.Click += new System.EventHandler(this.FireActionWithParamToolStripMenuItemClick);
            // 
            // viewPropertyToolStripMenuItem1
            // 
            this.viewPropertyToolStripMenuItem1.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem1.Image")));
            this.viewPropertyToolStripMenuItem1.Name = "viewPropertyToolStripMenuItem1";
            this.viewPropertyToolStripMenuItem1.Size = new System.Drawing.Size(237, 22);
            this.viewPropertyToolStripMenuItem1.Text = "View Properties";
            this.viewPropertyToolStripMenuItem1.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItem1Click);
            // 
            // queryStatusForThisActionToolStripMenuItem
            // 
            this.queryStatusForThisActionToolStripMenuItem.Name = "queryStatusForThisActionToolStripMenuItem";
            this.queryStatusForThisActionToolStripMenuItem.Size = new System.Drawing.Size(237, 22);
            this.queryStatusForThisActionToolStripMenuItem.Text = "QueryStatus for this Action";
            this.queryStatusForThisActionToolStripMenuItem.Click += new System.EventHandler(this.QueryStatusForThisActionToolStripMenuItemClick);
            // 
            // splitContainer4
            // 
            this.splitContainer4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.splitContainer6);
            this.splitContainer4.Size = new System.Drawing.Size(278, 452);
            this.splitContainer4.SplitterDistance = 224;
            this.splitContainer4.TabIndex = 1;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer5.IsSplitterFixed = true;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.textBoxActionTarget);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.propertyGrid2);
            this.splitContainer5.Size = new System.Drawing.Size(274, 220);
            this.splitContainer5.SplitterDistance = 100;
            this.splitContainer5.TabIndex = 0;
            // 
            // textBoxActionTarget
            // 
            this.textBoxActionTarget.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.textBoxActionTarget.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxActionTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxActionTarget.Location = new System.Drawing.Point(0, 0);
            this.textBoxActionTarget.Multiline = true;
            this.textBoxActionTarget.Name = "textBoxActionTarget";
            this.textBoxActionTarget.ReadOnly = true;
            this.textBoxActionTarget.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxActionTarget.Size = new System.Drawing.Size(274, 100);
            this.textBoxActionTarget.TabIndex = 1;
            // 
            // propertyGrid2
            // 
            this.propertyGrid2.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid2.HelpVisible = false;
            this.propertyGrid2.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid2.Name = "propertyGrid2";
            this.propertyGrid2.Size = new System.Drawing.Size(274, 116);
            this.propertyGrid2.TabIndex = 1;
            this.propertyGrid2.TabStop = false;
            this.propertyGrid2.ToolbarVisible = false;
            this.propertyGrid2.Enter += new System.EventHandler(this.PropertyGrid2Enter);
            // 
            // contextMenuStripPropertyGrid
            // 
            this.contextMenuStripPropertyGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewPropertyToolStripMenuItem});
            this.contextMenuStripPropertyGrid.Name = "contextMenuStripPropertyGrid";
            this.contextMenuStripPropertyGrid.Size = new System.Drawing.Size(148, 26);
            // 
            // viewPropertyToolStripMenuItem
            // 
            this.viewPropertyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("viewPropertyToolStripMenuItem.Image")));
            this.viewPropertyToolStripMenuItem.Name = "viewPropertyToolStripMenuItem";
            this.viewPropertyToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.viewPropertyToolStripMenuItem.Text = "View Property";
            this.viewPropertyToolStripMenuItem.Click += new System.EventHandler(this.ViewPropertyToolStripMenuItemClick);
            // 
            // splitContainer6
            // 
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer6.IsSplitterFixed = true;
            this.splitContainer6.Location = new System.Drawing.Point(0, 0);
            this.splitContainer6.Name = "splitContainer6";
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer6.Panel1
            // 
            this.splitContainer6.Panel1.Controls.Add(this.textBoxActionStatus);
            // 
            // splitContainer6.Panel2
            // 
            this.splitContainer6.Panel2.Controls.Add(this.propertyGrid1);
            this.splitContainer6.Size = new System.Drawing.Size(274, 220);
            this.splitContainer6.SplitterDistance = 100;
            this.splitContainer6.TabIndex = 0;
            // 
            // textBoxActionStatus
            // 
            this.textBoxActionStatus.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.textBoxActionStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxActionStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxActionStatus.Location = new System.Drawing.Point(0, 0);
            this.textBoxActionStatus.Multiline = true;
            this.textBoxActionStatus.Name = "textBoxActionStatus";
            this.textBoxActionStatus.ReadOnly = true;
            this.textBoxActionStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxActionStatus.Size = new System.Drawing.Size(274, 100);
            this.textBoxActionStatus.TabIndex = 1;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.ContextMenuStrip = this.contextMenuStripPropertyGrid;
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(274, 116);
            this.propertyGrid1.TabIndex = 0;
            this.propertyGrid1.TabStop = false;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.Enter += new System.EventHandler(this.PropertyGrid1Enter);
            // 
            // buttonViewSelectedGridItem
            // 
            this.buttonViewSelectedGridItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonViewSelectedGridItem.BackColor = System.Drawing.SystemColors.Control;
            this.buttonViewSelectedGridItem.Location = new System.Drawing.Point(681, 12);
            this.buttonViewSelectedGridItem.Name = "buttonViewSelectedGridItem";
            this.buttonViewSelectedGridItem.Size = new System.Drawing.Size(91, 23);
            this.buttonViewSelectedGridItem.TabIndex = 7;
            this.buttonViewSelectedGridItem.Text = "View Property";
            this.buttonViewSelectedGridItem.UseVisualStyleBackColor = false;
            this.buttonViewSelectedGridItem.Click += new System.EventHandler(this.ButtonViewSelectedGridItemClick);
            // 
            // buttonActionContexts
            // 
            this.buttonActionContexts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonActionContexts.BackColor = System.Drawing.SystemColors.Control;
            this.buttonActionContexts.Location = new System.Drawing.Point(401, 12);
            this.buttonActionContexts.Name = "buttonActionContexts";
            this.buttonActionContexts.Size = new System.Drawing.Size(114, 23);
            this.buttonActionContexts.TabIndex = 4;
            this.buttonActionContexts.Text = "ActionContexts";
            this.buttonActionContexts.UseVisualStyleBackColor = false;
            this.buttonActionContexts.Click += new System.EventHandler(this.ButtonActionContextsClick);
            // 
            // buttonActionSourceHosts
            // 
            this.buttonActionSourceHosts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonActionSourceHosts.BackColor = System.Drawing.SystemColors.Control;
            this.buttonActionSourceHosts.Location = new System.Drawing.Point(521, 12);
            this.buttonActionSourceHosts.Name = "buttonActionSourceHosts";
            this.buttonActionSourceHosts.Size = new System.Drawing.Size(114, 23);
            this.buttonActionSourceHosts.TabIndex = 3;
            this.buttonActionSourceHosts.Text = "ActionSourceHosts";
            this.buttonActionSourceHosts.UseVisualStyleBackColor = false;
            this.buttonActionSourceHosts.Click += new System.EventHandler(this.ButtonActionSourceHostsClick);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.BackColor = System.Drawing.SystemColors.Control;
            this.buttonRefresh.Image = global::Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Properties.Resources.RefreshDocViewHS;
            this.buttonRefresh.Location = new System.Drawing.Point(315, 12);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(80, 23);
            this.buttonRefresh.TabIndex = 2;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefreshClick);
            // 
            // buttonOK
            // 
            this.buttonOK.BackColor = System.Drawing.SystemColors.Control;
            this.buttonOK.Location = new System.Drawing.Point(15, 12);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "Close";
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.ButtonOkClick);
            // 
            // ActionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(216, 231, 190);
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ActionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Diagnostics - Actions";
            this.Activated += new System.EventHandler(this.ActionFormActivated);
            this.Load += new System.EventHandler(this.ActionFormLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.contextMenuStripAction.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer5)).EndInit();
            this.splitContainer5.ResumeLayout(false);
            this.contextMenuStripPropertyGrid.ResumeLayout(false);
            this.splitContainer6.Panel1.ResumeLayout(false);
            this.splitContainer6.Panel1.PerformLayout();
            this.splitContainer6.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer6)).EndInit();
            this.splitContainer6.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
