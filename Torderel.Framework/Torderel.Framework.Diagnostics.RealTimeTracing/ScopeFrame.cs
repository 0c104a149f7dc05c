using System;
using System.Diagnostics;
using System.Threading;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The state of one open scope, shared by the copies of a <see cref="TraceScope"/> or <see cref="SimpleTraceScope"/>.
    /// Nested scopes form a stack per thread; closing a scope closes the scopes still open inside it.
    /// </summary>
    internal sealed class ScopeFrame
    {
        [ThreadStatic]
        private static ScopeFrame current;

        private readonly Stopwatch watch = Stopwatch.StartNew();
        private readonly int threadId = Thread.CurrentThread.ManagedThreadId;
        private readonly bool nested;
        private bool done;
        private bool suppressed;

        private ScopeFrame(OPCode code, ObjectId objectId, ObjectId parentId, string text, int[] data, bool nested)
        {
            this.Code = code;
            this.ObjectId = objectId;
            this.ParentId = parentId;
            this.Text = text;
            this.Data = data;
            this.nested = nested;
            this.Parent = current;
            this.Depth = current == null ? 0 : current.Depth + 1;
        }

        /// <summary>Gets the innermost open nested scope of the calling thread.</summary>
        internal static ScopeFrame Current
        {
            get { return current; }
        }

        internal ScopeFrame Parent { get; private set; }

        internal int Depth { get; private set; }

        internal OPCode Code { get; private set; }

        internal ObjectId ObjectId { get; private set; }

        internal ObjectId ParentId { get; private set; }

        internal string Text { get; set; }

        internal int[] Data { get; private set; }

        internal bool IsClosed { get; private set; }

        internal bool HasError { get; private set; }

        /// <summary>Gets the state bits set while the scope was open.</summary>
        internal int State { get; private set; }

        /// <summary>Gets the four numbers set while the scope was open.</summary>
        internal int[] Values { get; } = new int[4];

        /// <summary>Gets the time since the scope was opened (up to Done or close), in ticks.</summary>
        internal long Duration
        {
            get { return this.watch.Elapsed.Ticks; }
        }

        /// <summary>
        /// Opens a scope. A nested scope becomes the current scope of the thread and traces its entry;
        /// a simple scope traces only once, when it closes.
        /// </summary>
        internal static ScopeFrame Open(OPCode code, ObjectId objectId, ObjectId parentId, string text, int[] data, bool nested)
        {
            var frame = new ScopeFrame(code, objectId, parentId, text, data, nested);
            if (nested)
            {
                current = frame;
                RealTimeTrace.Write("Enter", frame.Depth, code, objectId, parentId, text, data, -1);
            }

            return frame;
        }

        /// <summary>Marks the scope as finished successfully and stops its clock.</summary>
        internal void Done()
        {
            if (!this.IsClosed)
            {
                this.done = true;
                this.watch.Stop();
            }
        }

        /// <summary>Sets or clears a state bit of the scope.</summary>
        internal void SetStateBit(int bit, bool value)
        {
            this.State = value ? (this.State | (1 << bit)) : (this.State & ~(1 << bit));
        }

        /// <summary>Sets one of the four numbers of the scope.</summary>
        internal void SetValue(int index, int value)
        {
            this.Values[index] = value;
        }

        /// <summary>Keeps the closing line of the scope out of the trace.</summary>
        internal void Suppress()
        {
            this.suppressed = true;
        }

        /// <summary>Traces an additional text inside the scope.</summary>
        internal void Extra(string text)
        {
            RealTimeTrace.Write("Extra", this.Depth + 1, this.Code, this.ObjectId, ObjectId.None, text, null, this.Duration);
        }

        /// <summary>Traces an exception inside the scope and marks the scope as failed.</summary>
        internal void Error(Exception exception)
        {
            this.HasError = true;
            RealTimeTrace.Write("Error", this.Depth + 1, this.Code, this.ObjectId, ObjectId.None, exception == null ? null : exception.ToString(), null, -1);
        }

        /// <summary>
        /// Closes the scope: inner scopes of the same thread that are still open are closed first, the
        /// parent becomes current again, and the closing line with the duration is traced.
        /// </summary>
        internal void Close()
        {
            if (this.IsClosed)
            {
                return;
            }

            if (this.nested && this.threadId == Thread.CurrentThread.ManagedThreadId && IsOpenOnThisThread(this))
            {
                while (current != this)
                {
                    if (current.IsClosed)
                    {
                        current = current.Parent;
                    }
                    else
                    {
                        current.Close();
                    }
                }

                current = this.Parent;
            }

            this.IsClosed = true;
            this.watch.Stop();
            if (!this.suppressed)
            {
                string kind = this.HasError ? "Failed" : (this.done ? "Done" : "Leave");
                string text = this.Text;
                if (this.State != 0 || Array.Exists(this.Values, v => v != 0))
                {
                    text = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "{0} state=0x{1:X} values={2},{3},{4},{5}",
                        text,
                        this.State,
                        this.Values[0],
                        this.Values[1],
                        this.Values[2],
                        this.Values[3]);
                }

                RealTimeTrace.Write(this.nested ? kind : "Scope " + kind, this.Depth, this.Code, this.ObjectId, this.ParentId, text, this.Data, this.Duration);
            }
        }

        private static bool IsOpenOnThisThread(ScopeFrame frame)
        {
            for (ScopeFrame f = current; f != null; f = f.Parent)
            {
                if (f == frame)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
