/*
 * Builds a layout of tool windows inside a WinForms control. A manager keeps hosts by key. A host
 * keeps zones, which are panels docked at one side with a splitter. A zone stacks groups, which
 * are tab controls, and a group holds windows, each a tab page filled by a deck workspace.
 * Attaching a host docks every zone's panel into the target control, and a zone added while
 * attached docks at once. Each window forwards its smart-part calls and events to a workspace
 * composer whose callbacks place parts in its deck; visibility, selection and pinning act on the
 * group's tabs and the zone's panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.PlugInModel;

namespace Torderel.Framework.PresentationModel.ToolWindows
{
    /// <summary>
    /// A tool window: a tab page of its group whose smart parts fill it one at a time.
    /// </summary>
    public class ToolWindow : IToolWindow
    {
        /// <summary>
        /// Showing, hiding and selecting the window all go through the group's tab control, and
        /// sizing and collapsing go through the group's zone.
        /// </summary>
        private readonly ToolWindowGroup group;
        private readonly TabPage page;
        /// <summary>
        /// Wraps the tab page: PlatformObject returns this pane, and AddNewWindow takes the page
        /// back out of it through its Control.
        /// </summary>
        private readonly Infragistics.Win.UltraWinDock.DockableControlPane pane;
        /// <summary>
        /// Holds the smart parts; as a deck it keeps every shown part among its controls and shows
        /// the one brought to the top.
        /// </summary>
        private readonly Torderel.Framework.Windows.Forms.DeckWorkspace content;
        private readonly WorkspaceComposer composer;
        /// <summary>
        /// Starts true to match AddNewWindow, which adds the page to the group's tabs right after
        /// construction.
        /// </summary>
        private bool visible = true;
        private bool pinned;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ToolWindow(ToolWindowGroup group, string key, string text)
        {
            this.group = group;
            this.Key = key;
            this.page = new TabPage(text) { Name = key };
            this.pane = new Infragistics.Win.UltraWinDock.DockableControlPane(key, text, this.page);
            this.content = new Torderel.Framework.Windows.Forms.DeckWorkspace { Name = key, Dock = DockStyle.Fill };
            this.page.Controls.Add(this.content);
            this.EnableCloseCmd = true;
            this.AllowFloating = true;
            this.AllowUnpinning = true;
            // Only the starting flag follows the group style; Collapse is not called here, so the
            // zone keeps its full size until Pinned is set.
            this.pinned = group.Style == ToolWindowGroupStyle.Pinned;
            // The composer decides when each callback runs, and the callbacks only place controls.
            // Show docks the part to fill the deck and adds it. Activate makes it visible and
            // brings it to the top, Hide only hides it, and Close takes it out of the deck.
            // Smart-part info with a non-empty title renames the tab, and an empty title keeps the
            // old text.
            this.composer = new WorkspaceComposer(this)
            {
                OnShow = (control, info) => { control.Dock = DockStyle.Fill; this.content.Controls.Add(control); },
                OnActivate = control => { control.Visible = true; control.BringToFront(); },
                OnHide = control => control.Visible = false,
                OnClose = control => this.content.Controls.Remove(control),
                OnApplySmartPartInfo = (control, info) => { if (!string.IsNullOrEmpty(info.Title)) { this.page.Text = info.Title; } },
            };
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartActivated
        {
            // The composer holds all four events, so handlers are kept there and receive the
            // composer's arguments.
            add { this.composer.SmartPartActivated += value; }
            remove { this.composer.SmartPartActivated -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartClosed
        {
            add { this.composer.SmartPartClosed += value; }
            remove { this.composer.SmartPartClosed -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing
        {
            add { this.composer.SmartPartClosing += value; }
            remove { this.composer.SmartPartClosing -= value; }
        }

        /// <inheritdoc />
        public event EventHandler<WorkspaceEventArgs> SmartPartDeactivated
        {
            add { this.composer.SmartPartDeactivated += value; }
            remove { this.composer.SmartPartDeactivated -= value; }
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string Text
        {
            get { return this.page.Text; }
            set { this.page.Text = value; }
        }

        /// <inheritdoc />
        public string Description
        {
            get { return this.page.ToolTipText; }
            set { this.page.ToolTipText = value; }
        }

        /// <inheritdoc />
        public Image Image { get; set; }

        /// <summary>Gets or sets whether the window's tab is in its group.</summary>
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                // The change is measured before the field is overwritten, so VisibleChanged fires
                // only on a real change while the page is synced every time; ShowPage appends a
                // missing page, so a window shown again becomes the last tab.
                bool changed = this.visible != value;
                this.visible = value;
                this.group.ShowPage(this.page, value);
                var handler = this.VisibleChanged;
                if (changed && handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <inheritdoc />
        public event EventHandler VisibleChanged;

        /// <inheritdoc />
        public int Width
        {
            // Width, Height and FlyoutWidth all act on the zone's panel, so every window of a zone
            // reports the same size and setting one resizes the whole zone.
            get { return this.group.Zone.Width; }
            set { this.group.Zone.Width = value; }
        }

        /// <inheritdoc />
        public int Height
        {
            get { return this.group.Zone.Height; }
            set { this.group.Zone.Height = value; }
        }

        /// <inheritdoc />
        public bool InView
        {
            // The page must still be in the tab control and be its selected tab; a hidden window
            // is never in view.
            get { return this.visible && this.group.IsSelected(this.page); }
        }

        /// <inheritdoc />
        public bool AllowUnpinning { get; set; }

        /// <summary>
        /// Gets or sets whether the window stays open beside the sheets; an unpinned window is collapsed to the
        /// edge of its zone. A window of a <see cref="ToolWindowGroupStyle.Pinned"/> group starts pinned.
        /// </summary>
        public bool Pinned
        {
            get
            {
                return this.pinned;
            }

            set
            {
                // Collapse acts on the whole zone, so unpinning one window collapses every window
                // of that zone, and pinning any of them restores it; a repeated request of the
                // same kind changes nothing.
                this.pinned = value;
                this.group.OwnZone.Collapse(!value);
            }
        }

        /// <inheritdoc />
        public bool AllowFloating { get; set; }

        /// <inheritdoc />
        public bool AllowDragging { get; set; }

        /// <inheritdoc />
        public bool AllowDockBottom { get; set; }

        /// <inheritdoc />
        public bool AllowDockTop { get; set; }

        /// <inheritdoc />
        public bool AllowDockAsTab { get; set; }

        /// <inheritdoc />
        public bool EnableCloseCmd { get; set; }

        /// <inheritdoc />
        public int FlyoutWidth
        {
            get { return this.group.Zone.Width; }
            set { this.group.Zone.Width = value; }
        }

        /// <inheritdoc />
        public IToolWindowGroup Group
        {
            get { return this.group; }
        }

        /// <inheritdoc />
        public ISmartPart ControlContainer
        {
            // A new adapter over the key and tab page is made on every call, so two reads give two
            // objects.
            get { return new SmartPartAdapter(this.Key, this.page); }
        }

        /// <summary>Gets the dock pane of the window (its control is the window's tab page), as the explorers activate it.</summary>
        public object PlatformObject
        {
            get { return this.pane; }
        }

        /// <summary>Gets false: the window is no adapter of a smart part.</summary>
        public bool IsAdapter
        {
            get { return false; }
        }

        /// <inheritdoc />
        public object ActiveSmartPart
        {
            get { return this.composer.ActiveSmartPart; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<object> SmartParts
        {
            get { return this.composer.SmartParts; }
        }

        /// <inheritdoc />
        public void Show()
        {
            // Visible is set first so the page is back in the tab control before it is made the
            // selected tab.
            this.Visible = true;
            this.group.Select(this.page);
        }

        /// <inheritdoc />
        public void Activate(object smartPart)
        {
            this.composer.Activate(smartPart);
        }

        /// <inheritdoc />
        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            this.composer.ApplySmartPartInfo(smartPart, smartPartInfo);
        }

        /// <inheritdoc />
        public void Close(object smartPart)
        {
            this.composer.Close(smartPart);
        }

        /// <inheritdoc />
        public void Hide(object smartPart)
        {
            this.composer.Hide(smartPart);
        }

        /// <inheritdoc />
        public void Show(object smartPart)
        {
            this.composer.Show(smartPart, null);
        }

        /// <inheritdoc />
        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            this.composer.Show(smartPart, smartPartInfo);
        }

        /// <summary>Gets the deck workspace that fills the tool window.</summary>
        internal Torderel.Framework.Windows.Forms.DeckWorkspace Content
        {
            get { return this.content; }
        }
    }

    /// <summary>
    /// The windows of a group as the pages of a tab control.
    /// </summary>
    public class ToolWindowGroup : IToolWindowGroup
    {
        private readonly ToolWindowZone zone;
        /// <summary>
        /// Fill lets the first group of a zone take the whole panel; AddNewGroup docks later groups
        /// at an edge.
        /// </summary>
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly List<ToolWindow> windows = new List<ToolWindow>();
        private bool headerVisible = true;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ToolWindowGroup(ToolWindowZone zone, string key, string name, ToolWindowGroupStyle style)
        {
            this.zone = zone;
            this.Key = key;
            this.Name = name;
            this.Style = style;
        }

        /// <summary>Gets how the windows of the group are arranged.</summary>
        public ToolWindowGroupStyle Style { get; private set; }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <summary>Gets or sets whether the tab headers are shown; without them the control is a plain stack of pages.</summary>
        public bool HeaderVisible
        {
            get
            {
                return this.headerVisible;
            }

            set
            {
                this.headerVisible = value;
                // Flat buttons with a fixed item size one pixel high leave no visible headers;
                // showing them again restores normal appearance and Size.Empty, the automatic item
                // size.
                this.tabs.Appearance = value ? TabAppearance.Normal : TabAppearance.FlatButtons;
                this.tabs.ItemSize = value ? Size.Empty : new Size(0, 1);
                this.tabs.SizeMode = value ? TabSizeMode.Normal : TabSizeMode.Fixed;
            }
        }

        /// <inheritdoc />
        public ToolWindowZoneLocation Location
        {
            get { return this.zone.Location; }
        }

        /// <inheritdoc />
        public IToolWindowZone Zone
        {
            get { return this.zone; }
        }

        /// <summary>
        /// Windows use this to reach the concrete zone and its internal Collapse; Zone gives only
        /// the interface.
        /// </summary>
        internal ToolWindowZone OwnZone
        {
            get { return this.zone; }
        }

        /// <summary>Gets the windows.</summary>
        public IEnumerable<ToolWindow> Windows
        {
            get { return this.windows; }
        }

        /// <summary>Gets the tab control.</summary>
        public Control Control
        {
            get { return this.tabs; }
        }

        /// <inheritdoc />
        public IToolWindow AddNewWindow(string key, string text)
        {
            // Keys are unique per group: a second call with a known key returns the existing
            // window and ignores the new text.
            ToolWindow window = this.windows.FirstOrDefault(w => w.Key == key);
            if (window == null)
            {
                window = new ToolWindow(this, key, text);
                this.windows.Add(window);
                // The pane's control is the window's page, which goes after the existing tabs; the
                // window's deck is then registered with the host's work item.
                this.tabs.TabPages.Add((TabPage)((Infragistics.Win.UltraWinDock.DockableControlPane)window.PlatformObject).Control);
                this.zone.Host.RegisterWorkspace(window);
            }

            return window;
        }

        internal void ShowPage(TabPage page, bool show)
        {
            // Adding only when the page is missing keeps a repeated show from adding it twice.
            if (show && !this.tabs.TabPages.Contains(page))
            {
                this.tabs.TabPages.Add(page);
            }
            else if (!show)
            {
                this.tabs.TabPages.Remove(page);
            }
        }

        internal bool IsSelected(TabPage page)
        {
            return this.tabs.SelectedTab == page;
        }

        internal void Select(TabPage page)
        {
            this.tabs.SelectedTab = page;
        }
    }

    /// <summary>
    /// A panel docked at a side of the host's control, holding groups.
    /// </summary>
    public class ToolWindowZone : IToolWindowZone
    {
        private readonly List<ToolWindowGroup> groups = new List<ToolWindowGroup>();
        private readonly Panel panel = new Panel();
        private readonly Splitter splitter = new Splitter();
        /// <summary>
        /// Zero while the zone is expanded; while collapsed it holds the size from before, and
        /// Collapse uses it as its only state.
        /// </summary>
        private int expandedSize;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ToolWindowZone(ToolWindowHost host, string key, string name, ToolWindowZoneLocation location)
        {
            this.Host = host;
            this.Key = key;
            this.Location = location;
            this.panel.Name = name;
            this.panel.Dock = DockOf(location);
            // A fill panel has no edge to drag, so it gets no splitter; every other splitter docks
            // to the same side as its panel.
            this.splitter.Dock = this.panel.Dock == DockStyle.Fill ? DockStyle.None : this.panel.Dock;
            // Both sizes are set because the docked side decides which one counts: width for left
            // and right, height for top and bottom.
            this.panel.Width = 250;
            this.panel.Height = 200;
        }

        /// <summary>Gets the host.</summary>
        public ToolWindowHost Host { get; private set; }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public ToolWindowZoneLocation Location { get; private set; }

        /// <inheritdoc />
        public int Width
        {
            get { return this.panel.Width; }
            set { this.panel.Width = value; }
        }

        /// <inheritdoc />
        public int Height
        {
            get { return this.panel.Height; }
            set { this.panel.Height = value; }
        }

        /// <summary>
        /// Collapses the zone to a narrow strip at its edge, or gives it back the size it had before.
        /// </summary>
        internal void Collapse(bool collapse)
        {
            const int CollapsedSize = 8;
            // Left and right zones collapse in width, all others in height. Example: a left zone
            // 250 wide collapses to 8 and stores 250; expanding sets 250 back and stores 0; a
            // second collapse while collapsed keeps 250 instead of storing 8.
            bool across = this.panel.Dock == DockStyle.Left || this.panel.Dock == DockStyle.Right;
            if (collapse && this.expandedSize == 0)
            {
                this.expandedSize = across ? this.panel.Width : this.panel.Height;
                this.Resize(across, CollapsedSize);
            }
            else if (!collapse && this.expandedSize > 0)
            {
                this.Resize(across, this.expandedSize);
                this.expandedSize = 0;
            }
        }

        private void Resize(bool across, int size)
        {
            if (across)
            {
                this.panel.Width = size;
            }
            else
            {
                this.panel.Height = size;
            }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IToolWindow> Windows
        {
            // A new list is built on each call, in group order and, within a group, in window
            // order.
            get { return this.groups.SelectMany(g => g.Windows).Cast<IToolWindow>().ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public IToolWindowGroup AddNewGroup(string key, string name, ToolWindowGroupStyle style)
        {
            var group = new ToolWindowGroup(this, key, name, style);
            // The first group keeps Fill. Each later group docks at the bottom in a left or right
            // zone and at the right otherwise. Added after the first group, it sits behind it in
            // z-order, so it takes its edge first and the fill group gets the rest.
            if (this.groups.Count > 0)
            {
                group.Control.Dock = this.panel.Dock == DockStyle.Left || this.panel.Dock == DockStyle.Right ? DockStyle.Bottom : DockStyle.Right;
            }

            this.groups.Add(group);
            this.panel.Controls.Add(group.Control);
            return group;
        }

        /// <inheritdoc />
        public IToolWindowGroup AddNewGroup(string key, ToolWindowGroupStyle style)
        {
            return this.AddNewGroup(key, key, style);
        }

        /// <inheritdoc />
        public IToolWindowGroup GetGroup(string key)
        {
            // Keys are not checked when adding, so with duplicates the earliest group is returned.
            return this.groups.FirstOrDefault(g => g.Key == key);
        }

        internal void Dock(Control control)
        {
            // Z-order decides the docking. The panel is sent to the back so it takes the edge
            // first, and the splitter comes to the front so it docks against the panel's inner
            // side. A fill panel is brought to the front so it docks last and gets the space the
            // side zones leave.
            control.Controls.Add(this.panel);
            if (this.splitter.Dock != DockStyle.None)
            {
                control.Controls.Add(this.splitter);
                this.splitter.BringToFront();
            }

            this.panel.SendToBack();
            if (this.panel.Dock == DockStyle.Fill)
            {
                this.panel.BringToFront();
            }
        }

        internal void Undock(Control control)
        {
            control.Controls.Remove(this.splitter);
            control.Controls.Remove(this.panel);
        }

        private static DockStyle DockOf(ToolWindowZoneLocation location)
        {
            // Several locations share a side, and every location not listed here docks right.
            switch (location)
            {
                case ToolWindowZoneLocation.Left:
                case ToolWindowZoneLocation.DockedLeft:
                    return DockStyle.Left;
                case ToolWindowZoneLocation.Top:
                case ToolWindowZoneLocation.DockableTop:
                case ToolWindowZoneLocation.TopContainerRightSide:
                    return DockStyle.Top;
                case ToolWindowZoneLocation.Bottom:
                case ToolWindowZoneLocation.BottomContainer:
                case ToolWindowZoneLocation.BottomRight:
                    return DockStyle.Bottom;
                case ToolWindowZoneLocation.Central:
                    return DockStyle.Fill;
                default:
                    return DockStyle.Right;
            }
        }
    }

    /// <summary>
    /// The zones of tool windows of a work item, docked in the control they are attached to.
    /// </summary>
    public class ToolWindowHost : IToolWindowHost
    {
        private readonly List<ToolWindowZone> zones = new List<ToolWindowZone>();
        private readonly UIWorkItem workItem;
        /// <summary>
        /// Null while detached; otherwise the control that zones are docked in, including zones
        /// added later.
        /// </summary>
        private Control control;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ToolWindowHost(string key, UIWorkItem workItem)
        {
            this.Key = key;
            this.workItem = workItem;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.control; }
        }

        /// <inheritdoc />
        public object HostingContainer
        {
            get { return this.control; }
        }

        /// <inheritdoc />
        public void Attach(object control)
        {
            this.Attach(control, false);
        }

        /// <inheritdoc />
        public void Attach(object control, bool activateFirstToolWindow)
        {
            // A control is used directly, and a smart part through its PlatformObject when that is
            // a control; anything else, or the control already attached, returns at once, so
            // reattaching neither redocks nor activates a window.
            var target = control as Control ?? (control is ISmartPart ? ((ISmartPart)control).PlatformObject as Control : null);
            if (target == null || target == this.control)
            {
                return;
            }

            // Detach takes every zone's panel out of the previous control first, so a zone is
            // never docked in two controls.
            this.Detach();
            this.control = target;
            foreach (ToolWindowZone zone in this.zones)
            {
                zone.Dock(target);
            }

            // The first window is found in zone order, then group order, then window order.
            IToolWindow first = this.FindToolWindow(w => true);
            if (activateFirstToolWindow && first != null)
            {
                first.Show();
            }
        }

        /// <inheritdoc />
        public void Detach()
        {
            if (this.control != null)
            {
                foreach (ToolWindowZone zone in this.zones)
                {
                    zone.Undock(this.control);
                }

                this.control = null;
            }
        }

        /// <inheritdoc />
        public IToolWindowZone AddNewZone(string key, string name, ToolWindowZoneLocation location)
        {
            var zone = new ToolWindowZone(this, key, name, location);
            this.zones.Add(zone);
            // A zone created while attached docks immediately; otherwise the next Attach docks it.
            if (this.control != null)
            {
                zone.Dock(this.control);
            }

            return zone;
        }

        /// <inheritdoc />
        public IToolWindowZone AddNewZone(string key, ToolWindowZoneLocation location)
        {
            return this.AddNewZone(key, key, location);
        }

        /// <inheritdoc />
        public IToolWindowZone GetZone(string key)
        {
            // Keys are not checked when adding, so with duplicates the earliest zone is returned.
            return this.zones.FirstOrDefault(z => z.Key == key);
        }

        /// <inheritdoc />
        public IToolWindow FindToolWindow(Predicate<IToolWindow> match)
        {
            return this.zones.SelectMany(z => z.Windows).FirstOrDefault(w => match(w));
        }

        /// <inheritdoc />
        public IToolWindowZone FindToolWindowZone(Predicate<IToolWindowZone> match)
        {
            return this.zones.FirstOrDefault(z => match(z));
        }

        /// <summary>
        /// The work item's workspace of a tool window (under the window's key) is the deck workspace that fills it.
        /// </summary>
        internal void RegisterWorkspace(ToolWindow window)
        {
            // Without a work item the deck still holds the window's smart parts but is registered
            // as no workspace.
            if (this.workItem != null)
            {
                this.workItem.Workspaces.Add(window.Content, window.Key);
            }
        }
    }

    /// <summary>
    /// The tool window hosts by key.
    /// </summary>
    [Service(typeof(IToolWindowManager))]
    public class ToolWindowManager : IToolWindowManager
    {
        private readonly List<IToolWindowHost> hosts = new List<IToolWindowHost>();

        /// <inheritdoc />
        public ReadOnlyCollection<IToolWindowHost> Hosts
        {
            get { return this.hosts.AsReadOnly(); }
        }

        /// <inheritdoc />
        public IToolWindowHost AddNewHost(string key, UIWorkItem workItem)
        {
            // A null key gets a new GUID string, so AddNewHost(workItem) always adds a distinct
            // host; a given key is stored even if taken, and GetHost returns the earliest.
            var host = new ToolWindowHost(key ?? Guid.NewGuid().ToString(), workItem);
            this.hosts.Add(host);
            return host;
        }

        /// <inheritdoc />
        public IToolWindowHost AddNewHost(UIWorkItem workItem)
        {
            return this.AddNewHost(null, workItem);
        }

        /// <inheritdoc />
        public IToolWindowHost GetHost(string key, UIWorkItem workItem)
        {
            return this.hosts.FirstOrDefault(h => h.Key == key);
        }

        /// <inheritdoc />
        public void RemoveHost(IToolWindowHost host, UIWorkItem workItem)
        {
            // Detach runs only for a host that was in the list; null, an unknown host or an
            // unknown key does nothing.
            if (host != null && this.hosts.Remove(host))
            {
                host.Detach();
            }
        }

        /// <inheritdoc />
        public void RemoveHost(string key, UIWorkItem workItem)
        {
            this.RemoveHost(this.GetHost(key, workItem), workItem);
        }
    }
}
