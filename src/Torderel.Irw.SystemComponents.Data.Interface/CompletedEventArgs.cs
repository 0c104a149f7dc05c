/*
 * Carries the outcome of an asynchronous operation to event handlers: the result, any exception,
 * and whether it was cancelled. All three are fixed at construction and read-only afterward.
 */
using System;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public class CompletedEventArgs<T> : EventArgs
    {
        private readonly T result;
        private readonly Exception error;
        private readonly bool cancelled;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "cancelled")]
        public CompletedEventArgs(T result, Exception error, bool cancelled)
        {
            this.result = result;
            this.error = error;
            this.cancelled = cancelled;
        }

        public T Result
        {
            get { return result; }
        }

        public Exception Error
        {
            get { return error; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Cancelled")]
        public bool Cancelled
        {
            get { return cancelled; }
        }
    }
}
