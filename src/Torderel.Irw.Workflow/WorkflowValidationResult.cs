using System.Runtime.Serialization;
using Torderel.Framework.ServiceBus.Crosscut;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Result representing the validation of a workflow.
    /// </summary>
    [DataContract]
    public class WorkflowValidationResult : Result
    {
    }
}
