namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The work item that holds a use case's own instance of the use-case locking manager.
    /// </summary>
    public interface IPrivateUseCaseLockingWorkItem
    {
        /// <summary>Gets whether the work item has been run.</summary>
        bool IsRunStarted { get; }

        /// <summary>Gets the use case's own locking manager.</summary>
        IUseCaseLockingManager PrivateUseCaseLockingManager { get; }

        /// <summary>Runs the work item, which creates the locking manager.</summary>
        void Run();
    }
}
