namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// An operation that can be cancelled while it runs.
    /// </summary>
    public interface ICancelable
    {
        /// <summary>Cancels the operation.</summary>
        void Cancel();
    }

    /// <summary>
    /// Cancels the operations registered with it, e.g. when a timeout expires.
    /// </summary>
    public interface ICancelManager
    {
        /// <summary>Registers an operation to be cancelled.</summary>
        /// <param name="target">The operation.</param>
        void RegisterForCancel(ICancelable target);

        /// <summary>Removes a finished operation.</summary>
        /// <param name="target">The operation.</param>
        void UnRegisterForCancel(ICancelable target);

        /// <summary>Cancels every registered operation.</summary>
        void CancelAll();
    }
}
