namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using System.ComponentModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Diagnostics.RealTimeTracing;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.PresentationModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>
    /// WaitDialog abstraction.
    /// </summary>
    [Service(typeof(IWaitDialogManager))]
    public sealed class WaitDialogManager : IWaitDialogManager
    {
        /// <summary>Creates a new <b>WaitDialog</b>.</summary>
        /// <param name="parentWorkItem">The related <b>WorkItem</b> (the parent <see cref="WorkItemBase">WorkItem</see>)</param>
        /// <param name="backgroundWorker">The specified <see cref="BackgroundWorker"/></param>
        /// <param name="progressStyle">The specified <see cref="ProgressStyle"/></param>
        /// <returns>The ready to use <see cref="IWaitDialogForBackgroundThread">wait dialog</see></returns>
        public IWaitDialogForBackgroundThread CreateWaitDialogForBackgroundThread(
            UIWorkItem parentWorkItem, BackgroundWorker backgroundWorker, ProgressStyle progressStyle)
        {
            // Both arguments are required; the BackgroundWorker drives this dialog.
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNull(backgroundWorker, "backgroundWorker");
            var waitDialog = new WaitDialogForBackgroundThread(parentWorkItem, backgroundWorker, progressStyle);
            // Each creation is traced with its kind, the dialog's id, and the work item's
            // attribute key, so dialogs can be matched to their owners.
            TraceEvent.Trace(TracingOpcodes.CreateBackgroundThread, waitDialog.ObjectId, ObjectId.None, GetWorkItemAttributeKey(parentWorkItem));
            return waitDialog;
        }

        /// <summary>Creates a new <b>WaitDialog</b>.</summary>
        /// <param name="parentWorkItem">The related <b>WorkItem</b> (the parent <see cref="WorkItemBase">WorkItem</see>)</param>
        /// <param name="progressStyle">The specified <see cref="ProgressStyle"/></param>
        /// <param name="supportCancel">if set to <c>true</c> [support cancel].</param>
        /// <param name="topMost">if set to <c>true</c> [top most].</param>
        /// <param name="disableParentWorkspace">if set to <c>true</c> [disable parent workspace].</param>
        /// <returns>The ready to use <see cref="IWaitDialogInOwnThread">wait dialog</see></returns>
        public IWaitDialogInOwnThread CreateWaitDialogInOwnThread(
            UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool supportCancel, bool topMost, bool disableParentWorkspace)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            // topMost and disableParentWorkspace are passed through unchanged; the dialog checks
            // them only in Show and Close.
            var waitDialog = new WaitDialogInOwnThread(
                parentWorkItem, progressStyle, supportCancel, topMost, disableParentWorkspace);
            TraceEvent.Trace(TracingOpcodes.CreateOwnThread, waitDialog.ObjectId, ObjectId.None, GetWorkItemAttributeKey(parentWorkItem));
            return waitDialog;
        }

        /// <summary>Creates a new <b>WaitDialog</b>.</summary>
        /// <param name="parentWorkItem">The related <b>WorkItem</b> (the parent <see cref="WorkItemBase">WorkItem</see>)</param>
        /// <param name="progressStyle">The specified <see cref="ProgressStyle"/></param>
        /// <param name="supportCancel">The specified <see cref="WaitDialogBase.UserCancelEnabled"/></param>
        /// <param name="disableParentWorkspace">
        /// The specified value for <see cref="IConfigurableMessageDialog.DisableParentWorkspace"/>
        /// </param>
        /// <returns>The ready to use <see cref="IWaitDialogInSameThread">wait dialog</see></returns>
        public IWaitDialogInSameThread CreateWaitDialogInSameThread(
            UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool supportCancel, bool disableParentWorkspace)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");

            var waitDialog = new WaitDialogInSameThread(parentWorkItem, progressStyle, supportCancel, disableParentWorkspace);
            TraceEvent.Trace(TracingOpcodes.CreateSameThread, waitDialog.ObjectId, ObjectId.None, GetWorkItemAttributeKey(parentWorkItem));
            return waitDialog;
        }

        /// <summary>
        /// Creates an instance of a <see cref="IWaitDialogForAsyncOperation"/> giving options to show a wait, inkl. disabling
        /// windows and cancel support.
        /// </summary>
        /// <param name="parentWorkItem">
        /// Specifies the work item the wait dialog is belonging to (possibly <see langword="false"/>, if operation is async one)
        /// </param>
        /// <param name="progressStyle">Specifies the waits progress style.</param>
        /// <param name="disableParentWorkspace">Specified if the owner WorkPspace should get disabled.</param>
        /// <returns>An instance of a <see cref="IWaitDialogForAsyncOperation"/></returns>
        public IWaitDialogForAsyncOperation CreateWaitDialogForAsyncOperation(
            UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool disableParentWorkspace)
        {
            // This overload creates a dialog without user cancellation.
            return this.CreateWaitDialogForAsyncOperation(parentWorkItem, progressStyle, false, disableParentWorkspace);
        }

        /// <summary>
        /// Creates an instance of a <see cref="IWaitDialogForAsyncOperation"/> giving options to show a wait, inkl. disabling
        /// windows and cancel support.
        /// </summary>
        /// <param name="parentWorkItem">
        /// Specifies the work item the wait dialog is belonging to (possibly <see langword="false"/>, if operation is async one)
        /// </param>
        /// <param name="progressStyle">Specifies the waits progress style.</param>
        /// <param name="supportsUserCancellation">Specified, if the Wait should display a cancel button and offer events for that.</param>
        /// <param name="disableParentWorkspace">Specified if the owner WorkPspace should get disabled.</param>
        /// <returns>An instance of a <see cref="IWaitDialogForAsyncOperation"/></returns>
        public IWaitDialogForAsyncOperation CreateWaitDialogForAsyncOperation(
            UIWorkItem parentWorkItem, ProgressStyle progressStyle, bool supportsUserCancellation, bool disableParentWorkspace)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");

            // The argument order differs from the other factories: cancel comes before
            // progressStyle.
            var waitDialog = new WaitDialogForAsyncOperation(parentWorkItem, supportsUserCancellation, progressStyle, disableParentWorkspace);
            // This uses the same trace opcode as the same-thread dialog, so the two cannot be told
            // apart in traces.
            TraceEvent.Trace(TracingOpcodes.CreateSameThread, waitDialog.ObjectId, ObjectId.None, GetWorkItemAttributeKey(parentWorkItem));
            return waitDialog;
        }

        /// <summary>Gets the work item attribute key.</summary>
        /// <param name="workItem">The work item.</param>
        /// <returns>The attribute key of the work item, or an empty string.</returns>
        private static string GetWorkItemAttributeKey(UIWorkItem workItem)
        {
            // Work items that do not derive from WorkItemBase have no key, and an empty string is
            // traced instead.
            var workItemBase = workItem as WorkItemBase;
            return workItemBase != null ? workItemBase.WorkItemAttributeKey : string.Empty;
        }
    }
}
