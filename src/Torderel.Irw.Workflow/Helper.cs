using System;
using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.ServiceBus.Crosscut;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Helper methods for workflow system.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Checks the results in an <see cref="OperationResult"/> for errors or warning.
        /// </summary>
        /// <exception cref="System.ArgumentNullException"><paramref name="result"/> is <c>null</c>.</exception>
        /// <exception cref="System.InvalidOperationException">The <paramref name="result"/> contains one or more <see cref="ResultType.Error"/> or <see cref="ResultType.Warning"/> items.</exception>
        public static void Check(this OperationResult result)
        {
            // A null result is rejected here, before any of its Results are read.
            if (result == null) throw new ArgumentNullException("result");

            // Only Error and Warning items cause a throw; Success, Information and other result
            // types pass silently.
            if (result.Results.Any(r => r.ResultType == ResultType.Error || r.ResultType == ResultType.Warning))
            {
                // The message holds one line per Error or Warning item, in the order of Results.
                // Results is enumerated twice, once for the check and once for the message.
                var message = result.Results.Where(r => r.ResultType == ResultType.Error || r.ResultType == ResultType.Warning)
                    .Aggregate(new System.Text.StringBuilder(), (sb, r) => sb.AppendLine(r.ResultMessage));
                throw new InvalidOperationException(message.ToString());
            }
        }

        /// <summary>
        /// Invokes the action on each element in the collection.
        /// </summary>
        /// <typeparam name="T">Element type.</typeparam>
        /// <param name="target">Collection of elements.</param>
        /// <param name="action">Action to be invoked on each element.</param>
        /// <exception cref="ArgumentNullException"><paramref name="target"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="action"/> is <c>null</c>.</exception>
        public static void Do<T>(this IEnumerable<T> target, Action<T> action)
        {
            if (target == null) throw new ArgumentNullException("target");
            if (action == null) throw new ArgumentNullException("action");

            // Items are processed in enumeration order. If the action throws, iteration stops and
            // the remaining items are skipped.
            foreach (var item in target)
                action(item);
        }

        /// <summary>
        /// Returns a new tuple where the items not equal <c>default(T1)</c> and <c>default(T2)</c> respectively are set.
        /// </summary>
        /// <typeparam name="T1">Element type of first tuple item.</typeparam>
        /// <typeparam name="T2">Element type of second tuple item.</typeparam>
        /// <param name="tuple">Tuple to be updated.</param>
        /// <param name="Item1">Value of first tuple item.</param>
        /// <param name="Item2">Value of second tuple item.</param>
        /// <returns>New tuple.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tuple"/> is <c>null</c>.</exception>
        public static Tuple<T1, T2> With<T1, T2>(this Tuple<T1, T2> tuple, T1 Item1 = default(T1), T2 Item2 = default(T2))
        {
            if (tuple == null) throw new ArgumentNullException("tuple");

            // For value types, Object.Equals(x, null) is always false, so non-nullable arguments
            // always enter this branch. Each argument is then compared with its default to decide
            // whether to keep the existing item.
            if (!Object.Equals(Item1, null) && !Object.Equals(Item2, null))
            {
                if (!Item1.Equals(default(T1)) && !Item2.Equals(default(T2)))
                    return Tuple.Create(Item1, Item2);

                if (!Item1.Equals(default(T1)))
                    return Tuple.Create<T1, T2>(Item1, tuple.Item2);

                // Example: with T1 int and T2 string, (1, "a").With(Item2: "b") passes Item1 = 0.
                // Item1 fails the checks at 67 and 70, so the result is (1, "b").
                return Tuple.Create<T1, T2>(tuple.Item1, Item2);
            }

            // This point is reached only when at least one argument is null. A non-null Item1
            // replaces the first item and the existing second item is kept.
            if (!Object.Equals(Item1, null))
                return Tuple.Create<T1, T2>(Item1, tuple.Item2);

            // A null Item1 keeps the existing first item. Item2 is taken as passed, even if it is
            // null.
            return Tuple.Create<T1, T2>(tuple.Item1, Item2);
        }
    }
}
