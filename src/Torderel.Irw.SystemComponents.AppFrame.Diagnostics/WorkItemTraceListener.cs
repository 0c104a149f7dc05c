using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// The trace listener of the trace listener window: every line written to the trace becomes a
    /// <see cref="TraceItem"/> that its <see cref="WorkItemTesterDefaultTraceListener"/> hands on.
    /// </summary>
    public class WorkItemTraceListener : TraceListener
    {
        /// <summary>
        /// The line layout of <c>Tracer</c>: time, [level], (thread) and text.
        /// </summary>
        private static readonly Regex TracerLine = new Regex(@"^(?<time>\d\d:\d\d:\d\d\.\d+) \[(?<level>\w+)\] \((?<thread>\d+)\) (?<text>.*)$", RegexOptions.Singleline);

        private readonly TraceItemSource source = new TraceItemSource();

        /// <summary>
        /// Gets the part that raises <see cref="TraceItemSource.Tracing"/> for every line.
        /// </summary>
        public TraceItemSource WorkItemTesterDefaultTraceListener
        {
            get { return this.source; }
        }

        /// <inheritdoc />
        public override void Write(string message)
        {
            this.WriteLine(message, null);
        }

        /// <inheritdoc />
        public override void WriteLine(string message)
        {
            this.WriteLine(message, null);
        }

        /// <inheritdoc />
        public override void WriteLine(string message, string category)
        {
            var item = new TraceItem(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture), "Unknown", category ?? string.Empty, message ?? string.Empty);
            item.ThreadId = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
            Match match = message == null ? Match.Empty : TracerLine.Match(message);
            if (match.Success)
            {
                item.TimeStamp = match.Groups["time"].Value;
                item.Level = match.Groups["level"].Value;
                item.ThreadId = match.Groups["thread"].Value;
                item.Message = match.Groups["text"].Value;
            }

            this.Publish(item);
        }

        /// <inheritdoc />
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            var item = new TraceItem(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture), eventType.ToString(), source ?? string.Empty, message ?? string.Empty);
            item.ThreadId = Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);
            this.Publish(item);
        }

        /// <inheritdoc />
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            this.TraceEvent(eventCache, source, eventType, id, args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args));
        }

        private void Publish(TraceItem item)
        {
            Process process = Process.GetCurrentProcess();
            item.ProcessId = process.Id.ToString(CultureInfo.InvariantCulture);
            item.ProcessName = process.ProcessName;
            item.ThreadName = Thread.CurrentThread.Name;
            this.source.Raise(item);
        }

        /// <summary>
        /// Raises <see cref="Tracing"/> on the synchronization context it is given (the window's thread).
        /// </summary>
        public sealed class TraceItemSource
        {
            /// <summary>
            /// Gets or sets the context the event is raised on; without one it is raised on the writing thread.
            /// </summary>
            public SynchronizationContext SynchronizationContext { get; set; }

            /// <summary>
            /// Raised for every trace line.
            /// </summary>
            public event EventHandler<TraceItem> Tracing;

            internal void Raise(TraceItem item)
            {
                EventHandler<TraceItem> handler = this.Tracing;
                if (handler == null)
                {
                    return;
                }

                SynchronizationContext context = this.SynchronizationContext;
                if (context == null)
                {
                    handler(this, item);
                }
                else
                {
                    context.Post(state => handler(this, (TraceItem)state), item);
                }
            }
        }
    }
}
