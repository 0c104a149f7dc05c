namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System;
    using System.Windows.Forms;

    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.PresentationModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>Implements a Wait Dialog that is displayed in same thread.</summary>
    internal sealed class WaitDialogInSameThread : WaitDialogBase, IWaitDialogInSameThread
    {
        #region Fields

        /// <summary>Delegate that occurs on beginning of UI work.</summary>
        private StartWorkEventHandler startWork;

        /// <summary>This boolean flag disables the parent form.</summary>
        private readonly bool disableParentWorkspace;

        /// <summary>Start parameter.</summary>
        private object parameterStartWork;

        /// <summary>Contains the form of parent window.</summary>
        private Form parentForm;

        /// <summary>Contains the active MDI child of the parent window.</summary>
        private Form activeMdiForm;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the WaitDialog class.
        /// </summary>
        /// <param name="parentWorkItem">The related <b>WorkItem</b> (the parent <see cref="Torderel.Irw.Kernel.WorkItemBase">WorkItem</see>)</param>
        /// <param name="progressStyle">The specified <see cref="ProgressStyle"/></param>
        /// <param name="supportCancel">The specified <see cref="WaitDialogBase.UserCancelEnabled"/></param>
        /// <param name="disableParentWorkspace">
        /// The specified value for <see cref="DisableParentWorkspace"/>.
        /// If it is <c>true</c>, <see cref="WaitDialogBase.ActivateParentFormOnClose"/> will be set to <c>true</c> as well.
        /// </param>
        public WaitDialogInSameThread(UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool supportCancel, bool disableParentWorkspace)
         : base(parentWorkItem, supportCancel, progressStyle)
        {
            // The flag is readonly because Close reads it to decide whether to re-enable the
            // parent.
            this.disableParentWorkspace = disableParentWorkspace;

            // The wait symbol is turned off because the work runs on this same UI thread.
            ShowWaitSymbol = false;
        }

        #endregion

        #region events

        /// <summary>This event occurs on beginning of UI work.</summary>
        public event StartWorkEventHandler StartWork
        {
            add
            {
                // This is a lock-free add: it retries the CompareExchange until no other thread
                // changed the delegate in between.
                StartWorkEventHandler oldValue = this.startWork;
                StartWorkEventHandler expected;
                do
                {
                    expected = oldValue;
                    StartWorkEventHandler newValue = (StartWorkEventHandler)System.Delegate.Combine(expected, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref this.startWork, newValue, expected);
                }
                while (oldValue != expected);
            }

            remove
            {
                // This is the matching lock-free remove, with the same retry loop as add.
                StartWorkEventHandler oldValue = this.startWork;
                StartWorkEventHandler expected;
                do
                {
                    expected = oldValue;
                    StartWorkEventHandler newValue = (StartWorkEventHandler)System.Delegate.Remove(expected, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref this.startWork, newValue, expected);
                }
                while (oldValue != expected);
            }
        }
        #endregion

        #region Properties

        /// <summary>Sets/gets parameter for start work.</summary>
        public object ParameterStartWork
        {
            get
            {
                return this.parameterStartWork;
            }

            set
            {
                this.parameterStartWork = value;
            }
        }

        /// <summary>Sets the current step and refreshes the UI.</summary>
        public override int CurrentStep
        {
            set
            {
                // Every setter refreshes the UI right away, because the UI thread is busy doing
                // the work and would otherwise not repaint.
                base.CurrentStep = value;
                this.RefreshUI();
            }
        }

        /// <summary>Sets the status text and refreshes the UI.</summary>
        public override string StatusText
        {
            set
            {
                base.StatusText = value;
                this.RefreshUI();
            }
        }

        /// <summary>Sets the sub status text and refreshes the UI.</summary>
        public override string SubStatusText
        {
            set
            {
                base.SubStatusText = value;
                this.RefreshUI();
            }
        }

        /// <summary>Sets the current sub step and refreshes the UI.</summary>
        public override int SubCurrentStep
        {
            set
            {
                base.SubCurrentStep = value;
                this.RefreshUI();
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// This method shows the wait dialog. The method returns, after the wait dialog sets <see cref="Close()"/>.
        /// </summary>
        /// <param name="parentShellWorkspace">The specified value for <see cref="IConfigurableMessageDialog.Owner"/></param>
        public void Show(IShellWorkspace parentShellWorkspace)
        {
            // The argument must not be null, so the parameterless Show throws when neither the
            // service nor the named workspace yields a shell workspace.
            Guard.ArgumentNotNull(parentShellWorkspace, "parentShellWorkspace");

            if (this.WaitForm != null && !this.WaitForm.IsDisposed && !this.WaitForm.IsShown)
            {
                using (TraceScope traceScope = this.TraceScope)
                {
                    traceScope.ExtraTrace("Show/SameThread");

                    if (parentShellWorkspace != null
                        && parentShellWorkspace.MainWindow != null
                        && parentShellWorkspace.MainWindow.PlatformObject != null)
                    {
                        this.parentForm = parentShellWorkspace.MainWindow.PlatformObject as Form;
                    }

                    if (this.parentForm != null && !this.parentForm.IsDisposed)
                    {
                        using (var traceScope2 = this.TraceScope)
                        {
                            traceScope2.ExtraTrace("Show/SameThread ParentForm " + this.parentForm.Text);
                            // CenterScreen relies on the form's default start position.
                            if (this.CenterScreen)
                            {
                                // Do nothing. This is standard at the wait
                                // form.
                            }
                            else
                            {
                                if (this.StartLocation != System.Drawing.Point.Empty)
                                {
                                    using (var traceScope3 = this.TraceScope)
                                    {
                                        traceScope3.ExtraTrace("Show/SameThread StartLocation is manual");
                                        this.WaitForm.StartPosition = FormStartPosition.Manual;
                                        this.WaitForm.Location = this.StartLocation;
                                    }
                                }
                                else
                                {
                                    using (var traceScope3 = this.TraceScope)
                                    {
                                        traceScope3.ExtraTrace("Show/SameThread StartLocation is CenterParent");
                                        // CenterParent works here because the parent is passed as
                                        // owner to ShowDialog below.
                                        this.WaitForm.StartPosition = FormStartPosition.CenterParent;
                                    }
                                }
                            }

                            if (this.disableParentWorkspace)
                            {
                                using (var traceScope4 = this.TraceScope)
                                {
                                    traceScope4.ExtraTrace("Show/SameThread DisableParentWorkspace");

                                    this.parentForm.Enabled = false;
                                }
                            }
                        }

                        // This call blocks until Close runs. The work itself starts from
                        // OnWaitFormShown inside this modal loop.
                        this.WaitForm.ShowDialog(this.parentForm);
                        // A modal dialog can change the active MDI child, so the child that was
                        // active after the work gets focus back.
                        if (this.activeMdiForm != null && this.parentForm != null && this.parentForm.IsMdiContainer
                            && !object.ReferenceEquals(this.activeMdiForm, this.parentForm.ActiveMdiChild))
                        {
                            this.activeMdiForm.Activate();
                        }
                    }
                    else
                    {
                        using (var traceScope5 = this.TraceScope)
                        {
                            traceScope5.ExtraTrace("Show/SameThread ShowDialog without parent");
                            // Without a usable parent the parent form is never disabled, and Close
                            // only restores it if it is non-null.
                            this.WaitForm.ShowDialog();
                        }
                    }

                    using (var traceScope6 = this.TraceScope)
                    {
                        traceScope6.ExtraTrace("Show/SameThread After ShowDialog");
                    }
                }
            }
        }

        /// <summary>This method shows the wait dialog. The method returns, after the wait dialog sets <see cref="Close()"/>.</summary>
        public void Show()
        {
            if (this.ParentWorkItem != null && this.ParentWorkItem.Services != null && this.ParentWorkItem.Workspaces != null)
            {
                var parentShellWorkspace = this.ParentWorkItem.Services.Get<IShellWorkspace>(false)
                                           ?? this.ParentWorkItem.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;

                this.Show(parentShellWorkspace);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>This method closes the wait dialog and must be called always.</summary>
        public override void Close()
        {
            try
            {
                if (this.SyncContextClient != null)
                {
                    //// we have to do the following because we need to call a cross thread method synchronously
                    this.SyncContextClient.Send(
                        param0 =>
                        {
                            // Unlike the own-thread dialog, the parent is always activated on
                            // close, whatever ActivateParentFormOnClose says.
                            if (this.parentForm != null && !this.parentForm.IsDisposed)
                            {
                                if (this.disableParentWorkspace)
                                {
                                    this.parentForm.Enabled = true;
                                    this.parentForm.Refresh();
                                }

                                this.TraceScope.ExtraTrace("SameThread Close: Activate parent form");
                                this.parentForm.Activate();
                            }
                        },
                    null);
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(TraceCategories.Default, ex);
            }
            finally
            {
                base.Close();
            }
        }
        #endregion

        #region Protected methods
        /// <summary>Handles the <see cref="UIWorkItem.Terminated"/> event of the parent work item.</summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        protected override void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            base.OnParentWorkItemTerminated(sender, e);

            // Dropping the form stops Close from touching a window that belongs to a terminated
            // work item.
            this.parentForm = null;
        }

        /// <summary>This method is necessary, in order to start the work for the dialog in an event.</summary>
        /// <param name="sender">Owner of the event.</param>
        /// <param name="e">parameter of the event.</param>
        protected override void OnWaitFormShown(object sender, EventArgs e)
        {
            base.OnWaitFormShown(sender, e);

            // With no StartWork handler, nothing starts the work and nothing closes the dialog
            // here, so the caller must close it. The work starts from the dialog's message loop,
            // where Shown comes from on Windows (Mono raises it before the loop of ShowDialog runs,
            // which then fails on the form the work has closed).
            if (this.startWork != null)
            {
                this.WaitForm.BeginInvoke(new Action(this.DoStartWork));
            }
        }

        /// <summary>Runs the work of <see cref="StartWork"/> and closes the dialog.</summary>
        private void DoStartWork()
        {
            try
            {
                using (var traceScope2 = this.TraceScope)
                {
                    traceScope2.ExtraTrace("SameThread OnWaitFormShown: Before StartWork");
                    // The work runs synchronously on the UI thread while the modal form is
                    // showing.
                    this.startWork(this, new StartWorkEventArgs(this.parameterStartWork));

                    if (this.parentForm != null)
                    {
                        // The MDI child is captured after the work so that Show can restore it
                        // once the modal loop has ended.
                        this.activeMdiForm = this.parentForm.ActiveMdiChild;
                    }

                    using (var traceScope3 = this.TraceScope)
                    {
                        traceScope3.ExtraTrace("SameThread OnWaitFormShown: After StartWork");
                    }
                }
            }
            finally
            {
                this.TraceScope.ExtraTrace("SameThread OnWaitFormShown: Finally close");

                // Close runs in finally, so a throwing handler still ends the modal loop and
                // the exception passes on to the message loop.
                this.Close();
            }
        }
        #endregion
    }
}
