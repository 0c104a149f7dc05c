/*
 * Adds no members and differs from BaseWorkflowOperation only by its type.
 */
namespace Torderel.Irw.Workflow
{
  using System.Runtime.Serialization;
  using JetBrains.Annotations;

  [DataContract]
  public class ErrorOperation : BaseWorkflowOperation
  {
  }
}
