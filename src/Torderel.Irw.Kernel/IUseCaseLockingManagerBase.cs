namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The lock checks of the use-case locking manager that raise an exception when an action is locked.
    /// </summary>
    public interface IUseCaseLockingManagerBase
    {
        /// <summary>Throws if any lock of the action holds in the context.</summary>
        /// <param name="actionKey">The action key.</param>
        /// <param name="context">The context.</param>
        void VerifyLockWithException(string actionKey, Context context);

        /// <summary>Throws if an availability lock of the action holds.</summary>
        /// <param name="actionKey">The action key.</param>
        void VerifyAvailableLockWithException(string actionKey);

        /// <summary>Throws if a work item lock of the action holds.</summary>
        /// <param name="actionKey">The action key.</param>
        void VerifyWorkItemLockWithException(string actionKey);

        /// <summary>Throws if a context lock of the action holds.</summary>
        /// <param name="actionKey">The action key.</param>
        void VerifyContextLockWithException(string actionKey);

        /// <summary>Throws if the user's rights lock the action in the context.</summary>
        /// <param name="actionKey">The action key.</param>
        /// <param name="context">The context.</param>
        void VerifyIAMLockWithException(string actionKey, Context context);

        /// <summary>Throws if a derivative lock of the action holds.</summary>
        /// <param name="actionKey">The action key.</param>
        void VerifyDerivatLockWithException(string actionKey);
    }
}
