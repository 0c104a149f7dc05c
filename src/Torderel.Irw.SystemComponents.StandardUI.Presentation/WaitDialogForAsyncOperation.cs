/*
 * Runs a delegate on the thread pool and shows a modal wait dialog until that task finishes. A
 * public Show overload starts the task with the token of this instance's CancellationTokenSource,
 * and ShowInternal then blocks in ShowDialog. When the form reports it is shown, OnWaitFormShown
 * reads the task from WaitForm.Tag and queues Close on the UI scheduler captured at construction.
 * Close re-enables and activates the parent form, which ShowInternal stores in a field. Cancelling
 * from the form cancels the shared token source, so the delegate must watch that token to stop
 * early.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Torderel.Irw.SystemComponents.StandardUI.Interface;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    internal sealed class WaitDialogForAsyncOperation : WaitDialogBase, IWaitDialogForAsyncOperation
    {
        public WaitDialogForAsyncOperation(UIWorkItem parentWorkItem, bool showCancelButton, ProgressStyle progressStyle, bool disableParentWorkspace)
            : base(parentWorkItem, showCancelButton, progressStyle)
        {
            this.disableParentWorkspace = disableParentWorkspace;

            // Captures the UI context for the Close continuation. The constructor must therefore
            // run on a thread with a SynchronizationContext, or FromCurrentSynchronizationContext
            // throws InvalidOperationException.
            uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            cancellationTokenSource = new CancellationTokenSource();
        }

        // Field 

        private readonly CancellationTokenSource cancellationTokenSource;
        private readonly bool disableParentWorkspace;
        private readonly TaskScheduler uiScheduler;

        private Form parentForm;

        // Property

        public CancellationTokenSource CancellationTokenSource
        {
            get { return cancellationTokenSource; }
        }

        /// <summary>
        /// Only the setters are overridden. Each one stores the value in the base and then calls
        /// RefreshUI, so progress updates made while the dialog is open get redrawn.
        /// </summary>
        public override int CurrentStep
        {
            set
            {
                base.CurrentStep = value;
                RefreshUI();
            }
        }

        public override string StatusText
        {
            set
            {
                base.StatusText = value;
                RefreshUI();
            }
        }

        public override string SubStatusText
        {
            set
            {
                base.SubStatusText = value;
                RefreshUI();
            }
        }

        public override int SubCurrentStep
        {
            set
            {
                base.SubCurrentStep = value;
                RefreshUI();
            }
        }

        /// <summary>
        /// Null shows the dialog at once. Otherwise ShowInternal first waits up to this many
        /// milliseconds for the task before showing anything.
        /// </summary>
        public int? ShowDelayMs { get; set; }

        // Methoden

        public void Show()
        {
            // The parameterless interface form is rejected, because a dialog here is only shown
            // together with the work it waits for.
            throw new NotSupportedException("Use Show(Action...) or Show<T>(Func<T>...)");
        }

        public void Show(IShellWorkspace parentShellWorkspace)
        {
            throw new NotSupportedException("Use Show(Action..., IShellWorkspace) or Show<T>(Func<T>..., IShellWorkspace)");
        }

        public Task Show(Action action)
        {
            return Show(action, CancellationTokenSource.Token, null);
        }

        public Task Show(Action action, IShellWorkspace parentShellWorkspace)
        {
            return Show(action, CancellationTokenSource.Token, parentShellWorkspace);
        }

        public Task<T> Show<T>(Func<T> func)
        {
            return Show(func, CancellationTokenSource.Token, null);
        }

        public Task<T> Show<T>(Func<T> func, IShellWorkspace parentShellWorkspace)
        {
            return Show(func, CancellationTokenSource.Token, parentShellWorkspace);
        }

        /// <summary>
        /// Returns the started task so the caller can read its outcome once the modal dialog has
        /// closed. If the token is already cancelled, StartNew returns a cancelled task and the
        /// action never runs.
        /// </summary>
        private Task Show(Action action, CancellationToken cancellationToken, IShellWorkspace parentShellWorkspace = null)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            // TaskScheduler.Default keeps the action off the UI thread, which stays busy running
            // the modal loop of ShowDialog.
            var t = Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
            ShowInternal(t, parentShellWorkspace);

            return t;
        }

        private Task<T> Show<T>(Func<T> func, CancellationToken cancellationToken, IShellWorkspace parentShellWorkspace = null)
        {
            if (func == null)
                throw new ArgumentNullException("func");

            var t = Task<T>.Factory.StartNew(func, cancellationToken, TaskCreationOptions.None, TaskScheduler.Default);
            ShowInternal(t, parentShellWorkspace);

            return t;
        }

        private void ShowInternal(Task task, IShellWorkspace parentShellWorkspace)
        {
            // If the form is missing, disposed or already shown, the task still runs, but no
            // dialog appears and nothing closes it here.
            if (WaitForm == null || WaitForm.IsDisposed || WaitForm.IsShown)
            {
                return;
            }

            //do not show the async wait form from the beginnig on, because for slow connection this would be annoying
            if (ShowDelayMs != null)
            {
                // WaitAny returns index 0 when the task completes within the delay and -1 on
                // timeout. This wait blocks the calling UI thread for up to ShowDelayMs.
                var result = Task.WaitAny(new[] { task }, ShowDelayMs.Value) == 0;
                if (result) // task finished until the time a user might be annoyed with the appearance of a waitform
                {
                    return;     // it's done and finished, so do nothing, we don't need to show a wait form!
                }
            }

            TraceScope.ExtraTrace("ShowInternal/AsyncOp");              

            // An explicit workspace wins. GetShellWorkspace is consulted only when none is passed,
            // and it throws when the parent work item is gone.
            parentShellWorkspace = parentShellWorkspace ?? GetShellWorkspace();

            if (parentShellWorkspace != null && parentShellWorkspace.MainWindow != null && parentShellWorkspace.MainWindow.PlatformObject != null)
                parentForm = parentShellWorkspace.MainWindow.PlatformObject as Form;
           
            if (parentForm != null)
            {
                TraceScope.ExtraTrace("ShowInternal/AsyncOp ParentForm " + parentForm.Text);
                // With CenterScreen set, StartPosition keeps whatever the base configured.
                // Point.Empty counts as no start location, so an explicit (0,0) also centres on
                // the parent.
                if (!CenterScreen)
                {
                    if (StartLocation != Point.Empty)
                    {
                        TraceScope.ExtraTrace("ShowInternal/AsyncOp StartLocation is manual");
                        WaitForm.StartPosition = FormStartPosition.Manual;
                        WaitForm.Location = StartLocation;
                    }
                    else
                    {
                        TraceScope.ExtraTrace("ShowInternal/AsyncOp StartLocation is CenterParent");
                        WaitForm.StartPosition = FormStartPosition.CenterParent;
                    }
                }

                if (disableParentWorkspace)
                {
                    TraceScope.ExtraTrace("ShowInternal/AsyncOp DisableParentWorkspace");
                    parentForm.Enabled = false;
                }

                // The Tag carries the task to OnWaitFormShown. It must be set before ShowDialog,
                // because that call does not return until the form closes.
                WaitForm.Tag = task;
                WaitForm.ShowDialog(parentForm);
            }
            else
            {
                TraceScope.ExtraTrace("ShowInternal/AsyncOp ShowDialog without parent");
                WaitForm.Tag = task;
                WaitForm.ShowDialog();
            }

            TraceScope.ExtraTrace("ShowInternal/AsyncOp After ShowDialog");
        }

        // Kapselung der Logik zur Ermittlung des ShellWorkspace.
        // Problematisch z.B. bei De-/Initialisierung bei der Benutzung in Massendatenadapter!
        private IShellWorkspace GetShellWorkspace()
        {
            // Missing Services or Workspaces is taken to mean the work item has been terminated.
            if (ParentWorkItem == null || ParentWorkItem.Services == null || ParentWorkItem.Workspaces == null)
                throw new InvalidOperationException("No parent work item or terminated parent work item.");

            // Looks the workspace up as a service first, then falls back to the workspace
            // registered under the fixed name.
            return ParentWorkItem.Services.Get<IShellWorkspace>(false)
                ?? ParentWorkItem.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
        }

        // Overrides

        protected override void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            base.OnParentWorkItemTerminated(sender, e);

            // Dropping the reference makes a later Close skip re-enabling and activating a form
            // that may no longer exist.
            parentForm = null;
        }

        public override void Close()
        {
            try
            {
                if (SyncContextClient != null)
                {
                    // Send runs the lambda synchronously on the UI context. The parent is
                    // therefore enabled again before base.Close runs in the finally block, and
                    // base.Close runs even if this part throws.
                    SyncContextClient.Send(status =>
                        {
                            if (parentForm == null || parentForm.IsDisposed)
                                return;

                            if (disableParentWorkspace)
                                parentForm.Enabled = true;

                            TraceScope.ExtraTrace("AsyncOp Close: Activate parent form");
                            parentForm.Activate();
                        }, null);
                }
            }
            catch (Exception ex)
            {        
                TraceScope.Error(ex);
            }
            finally
            {
                base.Close();
            }
        }

        protected override void OnWaitFormShown(object sender, EventArgs e)
        {
            base.OnWaitFormShown(sender, e);

            var waitForm = WaitForm;
            if (waitForm == null || waitForm.IsClosed || waitForm.IsDisposed)
                return;

            // A form shown without a task in its Tag gets no continuations and is not closed from
            // here.
            var task = waitForm.Tag as Task;
            if (task == null)
                return;

            // Exception-Behandlung innerhalb "Task-Kette" hier nicht vorgesehen.  
            // Exceptions müssen schon im Task-Code behandelt werden oder aber sie gehen verloren.
            // Der schon in Basis-Code vorhandene Unhandled-Exception-Handler greift hier auch nicht.
            task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);

            // Runs on the UI scheduler whatever the task's outcome (success, fault or cancel), so
            // the dialog always closes once the task ends.
            task.ContinueWith(t => Close(), uiScheduler);
        }

        protected override void OnWaitFormCanceled(object sender, EventArgs e)
        {
            // Cancels the source before the base handling, so the running delegate can see the
            // request while the dialog reacts.
            CancellationTokenSource.Cancel();
            base.OnWaitFormCanceled(sender, e);
        }
    }
}
