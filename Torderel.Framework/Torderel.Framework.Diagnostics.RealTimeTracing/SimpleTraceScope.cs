using System;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// A light traced operation: it measures from opening to disposing and traces one line when it closes
    /// (unless suppressed). It is not made the current scope, so scopes opened inside it are not nested in it.
    /// </summary>
    public struct SimpleTraceScope : IDisposable
    {
        private readonly ScopeFrame frame;

        /// <summary>
        /// Opens a scope for <paramref name="code"/> with a text.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="text">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        public SimpleTraceScope(OPCode code, string text, params int[] data)
            : this(code, ObjectId.None, text, data)
        {
        }

        /// <summary>
        /// Opens a scope for <paramref name="code"/> on an object, with a text.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="text">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        public SimpleTraceScope(OPCode code, ObjectId objectId, string text, params int[] data)
        {
            this.frame = ScopeFrame.Open(code, objectId, ObjectId.None, text, data, false);
        }

        /// <summary>
        /// Gets the time the scope has been open, in ticks.
        /// </summary>
        public long Duration
        {
            get { return this.frame == null ? 0 : this.frame.Duration; }
        }

        /// <summary>
        /// Keeps the closing line of the scope out of the trace (for operations too short to be of interest).
        /// </summary>
        public void Suppress()
        {
            if (this.frame != null)
            {
                this.frame.Suppress();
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
        /// Traces an exception for the scope and marks the scope as failed.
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
        /// Marks the operation as finished successfully.
        /// </summary>
        public void Done()
        {
            if (this.frame != null)
            {
                this.frame.Done();
            }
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
        /// Closes the scope and traces it with its duration.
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
