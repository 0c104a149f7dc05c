using System;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel.Misc;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Small wait form helper for AppFrame.
    /// </summary>
    internal sealed class WaitFormHelper : IDisposable
    {
        /// <summary>
        /// Captured on the wait form's thread once the form is activated; Stop posts back through
        /// it. Until it is set, Stop does nothing.
        /// </summary>
        private SynchronizationContext syncContext;

        private WaitForm waitForm;

        private Thread waitFormThread;

        private string waitText;

        /// <summary>
        /// Native id of the thread that called Start, needed to attach and later detach input
        /// between that thread and the wait form thread.
        /// </summary>
        private int starterUnmanagedThreadId;

        /// <summary>
        /// The ctor.
        /// </summary>
        public WaitFormHelper() {

            // Runs on the constructing thread, before any form is created.
            System.Windows.Forms.Application.EnableVisualStyles();
        }

        /// <summary>
        /// Gets or sets the wait text.
        /// </summary>
        public string WaitText {
            get {
                return this.waitText;
            }
            set {
                this.waitText = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disposed.
        /// </summary>
        public bool IsDisposed { get; set; }

        /// <summary>
        /// Starts the WaitFormHelper in thread.
        /// </summary>
        public void Start() {

            // Must be read on the calling thread, before the new thread starts, because the worker
            // uses it to attach input.
            this.starterUnmanagedThreadId = NativeHelpers.GetCurrentThreadId();

            // The form runs its own message loop on a separate thread, so the caller's thread can
            // stay busy while the dialog keeps painting.
            this.waitFormThread = new Thread(StartWaitForm);
            this.waitFormThread.Name = this.GetType().Namespace + ".StartWaitForm";
            this.waitFormThread.Start();
        }

        /// <summary>
        /// Stops the WaitFormHelper.
        /// </summary>
        public void Stop() {

            // close the form and wait for it
            if (this.waitFormThread != null && this.waitFormThread.IsAlive && this.syncContext != null) {
                // Send blocks until the form thread has closed the form. If Stop is called before
                // activation has set the context, the form stays open.
                this.syncContext.Send(this.CloseWaitForm, null);
            }
        }

        private void OnWaitFormActivated(object sender, EventArgs e) {

            // Unsubscribed after the first activation, so the context is captured and the form
            // brought to the foreground only once.
            this.waitForm.Shown -= new EventHandler(this.OnWaitFormActivated);

            this.syncContext = SynchronizationContext.Current;

            // Sometimes the activation comes to early and
            // the current SynchronizationContext is not available.
            // Hence we simply wait here for the current SynchronizationContext to
            // be available.
            while (this.syncContext == null) {
                // Wait a little
                Thread.Sleep(100);
                this.syncContext = SynchronizationContext.Current;
            }

            // If from COM, hold the form always at top.
            NativeHelpers.SetForegroundWndIfCom(this.waitForm.Handle);
        }

        /// <summary>
        /// Thread entry point. ShowDialog blocks here until the form closes, which ends the thread.
        /// </summary>
        private void StartWaitForm() {

            // force the thread to attach input so the Form is activated.
            // if input is attached, the syncContext can be used to update the form
            // otherwise it will receive an exception of invalid cross thread call.
            NativeHelpers.AttachThreadInput(this.starterUnmanagedThreadId, true);

            this.waitForm = new WaitForm();
            // Shown, not Activated: without a window manager (Mono under Xvfb) the form is never
            // activated, and Stop would find no context to close it through.
            this.waitForm.Shown += new EventHandler(this.OnWaitFormActivated);

            // The text is read once when the form is created; changing WaitText later does not
            // update a visible form.
            this.waitForm.WaitText = this.waitText;

            // This thread's own context, which Stop sends through (see ControlSynchronizationContext).
            SynchronizationContext.SetSynchronizationContext(new Torderel.Framework.Windows.Forms.ControlSynchronizationContext(this.waitForm));
            this.waitForm.ShowDialog();
        }

        /// <summary>
        /// Runs on the form thread when reached through Stop. It detaches input first so the
        /// starter thread's input is released even when the form is already gone.
        /// </summary>
        private void CloseWaitForm(object obj) {
            try {
                NativeHelpers.AttachThreadInput(this.starterUnmanagedThreadId, false);

                // Skips forms that were never shown or are already disposed, which makes repeated
                // calls harmless.
                if ((((this.waitForm != null) && !this.waitForm.IsDisposed) && (this.waitForm.IsHandleCreated))) {
                    this.waitForm.Close();
                    this.waitForm.Dispose();
                    this.waitForm = null;
                }
            } catch (InvalidOperationException error) {
                // Invalid cross-thread use is traced rather than rethrown.
                TraceEvent.TraceError(error);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose() {

            // There is no finalizer, so only explicit Dispose closes the form.
            this.Dispose(true);
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        /// <param name="disposing">True if managed objects should be disposed.</param>
        private void Dispose(bool disposing) {

            if (!this.IsDisposed) {

                if (disposing) {
                    if (this.waitForm != null && this.waitForm.IsHandleCreated) {
                        // Sent to the form thread through the synchronization context while it is
                        // alive; errors of the InvalidOperationException kind end up in the trace.
                        if (this.syncContext != null && this.waitFormThread != null && this.waitFormThread.IsAlive) {
                            this.syncContext.Send(this.CloseWaitForm, null);
                        } else {
                            this.CloseWaitForm(this.waitForm);
                        }
                    }
                }

                this.IsDisposed = true;
            }
        }
        #endregion
    }
}
