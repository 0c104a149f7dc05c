/*
 * A step that writes a fixed line to the console each time it runs, ignoring the operation, the
 * lease and the repository. Its rollback does nothing.
 */
using System;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow.Steps
{
    [WorkItem("LogToConsoleStep")]
    [BriefDescription("")]
    public class LogToConsoleStep : BaseWorkflowStep
    {
        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            Console.WriteLine("Dummy");
        }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }
    }
}
