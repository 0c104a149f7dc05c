using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The recorder of the real-time trace: every event is written through <see cref="System.Diagnostics.Trace"/>
    /// under the category <see cref="Category"/> and kept in a bounded in-memory log, so the latest events can
    /// be written to a file (see <see cref="Tools.FileTraceWriter"/>).
    /// </summary>
    internal static class RealTimeTrace
    {
        /// <summary>
        /// The category of the trace lines.
        /// </summary>
        internal const string Category = "RealTimeTracing";

        /// <summary>
        /// The number of lines kept in memory.
        /// </summary>
        private const int Capacity = 20000;

        private static readonly Queue<string> Lines = new Queue<string>();

        /// <summary>
        /// Writes one event line.
        /// </summary>
        /// <param name="kind">What happened (Enter, Leave, Event, Error, ...).</param>
        /// <param name="depth">The nesting depth of the scope the event belongs to.</param>
        /// <param name="code">The operation code, or null.</param>
        /// <param name="objectId">The id of the traced object.</param>
        /// <param name="parentId">The id of the parent object.</param>
        /// <param name="text">The text of the event.</param>
        /// <param name="data">Additional numbers.</param>
        /// <param name="durationTicks">The duration of a closed scope, or a negative value for none.</param>
        internal static void Write(string kind, int depth, OPCode code, ObjectId objectId, ObjectId parentId, string text, int[] data, long durationTicks)
        {
            var line = new StringBuilder();
            line.Append(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture));
            line.Append(" T").Append(Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture)).Append(' ');
            line.Append(' ', Math.Max(0, depth) * 2);
            line.Append(kind);
            if (code != null)
            {
                line.Append(' ').Append(code);
            }

            if (objectId != ObjectId.None)
            {
                line.Append(" #").Append(objectId);
            }

            if (parentId != ObjectId.None)
            {
                line.Append(" ^").Append(parentId);
            }

            if (!string.IsNullOrEmpty(text))
            {
                line.Append(' ').Append(text);
            }

            if (data != null && data.Length > 0)
            {
                line.Append(" [").Append(string.Join(", ", Array.ConvertAll(data, d => d.ToString(CultureInfo.InvariantCulture)))).Append(']');
            }

            if (durationTicks >= 0)
            {
                line.Append(" (").Append((durationTicks / (double)TimeSpan.TicksPerMillisecond).ToString("0.###", CultureInfo.InvariantCulture)).Append(" ms)");
            }

            string result = line.ToString();
            lock (Lines)
            {
                if (Lines.Count >= Capacity)
                {
                    Lines.Dequeue();
                }

                Lines.Enqueue(result);
            }

            Trace.WriteLine(result, Category);
        }

        /// <summary>
        /// Gives the lines kept in memory, oldest first.
        /// </summary>
        /// <returns>A copy of the lines.</returns>
        internal static string[] Snapshot()
        {
            lock (Lines)
            {
                return Lines.ToArray();
            }
        }

        /// <summary>
        /// Gives the depth of the innermost open scope of the calling thread, for events outside a scope object.
        /// </summary>
        internal static int CurrentDepth
        {
            get
            {
                ScopeFrame current = ScopeFrame.Current;
                return current == null ? 0 : current.Depth + 1;
            }
        }
    }
}
