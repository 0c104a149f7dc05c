using System.Runtime.Serialization;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow.Management
{
    /// <summary>
    /// Result for an <see cref="GetWorkflowOperation"/>.
    /// </summary>
    [DataContract]
    public class GetWorkflowResult : Torderel.Framework.ServiceBus.Crosscut.Result
    {
        /// <summary>
        /// Workflow
        /// </summary>
        [DataMember]
        public Activity Activity { get; set; }
    }
}
