/*
 * Extends ActivityData with a plug-in string that is carried alongside the serialized
 * ActivityInfoBusinessObject value.
 */
namespace Torderel.Irw.Workflow.ActivityModel
{
  using System.Runtime.Serialization;

  [DataContract]
  public class ActivityInfo : ActivityData
  {
    public ActivityInfo(ActivityInfoBusinessObject value, string plugin) : base(value)
    {
      this.PlugIn = plugin;
    }

    [DataMember]
    public string PlugIn { get; private set; }

    public override bool Equals(object obj)
    {
      // Defers to ActivityData.Equals(object), whose exact-type check decides the result for this
      // class.
      return base.Equals(obj);
    }

    public bool Equals(ActivityInfo other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // Adds PlugIn to the base type-and-name comparison; the hash below mixes it in with the same
      // 397 pattern.
      return base.Equals(other) && Equals(other.PlugIn, this.PlugIn);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        return (base.GetHashCode() * 397) ^ (this.PlugIn != null ? this.PlugIn.GetHashCode() : 0);
      }
    }
  }
}
