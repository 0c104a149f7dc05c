using System.Collections.Generic;
using System.Runtime.Serialization;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Operation for logging data to workflow topic.
    /// </summary>
    [DataContract]
    public class LogWorkflowOperation : Torderel.Framework.ServiceBus.Crosscut.Operation
	{
		/// <summary>
		/// Workflow identifier.
		/// </summary>
		[DataMember]
		public string WorkflowToken { get; set; }

        /// <summary>
        /// Topic key.
        /// </summary>
        [DataMember]
		public string Topic { get; set; }

        /// <summary>
        /// <see cref="ActivityMessage"/>s to log.
        /// </summary>
        [DataMember]
		public IEnumerable<ActivityMessage> Messages { get; set; }
	}
}
