namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;

    using Torderel.Framework.Messages;

    /// <summary>
    /// The common data of the use-case locking manager's lock exceptions.
    /// </summary>
    [Serializable]
    public abstract class LockException : Exception
    {
        /// <summary>Gets or sets the action key of the locked function.</summary>
        public string LockedFunction { get; set; }

        /// <summary>Gets or sets the message shown to the user.</summary>
        public IMessageObject MessageObject { get; set; }

        /// <summary>Gets or sets the condition that locked the function, for the log.</summary>
        public string LockReason { get; set; }

        /// <inheritdoc />
        public override string Message
        {
            get { return this.LockReason ?? this.LockedFunction ?? base.Message; }
        }
    }

    /// <summary>
    /// Thrown by the use-case locking manager when an availability lock keeps an action from running.
    /// </summary>
    [Serializable]
    public class AvailableLockException : LockException
    {
    }

    /// <summary>
    /// Thrown by the use-case locking manager when a context lock keeps an action from running.
    /// </summary>
    [Serializable]
    public class ContextLockException : LockException
    {
    }

    /// <summary>
    /// Thrown by the use-case locking manager when a derivative lock keeps an action from running.
    /// </summary>
    [Serializable]
    public class DerivatLockException : LockException
    {
    }

    /// <summary>
    /// Thrown by the use-case locking manager when the rights of the user (IAM) keeps an action from running.
    /// </summary>
    [Serializable]
    public class IAMLockException : LockException
    {
    }

    /// <summary>
    /// Thrown by the use-case locking manager when a work item lock keeps an action from running.
    /// </summary>
    [Serializable]
    public class WorkItemLockException : LockException
    {
    }
}
