/*
 * Lets permitted users attach a runtime help designer control to the active view of the shell. The
 * action status query decides whether the feature is available, from the test container or an
 * EditHelp.unlock file beside the entry assembly, and stores the answer in
 * isRuntimeDesignerEnabled. Only while that flag is set does shell activation record the shell and
 * hook its main form's key release and close events, so that Ctrl+Alt+Shift+F11 can execute the
 * action. Executing the action adds a RuntimeDesignerSupportControl to the active smart part's
 * container, with a default help-data handler key derived from the view's type name.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Help.RuntimeDesigner;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Encapsulates the HelpRuntimeWorkItem (Startup-procedure). 
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.HelpRuntimeWorkItem", GlobalSingleton = true)]
    [ActionContext("WorkItem")]
    public class HelpRuntimeWorkItem : ApplicationWorkItemBase
    {
        /// <summary>
        /// Control name used both to add the support control and to detect that a container already
        /// holds one.
        /// </summary>
        private const string RuntimeDesignerName = "runtimeDesignerSupportControl1";

        private IShellWorkspace activeShellWorkspace;
        /// <summary>
        /// Written only by the status query, so activations that happen before a query has enabled
        /// the feature do not hook the form.
        /// </summary>
        private bool isRuntimeDesignerEnabled;

        #region workitem life cycle

        /// <summary>
        ///Disposes
        /// </summary>
        /// <param name="disposing">True if it is called explicitly by the code else false</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Actions

        /// <summary>
        /// EditHelp-Action. Setzt die EditHelp-Bearbeitung und die Suche in der EditHelp-Testdatenbank an.
        /// </summary>
        [ActionTarget("Torderel.Irw.Questionmark.HilfedatenErfassen")]
        public void OnEditHelp()
        {
            try
            {
                // Only a smart part that is a UserControl gets the designer; smart parts of other
                // types are skipped without notice.
                if (activeShellWorkspace != null && activeShellWorkspace.ActiveSmartPart != null)
                {
                    // Get the active SmartPart
                    var activeSmartPart = activeShellWorkspace.ActiveSmartPart as UserControl;
                    if (activeSmartPart != null)
                    {
                        AddRuntimeDesigner(activeSmartPart);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are traced and then rethrown, so the caller of the action still sees
                // them.
                Tracer.Error(TraceCategories.Default, e);
                throw;
            }
        }

        /// <summary>
        /// ActionStatusRoute for the EditHelp-Action
        /// </summary>
        /// <param name="result">Structure containing action status information.</param>
        [ActionStatus("Torderel.Irw.Questionmark.HilfedatenErfassen")]
        public void OnEditHelpActionStatus(CommandStatusQueryResult result)
        {
            if (result != null)
            {
                if (ApplicationInstance.IsTestContainer)
                {
                    // Torderel.Shell.AppFrame wird in der Testumgebung gestartet
                    result.Executable = true;
                    result.Visible = true;
                    isRuntimeDesignerEnabled = true;
                    return;
                }
                else
                {
                    // The file's existence is checked on every status query, so creating or
                    // deleting it takes effect at the next query; its content is not read.
                    string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "EditHelp.unlock");
                    if (System.IO.File.Exists(path))
                    {
                        result.Executable = true;
                        result.Visible = true;
                        isRuntimeDesignerEnabled = true;
                        return;
                    }
                }
                // Reached when neither unlock condition holds. Clearing the flag also stops later
                // activations from hooking the form.
                result.Executable = false;
                result.Visible = false;
                isRuntimeDesignerEnabled = false;
            }
        }

        #endregion Actions Handler

        private void AddRuntimeDesigner(UserControl userControl)
        {
            try
            {
                // Den Host-Parent (z.B. Tab) holen
                Control parentControl = null;
                if (userControl.Parent != null)
                {
                    // GetContainerControl walks up to the nearest container control; if that is
                    // not a Control, the smart part itself is used as the host.
                    parentControl = userControl.Parent.GetContainerControl() as Control;
                }

                // Wenn kein Host-Parent vorhanden, das SmartPart direkt verwenden!
                Control parent = parentControl ?? userControl;

                // prüfen, ob das RuntimeDesigner SupportControl bereits vorhanden ist!
                if (parent.Controls.ContainsKey(RuntimeDesignerName))
                {
                    // One support control per container: a second request for the same container
                    // does nothing.
                    return;
                }

                string defaultDesignerSupportHandler = GetDefaultHelpDataHandlerKey(userControl);
                if (String.IsNullOrEmpty(defaultDesignerSupportHandler))
                {
                    defaultDesignerSupportHandler = "HelpDataIrwForSdd";
                }

                //add the RuntimeDesignerSupportControl 
                var support = new RuntimeDesignerSupportControl(userControl, this, defaultDesignerSupportHandler) { Name = RuntimeDesignerName, TabStop = false };
                // The control is added to the host container, and BringToFront puts it on top of
                // the host's other children in z-order.
                parent.Controls.Add(support);
                support.BringToFront();
            }
            catch (Exception e)
            {
                Tracer.Error(TraceCategories.Default, e);
                throw;
            }
        }

        /// <summary>
        /// Event subscription, which is executed when a shell workspace instance is re-activated.
        /// </summary>
        /// <param name="sender">The shell workspace.</param>
        /// <param name="e">The event arguments.</param>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated", ThreadOption.UserInterface)]
        public void OnShellWorkspaceActivated(object sender, WorkspaceEventArgs e)
        {
            if (isRuntimeDesignerEnabled)
            {
                var shell = sender as IShellWorkspace;
                if (shell != null)
                {
                    var form = shell.MainWindow.PlatformObject as Form;
                    if (form != null)
                    {
                        // The most recently activated shell that has a form becomes the shell
                        // OnEditHelp works on.
                        activeShellWorkspace = shell;

                        form.KeyPreview = true;
                        // Removing before adding keeps a single subscription when the same shell
                        // is activated repeatedly.
                        form.KeyUp -= OnFormKeyUp;
                        form.KeyUp += OnFormKeyUp;

                        form.FormClosed -= OnFormClosed;
                        form.FormClosed += OnFormClosed;
                    }
                }
                // The action routes are refreshed even when the sender was not a usable shell.
                UpdateActionStatusAndTargetRoutes();
            }
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            var form = sender as Form;
            if (form != null)
            {
                // The active shell is forgotten only when the closing form is its main window; any
                // other closing form still loses its own handlers.
                if (activeShellWorkspace != null && activeShellWorkspace.MainWindow != null && activeShellWorkspace.MainWindow.PlatformObject != null && form.Equals(activeShellWorkspace.MainWindow.PlatformObject))
                {
                    activeShellWorkspace = null;
                }

                form.KeyUp -= OnFormKeyUp;
                form.FormClosed -= OnFormClosed;
            }
        }

        private void OnFormKeyUp(object sender, KeyEventArgs e)
        {
            // F11 executes the registered action through ActionManager rather than calling
            // OnEditHelp directly.
            if (e.Shift && e.Alt && e.Control && e.KeyCode == Keys.F11)
            {
                var action = ActionManager.GetAction("Torderel.Irw.Questionmark.HilfedatenErfassen");
                if (action != null)
                {
                    action.Execute();
                }
            }
        }

        private void UpdateActionStatusAndTargetRoutes()
        {
            ActionManager.UpdateActionStatusRoutes(this);
            ActionManager.UpdateActionTargetRoutes(this);
            ActionManager.QueryStatus(this);
        }

        /// <summary>
        /// GetTopLevelSmartPart 
        /// </summary>
        /// <param name="control">Control</param>
        /// <returns></returns>
        /// <remarks>public for unit test purposes only!</remarks>
        public static UserControl GetTopLevelSmartPart(Control control)
        {
            Guard.ArgumentNotNull(control, "control");

            UserControl smartPart = null;

            try
            {
                // Walks from the control up the Parent chain, overwriting smartPart at each match,
                // so the outermost smart part wins. Example: a TextBox inside smart part A, which
                // sits inside smart part B, returns B.
                for (Object curControl = control; curControl != null; curControl = (curControl as Control == null) ? null : ((Control)curControl).Parent)
                {
                    var userControl = curControl as UserControl;
                    if (UserControlBase.IsSmartPart(userControl))
                    {
                        smartPart = userControl;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are only traced, and whatever was found before the error is returned,
                // which may be null.
                Tracer.Error(TraceCategories.Default, e);
            }
            return smartPart;
        }

        /// <summary>
        /// get the key for default helpdata handler
        /// </summary>
        /// <param name="topControl">topControl</param>
        /// <returns>default helpdata handler</returns>
        private static string GetDefaultHelpDataHandlerKey(Control topControl)
        {
            var connectabileView = topControl as IDeckWorkspaceView;

            // For a deck workspace view, the type of its workspace's active smart part is used
            // instead of the view's own type.
            string baseviewname = connectabileView != null ? connectabileView.Workspace.ActiveSmartPart.GetType().FullName : topControl.GetType().FullName;

            //Wenn es eine Viewklasse IRW.SystemComponents ist nehme ich IrwCommon - sonst von den BC's entnehmen
            string defaultDataHandlerKey = "HelpDataIrwCommon";
            // SystemComponents is tested first, so a name containing both markers yields
            // HelpDataIrwCommon, the same value as the default.
            if ((string.IsNullOrEmpty(baseviewname) == false) && (baseviewname.Contains("SystemComponents")))
            {
                defaultDataHandlerKey = "HelpDataIrwCommon";
            }
            else if ((string.IsNullOrEmpty(baseviewname) == false) && (baseviewname.Contains("BusinessComponents")))
            {
                // Example: "X.BusinessComponents.Billing.Views.MainView" skips past
                // "BusinessComponents." to "Billing.Views.MainView" and yields "HelpDataBilling".
                // If no dot follows the component segment, IndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException, which AddRuntimeDesigner traces and rethrows.
                int index = baseviewname.IndexOf("BusinessComponents", StringComparison.Ordinal);
                index += "BusinessComponents".Length + 1;
                string bcname = baseviewname.Substring(index);
                string bc = bcname.Substring(0, bcname.IndexOf('.'));
                defaultDataHandlerKey = "HelpData" + bc;
            }
            return defaultDataHandlerKey;
        }
    }
}
