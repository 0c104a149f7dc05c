using System.Collections.ObjectModel;

namespace Torderel.Framework.PresentationModel.StatusBars
{
    /// <summary>
    /// How the panels of a template are shown.
    /// </summary>
    public enum StatusBarPanelStyle
    {
        /// <summary>A text.</summary>
        Label,

        /// <summary>A container: a workspace under the panel's key shows smart parts (progress bars, symbols) in it.</summary>
        ProgressBar,
    }

    /// <summary>
    /// How a panel takes its width.
    /// </summary>
    public enum StatusBarPanelSizingMode
    {
        /// <summary>As wide as its content.</summary>
        Automatic,

        /// <summary>Takes the width the other panels leave.</summary>
        Fill,
    }

    /// <summary>
    /// The look of the panels made from it.
    /// </summary>
    public interface IStatusBarPanelTemplate
    {
        /// <summary>Gets the style.</summary>
        StatusBarPanelStyle Style { get; }
    }

    /// <summary>
    /// A panel of a status bar.
    /// </summary>
    public interface IStatusBarPanel
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the template.</summary>
        IStatusBarPanelTemplate Template { get; }

        /// <summary>Gets or sets the text.</summary>
        string Text { get; set; }

        /// <summary>Gets or sets how the panel takes its width.</summary>
        StatusBarPanelSizingMode SizingMode { get; set; }

        /// <summary>Gets the WinForms item (a ToolStripStatusLabel, or a ToolStripControlHost for containers).</summary>
        object PlatformObject { get; }
    }

    /// <summary>
    /// A status bar (a <see cref="System.Windows.Forms.StatusStrip"/>).
    /// </summary>
    public interface IStatusBar
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets or sets whether it is shown.</summary>
        bool Visible { get; set; }

        /// <summary>Gets the panels in their order.</summary>
        ReadOnlyCollection<IStatusBarPanel> Panels { get; }

        /// <summary>Gets the StatusStrip.</summary>
        object PlatformObject { get; }

        /// <summary>Adds a panel made from the template.</summary>
        IStatusBarPanel AddNewPanel(string key, IStatusBarPanelTemplate template);
    }

    /// <summary>
    /// The status bars and panel templates of a window, docked at the bottom of its control.
    /// </summary>
    public interface IStatusBarHost
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the control the bars are docked in, or null.</summary>
        object HostingContainer { get; }

        /// <summary>Gets the status bars.</summary>
        ReadOnlyCollection<IStatusBar> StatusBars { get; }

        /// <summary>Docks the status bars in the control (a form).</summary>
        void Attach(object platformObject);

        /// <summary>Takes the status bars out of the control.</summary>
        void Detach();

        /// <summary>Adds a status bar under a new key.</summary>
        IStatusBar AddNewStatusBar(string name);

        /// <summary>Adds a status bar under the key.</summary>
        IStatusBar AddNewStatusBar(string key, string name);

        /// <summary>Adds a panel template.</summary>
        IStatusBarPanelTemplate AddNewPanelTemplate(StatusBarPanelStyle style);
    }

    /// <summary>
    /// The status bar hosts of the work items.
    /// </summary>
    public interface IStatusBarManager
    {
        /// <summary>Gets the hosts.</summary>
        ReadOnlyCollection<IStatusBarHost> Hosts { get; }

        /// <summary>Adds a host for the work item under a new key.</summary>
        IStatusBarHost AddNewHost(UIWorkItem workItem);

        /// <summary>Adds a host for the work item under the key.</summary>
        IStatusBarHost AddNewHost(string key, UIWorkItem workItem);

        /// <summary>Removes a host: its bars are taken out of their window and disposed.</summary>
        void RemoveHost(IStatusBarHost host, UIWorkItem workItem);
    }
}
