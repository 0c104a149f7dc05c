/*
 * Fills the step repository with the inputs that an activity declares, so later steps can read
 * them from there. The step reads the single operation from the repository and looks up the
 * activity it names in the storyboard. For each input it stores one business object, taken either
 * from the input's own value or fetched from the workflow's repository in the storyboard. All of
 * this runs inside a trace scope.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ServiceBus;
using Torderel.Framework.ServiceBus.Attributes;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Workflow.Steps
{
    [WorkItem("Torderel.Irw.Workflow.Steps.PrepareRepositoryStep")]
    [BriefDescription("This step prepares the repository with the precessors result data")]
    public class PrepareRepositoryStep : BaseWorkflowStep
    {
        [ServiceDependency]
        public IStoryboardService Storyboard { get; set; }

        protected override void ExecuteInternal(Acknowledgement ticket, Lease? lease)
        {
            using (var trace = new TraceScope(IrwWorkflowEngineTracingOpcodes.PrepareRepoExecute, "ExecuteInternal"))
            {
                var operation = Repository.GetSingularContent<BaseWorkflowOperation>();

                var activity = Storyboard.GetActivity(operation.Activity.Workflow, operation.Activity.Token);

                foreach (var input in activity.Input)
                {
                    BusinessObject bo;
                    // Resolution order: a value carried by the input wins. Otherwise an input with
                    // a null or empty name is fetched by type alone, and a named input by both
                    // name and type.
                    if (input.HasValue)
                    {
                        bo = input.GetValue();
                    }
                    else if (string.IsNullOrEmpty(input.Name))
                    {
                        bo = Storyboard.GetFromRepository(operation.Activity.Workflow, input.Type);
                    }
                    else
                    {
                        bo = Storyboard.GetFromRepository(operation.Activity.Workflow, input.Name, input.Type);
                    }
                    Repository.Store(bo);
                }

                trace.Done();
            }
        }

        protected override void RollbackInternal(Acknowledgement ticket)
        {
        }
    }
}
