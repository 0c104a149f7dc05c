/*
 * Small LINQ and cancellation helpers used across the workflow code.
 */
namespace Torderel.Irw.Workflow
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;

  using JetBrains.Annotations;

  internal static class CommonExtensions
  {
    public static void ForEach<T>([NotNull] [InstantHandle]this IEnumerable<T> source, [NotNull] Action<T> action)
    {
      if (source == null)
      {
        throw new ArgumentNullException("source");
      }

      if (action == null)
      {
        throw new ArgumentNullException("action");
      }

      // Runs eagerly, so a deferred query passed in is enumerated here, once.
      foreach (var item in source)
      {
        action.Invoke(item);
      }
    }

    public static bool None<T>(this IEnumerable<T> source)
    {
      // Both overloads return true for an empty sequence.
      return !source.Any();
    }

    public static bool None<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
      return !source.Any(predicate);
    }

    [NotNull]
    public static CancellationTokenSource CreateLinkedSource(this CancellationToken token)
    {
      // The source is linked to default(CancellationToken), which never fires, so it cancels when
      // token does or when it is cancelled itself; the caller owns and disposes it.
      return CancellationTokenSource.CreateLinkedTokenSource(token, default(CancellationToken));
    }
  }
}
