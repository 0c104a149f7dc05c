namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// The toolbars the top-level work items add to the shell: shared by key or name, and removed
    /// from the shell's command bar host once no work item lists them any more.
    /// </summary>
    public interface IShellToolbarManager
    {
        /// <summary>Adds (or shares) the toolbar of the work item; its visibility is managed as the setup says.</summary>
        ICommandBar AddToolbar(WorkItemBase parentWorkItem, string toolbarKey, string toolbarName);

        /// <summary>Adds (or shares) the toolbar of the work item.</summary>
        ICommandBar AddToolbar(WorkItemBase parentWorkItem, string toolbarKey, string toolbarName, bool manageVisibility);

        /// <summary>Removes the toolbar from the work item's list, and from the shell when no work item lists it.</summary>
        void RemoveToolbar(WorkItemBase parentWorkItem, ICommandBar toolbar);

        /// <summary>Removes every toolbar of the work item.</summary>
        void RemoveAllToolbars(WorkItemBase parentWorkItem);

        /// <summary>Gets the command bar host of the shell.</summary>
        ICommandBarHost GetCommandBarHost();
    }
}
