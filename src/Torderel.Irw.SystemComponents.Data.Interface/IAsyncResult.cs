using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// The result of an asynchronous database operation that yields a value of type
    /// <typeparamref name="T"/>. It can be cancelled while it runs; disposing it releases the
    /// command and connection it holds.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public interface IAsyncResult<T> : IAsyncResult, ICancelable, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the operation was cancelled.
        /// </summary>
        bool IsCancelled { get; }

        /// <summary>
        /// Gets a value indicating whether the operation ran out of time.
        /// </summary>
        bool IsTimedOut { get; }

        /// <summary>
        /// Gets a value indicating whether the result is discarded (one-way call).
        /// </summary>
        bool IsOneWay { get; }

        /// <summary>
        /// Waits for the operation to end and gives its value.
        /// </summary>
        /// <returns>The value.</returns>
        T GetResult();

        /// <summary>
        /// Waits at most <paramref name="timeout"/> milliseconds for the operation to end and gives
        /// its value.
        /// </summary>
        /// <param name="timeout">The time to wait in milliseconds, or Timeout.Infinite.</param>
        /// <returns>The value.</returns>
        T GetResult(int timeout);
    }

    /// <summary>
    /// Called when an asynchronous database operation has ended, with its value, error or
    /// cancellation.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="e">The outcome of the operation.</param>
    public delegate void AsyncCallback<T>(CompletedEventArgs<T> e);
}
