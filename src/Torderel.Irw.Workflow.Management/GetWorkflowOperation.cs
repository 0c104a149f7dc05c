using System.Runtime.Serialization;
using Torderel.Framework.ServiceBus.Crosscut;

namespace Torderel.Irw.Workflow.Management
{
    /// <summary>
    ///  Operation for receiving a workflow.
    /// </summary>
    [DataContract]
    public class GetWorkflowOperation : Operation
	{
		/// <summary>
		/// Workflow identifier.
		/// </summary>
		[DataMember]
		public string WorkflowToken { get; set; }
	}
}
