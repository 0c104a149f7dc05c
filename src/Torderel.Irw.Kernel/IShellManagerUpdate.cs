namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The part of the shell manager that views and work items use to bundle and refresh the global UI
    /// (menus, toolbars and the status of the actions).
    /// </summary>
    public interface IShellManagerUpdate
    {
        /// <summary>Gets whether a bundled update of the global UI is running.</summary>
        bool IsUpdatingGlobalUI { get; }

        /// <summary>Gets whether an MDI tab is being selected.</summary>
        bool IsMdiTabSelecting { get; }

        /// <summary>Starts a bundled update of the global UI.</summary>
        void BeginUpdateGlobalUI();

        /// <summary>Ends a bundled update of the global UI.</summary>
        void EndUpdateGlobalUI();

        /// <summary>Asks every action for its status.</summary>
        void QueryStatus();

        /// <summary>Asks every action for its status (the arguments are ignored).</summary>
        /// <param name="beginAndEndUpdate">Ignored.</param>
        /// <param name="requestUpdateMainPopUps">Ignored.</param>
        void QueryStatus(bool beginAndEndUpdate, bool requestUpdateMainPopUps);

        /// <summary>Updates the actions of the running use cases.</summary>
        void PublishRequestUpdateUseCaseActions();

        /// <summary>Updates the action hierarchy of the active smart part.</summary>
        void UpdateSmartPartActionHierarchy();

        /// <summary>Updates the actions of the running use cases.</summary>
        void UpdateUseCaseActions();
    }
}
