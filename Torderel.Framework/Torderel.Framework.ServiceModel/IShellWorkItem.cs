using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.ServiceModel
{
    /// <summary>
    /// The service of the work item that runs the shell: it is started with the shell
    /// workspace, keeps it and sets its title.
    /// </summary>
    public interface IShellWorkItem
    {
        /// <summary>Gets the shell workspace the work item runs in.</summary>
        IShellWorkspace Shell { get; }

        /// <summary>Gets or sets whether the shell title shows the current context.</summary>
        bool ShowContextTitleInformation { get; set; }

        /// <summary>Runs the shell work item in the shell workspace.</summary>
        void Run(IShellWorkspace shell);

        /// <summary>Activates the shell work item.</summary>
        void Activate();

        /// <summary>Sets the complete shell title, the ordering term shown in the shell and the program name.</summary>
        void ChangeShellTitle(string completeTitleText, string ordnungsbegriffText, string programName);

        /// <summary>Sets the shell title.</summary>
        void ChangeShellTitle(string titleText);
    }
}
