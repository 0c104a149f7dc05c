using System;
using System.Diagnostics;
using System.Globalization;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Writes exceptions and performance snapshots into the real-time trace.
    /// </summary>
    public static class RealTimeTraceHelpers
    {
        /// <summary>Writes the exception into the trace.</summary>
        public static void DumpException(Exception exception)
        {
            DumpException(exception, ObjectId.None, ObjectId.None, null, null, null, true);
        }

        /// <summary>Writes the exception and the object it happened on into the trace.</summary>
        public static void DumpException(Exception exception, object context)
        {
            DumpException(exception, (context as ITraceable).GetObjectId(), ObjectId.None, null, null, context, true);
        }

        /// <summary>Writes the exception with its source into the trace.</summary>
        public static void DumpException(Exception exception, ObjectId objectId, ObjectId parentId, string source)
        {
            DumpException(exception, objectId, parentId, source, null, null, true);
        }

        /// <summary>Writes the exception with its source and the object it happened on into the trace.</summary>
        public static void DumpException(Exception exception, ObjectId objectId, ObjectId parentId, string source, string text, object context)
        {
            DumpException(exception, objectId, parentId, source, text, context, true);
        }

        /// <summary>
        /// Writes the exception into the trace: its type, message, source, text and the object it
        /// happened on, and, when asked, also into the diagnostics log.
        /// </summary>
        /// <param name="exception">The exception; nothing happens when null.</param>
        /// <param name="objectId">Trace id of the object it happened on.</param>
        /// <param name="parentId">Trace id of that object's parent.</param>
        /// <param name="source">Where it happened (e.g. the type name), or null.</param>
        /// <param name="text">More text, or null.</param>
        /// <param name="context">The object it happened on, or null.</param>
        /// <param name="writeLog">Whether it is written into the diagnostics log too.</param>
        public static void DumpException(Exception exception, ObjectId objectId, ObjectId parentId, string source, string text, object context, bool writeLog)
        {
            if (exception == null)
            {
                return;
            }
            string line = string.Format(CultureInfo.InvariantCulture, "{0}: {1} [{2}] {3} {4} (object {5}, parent {6})",
                exception.GetType().FullName, exception.Message, source ?? string.Empty, text ?? string.Empty,
                context == null ? string.Empty : context.GetType().FullName, objectId, parentId);
            TraceEvent.Trace(line);
            TraceEvent.TraceError(exception);
            if (writeLog)
            {
                Tracer.Error(TraceCategories.Default, exception, "{0}", line);
            }
        }

        /// <summary>
        /// Collects the garbage first, so the memory counts hold only live objects, then writes
        /// them into the trace like <see cref="TracePerformanceSnapshot"/>.
        /// </summary>
        /// <param name="text">Where the snapshot was taken.</param>
        public static void TraceExpensivePerformanceSnapshot(string text)
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            TracePerformanceSnapshot(text);
        }

        /// <summary>
        /// Writes the memory and handle counts of the process into the trace, marked with the text.
        /// </summary>
        /// <param name="text">Where the snapshot was taken.</param>
        public static void TracePerformanceSnapshot(string text)
        {
            using (Process process = Process.GetCurrentProcess())
            {
                TraceEvent.Trace(string.Format(CultureInfo.InvariantCulture, "{0}: WorkingSet={1} PrivateBytes={2} Handles={3} GC={4}",
                    text, process.WorkingSet64, process.PrivateMemorySize64, process.HandleCount, GC.GetTotalMemory(false)));
            }
        }
    }
}
