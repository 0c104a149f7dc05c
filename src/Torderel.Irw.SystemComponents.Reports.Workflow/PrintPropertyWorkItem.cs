using System.ComponentModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    /// <summary>
    /// Workitem zur Steuerung des SmartParts PrintProperty
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.Reports.PrintPropertyWorkItem")]
    public class PrintPropertyWorkItem : WorkItemBase
    {
        private IWorkspace workspace;
        private ISmartPart printPropertySmartPart;

        private IJobDefinition m_JobDefinition;

        #region Public Property

        /// <summary>
        /// Gets or sets the print job definition.
        /// </summary>
        /// <value>The print job definition.</value>
        [State("Torderel.Irw.SystemComponents.Reports.JobDefinition")]
        public IJobDefinition JobDefinition
        {
            get
            {
                // Reads State, not the backing field, so a value written to State by others is
                // returned; yields null if the entry is missing or holds another type.
                return (State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] as IJobDefinition);
            }
            set
            {
                this.m_JobDefinition = value;
                // State can be null when the property is set before the work item is fully built;
                // the value is then kept only in the field until RunPrintProperty runs.
                if (State != null)
                    State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = this.m_JobDefinition;
            }
        }

        #endregion Public Property

        #region Public Methods

        /// <summary>
        /// Konstruktor
        /// </summary>
        [InjectionConstructor]
        public PrintPropertyWorkItem()
        {
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Releases the resources used by the work item.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                // Drops the reference to the panel only on the first explicit dispose;
                // base.Dispose still runs on every call.
                printPropertySmartPart = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Executed after WorkItem execution has started.
        /// </summary>
        protected override void OnRunStarted()
        {
            // Basisklasse aufrufen
            base.OnRunStarted();

            // PrintProperty starten
            this.RunPrintProperty();
        }

        /// <summary>
        /// Raises the <see cref="E:Terminating"/> event.
        /// </summary>
        /// <param name="args">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        protected override void OnTerminating(CancelEventArgs args)
        {
            // Basisklasse aufrufen
            base.OnTerminating(args);
        }

        /// <summary>
        /// Raises the <see cref="E:Terminated"/> event after deleting the Work Item.
        /// </summary>
        protected override void OnTerminated()
        {
            // Paired with the trace in RunPrintProperty to log the end of the run.
            Helper.TraceInfo(ReportsOPCodes.Common, "PrintPropertyWorkItem: OnTerminated");

            // Basisklasse aufrufen
            base.OnTerminated();
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Die PrintProperty ausführen
        /// </summary>
        private void RunPrintProperty()
        {
            Helper.TraceInfo(ReportsOPCodes.Common, "PrintPropertyWorkItem: RunPrintProperty");

            // Checks for an empty key first so that a missing workspace setting gives its own
            // exception rather than a failed lookup.
            if (DefaultWorkspaceKey.Length == 0)
            {
                throw new DefaultWorkspaceKeyEmptyException("RunPrintPropertyWorkItem");
            }

            workspace = Workspaces.Get(DefaultWorkspaceKey);
            if (workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }

            // Copies the field into State again here, because the setter skips State while it is
            // still null; a definition set before the work item runs would otherwise never reach
            // the panel.
            State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = this.m_JobDefinition;

            // The smart part is created with this work item as owner, so it can read the job
            // definition from this work item's State.
            printPropertySmartPart =
                SmartPartManager.AddNewSmartPart("Torderel.Irw.SystemComponents.Reports.InternalShares.PrintPropertySmartPart",
                    "Torderel.Irw.SystemComponents.Reports.InternalShares.PrintPropertySmartPart", this);
            workspace.Show(printPropertySmartPart);
        }

        #endregion Private Methods
    }
}
