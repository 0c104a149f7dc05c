using System;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// A traced operation: opening traces the entry and makes the scope the current one of the thread,
    /// so scopes opened inside it are nested in it; disposing closes it (and any scope still open inside it)
    /// and traces the exit with the time it took.
    /// </summary>
    public struct TraceScope : IDisposable
    {
        private readonly ScopeFrame frame;

        /// <summary>
        /// Opens a scope for <paramref name="code"/>.
        /// </summary>
        /// <param name="code">The operation code.</param>
        public TraceScope(OPCode code)
            : this(code, ObjectId.None, ObjectId.None, null, null)
        {
        }

        /// <summary>
        /// Opens a scope for <paramref name="code"/> with a text.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="reason">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        public TraceScope(OPCode code, string reason, params int[] data)
            : this(code, ObjectId.None, ObjectId.None, reason, data)
        {
        }

        /// <summary>
        /// Opens a scope for <paramref name="code"/> on an object.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="objectId">The id of the object.</param>
        public TraceScope(OPCode code, ObjectId objectId)
            : this(code, objectId, ObjectId.None, null, null)
        {
        }

        /// <summary>
        /// Opens a scope for <paramref name="code"/> on an object, with a text.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="reason">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        public TraceScope(OPCode code, ObjectId objectId, string reason, params int[] data)
            : this(code, objectId, ObjectId.None, reason, data)
        {
        }

        /// <summary>
        /// Opens a scope for <paramref name="code"/> on a traced object, with a text.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="traceObject">The trace object of the object.</param>
        /// <param name="reason">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        public TraceScope(OPCode code, TraceObject traceObject, string reason, params int[] data)
            : this(code, traceObject == null ? ObjectId.None : traceObject.ObjectId, ObjectId.None, reason, data)
        {
        }

        /// <summary>
        /// Opens a scope for <paramref name="code"/> on an object with a parent object, with a text.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="parentId">The id of the parent object.</param>
        /// <param name="reason">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        public TraceScope(OPCode code, ObjectId objectId, ObjectId parentId, string reason, params int[] data)
        {
            this.frame = ScopeFrame.Open(code, objectId, parentId, reason, data, true);
        }

        /// <summary>
        /// Gets the time the scope has been open (up to <see cref="Done"/>), in ticks.
        /// </summary>
        public long Duration
        {
            get { return this.frame == null ? 0 : this.frame.Duration; }
        }

        /// <summary>
        /// Marks the operation as finished successfully; the scope closes on <see cref="Dispose"/>.
        /// </summary>
        public void Done()
        {
            if (this.frame != null)
            {
                this.frame.Done();
            }
        }

        /// <summary>
        /// Marks the operation as finished successfully and traces its result.
        /// </summary>
        /// <param name="result">The result of the operation.</param>
        public void Done(bool result)
        {
            this.ExtraTrace("Result: " + result);
            this.Done();
        }

        /// <summary>
        /// Traces an additional text inside the scope.
        /// </summary>
        /// <param name="text">The text.</param>
        public void ExtraTrace(string text)
        {
            if (this.frame != null)
            {
                this.frame.Extra(text);
            }
        }

        /// <summary>
        /// Replaces the text the scope is closed with.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetText(string text)
        {
            if (this.frame != null)
            {
                this.frame.Text = text;
            }
        }

        /// <summary>
        /// Marks the scope as failed, without an exception.
        /// </summary>
        public void Error()
        {
            this.Error(null);
        }

        /// <summary>
        /// Traces an exception inside the scope and marks the scope as failed.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>The exception, so that it can be thrown.</returns>
        public Exception Error(Exception exception)
        {
            if (this.frame != null)
            {
                this.frame.Error(exception);
            }

            return exception;
        }

        /// <summary>
        /// Sets or clears a state bit of the scope; the state is traced when the scope closes.
        /// </summary>
        /// <param name="bit">The number of the bit (0 to 31).</param>
        /// <param name="value">True to set the bit.</param>
        public void SetStateBit(int bit, bool value)
        {
            if (this.frame != null)
            {
                this.frame.SetStateBit(bit, value);
            }
        }

        /// <summary>
        /// Sets a state bit of the scope.
        /// </summary>
        /// <param name="bit">The number of the bit (0 to 31).</param>
        public void SetStateBitOn(int bit)
        {
            this.SetStateBit(bit, true);
        }

        /// <summary>
        /// Traces the type given as <typeparamref name="T"/> inside the scope.
        /// </summary>
        /// <typeparam name="T">The type to trace.</typeparam>
        /// <param name="name">What the type stands for.</param>
        public void TraceType<T>(string name)
        {
            this.ExtraTrace(name + ": " + typeof(T).FullName);
        }

        /// <summary>Sets the first number traced when the scope closes.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal0(int value)
        {
            this.SetValue(0, value);
        }

        /// <summary>Sets the second number traced when the scope closes.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal1(int value)
        {
            this.SetValue(1, value);
        }

        /// <summary>Sets the third number traced when the scope closes.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal2(int value)
        {
            this.SetValue(2, value);
        }

        /// <summary>Sets the fourth number traced when the scope closes.</summary>
        /// <param name="value">The number.</param>
        public void SetIntVal3(int value)
        {
            this.SetValue(3, value);
        }

        private void SetValue(int index, int value)
        {
            if (this.frame != null)
            {
                this.frame.SetValue(index, value);
            }
        }

        /// <summary>
        /// Closes the scope.
        /// </summary>
        public void Dispose()
        {
            if (this.frame != null)
            {
                this.frame.Close();
            }
        }
    }
}
