/*
 * A data contract that pairs a workflow's root activity with an optional component directory; the
 * constructor only stores the root.
 */
namespace Torderel.Irw.Workflow.ActivityModel
{
  using System.Runtime.Serialization;

  using JetBrains.Annotations;

  [DataContract]
  public class Workflow
  {
    public Workflow([NotNull] Activity root)
    {
      this.Root = root;
    }

    [DataMember]
    [CanBeNull]
    public string ComponentDirectory { get; set; }

    [DataMember]
    [NotNull]
    public Activity Root { get; set; }
  }
}
