using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace Torderel.Framework.PresentationModel.CommandBars
{
    /// <summary>
    /// A menu entry or button on WinForms tool strips. The template keeps every <see cref="ToolStripItem"/> made
    /// for it (one per bar, menu or context menu it is placed in) and copies its properties to all of them; a click
    /// on any of them raises <see cref="Click"/>. Its <see cref="PlatformObject"/> is the toolbar tool that the
    /// command bar code reads the template's state from.
    /// </summary>
    public class CommandBarControlTemplate : ICommandBarControlTemplate
    {
        private readonly CommandBarHost host;
        private readonly List<ICommandBarControlTemplate> children = new List<ICommandBarControlTemplate>();
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();
        private string text;
        private bool enabled = true;
        private bool visible = true;
        private bool isChecked;
        private bool beginGroup;
        private string shortcut;
        private bool showImage = true;
        private bool showText = true;
        private Image image;
        private string toolTipText;
        private bool isDefault;
        private ToolBase tool;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CommandBarControlTemplate(CommandBarHost host, string key, string text, CommandBarControlTemplateStyle style)
        {
            this.host = host;
            this.Key = key;
            this.text = text;
            this.Style = style;
        }

        /// <inheritdoc />
        public event EventHandler Click;

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public string Name
        {
            get { return this.Key; }
        }

        /// <inheritdoc />
        public ICommandBarHost Host
        {
            get { return this.host; }
        }

        /// <inheritdoc />
        public CommandBarControlTemplateStyle Style { get; private set; }

        /// <inheritdoc />
        public object PlatformObject
        {
            get
            {
                if (this.tool == null)
                {
                    bool stateButton = this.Style == CommandBarControlTemplateStyle.StateButtonWithImageAndText
                        || this.Style == CommandBarControlTemplateStyle.Checkbox || this.Style == CommandBarControlTemplateStyle.ToolbarButtonChecked;
                    this.tool = this.IsPopup ? new PopupMenuTool(this.Key) : stateButton ? (ToolBase)new StateButtonTool(this.Key) : new ButtonTool(this.Key);
                    if (this.tool is PopupMenuTool)
                    {
                        // A menu tool's item holds the menu of the children, as an item made for a bar does.
                        this.Join(this.tool.Item);
                    }

                    this.ApplyToTool();
                }

                return this.tool;
            }
        }

        /// <summary>Gets whether the template opens a menu of its children.</summary>
        public bool IsPopup
        {
            get
            {
                switch (this.Style)
                {
                    case CommandBarControlTemplateStyle.PopupMenu:
                    case CommandBarControlTemplateStyle.Menu:
                    case CommandBarControlTemplateStyle.SplitPopupMenu:
                    case CommandBarControlTemplateStyle.Popup:
                    case CommandBarControlTemplateStyle.ContainerPopUp:
                    case CommandBarControlTemplateStyle.HostPopup:
                    case CommandBarControlTemplateStyle.ContextMenu:
                    case CommandBarControlTemplateStyle.DropdownToolMenuButton:
                    case CommandBarControlTemplateStyle.MenuButton:
                        return true;
                    default:
                        return this.children.Count > 0;
                }
            }
        }

        /// <inheritdoc />
        public string Text
        {
            get { return this.text; }
            set { this.text = value; this.Apply(); }
        }

        /// <inheritdoc />
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; this.Apply(); }
        }

        /// <inheritdoc />
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; this.Apply(); }
        }

        /// <inheritdoc />
        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.isChecked = value; this.Apply(); }
        }

        /// <inheritdoc />
        public bool BeginGroup
        {
            get { return this.beginGroup; }
            set { this.beginGroup = value; }
        }

        /// <inheritdoc />
        public string Shortcut
        {
            get { return this.shortcut; }
            set { this.shortcut = value; this.Apply(); }
        }

        /// <inheritdoc />
        public bool ShowImage
        {
            get { return this.showImage; }
            set { this.showImage = value; this.Apply(); }
        }

        /// <inheritdoc />
        public bool ShowText
        {
            get { return this.showText; }
            set { this.showText = value; this.Apply(); }
        }

        /// <inheritdoc />
        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.Apply(); }
        }

        /// <inheritdoc />
        public string ToolTipText
        {
            get { return this.toolTipText; }
            set { this.toolTipText = value; this.Apply(); }
        }

        /// <inheritdoc />
        public int Priority { get; set; }

        /// <inheritdoc />
        public bool IsDefaultInContextMenu
        {
            get { return this.isDefault; }
            set { this.isDefault = value; this.Apply(); }
        }

        /// <inheritdoc />
        public ReadOnlyCollection<ICommandBarControlTemplate> ControlTemplates
        {
            get { return this.children.ToList().AsReadOnly(); }
        }

        /// <inheritdoc />
        public void AddControlTemplate(ICommandBarControlTemplate controlTemplate)
        {
            this.Insert(controlTemplate, this.children.Count);
        }

        /// <inheritdoc />
        public void AddControlTemplateBefore(ICommandBarControlTemplate controlTemplate, ICommandBarControlTemplate before)
        {
            int index = this.children.IndexOf(before);
            this.Insert(controlTemplate, index < 0 ? this.children.Count : index);
        }

        /// <inheritdoc />
        public void AddControlTemplateAfter(ICommandBarControlTemplate controlTemplate, ICommandBarControlTemplate after)
        {
            int index = this.children.IndexOf(after);
            this.Insert(controlTemplate, index < 0 ? this.children.Count : index + 1);
        }

        /// <inheritdoc />
        public void RemoveControlTemplate(ICommandBarControlTemplate controlTemplate)
        {
            if (this.children.Remove(controlTemplate))
            {
                this.RebuildMenus();
            }
        }

        /// <summary>
        /// Makes a WinForms item for the template: a menu item inside a menu, a button (or drop-down button for a
        /// popup) on a tool bar; the children become the item's drop-down entries.
        /// </summary>
        public ToolStripItem CreateItem(bool onToolBar)
        {
            ToolStripItem item;
            if (this.Style == CommandBarControlTemplateStyle.Label || this.Style == CommandBarControlTemplateStyle.Caption)
            {
                item = new ToolStripLabel();
            }
            else if (onToolBar)
            {
                item = this.IsPopup ? (ToolStripItem)new ToolStripDropDownButton() : new ToolStripButton();
            }
            else
            {
                item = new ToolStripMenuItem();
            }

            this.Join(item);
            return item;
        }

        /// <summary>Joins a WinForms item to the template: its clicks, its menu of the children and its look.</summary>
        private void Join(ToolStripItem item)
        {
            item.Name = this.Key;
            item.Tag = this;
            item.Click += this.OnItemClick;
            var dropDown = item as ToolStripDropDownItem;
            if (dropDown != null)
            {
                dropDown.DropDownOpening += this.OnDropDownOpening;
                dropDown.DropDownClosed += this.OnDropDownClosed;
                FillMenu(dropDown.DropDownItems, this.children);
            }

            this.items.Add(item);
            item.Disposed += (sender, e) => this.items.Remove((ToolStripItem)sender);
            this.ApplyTo(item);
        }

        /// <summary>
        /// Fills a WinForms item list with the items of the templates, with a separator before each template that
        /// begins a group.
        /// </summary>
        internal static void FillMenu(ToolStripItemCollection target, IEnumerable<ICommandBarControlTemplate> templates)
        {
            foreach (CommandBarControlTemplate child in templates.OfType<CommandBarControlTemplate>())
            {
                if (child.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }

                target.Add(child.CreateItem(false));
            }
        }

        /// <summary>
        /// Takes every WinForms item of the template out of its strip.
        /// </summary>
        internal void RemoveItems()
        {
            foreach (ToolStripItem item in this.items.ToList())
            {
                item.Dispose();
            }

            this.items.Clear();
        }

        /// <summary>
        /// Raises <see cref="Click"/> as a click on one of the template's items does.
        /// </summary>
        public void PerformClick()
        {
            if (!this.enabled || !this.host.ActionsConnected)
            {
                return;
            }

            var handler = this.Click;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            else
            {
                // A tool that no binding handles fires the action of its key (the view's action source of that key).
                this.host.ExecuteAction(this.Key);
            }

            this.host.RaiseHostEvent(CommandBarHostEventType.ToolClick, this);
        }

        private void Insert(ICommandBarControlTemplate controlTemplate, int index)
        {
            this.children.Remove(controlTemplate);
            this.children.Insert(Math.Min(index, this.children.Count), controlTemplate);
            this.RebuildMenus();
        }

        private void RebuildMenus()
        {
            foreach (ToolStripDropDownItem item in this.items.OfType<ToolStripDropDownItem>())
            {
                item.DropDownItems.Clear();
                FillMenu(item.DropDownItems, this.children);
            }
        }

        private void OnItemClick(object sender, EventArgs e)
        {
            if (!this.IsPopup)
            {
                this.PerformClick();
            }
        }

        private void OnDropDownOpening(object sender, EventArgs e)
        {
            this.host.RaiseHostEvent(CommandBarHostEventType.BeforeDisplayPopupMenu, this);
        }

        private void OnDropDownClosed(object sender, EventArgs e)
        {
            this.host.RaiseHostEvent(CommandBarHostEventType.DisplayPopupMenuEnded, this);
        }

        private void Apply()
        {
            foreach (ToolStripItem item in this.items)
            {
                this.ApplyTo(item);
            }

            this.ApplyToTool();
        }

        private void ApplyToTool()
        {
            if (this.tool == null)
            {
                return;
            }

            this.tool.SharedProps.Caption = this.text;
            this.tool.SharedProps.Enabled = this.enabled;
            this.tool.SharedProps.Visible = this.visible;
            var stateButton = this.tool as StateButtonTool;
            if (stateButton != null)
            {
                stateButton.Checked = this.isChecked;
            }
        }

        private void ApplyTo(ToolStripItem item)
        {
            item.Text = this.text;
            item.Enabled = this.enabled;
            if (item.Available != this.visible)
            {
                item.Available = this.visible;

                // Mono does not lay the strip out again when an item becomes available: it would stay hidden.
                if (item.Owner != null)
                {
                    item.Owner.PerformLayout();
                }
            }

            item.ToolTipText = this.toolTipText;
            if (this.isDefault && !item.Font.Bold)
            {
                item.Font = new Font(item.Font, FontStyle.Bold);
            }
            item.Image = this.showImage ? this.image : null;
            item.DisplayStyle = !this.showText && this.image != null ? ToolStripItemDisplayStyle.Image
                : this.showImage && this.image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
            var button = item as ToolStripButton;
            if (button != null)
            {
                button.Checked = this.isChecked;
            }

            var menuItem = item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = this.isChecked;
                Shortcut value;
                if (!string.IsNullOrEmpty(this.shortcut) && Enum.TryParse(this.shortcut, out value))
                {
                    menuItem.ShortcutKeys = (Keys)value;
                }
            }
        }
    }
}
