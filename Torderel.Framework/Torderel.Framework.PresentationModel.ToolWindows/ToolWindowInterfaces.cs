using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.PresentationModel.ToolWindows
{
    /// <summary>
    /// Where a zone of tool windows is docked.
    /// </summary>
    public enum ToolWindowZoneLocation
    {
        /// <summary>Left.</summary>
        Left,
        /// <summary>Right.</summary>
        Right,
        /// <summary>Top.</summary>
        Top,
        /// <summary>Bottom.</summary>
        Bottom,
        /// <summary>Docked left.</summary>
        DockedLeft,
        /// <summary>Dockable top.</summary>
        DockableTop,
        /// <summary>The center.</summary>
        Central,
        /// <summary>A fly-out at the side.</summary>
        Flyout,
        /// <summary>The bottom container.</summary>
        BottomContainer,
        /// <summary>Bottom right.</summary>
        BottomRight,
        /// <summary>The right side of the top container.</summary>
        TopContainerRightSide,
    }

    /// <summary>
    /// How the windows of a group are arranged.
    /// </summary>
    public enum ToolWindowGroupStyle
    {
        /// <summary>Normal.</summary>
        Normal,
        /// <summary>Standard.</summary>
        Standard,
        /// <summary>Tabs.</summary>
        Tabbed,
        /// <summary>Pinned.</summary>
        Pinned,
        /// <summary>Documents.</summary>
        Document,
        /// <summary>Floating or docked.</summary>
        FloatingOrDockMixed,
        /// <summary>Maximum.</summary>
        Maximum,
        /// <summary>Several hosts.</summary>
        MultiHost,
        /// <summary>Right bottom.</summary>
        RightBottom,
    }

    /// <summary>
    /// A docked window that is a workspace for smart parts, and a window (the explorers activate its dock pane).
    /// </summary>
    public interface IToolWindow : IWorkspace, IWindow
    {
        /// <summary>Gets or sets the title.</summary>
        string Text { get; set; }

        /// <summary>Gets or sets the description.</summary>
        string Description { get; set; }

        /// <summary>Gets or sets the image.</summary>
        Image Image { get; set; }

        /// <summary>Gets or sets whether the window is shown.</summary>
        bool Visible { get; set; }

        /// <summary>Gets or sets whether the window stays open (not a fly-out).</summary>
        bool Pinned { get; set; }

        /// <summary>Gets or sets whether the window may float.</summary>
        bool AllowFloating { get; set; }

        /// <summary>Gets or sets whether the window may be dragged.</summary>
        bool AllowDragging { get; set; }

        /// <summary>Gets or sets whether the window may dock at the bottom.</summary>
        bool AllowDockBottom { get; set; }

        /// <summary>Gets or sets whether the window may dock at the top.</summary>
        bool AllowDockTop { get; set; }

        /// <summary>Gets or sets whether the window may dock as a tab.</summary>
        bool AllowDockAsTab { get; set; }

        /// <summary>Gets or sets whether the window has a close command.</summary>
        bool EnableCloseCmd { get; set; }

        /// <summary>Gets or sets the width of the window's zone.</summary>
        int FlyoutWidth { get; set; }

        /// <summary>Gets or sets the width of the window's zone.</summary>
        int Width { get; set; }

        /// <summary>Gets or sets the height of the window's zone.</summary>
        int Height { get; set; }

        /// <summary>Gets whether the window is shown and is the front one of its group.</summary>
        bool InView { get; }

        /// <summary>Gets or sets whether the user may unpin the window.</summary>
        bool AllowUnpinning { get; set; }

        /// <summary>Raised when <see cref="Visible"/> changed.</summary>
        event EventHandler VisibleChanged;

        /// <summary>Gets the group.</summary>
        IToolWindowGroup Group { get; }

        /// <summary>Gets the container of the window's smart parts.</summary>
        ISmartPart ControlContainer { get; }

        /// <summary>Gets the dock pane of the window.</summary>
        new object PlatformObject { get; }

        /// <summary>Shows the window and brings it to the front of its group.</summary>
        void Show();
    }

    /// <summary>
    /// Tool windows arranged together in a zone.
    /// </summary>
    public interface IToolWindowGroup : Torderel.Framework.Collections.IKeyedObject
    {
        /// <summary>Gets or sets the name.</summary>
        string Name { get; set; }

        /// <summary>Gets or sets whether the tab headers are shown.</summary>
        bool HeaderVisible { get; set; }

        /// <summary>Gets the location of the zone.</summary>
        ToolWindowZoneLocation Location { get; }

        /// <summary>Gets the zone.</summary>
        IToolWindowZone Zone { get; }

        /// <summary>Adds a window; it is also a workspace of the host's work item under the key.</summary>
        IToolWindow AddNewWindow(string key, string text);
    }

    /// <summary>
    /// A docked area of a host.
    /// </summary>
    public interface IToolWindowZone : Torderel.Framework.Collections.IKeyedObject
    {
        /// <summary>Gets the location.</summary>
        ToolWindowZoneLocation Location { get; }

        /// <summary>Gets or sets the width.</summary>
        int Width { get; set; }

        /// <summary>Gets or sets the height.</summary>
        int Height { get; set; }

        /// <summary>Gets the windows of every group.</summary>
        ReadOnlyCollection<IToolWindow> Windows { get; }

        /// <summary>Adds a group.</summary>
        IToolWindowGroup AddNewGroup(string key, string name, ToolWindowGroupStyle style);

        /// <summary>Adds a group named by its key.</summary>
        IToolWindowGroup AddNewGroup(string key, ToolWindowGroupStyle style);

        /// <summary>Gets the group with the key, or null.</summary>
        IToolWindowGroup GetGroup(string key);
    }

    /// <summary>
    /// The zones of tool windows docked in a control.
    /// </summary>
    public interface IToolWindowHost : Torderel.Framework.Collections.IKeyedObject
    {
        /// <summary>Gets the control the host is attached to, or null.</summary>
        object PlatformObject { get; }

        /// <summary>Gets the control the host is attached to, or null.</summary>
        object HostingContainer { get; }

        /// <summary>Docks the zones in the control.</summary>
        void Attach(object control);

        /// <summary>Docks the zones in the control and shows the first window.</summary>
        void Attach(object control, bool activateFirstToolWindow);

        /// <summary>Takes the zones out of the control.</summary>
        void Detach();

        /// <summary>Adds a zone.</summary>
        IToolWindowZone AddNewZone(string key, string name, ToolWindowZoneLocation location);

        /// <summary>Adds a zone named by its key.</summary>
        IToolWindowZone AddNewZone(string key, ToolWindowZoneLocation location);

        /// <summary>Gets the zone with the key, or null.</summary>
        IToolWindowZone GetZone(string key);

        /// <summary>Gets the first window that matches, or null.</summary>
        IToolWindow FindToolWindow(Predicate<IToolWindow> match);

        /// <summary>Gets the first zone that matches, or null.</summary>
        IToolWindowZone FindToolWindowZone(Predicate<IToolWindowZone> match);
    }

    /// <summary>
    /// The tool window hosts of the work items.
    /// </summary>
    public interface IToolWindowManager
    {
        /// <summary>Gets the hosts.</summary>
        ReadOnlyCollection<IToolWindowHost> Hosts { get; }

        /// <summary>Adds a host for the work item.</summary>
        IToolWindowHost AddNewHost(string key, UIWorkItem workItem);

        /// <summary>Adds a host for the work item under a new key.</summary>
        IToolWindowHost AddNewHost(UIWorkItem workItem);

        /// <summary>Gets the host with the key, or null.</summary>
        IToolWindowHost GetHost(string key, UIWorkItem workItem);

        /// <summary>Removes a host.</summary>
        void RemoveHost(IToolWindowHost host, UIWorkItem workItem);

        /// <summary>Removes the host with the key.</summary>
        void RemoveHost(string key, UIWorkItem workItem);
    }
}
