using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Service that refreshes the work items after the inventory (Bestand) changed.
    /// </summary>
    public interface IBestandRefreshManager
    {
    }

    /// <summary>
    /// Service that refreshes the work items after the main context changed.
    /// </summary>
    public interface IContextRefreshManager
    {
        /// <summary>
        /// Refreshes the work item that waits in the refresh list for a context refresh.
        /// </summary>
        /// <param name="wi">The work item.</param>
        void RefreshWorkItemContainedInRefreshList(WorkItemBase wi);
    }

    /// <summary>
    /// Service that keeps long-running UI processes apart.
    /// </summary>
    public interface ILongRunningUIProcessManager
    {
    }

    /// <summary>
    /// Service that creates the events processes wait for across process boundaries.
    /// </summary>
    public interface IInterProcessWaitEventService
    {
    }

    /// <summary>
    /// An event that processes wait for across process boundaries.
    /// </summary>
    public interface IInterProcessWaitEvent
    {
    }

    /// <summary>
    /// Settings manager of the application with the program's extensions.
    /// </summary>
    public interface IExtendedSettingsManager
    {
    }

    /// <summary>
    /// The work item that blocks the shutdown of the application while it runs.
    /// </summary>
    public interface IBlockShutdownWorkItem
    {
    }

    /// <summary>
    /// The work item of the settings.
    /// </summary>
    public interface ISettingsWorkItem
    {
    }
}
