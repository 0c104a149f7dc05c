using System.Drawing;

using Torderel.Framework.PresentationModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface {
    /// <summary>
    /// Loads application profiles and applies them to a work item. Lookups throw if the profile
    /// document is not loaded.
    /// </summary>
    public interface IApplicationProfileManager {

        /// <summary>
        /// Gets the application profile.
        /// </summary>
        /// <param name="applicationProfileKey">The application profile key.</param>
        /// <returns>The <see cref="IApplicationProfile"/> if found, otherwise <value>Null</value>.</returns>
        /// <exception cref="SystemException">If the <see cref="System.Xml.XmlDocument"/> containing the application profile information is not loaded.</exception>
        IApplicationProfile GetApplicationProfile(string applicationProfileKey);

        /// <summary>
        /// Creates the shell workspace.
        /// </summary>
        /// <param name="parentWorkItem">The parent work item.</param>
        /// <param name="applicationProfileKey">The name.</param>
        /// <exception cref="SystemException">If the <see cref="System.Xml.XmlDocument"/> containing the application profile information is not loaded.</exception>
        IApplicationProfile CreateShellWorkspace(UIWorkItem parentWorkItem, string applicationProfileKey);

        /// <summary>
        /// Gets the application icon.
        /// </summary>
        /// <param name="applicationProfileKey">The application profile key.</param>
        /// <returns>The application icon.</returns>
        Icon GetApplicationIcon(string applicationProfileKey);

        /// <summary>
        /// Gets the application version.
        /// </summary>
        /// <param name="applicationProfileKey">The application profile key.</param>
        string GetApplicationVersion(string applicationProfileKey);

        /// <summary>
        /// Gets the application version build number.
        /// </summary>
        /// <param name="applicationProfileKey">The application profile key.</param>
        int GetApplicationVersionBuildNumber(string applicationProfileKey);

        /// <summary>
        /// Gets the application presentation.
        /// </summary>
        /// <param name="applicationProfileKey">The application profile key.</param>
        IPresentation GetApplicationPresentation(UIWorkItem workItem, string applicationProfileKey);

        /// <summary>
        /// Shows the application profile select form.
        /// </summary>
        /// <returns>The application profile.</returns>
        string ShowApplicationProfileSelectForm();

        /// <summary>
        /// Gets the application profile settings info.
        /// </summary>
        /// <param name="workItem">The work item..</param>
        /// <param name="applicationProfileKey">The application profile key.</param>
        IApplicationProfile ApplyApplicationProfileSettings(UIWorkItem workItem, string applicationProfileKey);

        /// <summary>
        /// Gets the application profile workItems info.
        /// </summary>
        /// <param name="workItem">The work item..</param>
        /// <param name="applicationProfileKey">The application profile key.</param>
        IApplicationProfile ApplyApplicationProfileWorkItems(UIWorkItem workItem, string applicationProfileKey);

        /// <summary>
        /// Gets the application profile actions info.
        /// </summary>
        /// <param name="workItem">The work item..</param>
        /// <param name="applicationProfileKey">The application profile key.</param>
        IApplicationProfile ApplyApplicationProfileActions(UIWorkItem workItem, string applicationProfileKey);

        /// <summary>
        /// Combined form of applying the work items and the actions.
        /// </summary>
        IApplicationProfile ApplyApplicationProfileWorkItemsAndActions(UIWorkItem workItem, string applicationProfileKey);
    }
}
