/*
 * Shows a single-selection dialog in an SDI workspace and hands its result back to the caller.
 * ShowSingleSelectionDialog stores the setup and calls Run, whose OnRunStarted override builds the
 * workspace and smart part from that setup and shows them. The DialogClosing event subscription
 * records the result and closes the workspace. The setup must be assigned before Run, because
 * RunStandardSelection reads it.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    [TypeOptimizer]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.StandardSelectionWorkItem")]
    public class StandardSelectionWorkItem : WorkItemBase, IStandardSelectionWorkItem
    {
        #region Private Member

        private IShellWorkspace workspace;

        private ISmartPart standardSelectionSmartPart;

        /// <summary>
        /// Assigned only by ShowSingleSelectionDialog; if Run started while this is null, reading
        /// SdiWorkspaceKey would throw a NullReferenceException.
        /// </summary>
        private StandardSelectionDialogSetup dialogSetup = null;

        /// <summary>
        /// Set only by the closing event handler; while it stays null, the caller gets a Canceled
        /// result.
        /// </summary>
        private StandardSelectionDialogResult myDialogResult;

        #endregion Private Member

        #region Construction and Initialisation

        [InjectionConstructor]
        public StandardSelectionWorkItem()
        {
        }

        #endregion Construction and Initialisation

        #region Overridden methods

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps the smart part reference from being cleared again on a
            // repeated dispose.
            if (disposing && !IsDisposed)
            {
                this.standardSelectionSmartPart = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // The dialog is built each time a run starts, after the base class has done its own
            // start handling.
            this.RunStandardSelection();
        }

        protected override void OnTerminated()
        {
            Tracer.Information(TraceCategories.Default, "StandardSelectionWorkItem: OnTerminated");

            base.OnTerminated();
        }

        #endregion Overridden methods

        #region Public Methods

        private void RunStandardSelection()
        {
            Tracer.Information(TraceCategories.Default, "StandardSelectionWorkItem: RunStandardSelection");

            // Zuerst den/die richtigen Workspaces holen.
            // Dann den/die SmartPart(s) hinzufuegen.
            this.workspace = this.CreateSdiWorkspace(this.dialogSetup.SdiWorkspaceKey);

            // The setup is put into State before the smart part is created with this work item, so
            // it is already there under this key.
            base.State["Torderel.Irw.SystemComponents.StandardUI.StandardSelectionDialogSetup"] = this.dialogSetup;

            this.standardSelectionSmartPart = base.SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardSelectionSmartPart", "Torderel.Irw.SystemComponents.StandardUI.InternalShares.StandardSelectionSmartPart", this);

            this.RegisterTerminatingResponsibleItems(this.workspace, this.standardSelectionSmartPart);

            // und alle Teile auf die dazugehoerigen Workspaces hauen
            this.workspace.Show(this.standardSelectionSmartPart);
        }

        public StandardSelectionDialogResult ShowSingleSelectionDialog(StandardSelectionDialogSetup setup)
        {
            this.dialogSetup = setup;

            // Run leads to OnRunStarted and so to RunStandardSelection, which is why dialogSetup
            // is assigned on the line above.
            this.Run();

            // A missing result is reported as Canceled instead of returning null, so callers can
            // always read Result.
            if (this.myDialogResult == null)
            {
                return new StandardSelectionDialogResult() { Result = WorkItemResult.Canceled };
            }
            return this.myDialogResult;
        }

        #endregion Public Methods

        #region Event Handling

        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.StandardSelection.DialogClosing", ThreadOption.UserInterface)]
        public void StandardSelectionDialogClosing(object sender,
                                                   DataEventArgs<StandardSelectionDialogResult> dialogResult)
        {
            // If the arguments carry null Data, the stored result becomes null and the caller sees
            // Canceled.
            if (dialogResult != null)
            {
                this.myDialogResult = dialogResult.Data;
            }

            this.CloseShellWorkspace(this.workspace);
        }

        #endregion Event Handling
    }
}
