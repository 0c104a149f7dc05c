/*
 * Wraps Windows Forms menu and tool strips as command bars. CommandBarManager keeps the hosts in a
 * list. Each CommandBarHost owns its bars and a dictionary of control templates keyed by id. A bar
 * turns a template into a ToolStripItem and keeps the pair as a control. Attach puts every bar's
 * strip into one container control and stacks them by DockedRow, and Detach takes them out again
 * without disposing them. Removing a template takes it out of the other templates, out of every
 * bar's control list and finally out of its items. Nested BeginUpdate/EndUpdate calls share one
 * counter, so layout is suspended only around the outermost pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.PresentationModel.CommandBars
{
    /// <summary>
    /// A menu bar (<see cref="MenuStrip"/>) or tool bar (<see cref="ToolStrip"/>).
    /// </summary>
    public class CommandBar : ICommandBar
    {
        /// <summary>
        /// One wrapper per template, in the order added; the strip also holds the separators, so
        /// its item count can exceed this list's.
        /// </summary>
        private readonly List<ICommandBarControl> controls = new List<ICommandBarControl>();
        /// <summary>
        /// Created once in the constructor and exposed as PlatformObject; the host adds it to and
        /// removes it from its container, and disposes it when the bar is removed.
        /// </summary>
        private readonly ToolStrip strip;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CommandBar(string key, CommandBarStyle style)
        {
            this.Key = key;
            this.Style = style;
            // Both strip types derive from ToolStrip, which is why the host can always cast
            // PlatformObject to ToolStrip; any style other than MenuBar gives a plain ToolStrip.
            this.strip = style == CommandBarStyle.MenuBar ? new MenuStrip() : new ToolStrip();
            // Name starts equal to Key but can be changed later through Name; Key never changes
            // and is what GetCommandBar matches.
            this.strip.Name = key;
            this.strip.Dock = DockStyle.Top;
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string Name
        {
            get
            {
                return this.strip.Name;
            }

            set
            {
                this.strip.Name = value;
            }
        }

        /// <inheritdoc />
        public CommandBarStyle Style { get; private set; }

        /// <inheritdoc />
        public bool Visible
        {
            // Reading Visible gives the strip's effective visibility, which Windows Forms reports
            // as false while it or a parent is not shown, even right after it was set to true.
            get { return this.strip.Visible; }
            set { this.strip.Visible = value; }
        }

        /// <inheritdoc />
        public int DockedRow { get; set; }

        /// <inheritdoc />
        public int DockedColumn { get; set; }

        /// <inheritdoc />
        public CommandBarPosition Position { get; set; }

        /// <inheritdoc />
        public int PositionInRow { get; set; }

        /// <inheritdoc />
        public Point FloatingPosition { get; set; }

        /// <inheritdoc />
        public ReadOnlyCollection<ICommandBarControl> Controls
        {
            // A snapshot copy: controls added later do not appear in a collection already handed
            // out.
            get { return this.controls.ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.strip; }
        }

        /// <inheritdoc />
        public ICommandBarControl AddNewControl(ICommandBarControlTemplate controlTemplate)
        {
            // Only CommandBarControlTemplate can build an item; for any other template type this
            // returns the existing control for it, or null. A template already on this bar also
            // gets its existing control back, so adding it twice never puts two items on the
            // strip.
            var template = controlTemplate as CommandBarControlTemplate;
            ICommandBarControl control = this.controls.FirstOrDefault(c => c.ControlTemplate == controlTemplate);
            if (template == null || control != null)
            {
                return control;
            }

            // The separator is added only when the strip already has items, so a group-starting
            // template that comes first on an empty bar gets no leading separator.
            if (template.BeginGroup && this.strip.Items.Count > 0)
            {
                this.strip.Items.Add(new ToolStripSeparator());
            }

            // The template is told whether the item is for a tool bar, so it can build a different
            // item for a menu bar.
            ToolStripItem item = template.CreateItem(this.Style == CommandBarStyle.ToolBar);
            this.strip.Items.Add(item);
            control = new CommandBarControl(template, item);
            this.controls.Add(control);
            return control;
        }

        /// <inheritdoc />
        public ICommandBarControl GetControl(string key)
        {
            // Matches on the template key and returns the first match, or null when no control on
            // this bar uses that key.
            return this.controls.FirstOrDefault(c => c.ControlTemplate.Key == key);
        }

        /// <summary>
        /// Drops only the wrappers; the ToolStripItems are left to the host, which calls the
        /// template's RemoveItems after this.
        /// </summary>
        internal void Remove(ICommandBarControlTemplate controlTemplate)
        {
            this.controls.RemoveAll(c => c.ControlTemplate == controlTemplate);
        }

        /// <summary>
        /// An unchangeable pair of a template and the item built from it for this bar.
        /// </summary>
        private sealed class CommandBarControl : ICommandBarControl
        {
            public CommandBarControl(ICommandBarControlTemplate template, ToolStripItem item)
            {
                this.ControlTemplate = template;
                this.PlatformObject = item;
            }

            public ICommandBarControlTemplate ControlTemplate { get; private set; }

            public object PlatformObject { get; private set; }
        }
    }

    /// <summary>
    /// The command bars and control templates of a window, docked at the top of its control; known by its key.
    /// </summary>
    public class CommandBarHost : ICommandBarHost, Torderel.Framework.Collections.IKeyedObject
    {
        /// <summary>
        /// Kept in creation order; Dock reorders only the strips' z-order, never this list.
        /// </summary>
        private readonly List<CommandBar> commandBars = new List<CommandBar>();
        /// <summary>
        /// Keyed by the control id; AddNewControlTemplate hands back the entry already stored under
        /// an existing id instead of adding another.
        /// </summary>
        private readonly Dictionary<string, CommandBarControlTemplate> templates = new Dictionary<string, CommandBarControlTemplate>();
        /// <summary>
        /// Null while detached; every method that touches Controls or layout checks it first.
        /// </summary>
        private Control container;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; never goes below zero.
        /// </summary>
        private int updateCount;

        // Switched off by callers while they build their menus; clicks are not passed on while it is off.
        private bool actionsConnectEnabled = true;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CommandBarHost(string key)
        {
            this.Key = key;
        }

        /// <inheritdoc />
        public event EventHandler<CommandBarHostEventArgs> CommandBarHostEvent;

        /// <inheritdoc />
        public event EventHandler<CommandBarHostEventArgs> BeforeContextMenuShowing;

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public bool IsAttached
        {
            get { return this.container != null; }
        }

        /// <inheritdoc />
        public bool IsUpdating
        {
            get { return this.updateCount > 0; }
        }

        /// <inheritdoc />
        public ISmartPart HostingContainer
        {
            // A new adapter is made on every read, wrapping the container under the host's key.
            get { return this.container == null ? null : new SmartPartAdapter(this.Key, this.container); }
        }

        /// <inheritdoc />
        public object PlatformObject
        {
            get { return this.container; }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<ICommandBar> CommandBars
        {
            // A snapshot copy in creation order.
            get { return this.commandBars.Cast<ICommandBar>().ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<ICommandBarControlTemplate> ControlTemplates
        {
            get { return this.templates.Values.Cast<ICommandBarControlTemplate>().ToList().AsReadOnly(); }
        }

        /// <summary>Gets whether clicks are passed on to the templates' handlers.</summary>
        internal bool ActionsConnected
        {
            get { return this.actionsConnectEnabled; }
        }

        /// <inheritdoc />
        public void Attach(object platformObject)
        {
            // A window (a shell workspace's MainWindow) is attached through its form.
            var window = platformObject as IWindow;
            // A window is unwrapped to its PlatformObject; anything that is not a Control is
            // ignored, and attaching the current container again does nothing, so strips are never
            // added twice.
            var control = (window != null ? window.PlatformObject : platformObject) as Control;
            if (control == null || this.container == control)
            {
                return;
            }

            // The bars leave the old container first, and only then are docked into the new one.
            this.Detach();
            this.container = control;
            foreach (CommandBar bar in this.commandBars)
            {
                this.Dock(bar);
            }
        }

        /// <inheritdoc />
        public void Detach()
        {
            if (this.container != null)
            {
                // The strips are only taken out, not disposed, so a later Attach can dock the same
                // strips again.
                foreach (CommandBar bar in this.commandBars)
                {
                    this.container.Controls.Remove((Control)bar.PlatformObject);
                }

                this.container = null;
            }
        }

        /// <inheritdoc />
        public void BeginUpdate()
        {
            // Only the step from 0 to 1 suspends layout. Example: Begin, Begin, End, End calls
            // SuspendLayout at the first Begin and ResumeLayout at the last End. When no container
            // is attached at the first Begin, nothing is suspended.
            if (this.updateCount++ == 0 && this.container != null)
            {
                this.container.SuspendLayout();
            }
        }

        /// <inheritdoc />
        public void EndUpdate()
        {
            this.EndUpdate(true);
        }

        /// <inheritdoc />
        public void EndUpdate(bool performLayout)
        {
            // The count > 0 test makes an extra EndUpdate a no-op instead of driving the counter
            // negative.
            if (this.updateCount > 0 && --this.updateCount == 0 && this.container != null)
            {
                this.container.ResumeLayout(performLayout);
            }
        }

        /// <inheritdoc />
        public ICommandBar AddNewCommandBar(string key, CommandBarStyle style)
        {
            // Keys are not checked for duplicates; GetCommandBar returns the first bar with a key.
            var bar = new CommandBar(key, style);
            this.commandBars.Add(bar);
            if (this.container != null)
            {
                // When detached, the bar is docked later by Attach.
                this.Dock(bar);
            }

            return bar;
        }

        /// <inheritdoc />
        public ICommandBar GetCommandBar(string key)
        {
            return this.commandBars.FirstOrDefault(b => b.Key == key);
        }

        /// <inheritdoc />
        public void RemoveCommandBar(ICommandBar commandBar)
        {
            var bar = commandBar as CommandBar;
            // Remove returns false for a bar of another host, so such bars and non-CommandBar
            // objects are ignored.
            if (bar != null && this.commandBars.Remove(bar))
            {
                var strip = (ToolStrip)bar.PlatformObject;
                if (this.container != null)
                {
                    this.container.Controls.Remove(strip);
                }

                // The strip is disposed, so a removed bar cannot be docked again.
                strip.Dispose();
            }
        }

        /// <inheritdoc />
        public void RemoveCommandBar(string key)
        {
            // An unknown key gives null, which the overload above ignores.
            this.RemoveCommandBar(this.GetCommandBar(key));
        }

        /// <inheritdoc />
        public void RemoveAllCommandBars()
        {
            // Iterates over a copy because RemoveCommandBar removes from the list being walked.
            foreach (CommandBar bar in this.commandBars.ToList())
            {
                this.RemoveCommandBar(bar);
            }
        }

        /// <inheritdoc />
        public ICommandBarControlTemplate AddNewControlTemplate(string ctlId, string text, CommandBarControlTemplateStyle style)
        {
            CommandBarControlTemplate template;
            // For an id already present, the stored template is returned and this call's text and
            // style are not applied. Example: adding "Save" as a button after "Save" exists as a
            // menu keeps the menu template.
            if (!this.templates.TryGetValue(ctlId, out template))
            {
                template = new CommandBarControlTemplate(this, ctlId, text, style);
                this.templates.Add(ctlId, template);
            }

            return template;
        }

        /// <inheritdoc />
        public ICommandBarControlTemplate GetControlTemplate(string key)
        {
            CommandBarControlTemplate template;
            // The null check is needed because Dictionary.TryGetValue throws on a null key.
            return key != null && this.templates.TryGetValue(key, out template) ? template : null;
        }

        /// <inheritdoc />
        public void RemoveControlTemplate(string key)
        {
            this.RemoveControlTemplate(this.GetControlTemplate(key));
        }

        /// <inheritdoc />
        public void RemoveControlTemplate(ICommandBarControlTemplate controlTemplate)
        {
            var template = controlTemplate as CommandBarControlTemplate;
            // Foreign or unknown templates are ignored; once removed from the dictionary, the
            // template is not among the others visited below.
            if (template == null || !this.templates.Remove(template.Key))
            {
                return;
            }

            // Templates that list this one as a child drop it, so menus built from them no longer
            // show it.
            foreach (CommandBarControlTemplate other in this.templates.Values)
            {
                if (other.ControlTemplates.Contains(template))
                {
                    other.RemoveControlTemplate(template);
                }
            }

            foreach (CommandBar bar in this.commandBars)
            {
                bar.Remove(template);
            }

            // The items are removed last, after no bar or template refers to this template any
            // more.
            template.RemoveItems();
        }

        /// <inheritdoc />
        public void RemoveAllControlTemplates()
        {
            // Iterates over a copy because RemoveControlTemplate removes from the dictionary.
            foreach (CommandBarControlTemplate template in this.templates.Values.ToList())
            {
                this.RemoveControlTemplate(template);
            }
        }

        /// <inheritdoc />
        public void AttachContextMenu(object control, string controlTemplateKey)
        {
            // Objects that are not Windows Forms controls are ignored.
            var target = control as Control;
            if (target == null)
            {
                return;
            }

            // The template is looked up when the menu opens: callers may set the key before they add its template.
            var menu = new ContextMenuStrip();
            // Each opening looks the template up again, raises BeforeContextMenuShowing so
            // handlers can change the template's children, then rebuilds the items from scratch.
            // The menu is cancelled when the template is missing or the fill leaves no items.
            menu.Opening += (sender, e) =>
            {
                var template = this.GetControlTemplate(controlTemplateKey) as CommandBarControlTemplate;
                if (template == null)
                {
                    e.Cancel = true;
                    return;
                }

                var handler = this.BeforeContextMenuShowing;
                if (handler != null)
                {
                    handler(this, new CommandBarHostEventArgs(CommandBarHostEventType.BeforeDisplayPopupMenu, template));
                }

                // Clears the items from the previous opening so they are not shown twice.
                menu.Items.Clear();
                CommandBarControlTemplate.FillMenu(menu.Items, template.ControlTemplates);
                e.Cancel = menu.Items.Count == 0;
            };
            // The new menu is assigned in place of whatever ContextMenuStrip the control had.
            target.ContextMenuStrip = menu;
        }

        /// <inheritdoc />
        public void DetachContextMenu(object control)
        {
            var target = control as Control;
            if (target != null && target.ContextMenuStrip != null)
            {
                // The menu is disposed whoever created it, once it is off the control.
                var menu = target.ContextMenuStrip;
                target.ContextMenuStrip = null;
                menu.Dispose();
            }
        }

        /// <summary>Gets or sets the action manager of the host's work item (the actions its tools fire by key).</summary>
        internal ActionModel.IActionManager ActionManager { get; set; }

        /// <summary>
        /// Fires the action of a tool's key when a target handles it.
        /// </summary>
        internal void ExecuteAction(string key)
        {
            // Without an action manager, or for an unknown key, nothing happens; a found action is
            // executed only when it has a Target.
            var action = this.ActionManager == null ? null : this.ActionManager.GetAction(key);
            if (action != null && action.Target != null)
            {
                action.Execute();
            }
        }

        internal void RaiseHostEvent(CommandBarHostEventType eventType, ICommandBarControlTemplate template)
        {
            // Copying the delegate before the null check keeps a handler that unsubscribes in
            // between from causing a null call.
            var handler = this.CommandBarHostEvent;
            if (handler != null)
            {
                handler(this, new CommandBarHostEventArgs(eventType, template));
            }
        }

        private void Dock(CommandBar bar)
        {
            // The cast works because every bar's PlatformObject is a MenuStrip or ToolStrip. The
            // sort that follows reruns for every bar docked, and equal rows keep list order
            // because OrderByDescending is stable. Example: rows 0, 2, 1 are brought to front as
            // 2, 1, 0, so row 0 ends at the front of the z-order.
            var strip = (ToolStrip)bar.PlatformObject;
            this.container.Controls.Add(strip);
            var form = this.container as Form;
            // The first menu strip docked into a form becomes its MainMenuStrip; later menu bars
            // never replace one already set.
            if (form != null && strip is MenuStrip && form.MainMenuStrip == null)
            {
                form.MainMenuStrip = (MenuStrip)strip;
            }

            // Bars are docked top in the order of their rows; the last control added docks first.
            foreach (CommandBar other in this.commandBars.OrderByDescending(b => b.DockedRow))
            {
                ((Control)other.PlatformObject).BringToFront();
            }
        }
    }

    /// <summary>
    /// The command bar hosts by key.
    /// </summary>
    [PlugInModel.Service(typeof(ICommandBarManager))]
    public class CommandBarManager : ICommandBarManager
    {
        /// <summary>
        /// Holds hosts made by AddNewHost and those added through Register.
        /// </summary>
        private readonly List<ICommandBarHost> hosts = new List<ICommandBarHost>();

        /// <inheritdoc />
        public ReadOnlyCollection<ICommandBarHost> CommandBarHosts
        {
            get { return this.hosts.AsReadOnly(); }
        }

        /// <inheritdoc />
        public ICommandBarHost AddNewHost(string key = null, UIWorkItem workItem = null, object contextData = null)
        {
            // A null key gets a new Guid string, so keyless hosts never collide; given keys are
            // not checked for duplicates.
            var host = new CommandBarHost(key ?? Guid.NewGuid().ToString());
            // The host gets its action manager from the work item's services; without a work item
            // it has none, and ExecuteAction then does nothing.
            host.ActionManager = workItem == null ? null : workItem.Services.Get<ActionModel.IActionManager>();
            this.hosts.Add(host);
            return host;
        }

        /// <inheritdoc />
        public ICommandBarHost AddNewHost(UIWorkItem workItem)
        {
            return this.AddNewHost(null, workItem);
        }

        /// <inheritdoc />
        public ICommandBarHost GetHost(string key, WorkItemModel.WorkItem workItem)
        {
            // Returns the first host whose key matches, or null when none does.
            return this.hosts.FirstOrDefault(h => h.Key == key);
        }

        /// <inheritdoc />
        public void RemoveHost(string key, UIWorkItem workItem)
        {
            // Looks the host up by key, then removes it through the overload below; an unknown key
            // gives null and nothing happens.
            this.RemoveHost(this.GetHost(key, (WorkItemModel.WorkItem)workItem), workItem);
        }

        /// <inheritdoc />
        public void RemoveHost(ICommandBarHost host, UIWorkItem workItem)
        {
            // Only hosts held in this list are cleared. The bars go first, which disposes their
            // strips, and then the templates.
            if (host != null && this.hosts.Remove(host))
            {
                host.RemoveAllCommandBars();
                host.RemoveAllControlTemplates();
            }
        }

        /// <summary>
        /// Adds a host made elsewhere (a shell workspace's) so that <see cref="GetHost"/> finds it.
        /// </summary>
        public void Register(ICommandBarHost host)
        {
            // The Contains check keeps a host from being listed twice when it is registered again.
            if (!this.hosts.Contains(host))
            {
                this.hosts.Add(host);
            }
        }
    }
}
