using System.Drawing;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Workspace view hosted as a SmartPart; it is identified by Key, and its SmartPart info comes
    /// from the provider.
    /// </summary>
    public interface IDeckWorkspaceView : ISmartPart, IWindow, IKeyedObject
    {
		/// <summary>
		/// Settable provider for the SmartPart info; after changing it, call
		/// FireRefreshSmartPartInfo.
		/// </summary>
		ISmartPartInfoProvider SmartPartInfoProvider { get; set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        /// <value>The workspace.</value>
        IWorkspace Workspace { get; }

        /// <summary>
        /// Gets the workspace key.
        /// </summary>
        /// <value>The workspace key.</value>
        string WorkspaceKey { get; }

        /// <summary>
        /// Gets the probably needed auto scroll minimum size if the control will be hosted inside a smartpart control
        /// </summary>
        Size AutoScrollMinSize { get; }

        /// <summary>
        /// Tells the host that the SmartPart info has changed and must be read again.
        /// </summary>
        void FireRefreshSmartPartInfo();

        /// <summary>
        /// Appends the extension to the view's name, for example to tell several instances apart.
        /// </summary>
        void ExtendName(string nameExtension);
    }
}
