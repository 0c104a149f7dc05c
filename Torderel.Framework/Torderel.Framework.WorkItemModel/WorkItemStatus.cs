namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    /// The lifecycle state of a <see cref="WorkItem"/>. Several names stand for the same state:
    /// the callers use them interchangeably.
    /// </summary>
    public enum WorkItemStatus
    {
        /// <summary>Created or deactivated; not the active work item.</summary>
        Inactive,

        /// <summary>Activated.</summary>
        Active,

        /// <summary>Being deactivated.</summary>
        Deactivating,

        /// <summary>Being terminated: the Terminating hooks run, children and items are torn down.</summary>
        Terminating,

        /// <summary>Terminated; the work item is no longer usable.</summary>
        Terminated,

        /// <summary>Same as <see cref="Inactive"/>: the state right after creation.</summary>
        Initial = Inactive,

        /// <summary>Same as <see cref="Active"/>.</summary>
        Running = Active,

        /// <summary>Same as <see cref="Terminating"/>.</summary>
        Closing = Terminating,

        /// <summary>Same as <see cref="Terminating"/>.</summary>
        InTermination = Terminating,

        /// <summary>Same as <see cref="Terminating"/>.</summary>
        InUnload = Terminating,

        /// <summary>Same as <see cref="Terminated"/>.</summary>
        Closed = Terminated,

        /// <summary>Same as <see cref="Terminated"/>.</summary>
        Unloaded = Terminated,

        /// <summary>Same as <see cref="Terminated"/>: the work item was ended without result.</summary>
        Cancelled = Terminated,
    }
}
