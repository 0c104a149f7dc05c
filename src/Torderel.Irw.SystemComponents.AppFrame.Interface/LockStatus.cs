namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Enumeration for the WorkItemLockStatus.
    /// </summary>
    public enum LockStatus
    {
        /// <summary>
        /// LockStatus.
        /// The WorkItem is executable.
        /// </summary>
        Executable = 0,
        /// <summary>
        /// LockStatus.
        /// The WorkItem is disabled (LockReason).
        /// </summary>
        Disabled = 1,
        /// <summary>
        /// LockStatus.
        /// The WorkItem is disabled and invisible in toolbars and menus (LockReason).
        /// </summary>
        Invisible = 2,
        /// <summary>
        /// LockStatus.
        /// The WorkItem does mean nothing.
        /// </summary>
        Default = 3,
    }
}
