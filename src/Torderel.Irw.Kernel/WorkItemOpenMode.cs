namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// How an action opens its work item.
    /// </summary>
    public enum WorkItemOpenMode
    {
        /// <summary>In a new work item.</summary>
        New,

        /// <summary>In a new work item not shared with other actions.</summary>
        NonSharedNew,

        /// <summary>In a new SDI window.</summary>
        NewSdiView,

        /// <summary>As a modal window.</summary>
        Modal,

        /// <summary>As a window that does not block the others.</summary>
        NonModal,

        /// <summary>As a dialog.</summary>
        Dialog,

        /// <summary>Beside other open instances.</summary>
        NonExclusive
    }
}
