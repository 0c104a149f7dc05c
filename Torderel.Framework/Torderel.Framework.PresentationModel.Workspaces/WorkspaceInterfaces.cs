using System;
using System.Collections.ObjectModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.PresentationModel.Workspaces
{
    /// <summary>
    /// Shows, activates, hides and closes smart parts.
    /// </summary>
    public interface IWorkspace : IKeyedObject
    {
        /// <summary>Raised when a smart part becomes the active one.</summary>
        event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        /// <summary>Raised when a smart part was closed.</summary>
        event EventHandler<WorkspaceEventArgs> SmartPartClosed;

        /// <summary>Raised before a smart part is closed; may cancel.</summary>
        event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        /// <summary>Raised when a smart part stops being the active one.</summary>
        event EventHandler<WorkspaceEventArgs> SmartPartDeactivated;

        /// <summary>Gets the active smart part, or null.</summary>
        object ActiveSmartPart { get; }

        /// <summary>Gets the smart parts shown.</summary>
        ReadOnlyCollection<object> SmartParts { get; }

        /// <summary>Makes a smart part the active one.</summary>
        void Activate(object smartPart);

        /// <summary>Applies the info (title, description) to a smart part.</summary>
        void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo);

        /// <summary>Closes a smart part.</summary>
        void Close(object smartPart);

        /// <summary>Hides a smart part.</summary>
        void Hide(object smartPart);

        /// <summary>Shows a smart part.</summary>
        void Show(object smartPart);

        /// <summary>Shows a smart part with the info.</summary>
        void Show(object smartPart, ISmartPartInfo smartPartInfo);
    }

    /// <summary>
    /// A workspace that is a window of its own, with command bars.
    /// </summary>
    public interface IShellWorkspace : IWorkspace
    {
        /// <summary>Raised when the window was activated.</summary>
        event EventHandler<WorkspaceEventArgs> ShellWorkspaceActivated;

        /// <summary>Raised when the window was deactivated.</summary>
        event EventHandler<WorkspaceEventArgs> ShellWorkspaceDeactivated;

        /// <summary>Raised before the window closes; may cancel.</summary>
        event EventHandler<WorkspaceCancelEventArgs> ShellWorkspaceClosing;

        /// <summary>Raised when the window was closed.</summary>
        event EventHandler<WorkspaceEventArgs> ShellWorkspaceClosed;

        /// <summary>Gets the window.</summary>
        IWindow MainWindow { get; }

        /// <summary>Gets the action source host of the window's command bars.</summary>
        IActionSourceHost ActionSourceHost { get; }

        /// <summary>Gets the command bar host of the window.</summary>
        ICommandBarHost CommandbarHost { get; }

        /// <summary>Gets or sets the title.</summary>
        string Title { get; set; }

        /// <summary>Closes the window.</summary>
        void CloseShell();
    }

    /// <summary>
    /// Creates, finds and removes the workspaces of work items.
    /// </summary>
    public interface IWorkspaceManager
    {
        /// <summary>Gets the workspaces created by the manager.</summary>
        ReadOnlyCollection<IWorkspace> Workspaces { get; }

        /// <summary>Creates a workspace of the type (a full type name) and adds it to the work item under the key.</summary>
        IWorkspace AddNewWorkspace(string key, string workspaceTypeName, UIWorkItem workItem);

        /// <summary>Creates a workspace of the type (for <see cref="ISdiWorkspace"/> and <see cref="IMdiWorkspace"/> the shell
        /// window of that kind) and adds it to the work item under the key.</summary>
        IWorkspace AddNewWorkspace(string key, Type workspaceType, UIWorkItem workItem);

        /// <summary>Gets the workspace with the key in the work item or its parents, or null.</summary>
        IWorkspace GetWorkspace(string key, UIWorkItem workItem);

        /// <summary>Removes a workspace from the work item.</summary>
        void RemoveWorkspace(IWorkspace workspace, UIWorkItem workItem);

        /// <summary>Removes the workspace with the key from the work item or the parent that holds it.</summary>
        void RemoveWorkspace(string key, UIWorkItem workItem);
    }

    /// <summary>
    /// The data of a workspace event: the smart part.
    /// </summary>
    public class WorkspaceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public WorkspaceEventArgs(object smartPart)
        {
            this.SmartPart = smartPart;
        }

        /// <summary>Gets the smart part.</summary>
        public object SmartPart { get; private set; }
    }

    /// <summary>
    /// The data of a workspace event that can be cancelled.
    /// </summary>
    public class WorkspaceCancelEventArgs : WorkspaceEventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public WorkspaceCancelEventArgs(object smartPart)
            : base(smartPart)
        {
        }

        /// <summary>Gets or sets whether the closing is cancelled.</summary>
        public bool Cancel { get; set; }
    }
}
