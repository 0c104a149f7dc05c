/*
 * Extension helpers over the activity graph: they wrap a Type as ActivityData, list every activity
 * under a root, append a checkpoint activity, test whether the graph is linear, and walk
 * successors depth first.
 */
namespace Torderel.Irw.Workflow.ActivityModel
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using JetBrains.Annotations;

  public static class Extensions
  {
    [NotNull]
    public static ActivityData AsActivityData([NotNull]this Type type)
    {
      return new ActivityData(type);
    }

    [NotNull]
    public static ActivityData AsActivityData([NotNull]this Type type, [NotNull]string name)
    {
      return new ActivityData(name, type);
    }

    [NotNull]
    public static IEnumerable<Activity> Flatten([NotNull] this Activity root)
    {
      if (root == null)
      {
        throw new ArgumentNullException("root");
      }

      // Descendants come first and the root comes last.
      return root.Decendants.Concat(new[] { root});
    }

    /// <summary>The checkpoint.</summary>
    /// <param name="activity">The activity.</param>
    /// <returns>Return value is never null.</returns>
    [NotNull]
    public static Activity Checkpoint([NotNull] this Activity activity)
    {
      if (activity == null)
      {
        throw new ArgumentNullException("activity");
      }

      // Returns whatever AddSuccessor returns for the new activity, which is built from a fixed
      // internal name.
      return activity.AddSuccessor(new Activity("Torderel.Irw.Workflow.Internal.Checkpoint", false));
    }

    public static bool IsGraphLinear([NotNull] this Activity root)
    {
      // True when no activity in the flattened graph has more than one successor: A to B to C is
      // linear, while A with successors B and C is not.
      return Flatten(root).None(a => a.Successors.Count() > 1);
    }

    /// <summary>
    /// Converts a complex graph to a liniar step list.
    /// </summary>
    [NotNull]
    public static IEnumerable<Activity> ToLiniarGraph([NotNull] this Activity root)
    {
      // A lazy pre-order walk: each activity is yielded before its successors are walked, and an
      // activity reached through two parents appears once per path.
      yield return root;

      foreach (var successor in root.Successors.SelectMany(successor => successor.ToLiniarGraph()))
      {
        yield return successor;
      }
    }
  }
}
