/*
 * Shows a modal wait dialog for a caller-supplied BackgroundWorker and starts that worker once the
 * form is visible. Progress reports from the worker are mapped onto the form's status texts and
 * step counters. The worker's completion closes the form and disposes this dialog. Cancelling from
 * the form first raises Canceling and Canceled for subscribers on the synchronization context, and
 * only then calls CancelAsync. Terminating the parent work item detaches from the worker, disposes
 * it and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;

using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
	internal sealed class WaitDialogForBackgroundThread : WaitDialogBase, IWaitDialogForBackgroundThread
    {
        /// <summary>
        /// The cancel button is offered exactly when the worker supports cancellation. Progress is
        /// subscribed only if the worker reports it.
        /// </summary>
        public WaitDialogForBackgroundThread(UIWorkItem parentWorkItem, BackgroundWorker backgroundWorker, ProgressStyle progressStyle)
			: base(parentWorkItem, backgroundWorker.WorkerSupportsCancellation, progressStyle)
        {
			this.backgroundWorker = backgroundWorker;

			this.backgroundWorker.RunWorkerCompleted += OnBackgroundWorkerCompleted;
			if (this.backgroundWorker.WorkerReportsProgress)
				this.backgroundWorker.ProgressChanged += OnBackgroundWorkerProgressChanged;
        }

		// Field

		private BackgroundWorker backgroundWorker;

		/// <summary>
		/// Optional argument for RunWorkerAsync. It is used for a single start and then cleared.
		/// </summary>
		private object parameterBackgroundWorker;

		// Events
		public event CancelEventHandler Canceling;
		public event EventHandler Canceled;

        // Methoden

        public void Show(IShellWorkspace parentShellWorkspace)
        {
			// Throws on a null workspace, so the null check a few lines below never fails.
			Guard.ArgumentNotNull(parentShellWorkspace, "parentShellWorkspace");

            if (WaitForm != null && !WaitForm.IsDisposed && !WaitForm.IsShown)
            {
				TraceScope.ExtraTrace("Show/BackgroundThread");
				// Subscribes on every show that passes the state check. Closing and disposing
				// after completion keeps this to a single show in the normal path.
				this.WaitForm.Canceling += OnWaitFormCancelling;

				Form parentForm = null;
				if (parentShellWorkspace != null && parentShellWorkspace.MainWindow != null && parentShellWorkspace.MainWindow.PlatformObject != null)
					parentForm = parentShellWorkspace.MainWindow.PlatformObject as Form;

				if (parentForm != null && !parentForm.IsDisposed)
				{
					TraceScope.ExtraTrace("Show/BackgroundThread Parent:" + parentForm.Text);
					if (!CenterScreen)
					{
						TraceScope.ExtraTrace("Show/BackgroundThread StartLocation not center screen");
						if (StartLocation != Point.Empty)
						{
							TraceScope.ExtraTrace("Show/BackgroundThread StartLocation is given");
							WaitForm.Location = StartLocation;
							WaitForm.StartPosition = FormStartPosition.Manual;
						}
						else
						{
							TraceScope.ExtraTrace("Show/BackgroundThread StartLocation CenterParent");
							WaitForm.StartPosition = FormStartPosition.CenterParent;
						}
					}

					// Blocks until the form closes. The worker itself is started from
					// OnWaitFormShown while this call is waiting.
					WaitForm.ShowDialog(parentForm);
				}
				else
				{
					TraceScope.ExtraTrace("Show/BackgroundThread ShowDialog without parent");
					WaitForm.ShowDialog();
				}
				TraceScope.ExtraTrace("Show/BackgroundThread Leave");
            }
        }

        public void Show()
        {
            // Returns silently, without showing anything, when the form or the work item's
            // services are unavailable.
            if (WaitForm != null && !WaitForm.IsDisposed && !WaitForm.IsShown
                    && ParentWorkItem != null && ParentWorkItem.Services != null && ParentWorkItem.Workspaces != null)
            {
                var parentShellWorkspace = ParentWorkItem.Services.Get<IShellWorkspace>(false)
                        ?? ParentWorkItem.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;

                Show(parentShellWorkspace);
            }
        }

        public object ParameterBackgroundWorker
        {
            get { return parameterBackgroundWorker; }
            set { parameterBackgroundWorker = value; }
        }

        protected override void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            if (backgroundWorker != null)
            {
                backgroundWorker.RunWorkerCompleted -= OnBackgroundWorkerCompleted;
                backgroundWorker.ProgressChanged -= OnBackgroundWorkerProgressChanged;
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }

            CloseWaitFormAndDispose();

            base.OnParentWorkItemTerminated(sender, e);
        }

        protected override void OnWaitFormShown(object sender, EventArgs e)
        {
            base.OnWaitFormShown(sender, e);

            // A worker that is already busy is left alone, and the dialog then waits only for its
            // current run.
            if (!backgroundWorker.IsBusy)
            {
                if (parameterBackgroundWorker != null)
                {
                    backgroundWorker.RunWorkerAsync(parameterBackgroundWorker);
                    parameterBackgroundWorker = null;
                }
                else
                {
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        protected override void OnWaitFormCanceled(object sender, EventArgs e)
        {
            base.OnWaitFormCanceled(sender, e);

            try
			{
				// Detaches this handler from the form's Canceled event, so later cancel signals
				// from the form do not raise the event or call CancelAsync again.
				this.WaitForm.Canceled -= OnWaitFormCanceled;

				if (this.backgroundWorker != null && this.backgroundWorker.WorkerSupportsCancellation && this.backgroundWorker.IsBusy)
				{
					// Send delivers Canceled synchronously on the UI context, so subscribers see
					// it before CancelAsync is requested.
					if(SyncContextClient != null)
					{
						SendOrPostCallback callback = param0 =>
							{
								if (Canceled != null)
									Canceled(this, EventArgs.Empty);
							};
						SyncContextClient.Send(callback, null);
					}
                }

                // The state is checked again because the Canceled handlers have just run and may
                // have changed the worker.
                if (this.backgroundWorker != null && this.backgroundWorker.WorkerSupportsCancellation && this.backgroundWorker.IsBusy)
                {
                    this.backgroundWorker.CancelAsync();
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced, and cancelling never throws to the form.
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        private void OnWaitFormCancelling(object sender, CancelEventArgs e)
        {
            if (SyncContextClient != null)
            {
                SendOrPostCallback callback = obj =>
                {
                    try
                    {
                        var cancelEventArgs = obj as CancelEventArgs;
                        if (Canceling != null)
                            Canceling(this, cancelEventArgs);
                    }
                    catch (Exception)
                    {
                        // Das EventHandling hat auf das Abbrechen keine weitere Auswirkung, 
                        // somit muss auch keine Execption weitergereicht werden.
                    }
                };
                // Send is synchronous, so a handler that sets Cancel on the shared CancelEventArgs
                // is seen by the form once this call returns.
                SyncContextClient.Send(callback, e);
            }
        }

        private void OnBackgroundWorkerProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            if (WaitForm != null && !WaitForm.IsClosed)
            {
                var reportProgressArgs = e.UserState as ReportProgressArgs;
                if (reportProgressArgs != null)
                {
                    // Empty texts and steps outside the form's min..max range are ignored, so one
                    // report can update only some fields.
                    if (!String.IsNullOrEmpty(reportProgressArgs.StatusText))
                        WaitForm.StatusText = reportProgressArgs.StatusText;
                    if (reportProgressArgs.CurrentStep >= WaitForm.MinimumSteps && reportProgressArgs.CurrentStep <= WaitForm.MaximumSteps)
                        WaitForm.CurrentStep = reportProgressArgs.CurrentStep;

                    if (!string.IsNullOrEmpty(reportProgressArgs.SubStatusText))
                        WaitForm.SubStatusText = reportProgressArgs.SubStatusText;
                    if (reportProgressArgs.SubCurrentStep >= WaitForm.SubMinimumSteps && reportProgressArgs.SubCurrentStep <= WaitForm.SubMaximumSteps)
                        WaitForm.SubCurrentStep = reportProgressArgs.SubCurrentStep;
                }
                else
                {
                    if (e.UserState != null && e.UserState is string)
                        WaitForm.StatusText = e.UserState as string;

                    // A percentage of 0 is skipped, so this path cannot move the bar back to zero.
                    // Example: MaximumSteps 200 and 37 percent give (int)(200 × 0.37) = 74.
                    if (e.ProgressPercentage != 0)
                    {
                        if (ProgressStyle == ProgressStyle.Graphical || ProgressStyle == ProgressStyle.Count)
                        {
                            var currentStep = (int)(MaximumSteps * (e.ProgressPercentage / 100.0));
                            WaitForm.CurrentStep = currentStep;
                        }
                    }
                }
            }
        }

        private void OnBackgroundWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            TraceScope.ExtraTrace("BackgroundThread OnBackgroundWorkerCompleted");
            if (backgroundWorker != null)
            {
                // Unsubscribing here means late progress events are no longer handled. The worker
                // itself is not disposed on this path.
                backgroundWorker.RunWorkerCompleted -= OnBackgroundWorkerCompleted;
                backgroundWorker.ProgressChanged -= OnBackgroundWorkerProgressChanged;
            }

            CloseWaitFormAndDispose();
        }

        private void CloseWaitFormAndDispose()
        {
            if (WaitForm != null && !WaitForm.IsClosed)
                WaitForm.CloseForm();

            // Disposes this dialog after the form closes, so an instance serves a single run.
            Dispose();
        }
    }
}
