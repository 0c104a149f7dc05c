using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow.Management
{
    /// <summary>
    ///  Operation for controlling a workflow.
    /// </summary>
    [DataContract]
    public class ControlWorkflowOperation : Torderel.Framework.ServiceBus.Crosscut.Operation
	{
		/// <summary>
		/// Workflow identifier.
		/// </summary>
		[DataMember]
		public string WorkflowToken { get; set; }

        /// <summary>
        /// Command to be invoked for the workflow.
        /// </summary>
		[DataMember]
		public Command Command { get; set; }
	}
}
