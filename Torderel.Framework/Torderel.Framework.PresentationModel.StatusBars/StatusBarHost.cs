/*
 * Builds status bars out of WinForms controls in three levels. A manager keeps hosts by key, each
 * host keeps StatusStrip bars by key and moves them onto whatever control it is attached to, and
 * each bar keeps keyed panels. A panel is either a text label or a deck workspace placed on the
 * strip. The work item passed to the host at construction travels down to every bar and panel, so
 * all container panels are given that same work item. Teardown runs the other way: RemoveHost
 * calls RemoveAll, which detaches the strips from the window and disposes each bar, and each bar
 * first takes its panels' workspaces out of the work item and then disposes its strip.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Framework.PresentationModel.StatusBars
{
    /// <summary>
    /// A panel template: only its style.
    /// </summary>
    public class StatusBarPanelTemplate : IStatusBarPanelTemplate
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public StatusBarPanelTemplate(StatusBarPanelStyle style)
        {
            this.Style = style;
        }

        /// <inheritdoc />
        public StatusBarPanelStyle Style { get; private set; }
    }

    /// <summary>
    /// A panel: a <see cref="ToolStripStatusLabel"/> for <see cref="StatusBarPanelStyle.Label"/>, else a
    /// <see cref="ToolStripControlHost"/> around a <see cref="DeckWorkspace"/> that the host's work item knows under the
    /// panel's key.
    /// </summary>
    public class StatusBarPanel : IStatusBarPanel
    {
        /// <summary>
        /// The kind of item is fixed by the template's style at construction and is never replaced.
        /// </summary>
        private readonly ToolStripItem item;
        /// <summary>
        /// The mode is stored for every panel but takes effect only on label panels.
        /// </summary>
        private StatusBarPanelSizingMode sizingMode;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public StatusBarPanel(string key, IStatusBarPanelTemplate template, UIWorkItem workItem)
        {
            this.Key = key;
            this.Template = template;
            // Every style other than Label gets a container panel.
            if (template.Style == StatusBarPanelStyle.Label)
            {
                this.item = new ToolStripStatusLabel { Name = key, TextAlign = ContentAlignment.MiddleLeft };
            }
            else
            {
                var workspace = new DeckWorkspace { Name = key, Size = new Size(100, 18), MinimumSize = new Size(20, 18), Margin = Padding.Empty };
                this.Workspace = workspace;
                // A null work item is allowed; the workspace is then left without one, and
                // StatusBar.Dispose skips the removal for it.
                if (workItem != null)
                {
                    workspace.WorkItem = workItem;
                }

                this.item = new ToolStripControlHost(workspace, key);
            }
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public IStatusBarPanelTemplate Template { get; private set; }

        /// <summary>Gets the workspace of a container panel, or null.</summary>
        public DeckWorkspace Workspace { get; private set; }

        /// <inheritdoc />
        public string Text
        {
            get { return this.item.Text; }
            // For a container panel this reads and writes the hosted workspace's Text, because
            // ToolStripControlHost forwards Text to its control.
            set { this.item.Text = value; }
        }

        /// <inheritdoc />
        public StatusBarPanelSizingMode SizingMode
        {
            get
            {
                return this.sizingMode;
            }

            set
            {
                this.sizingMode = value;
                var label = this.item as ToolStripStatusLabel;
                if (label != null)
                {
                    // With Spring set, the label takes up the strip's remaining width; every mode
                    // other than Fill turns Spring off again.
                    label.Spring = value == StatusBarPanelSizingMode.Fill;
                }
            }
        }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.item; }
        }
    }

    /// <summary>
    /// A status bar on a <see cref="StatusStrip"/>.
    /// </summary>
    public class StatusBar : IStatusBar
    {
        /// <summary>
        /// Panels are kept in the order they were added, which is also the order of the strip's
        /// items.
        /// </summary>
        private readonly List<StatusBarPanel> panels = new List<StatusBarPanel>();
        private readonly StatusStrip strip;
        private readonly UIWorkItem workItem;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public StatusBar(string key, string name, UIWorkItem workItem)
        {
            this.Key = key;
            this.workItem = workItem;
            // The strip belongs to no window until the host adds it to a container's Controls.
            this.strip = new StatusStrip { Name = name, Dock = DockStyle.Bottom };
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public bool Visible
        {
            get { return this.strip.Visible; }
            set { this.strip.Visible = value; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IStatusBarPanel> Panels
        {
            // Each read returns a new snapshot copy, so later additions do not show up in a
            // collection already handed out.
            get { return this.panels.Cast<IStatusBarPanel>().ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.strip; }
        }

        /// <inheritdoc />
        public IStatusBarPanel AddNewPanel(string key, IStatusBarPanelTemplate template)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            // Keys are compared with ordinal string equality; a null key can be used once, like
            // any other key.
            if (this.panels.Any(p => p.Key == key))
            {
                throw new ArgumentException("A panel with the key exists already: " + key, "key");
            }

            var panel = new StatusBarPanel(key, template, this.workItem);
            this.panels.Add(panel);
            this.strip.Items.Add((ToolStripItem)panel.PlatformObject);
            return panel;
        }

        /// <summary>Takes the panels' workspaces out of the work item and disposes the strip.</summary>
        internal void Dispose()
        {
            // Only container panels have a workspace, and without a work item there is nothing to
            // take it out of.
            foreach (StatusBarPanel panel in this.panels.Where(p => p.Workspace != null))
            {
                if (this.workItem != null)
                {
                    this.workItem.Workspaces.Remove(panel.Workspace);
                }
            }

            this.panels.Clear();
            this.strip.Dispose();
        }
    }

    /// <summary>
    /// The status bars and panel templates of a window, docked at the bottom of its control.
    /// </summary>
    public class StatusBarHost : IStatusBarHost
    {
        private readonly List<StatusBar> statusBars = new List<StatusBar>();
        private readonly List<IStatusBarPanelTemplate> templates = new List<IStatusBarPanelTemplate>();
        private readonly UIWorkItem workItem;
        /// <summary>
        /// This is the control that currently holds the strips, or null while the host is detached.
        /// </summary>
        private Control container;

        /// <summary>
        /// Initializes a new instance for the work item that owns the panels' workspaces.
        /// </summary>
        public StatusBarHost(string key, UIWorkItem workItem)
        {
            this.Key = key;
            this.workItem = workItem;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public object HostingContainer
        {
            get { return this.container; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IStatusBar> StatusBars
        {
            get { return this.statusBars.Cast<IStatusBar>().ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public void Attach(object platformObject)
        {
            var control = platformObject as Control;
            // Attaching a non-Control, or the same control again, does nothing, so strips are
            // never added to a control twice.
            if (control == null || this.container == control)
            {
                return;
            }

            // Detaching first takes the strips off the previous control before they are added to
            // the new one.
            this.Detach();
            this.container = control;
            foreach (StatusBar bar in this.statusBars)
            {
                this.container.Controls.Add((Control)bar.PlatformObject);
            }
        }

        /// <inheritdoc />
        public void Detach()
        {
            if (this.container != null)
            {
                foreach (StatusBar bar in this.statusBars)
                {
                    // Strips are removed but not disposed, so the bars stay usable and can be
                    // attached again.
                    this.container.Controls.Remove((Control)bar.PlatformObject);
                }

                this.container = null;
            }
        }

        /// <inheritdoc />
        public IStatusBar AddNewStatusBar(string name)
        {
            // A new GUID is used as the key, so this overload never asks for a key that is already
            // in use.
            return this.AddNewStatusBar(Guid.NewGuid().ToString(), name);
        }

        /// <inheritdoc />
        public IStatusBar AddNewStatusBar(string key, string name)
        {
            // A duplicate key throws before any strip is created.
            if (this.statusBars.Any(b => b.Key == key))
            {
                throw new ArgumentException("A status bar with the key exists already: " + key, "key");
            }

            var bar = new StatusBar(key, name, this.workItem);
            this.statusBars.Add(bar);
            // While attached, a new strip appears right away; otherwise it is added on the next
            // Attach.
            if (this.container != null)
            {
                this.container.Controls.Add((Control)bar.PlatformObject);
            }

            return bar;
        }

        /// <inheritdoc />
        public IStatusBarPanelTemplate AddNewPanelTemplate(StatusBarPanelStyle style)
        {
            // Templates are not deduplicated, and within this class the list is only added to and
            // cleared.
            var template = new StatusBarPanelTemplate(style);
            this.templates.Add(template);
            return template;
        }

        /// <summary>Takes the bars out of their window and disposes them.</summary>
        internal void RemoveAll()
        {
            // Detaching first takes the strips out of the window before they are disposed.
            this.Detach();
            foreach (StatusBar bar in this.statusBars)
            {
                bar.Dispose();
            }

            this.statusBars.Clear();
            // Afterwards the host is empty and detached but can still be used again.
            this.templates.Clear();
        }
    }

    /// <summary>
    /// The status bar hosts by key.
    /// </summary>
    [Service(typeof(IStatusBarManager))]
    public class StatusBarManager : IStatusBarManager
    {
        private readonly List<IStatusBarHost> hosts = new List<IStatusBarHost>();

        /// <inheritdoc />
        public ReadOnlyCollection<IStatusBarHost> Hosts
        {
            get { return this.hosts.AsReadOnly(); }
        }

        /// <inheritdoc />
        public IStatusBarHost AddNewHost(UIWorkItem workItem)
        {
            // The generated GUID key keeps this overload clear of keys already in use.
            return this.AddNewHost(Guid.NewGuid().ToString(), workItem);
        }

        /// <inheritdoc />
        public IStatusBarHost AddNewHost(string key, UIWorkItem workItem)
        {
            if (this.hosts.Any(h => h.Key == key))
            {
                throw new ArgumentException("A status bar host with the key exists already: " + key, "key");
            }

            var host = new StatusBarHost(key, workItem);
            this.hosts.Add(host);
            return host;
        }

        /// <inheritdoc />
        public void RemoveHost(IStatusBarHost host, UIWorkItem workItem)
        {
            var own = host as StatusBarHost;
            // A host of another type, or one not in this list, is ignored, and a second call for
            // the same host does nothing.
            if (own != null && this.hosts.Remove(own))
            {
                own.RemoveAll();
            }
        }
    }
}
