// Stands in for Infragistics.Win.UltraWinExplorerBar (the Infragistics explorer/navigation bar): a panel of groups,
// each a button that selects its page, with the creation filter and the context menu events the project sets.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    /// <summary>A group (page) of the explorer bar.</summary>
    public class UltraExplorerBarGroup
    {
        private readonly Button button = new Button { Dock = DockStyle.Bottom, Height = 28 };
        private readonly ToolTip toolTip = new ToolTip();
        private string toolTipText;

        /// <summary>Makes a group.</summary>
        public UltraExplorerBarGroup(string key, string text)
        {
            this.Key = key;
            this.button.Text = text;
            this.button.Click += (s, e) =>
            {
                if (this.ExplorerBar != null)
                {
                    this.ExplorerBar.SelectedGroup = this;
                }
            };
        }

        /// <summary>The key of the group.</summary>
        public string Key { get; private set; }

        /// <summary>The text of the group's button.</summary>
        public string Text
        {
            get { return this.button.Text; }
            set { this.button.Text = value; }
        }

        /// <summary>Whether the group's button is shown.</summary>
        public bool Visible
        {
            get { return this.button.Visible; }
            set
            {
                this.button.Visible = value;
                if (!value && this.Selected && this.Container != null)
                {
                    this.Container.Visible = false;
                }
            }
        }

        /// <summary>The bar the group belongs to.</summary>
        public UltraExplorerBar ExplorerBar { get; internal set; }

        /// <summary>The control shown while the group is selected.</summary>
        public Control Container { get; set; }

        internal Button Button
        {
            get { return this.button; }
        }

        /// <summary>Whether the group is the selected one.</summary>
        public bool Selected
        {
            get { return this.ExplorerBar != null && this.ExplorerBar.SelectedGroup == this; }
        }

        /// <summary>The tool tip of the group's button.</summary>
        public string ToolTipText
        {
            get { return this.toolTipText; }
            set
            {
                this.toolTipText = value;
                this.toolTip.SetToolTip(this.button, value);
            }
        }
    }

    /// <summary>Data of the context menu event.</summary>
    public class CancelableContextMenuInitializingEventArgs : CancelEventArgs
    {
        /// <summary>Makes the data.</summary>
        public CancelableContextMenuInitializingEventArgs(ContextMenu contextMenu)
        {
            this.ContextMenu = contextMenu;
        }

        /// <summary>The menu about to be shown.</summary>
        public ContextMenu ContextMenu { get; set; }
    }

    /// <summary>Data of the navigation context menu event.</summary>
    public class CancelableNavigationContextMenuInitializingEventArgs : CancelEventArgs
    {
        /// <summary>Makes the data.</summary>
        public CancelableNavigationContextMenuInitializingEventArgs(ContextMenu navigationContextMenu)
        {
            this.NavigationContextMenu = navigationContextMenu;
        }

        /// <summary>The navigation menu about to be shown.</summary>
        public ContextMenu NavigationContextMenu { get; set; }

        /// <summary>A new menu with the default entries.</summary>
        public ContextMenu ResetMenu()
        {
            return UltraExplorerBar.CreateNavigationMenu();
        }
    }

    /// <summary>The explorer bar: group buttons at the bottom, the selected group's control above.</summary>
    public class UltraExplorerBar : Panel
    {
        private readonly List<UltraExplorerBarGroup> groups = new List<UltraExplorerBarGroup>();
        private UltraExplorerBarGroup selectedGroup;

        /// <summary>Makes the bar.</summary>
        public UltraExplorerBar()
        {
            this.MouseUp += this.OnBarMouseUp;
        }

        /// <summary>Raised before the bar's context menu shows; can be refused.</summary>
        public event EventHandler<CancelableContextMenuInitializingEventArgs> ContextMenuInitializing;

        /// <summary>Raised before the navigation menu shows; can be refused or changed.</summary>
        public event EventHandler<CancelableNavigationContextMenuInitializingEventArgs> NavigationContextMenuInitializing;

        /// <summary>The filter applied to the bar's elements.</summary>
        public IUIElementCreationFilter CreationFilter { get; set; }

        /// <summary>The groups.</summary>
        public IList<UltraExplorerBarGroup> Groups
        {
            get { return this.groups; }
        }

        /// <summary>Raised when another group was selected.</summary>
        public event EventHandler SelectedGroupChanged;

        /// <summary>Adds a group.</summary>
        public void AddGroup(UltraExplorerBarGroup group)
        {
            this.AddGroup(group, this.groups.Count);
        }

        /// <summary>Inserts a group at the index; the first group is selected.</summary>
        public void AddGroup(UltraExplorerBarGroup group, int index)
        {
            group.ExplorerBar = this;
            this.groups.Insert(index, group);
            this.Controls.Add(group.Button);
            // Bottom-docked buttons stack from the last control added upwards.
            this.Controls.SetChildIndex(group.Button, this.groups.Count - 1 - index);
            if (this.selectedGroup == null)
            {
                this.SelectedGroup = group;
            }
        }

        /// <summary>Removes a group.</summary>
        public void RemoveGroup(UltraExplorerBarGroup group)
        {
            if (this.groups.Remove(group))
            {
                this.Controls.Remove(group.Button);
                if (group.Container != null)
                {
                    this.Controls.Remove(group.Container);
                }

                if (this.selectedGroup == group)
                {
                    this.SelectedGroup = this.groups.Count > 0 ? this.groups[0] : null;
                }
            }
        }

        /// <summary>The selected group.</summary>
        public UltraExplorerBarGroup SelectedGroup
        {
            get { return this.selectedGroup; }
            set
            {
                if (this.selectedGroup != null && this.selectedGroup.Container != null)
                {
                    this.selectedGroup.Container.Visible = false;
                }

                this.selectedGroup = value;
                if (value != null && value.Container != null)
                {
                    if (value.Container.Parent != this)
                    {
                        value.Container.Dock = DockStyle.Fill;
                        this.Controls.Add(value.Container);
                        value.Container.BringToFront();
                    }

                    value.Container.Visible = true;
                }

                EventHandler handler = this.SelectedGroupChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        internal static ContextMenu CreateNavigationMenu()
        {
            var menu = new ContextMenu();
            menu.MenuItems.Add("Navigationsbereichoptionen...");
            return menu;
        }

        private void OnBarMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            bool onGroupButton = this.GetChildAtPoint(e.Location) is Button;
            ContextMenu menu;
            bool cancel;
            if (onGroupButton)
            {
                var args = new CancelableNavigationContextMenuInitializingEventArgs(CreateNavigationMenu());
                EventHandler<CancelableNavigationContextMenuInitializingEventArgs> handler = this.NavigationContextMenuInitializing;
                if (handler != null)
                {
                    handler(this, args);
                }

                menu = args.NavigationContextMenu;
                cancel = args.Cancel;
            }
            else
            {
                var args = new CancelableContextMenuInitializingEventArgs(new ContextMenu());
                EventHandler<CancelableContextMenuInitializingEventArgs> handler = this.ContextMenuInitializing;
                if (handler != null)
                {
                    handler(this, args);
                }

                menu = args.ContextMenu;
                cancel = args.Cancel;
            }

            if (!cancel && menu != null && menu.MenuItems.Count > 0)
            {
                menu.Show(this, e.Location);
            }
        }
    }
}
