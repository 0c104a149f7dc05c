namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.PresentationModel.Workspaces;

    /// <summary>
    /// The shell manager's members for the shell work item and the explorers: the tool window host
    /// and the end of the shell's start.
    /// </summary>
    public interface IExtendedShellManager
    {
        /// <summary>Gets or sets the host of the shell's tool windows.</summary>
        IToolWindowHost ShellToolWindowHost { get; set; }

        /// <summary>Raises the events that tell the shell's start is complete (once).</summary>
        void PublishShellInitCompleted();

        /// <summary>Activates the use case of the active view of a shell workspace again.</summary>
        /// <param name="sws">The shell workspace.</param>
        void ReactivateUseCase(IShellWorkspace sws);
    }
}
