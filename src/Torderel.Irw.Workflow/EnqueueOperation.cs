/*
 * Data contracts for a request that carries a workflow together with optional user and system
 * names, and for a result that carries an optional token string; every member may be null.
 */
namespace Torderel.Irw.Workflow
{
  using System.Runtime.Serialization;
  using Torderel.Framework.ServiceBus.Crosscut;
  using JetBrains.Annotations;

  [DataContract]
  public class EnqueueOperationResult : Result
  {
    [DataMember]
    [CanBeNull]
    public string Token { get; set; }
  }

  [DataContract]
  public class EnqueueWorkflowOperation : Operation
  {
    [DataMember]
    [CanBeNull]
    public ActivityModel.Workflow Workflow { get; set; }

    [DataMember]
    [CanBeNull]
    public string Username { get; set; }

    [DataMember]
    [CanBeNull]
    public string System { get; set; }
  }
}
