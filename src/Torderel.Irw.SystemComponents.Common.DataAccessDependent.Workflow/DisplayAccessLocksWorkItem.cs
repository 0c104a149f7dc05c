using System;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.Workflow;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares;
using TraceCategories = Torderel.Irw.SystemComponents.Common.Workflow.TraceCategories;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow
{
    /// <summary>
    /// Starter-WorkItem für das Zugriffssperrenanzeigeprogramm
    /// </summary>
    [WorkItem(WORKITEMCLASSID, Singleton = true)]
    public class DisplayAccessLocksWorkItem
        : WorkItemBase
    {
        #region constants

        /// <summary>
        /// The same string is the work item class id and the key of the SDI workspace, so one value
        /// names both.
        /// </summary>
        private const string WORKITEMCLASSID = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.DisplayAccessLocksWorkItem";

        #endregion

        #region fields

        private IWorkspace workspace;
        private ISmartPart displayAccessLocksSmartPart;
        private bool started;

        #endregion

        #region constructors/destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DisplayAccessLocksWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public DisplayAccessLocksWorkItem()
        {
        }

        /// <summary>
        /// Dispose all resources.
        /// </summary>
        /// <param name="disposing">false: Called from within C'tor, 'true': 0called from <see cref="IDisposable"/></param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a repeated Dispose from running the release twice; the
            // references are only dropped here, and the base class does the actual disposal.
            if (disposing && !IsDisposed)
            {
                workspace = null;
                displayAccessLocksSmartPart = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Called when the item is started.
        /// </summary>
        protected override void OnRunStarted()
        {
            // Raised when the WorkItem is activated.
            base.OnRunStarted();

            // Runs on every activation of this singleton; whether to build the view or reuse it is
            // decided inside.
            RunDisplayAccessLocks();
        }

        /// <summary>
        /// Called just before the item can be terminated.
        /// </summary>
        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "DisplayAccessLocksWorkItem: OnTerminated");
            base.OnTerminated();
        }

        /// <summary>
        /// Called when the run mode status changes.
        /// </summary>
        protected override void OnVerifyAccessPermit()
        {
            // Access to the user system is allowed within any run mode.
        }

        #endregion

        #region private methods

        /// <summary>
        /// The first run builds the workspace and smart part. Later runs only bring the existing
        /// view to the front, and only while the item is not terminated and both references are
        /// still set.
        /// </summary>
        private void RunDisplayAccessLocks()
        {
            if (!started)
            {
                // Set before anything is created, so a second activation during creation does not
                // build a second workspace.
                started = true;
                Tracer.Information(TraceCategories.Default, "DisplayAccessLocksWorkItem: RunDisplayAccessLocks");
                workspace = CreateSdiWorkspace(WORKITEMCLASSID);

                // Create and add parts to the workspace
                displayAccessLocksSmartPart = SmartPartManager.AddNewSmartPart(SmartPartConstants.DisplayAccessLocksSmartPart, SmartPartConstants.DisplayAccessLocksSmartPart, this);
                // Registering links closing the workspace or smart part with terminating this work
                // item.
                RegisterTerminatingResponsibleItems(workspace, displayAccessLocksSmartPart);
                workspace.Show(displayAccessLocksSmartPart);
            }
            else
            {
                // activate SmartPart
                if (Status != WorkItemStatus.Terminated && workspace != null && displayAccessLocksSmartPart != null)
                {
                    workspace.Show(displayAccessLocksSmartPart);
                }
            }
        }

        #endregion

        #region event handling

        /// <summary>
        /// Runs on the UI thread because closing the workspace touches Windows Forms controls.
        /// </summary>
        [EventSubscription(EventConstants.RequestClose, ThreadOption.UserInterface)]
        public void OnRequestClose(object sender, EventArgs e)
        {
            // Skipped once terminated, since the workspace may already be closed or disposed.
            if (Status != WorkItemStatus.Terminated)
            {
                CloseShellWorkspace((IShellWorkspace)workspace);
            }
        }

        #endregion
    }
}
