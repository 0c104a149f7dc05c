namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.PresentationModel.CommandBars;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// The shell of the application: its title and images, its workspaces and command bars, the
    /// running use cases and the bundled update of the global UI.
    /// </summary>
    public interface IShellManager
    {
        /// <summary>Occurs when the user is switching to another MDI tab.</summary>
        event EventHandler<MdiTabSelectingEventArg> MdiTabSelecting;

        /// <summary>Occurs when an MDI tab has been selected.</summary>
        event EventHandler<MdiTabSelectedEventArgs> MdiTabSelected;

        /// <summary>Gets the number of running use cases.</summary>
        int NumberOfRunningTopLevelWorkItems { get; }

        /// <summary>Gets whether a bundled update of the global UI is running.</summary>
        bool IsUpdatingGlobalUI { get; }

        /// <summary>Gets whether an MDI tab is being selected.</summary>
        bool IsMdiTabSelecting { get; }

        /// <summary>Gets the title of the shell.</summary>
        string ShellTitle { get; }

        /// <summary>Gets the version shown by the shell.</summary>
        string ShellVersion { get; }

        /// <summary>Gets the build number shown by the shell.</summary>
        int ShellBuildNumber { get; }

        /// <summary>Gets the image of the application.</summary>
        Image ShellImage { get; }

        /// <summary>Gets the icon of the application.</summary>
        Icon ShellIcon { get; }

        /// <summary>Gets the main workspace of the shell.</summary>
        IShellWorkspace StandardShellWorkspace { get; }

        /// <summary>Gets the main workspace of the shell as MDI workspace.</summary>
        IMdiWorkspace StandardShellWorkspaceAsMdiWorkspace { get; }

        /// <summary>Gets whether use cases are not activated when the shell is activated.</summary>
        bool SuspendUseCaseActivation { get; }

        /// <summary>Gets the command bar host of the shell.</summary>
        /// <returns>The host keyed "Torderel.Irw.StandardCommandBarHost".</returns>
        ICommandBarHost GetStandartCommandBarHost();

        /// <summary>Gets the use cases whose views are shown in the MDI workspace.</summary>
        /// <returns>The running use cases with a visible view.</returns>
        List<WorkItemBase> GetVisibleMdiShellWorkspaceTopLevelWorkItems();

        /// <summary>Gets the form of the active MDI tab.</summary>
        /// <returns>The form, or null.</returns>
        Form GetActiveMdiTabForm();

        /// <summary>Starts a bundled update of the global UI.</summary>
        void BeginUpdateGlobalUI();

        /// <summary>Ends a bundled update of the global UI.</summary>
        void EndUpdateGlobalUI();

        /// <summary>Asks every action for its status.</summary>
        void QueryStatus();

        /// <summary>Asks the actions of a host for their status.</summary>
        /// <param name="ash">The action source host.</param>
        void QueryStatus(IActionSourceHost ash);

        /// <summary>Asks the main pop-ups to update their status.</summary>
        void PublishRequestUpdateMainPopUpEvent();

        /// <summary>Updates the action hierarchy of the active smart part.</summary>
        void UpdateSmartPartActionHierarchy();

        /// <summary>Updates the actions of the running use cases.</summary>
        void UpdateUseCaseActions();

        /// <summary>Activates the use case of the active view of a shell workspace again.</summary>
        /// <param name="sws">The shell workspace.</param>
        void ReactivateUseCase(IShellWorkspace sws);
    }
}
