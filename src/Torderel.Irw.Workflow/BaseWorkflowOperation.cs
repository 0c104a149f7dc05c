using System.Runtime.Serialization;
using System.Threading;
using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
    using JetBrains.Annotations;

    /// <summary>
  /// Representation of a workflow requestItem: Contains the data neccesary to execute the next step of the workflow.
  /// </summary>
  [DataContract]
  public class BaseWorkflowOperation : Operation
  {
    /// <summary>
    /// Not marked as a data member, so the cancellation token is not sent with the operation and
    /// has to be set after it is received.
    /// </summary>
    [DataMember]
    [NotNull]
    public Activity Activity { get; protected set; }

    /// <summary>
    /// Gets or sets the token that allows cancellation of the operation processing.
    /// </summary>
    public CancellationToken CancellationToken { get; set; }
  }
}
