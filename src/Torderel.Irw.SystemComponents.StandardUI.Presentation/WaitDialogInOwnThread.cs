namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>Implements a wait dialog that is displayed in its own thread. The advantage is, that the application is not busy 
    /// if the service requests many to this dialog.</summary>
    internal sealed class WaitDialogInOwnThread : WaitDialogBase, IWaitDialogInOwnThread
    {
        #region Fields

        /// <summary>
        /// This boolean flag makes the wait form top most.
        /// </summary>
        private readonly bool topMost;

        /// <summary>
        /// This boolean flag disables the parent form.
        /// </summary>
        private bool disableParentWorkspace;

        /// <summary>
        /// Contains the form of the parent window.
        /// </summary>
        private Form parentForm;
      
        /// <summary>
        /// Contains the thread that shows the wait form.
        /// </summary>
        private Thread waitFormThread;

        /// <summary>
        /// This boolean flag activate the wait form.
        /// </summary>
        private bool activateWaitForm = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WaitDialog class.
        /// </summary>
        /// <param name="parentWorkItem">The related <b>WorkItem</b> (the parent <see cref="Torderel.Irw.Kernel.WorkItemBase">WorkItem</see>)</param>
        /// <param name="progressStyle">The specified <see cref="ProgressStyle"/></param>
        /// <param name="supportCancel">The specified <see cref="WaitDialogBase.UserCancelEnabled"/></param>
        /// <param name="topMost">The specified <see cref="TopMost"/></param>
        /// <param name="disableParentWorkspace">
        /// The specified value for <see cref="DisableParentWorkspace"/>.
        /// If it is <c>true</c>, <see cref="WaitDialogBase.ActivateParentFormOnClose"/> will be set to <c>true</c> as well.
        /// </param>
        public WaitDialogInOwnThread(UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool supportCancel, bool topMost, bool disableParentWorkspace)
         : base(parentWorkItem, supportCancel, progressStyle)
        {
            // When true, Show disables the parent form and Close re-enables it on the client
            // thread, so the flag has to stay unchanged between the two calls.
            this.disableParentWorkspace = disableParentWorkspace;
            this.topMost = topMost;
        }

        #endregion

        #region Properties

        /// <summary>Gets/sets the delay in milliseconds before showing the wait form.</summary>
        public int Delay { get; set; }

        /// <summary>Gets/sets whether the parent form will be disabled.</summary>
        public bool DisableParentWorkspace
        {
            get
            {
                return this.disableParentWorkspace;
            }

            set
            {
                this.disableParentWorkspace = value;
            }
        }
        #endregion

        #region Public methods

        /// <summary>This method shows the wait dialog. The method returns, even if the wait dialog still in work.</summary>
        /// <param name="parentShellWorkspace">The form related to this work item.
        /// If it is <c>null</c> the active window will be used.</param>
        public void Show(IShellWorkspace parentShellWorkspace)
        {
            // A dialog can be shown only once, so a second call, or a call after disposal, does
            // nothing.
            if (this.WaitForm != null && !this.WaitForm.IsDisposed && !this.WaitForm.IsShown)
            {
                using (TraceScope traceScope = this.TraceScope)
                {
                    traceScope.ExtraTrace("Show/OwnThread");

                    if (parentShellWorkspace != null
                        && parentShellWorkspace.MainWindow != null
                        && parentShellWorkspace.MainWindow.PlatformObject != null)
                    {
                        // When PlatformObject is not a Form, parentForm keeps the value from an
                        // earlier call or from the parameterless Show, and the active form below
                        // is used only if that is still null.
                        this.parentForm = parentShellWorkspace.MainWindow.PlatformObject as Form;
                    }

                    if (this.parentForm == null)
                    {
                        // Form.ActiveForm can be null while no form of the application has focus,
                        // and then the dialog is shown without a parent.
                        this.parentForm = Form.ActiveForm;
                    }

                    if (this.parentForm != null && !this.parentForm.IsDisposed)
                    {
                        using (var traceScope2 = this.TraceScope)
                        {
                            traceScope2.ExtraTrace("Show/OwnThread ParentForm");

                            // This handler runs on the parent's UI thread and brings the wait form
                            // back to the front whenever the user clicks the parent; Close and
                            // Dispose remove it again.
                            this.parentForm.Activated += this.OnParentFormActivated;

                            if (this.disableParentWorkspace)
                            {
                                using (var traceScope3 = this.TraceScope)
                                {
                                    traceScope3.ExtraTrace("Show/OwnThread DisableParentForm");

                                    // The parent is disabled here on the calling thread, before
                                    // the wait thread starts, so that no input reaches it in the
                                    // meantime; Close re-enables it through SyncContextClient.
                                    this.parentForm.Enabled = false;
                                }
                            }

                            if (!this.CenterScreen)
                            {
                                using (var traceScope4 = this.TraceScope)
                                {
                                    traceScope4.ExtraTrace("Show/OwnThread StartLocation manual");

                                    this.WaitForm.StartPosition = FormStartPosition.Manual;
                                    // The dialog is centred on the parent by hand because the
                                    // parent lives on another thread and cannot own the wait form.
                                    // For example, a 1000x600 parent at (100,50) with a 300x100
                                    // dialog gives ((100+500-150), (50+300-50)) = (450,300).
                                    this.WaitForm.Location = this.StartLocation != Point.Empty
                                                                 ? this.StartLocation
                                                                 : new Point(
                                                                       this.parentForm.Location.X + (this.parentForm.Width / 2)
                                                                       - (this.WaitForm.Width / 2), 
                                                                       this.parentForm.Location.Y + (this.parentForm.Height / 2)
                                                                       - (this.WaitForm.Height / 2));
                                }
                            }

                            using (var traceScope4 = this.TraceScope)
                            {
                                // The trace records the TopMost value from before it is
                                // overwritten on the next line.
                                traceScope4.ExtraTrace("Show/OwnThread TopMost: " + this.WaitForm.TopMost);
                                this.WaitForm.TopMost = this.topMost;
                            }
                        }
                    }

                    // The wait thread signals this handle once the form is shown, so Show can wait
                    // briefly for it.
                    this.WaitFormShownWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

                    //// start new thread for wait form
                    this.waitFormThread = new Thread(this.StartWaitForm) { Name = "WaitDialogInOwnThread", IsBackground = true };
                    this.waitFormThread.Start();

                    using (var traceScope4 = this.TraceScope)
                    {
                        traceScope4.ExtraTrace("Show/OwnThread after Tread.Start");

                        // Wait until wait form thread is ready
                        this.WaitFormShownWaitHandle.WaitOne(200, false);
                        this.TraceScope.ExtraTrace("Show/OwnThread after wait one 200");
                    }
                }
            }
        }

        /// <summary>This method shows the wait dialog. The method returns, even if the wait dialog still in work.</summary>
        public void Show()
        {
            if (this.ParentWorkItem != null && this.ParentWorkItem.Services != null && this.ParentWorkItem.Workspaces != null)
            {
                // The active form takes precedence over the shell workspace. When one exists,
                // Show(null) is called and parentForm is used as it is.
                var currentForm = Form.ActiveForm;
                if (currentForm != null)
                {
                    this.parentForm = currentForm;
                }

                if (this.parentForm == null)
                {
                    // The service is looked up first, and the named workspace is the fallback;
                    // either one may yield null, and Show then falls back to the active form.
                    var parentShellWorkspace = this.ParentWorkItem.Services.Get<IShellWorkspace>(false)
                                               ?? this.ParentWorkItem.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;

                    this.Show(parentShellWorkspace);
                }
                else
                {
                    this.Show(null);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the wait dialog is activated (focused) on current logic.
        /// </summary>
        public bool ActivateWaitForm
        {
            get
            {
                return this.activateWaitForm;
            }

            set
            {
                // Only a real change acts, so setting the same value again causes no cross-thread
                // call.
                if (this.activateWaitForm != value)
                {
                    this.TraceScope.ExtraTrace("Show/OwnThread ActivateWaitForm " + value);
                    this.activateWaitForm = value;

                    if (this.WaitForm != null && this.WaitForm.IsShown && !this.WaitForm.IsClosed)
                    {
                        if (value)
                        {
                            if (this.SyncContextWaitForm != null)
                            {
                                try
                                {
                                    // Send throws InvalidAsynchronousStateException when the wait
                                    // thread has already ended; this is logged as a warning only.
                                    this.SyncContextWaitForm.Send(param0 =>
                                        {
                                            // The flag is checked again on the wait thread because
                                            // it may have been reset before the posted call runs.
                                            if (this.activateWaitForm)
                                            {
                                                this.WaitForm.Activate();
                                            }
                                        }, null);
                                }
                                catch (InvalidAsynchronousStateException ex)
                                {
                                    Tracer.Warning(TraceCategories.Default, ex);
                                }
                            }
                        }
                        else
                        {
                            if (this.SyncContextClient != null && this.parentForm != null)
                            {
                                // When activation is turned off, focus goes back to the parent on
                                // the client thread; the disposal check runs there because the
                                // form may already be gone.
                                this.SyncContextClient.Send(param0 =>
                                {
                                    if (!this.parentForm.IsDisposed)
                                    {
                                        this.parentForm.Activate();
                                    }
                                }, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Resize the dialog to the new size. The resize will put synchronous to the dialog.
        /// Return the current wait dialog size.</summary>
        public Size Resize(Size newSize)
        {
            this.TraceScope.ExtraTrace("Called Resize" + newSize);
            // Returns Size.Empty when the dialog is not showing. Otherwise it returns the size
            // from before the change, even when no synchronization context is available and
            // nothing was resized.
            if (this.WaitForm != null && this.WaitForm.IsShown && !this.WaitForm.IsClosed)
            {
                var oldSize = this.WaitForm.Size;
                if (this.SyncContextWaitForm != null)
                {
                    try
                    {
                        this.SyncContextWaitForm.Send(param0 =>
                            {
                                this.TraceScope.ExtraTrace("Resize applied");
                                this.WaitForm.Size = newSize;
                            }, null);
                    }
                    catch (InvalidAsynchronousStateException ex)
                    {
                        Tracer.Warning(TraceCategories.Default, ex);
                    }
                }

                return oldSize;
            }

            return Size.Empty;
        }
        #endregion

        #region IDisposable Members

        /// <summary>This method closes the wait dialog and must be called always.</summary>
        public override void Close()
        {
            try
            {
                if (this.parentForm != null)
                {
                    // The handler is removed first so that activating the parent below does not
                    // bring the wait form back to the front.
                    this.parentForm.Activated -= this.OnParentFormActivated;
                }

                if (this.SyncContextClient != null)
                {
                    this.TraceScope.ExtraTrace("OwnThread Close");

                    // The parent must be re-enabled on its own thread, and synchronously, before
                    // base.Close tears down the dialog.
                    if (this.DisableParentWorkspace || this.ActivateParentFormOnClose)
                    {
                        //// we have to do the following because we need to call a cross thread method synchronously
                        this.SyncContextClient.Send(
                            param0 =>
                                {
                                    if (this.parentForm != null && !this.parentForm.IsDisposed)
                                    {
                                        if (this.DisableParentWorkspace)
                                        {
                                            this.parentForm.Enabled = true;
                                            this.parentForm.Refresh();
                                        }

                                        if (this.ActivateParentFormOnClose)
                                        {
                                            this.TraceScope.ExtraTrace("OwnThread Close:ActivateParentForm");
                                            this.parentForm.Activate();
                                        }
                                    }
                                },
                            null);
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
            finally
            {
                // base.Close always runs, even when restoring the parent failed.
                base.Close();
            }
        }

        /// <summary>Starts the WaitForm in an own thread.</summary>
        private void StartWaitForm()
        {
            try
            {
                // A nonzero Delay keeps short operations from flashing the dialog. If Close is
                // requested during the delay, the form is never shown.
                if (this.Delay != 0)
                {
                    this.TraceScope.ExtraTrace("OwnThread Delay: " + this.Delay);
                    Thread.Sleep(this.Delay);
                }

                if (this.CloseRequested || this.WaitForm == null || this.WaitForm.IsDisposed)
                {
                    // The dialog is disposed here on the wait thread, because this path never
                    // shows the form and so never reaches the normal close path.
                    this.Dispose();
                    return;
                }

                this.TraceScope.ExtraTrace("OwnThread StartWaitForm");
                // This thread's own context, which the dialog's setters send through (see ControlSynchronizationContext).
                SynchronizationContext.SetSynchronizationContext(new Torderel.Framework.Windows.Forms.ControlSynchronizationContext(this.WaitForm));
                // ShowDialog runs this thread's message loop until the form closes.
                this.WaitForm.ShowDialog();
            }
            catch (Exception ex)
            {
                // An aborted wait thread is expected during shutdown and is logged only as
                // information.
                if (ex is ThreadAbortException)
                {
                    Tracer.Information(TraceCategories.Default, ex);
                }
                else
                {
                    Tracer.Error(TraceCategories.Default, ex);
                }
            }
        }

        /// <summary>This method is called, when the parent form of the wait form in an own thread is activated and we must catch it.</summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Parameters of the event.</param>
        private void OnParentFormActivated(object sender, EventArgs e)
        {
            try
            {
                if (this.WaitForm != null && !this.WaitForm.IsClosed)
                {
                    this.TraceScope.ExtraTrace("OwnThread OnParentFormActivated");
                    // Send blocks the parent's UI thread until the wait thread has activated the
                    // form.
                    if (this.SyncContextWaitForm != null && this.activateWaitForm)
                    {
                        try
                        {
                            this.SyncContextWaitForm.Send(param0 =>
                                                              {
                                                                  if (this.activateWaitForm)
                                                                  {
                                                                      this.TraceScope.ExtraTrace(
                                                                          "OwnThread OnParentFormActivated waitFormActivte");
                                                                      this.WaitForm.Activate();
                                                                  }
                                                              }, null);
                        }
                        catch (InvalidAsynchronousStateException ex)
                        {
                            Tracer.Warning(TraceCategories.Default, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// This method closes the wait dialog and must be called always.
        /// </summary>
        public override void Dispose()
        {
            // The handler is removed and the reference dropped, so the parent form does not keep
            // this dialog alive.
            if (this.parentForm != null)
            {
                this.parentForm.Activated -= this.OnParentFormActivated;
                this.parentForm = null;
            }

            base.Dispose();
        }
        #endregion
    }
}
