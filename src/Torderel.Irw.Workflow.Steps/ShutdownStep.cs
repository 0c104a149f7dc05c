/*
 * A step that asks the injected host application closing service to close the hosting process when
 * it executes. Rollback does nothing, so the close request is not reversed.
 */
using Torderel.Framework.RemoteServiceModel;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow.Steps
{
    [WorkItem("Torderel.Irw.Workflow.Steps.ShutdownStep")]
    public class ShutdownStep : BaseWorkflowStep
    {
        [ServiceDependency]
        public IHostApplicationClosingService HostApplicationClosingService { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            HostApplicationClosingService.CloseHostingProcess();
        }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }
    }
}
