using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.PresentationModel.CommandBars
{
    /// <summary>
    /// How a control template is shown.
    /// </summary>
    public enum CommandBarControlTemplateStyle
    {
        /// <summary>A plain button.</summary>
        Normal,
        /// <summary>A push button.</summary>
        PushButton,
        /// <summary>A button.</summary>
        Button,
        /// <summary>A button with text.</summary>
        ButtonText,
        /// <summary>A toolbar button.</summary>
        ToolbarButton,
        /// <summary>A checked toolbar button.</summary>
        ToolbarButtonChecked,
        /// <summary>A state button with image and text.</summary>
        StateButtonWithImageAndText,
        /// <summary>A check box.</summary>
        Checkbox,
        /// <summary>A radio entry.</summary>
        RadioButtonEntry,
        /// <summary>A label.</summary>
        Label,
        /// <summary>A caption.</summary>
        Caption,
        /// <summary>A menu.</summary>
        Menu,
        /// <summary>A menu button.</summary>
        MenuButton,
        /// <summary>A menu item.</summary>
        MenuItem,
        /// <summary>A popup menu.</summary>
        PopupMenu,
        /// <summary>An entry of a popup menu.</summary>
        PopupMenuEntry,
        /// <summary>A checkable entry of a popup menu.</summary>
        PopupMenuStateEntry,
        /// <summary>A split button with a popup menu.</summary>
        SplitPopupMenu,
        /// <summary>A popup.</summary>
        Popup,
        /// <summary>A popup container.</summary>
        ContainerPopUp,
        /// <summary>A popup of the host.</summary>
        HostPopup,
        /// <summary>A context menu.</summary>
        ContextMenu,
        /// <summary>A drop-down menu button.</summary>
        DropdownToolMenuButton,
        /// <summary>A group.</summary>
        Group,
        /// <summary>Separators before and after.</summary>
        HasPreAndPostSeparator,
        /// <summary>A selector.</summary>
        Selector,
        /// <summary>The list of MDI windows.</summary>
        MdiWindowList,
        /// <summary>A workspace.</summary>
        Workspace,
        /// <summary>Controls only.</summary>
        ControlsOnly,
        /// <summary>Icon and caption.</summary>
        IconAndCaption,
        /// <summary>Image and text.</summary>
        ImageAndText,
        /// <summary>Text and image.</summary>
        TextAndImage,
        /// <summary>Text only.</summary>
        AllText,
    }

    /// <summary>
    /// The kind of a command bar.
    /// </summary>
    public enum CommandBarStyle
    {
        /// <summary>A tool bar.</summary>
        ToolBar,
        /// <summary>A menu bar.</summary>
        MenuBar,
    }

    /// <summary>
    /// Where a command bar is.
    /// </summary>
    public enum CommandBarPosition
    {
        /// <summary>Docked at the window's edge.</summary>
        Docked,
        /// <summary>Floating.</summary>
        Floating,
    }

    /// <summary>
    /// A place of a control template on a command bar.
    /// </summary>
    public interface ICommandBarControl
    {
        /// <summary>Gets the template.</summary>
        ICommandBarControlTemplate ControlTemplate { get; }

        /// <summary>Gets the WinForms item.</summary>
        object PlatformObject { get; }
    }

    /// <summary>
    /// What happened in a command bar host.
    /// </summary>
    public enum CommandBarHostEventType
    {
        /// <summary>A tool was clicked.</summary>
        ToolClick,
        /// <summary>A popup menu is about to open.</summary>
        BeforeDisplayPopupMenu,
        /// <summary>A popup menu closed.</summary>
        DisplayPopupMenuEnded,
    }

    /// <summary>
    /// The data of a command bar host event.
    /// </summary>
    public class CommandBarHostEventArgs : DataEventArgs<ICommandBarControlTemplate>
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public CommandBarHostEventArgs(CommandBarHostEventType eventType, ICommandBarControlTemplate controlTemplate)
            : base(controlTemplate)
        {
            this.EventType = eventType;
        }

        /// <summary>Gets what happened.</summary>
        public CommandBarHostEventType EventType { get; private set; }

        /// <summary>Gets the control template.</summary>
        public ICommandBarControlTemplate ControlTemplate
        {
            get { return this.Data; }
        }
    }

    /// <summary>
    /// A menu entry or button; its properties apply to every place it is shown in.
    /// </summary>
    public interface ICommandBarControlTemplate
    {
        /// <summary>Raised when the user clicks the entry.</summary>
        event EventHandler Click;

        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the name (the key).</summary>
        string Name { get; }

        /// <summary>Gets the host.</summary>
        ICommandBarHost Host { get; }

        /// <summary>Gets the style.</summary>
        CommandBarControlTemplateStyle Style { get; }

        /// <summary>
        /// Gets the toolbar tool of the template (an Infragistics <c>ToolBase</c>: a <c>StateButtonTool</c> for state
        /// buttons, else a <c>ButtonTool</c>) whose shared properties show the template's caption, visibility and
        /// enabled state.
        /// </summary>
        object PlatformObject { get; }

        /// <summary>Gets or sets the text.</summary>
        string Text { get; set; }

        /// <summary>Gets or sets whether it can be clicked.</summary>
        bool Enabled { get; set; }

        /// <summary>Gets or sets whether it is shown.</summary>
        bool Visible { get; set; }

        /// <summary>Gets or sets whether it is checked.</summary>
        bool IsChecked { get; set; }

        /// <summary>Gets or sets whether a separator goes before it.</summary>
        bool BeginGroup { get; set; }

        /// <summary>Gets or sets the shortcut (a <see cref="System.Windows.Forms.Shortcut"/> name).</summary>
        string Shortcut { get; set; }

        /// <summary>Gets or sets whether the image is shown.</summary>
        bool ShowImage { get; set; }

        /// <summary>Gets or sets whether the text is shown.</summary>
        bool ShowText { get; set; }

        /// <summary>Gets or sets the image.</summary>
        Image Image { get; set; }

        /// <summary>Gets or sets the tool tip.</summary>
        string ToolTipText { get; set; }

        /// <summary>Gets or sets the priority (a higher one stays longer when a bar gets short).</summary>
        int Priority { get; set; }

        /// <summary>Gets or sets whether the entry is the default (bold) one of its context menu.</summary>
        bool IsDefaultInContextMenu { get; set; }

        /// <summary>Gets the child templates (of a popup).</summary>
        ReadOnlyCollection<ICommandBarControlTemplate> ControlTemplates { get; }

        /// <summary>Appends a child template.</summary>
        void AddControlTemplate(ICommandBarControlTemplate controlTemplate);

        /// <summary>Inserts a child template before another.</summary>
        void AddControlTemplateBefore(ICommandBarControlTemplate controlTemplate, ICommandBarControlTemplate before);

        /// <summary>Inserts a child template after another.</summary>
        void AddControlTemplateAfter(ICommandBarControlTemplate controlTemplate, ICommandBarControlTemplate after);

        /// <summary>Removes a child template.</summary>
        void RemoveControlTemplate(ICommandBarControlTemplate controlTemplate);
    }

    /// <summary>
    /// A menu bar or tool bar.
    /// </summary>
    public interface ICommandBar
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets or sets the name (at first the key).</summary>
        string Name { get; set; }

        /// <summary>Gets the style.</summary>
        CommandBarStyle Style { get; }

        /// <summary>Gets or sets whether the bar is shown.</summary>
        bool Visible { get; set; }

        /// <summary>Gets or sets the row the bar is docked in.</summary>
        int DockedRow { get; set; }

        /// <summary>Gets or sets the column the bar is docked in.</summary>
        int DockedColumn { get; set; }

        /// <summary>Gets or sets whether the bar is docked or floating.</summary>
        CommandBarPosition Position { get; set; }

        /// <summary>Gets or sets the position of the bar in its row.</summary>
        int PositionInRow { get; set; }

        /// <summary>Gets or sets the location of the floating bar.</summary>
        Point FloatingPosition { get; set; }

        /// <summary>Gets the controls on the bar.</summary>
        ReadOnlyCollection<ICommandBarControl> Controls { get; }

        /// <summary>Gets the WinForms tool strip.</summary>
        object PlatformObject { get; }

        /// <summary>Puts a template on the bar (once).</summary>
        ICommandBarControl AddNewControl(ICommandBarControlTemplate controlTemplate);

        /// <summary>Gets the control of the template with the key, or null.</summary>
        ICommandBarControl GetControl(string key);
    }

    /// <summary>
    /// The command bars, control templates and context menus of a window.
    /// </summary>
    public interface ICommandBarHost
    {
        /// <summary>Raised when a tool was clicked or a popup opened or closed.</summary>
        event EventHandler<CommandBarHostEventArgs> CommandBarHostEvent;

        /// <summary>Raised before a context menu opens.</summary>
        event EventHandler<CommandBarHostEventArgs> BeforeContextMenuShowing;

        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets whether the host is attached to a window.</summary>
        bool IsAttached { get; }

        /// <summary>Gets whether an update is running.</summary>
        bool IsUpdating { get; }

        /// <summary>Gets the container the bars are docked in, or null.</summary>
        ISmartPart HostingContainer { get; }

        /// <summary>Gets the container control, or null.</summary>
        object PlatformObject { get; }

        /// <summary>Gets the command bars.</summary>
        ReadOnlyCollection<ICommandBar> CommandBars { get; }

        /// <summary>Gets the control templates.</summary>
        ReadOnlyCollection<ICommandBarControlTemplate> ControlTemplates { get; }

        /// <summary>Docks the command bars in the control.</summary>
        void Attach(object platformObject);

        /// <summary>Takes the command bars out of the control.</summary>
        void Detach();

        /// <summary>Suspends the layout of the bars.</summary>
        void BeginUpdate();

        /// <summary>Resumes the layout of the bars.</summary>
        void EndUpdate();

        /// <summary>Resumes the layout of the bars.</summary>
        /// <param name="performLayout">Whether the pending layout requests are carried out now.</param>
        void EndUpdate(bool performLayout);

        /// <summary>Adds a command bar.</summary>
        ICommandBar AddNewCommandBar(string key, CommandBarStyle style);

        /// <summary>Gets the command bar with the key, or null.</summary>
        ICommandBar GetCommandBar(string key);

        /// <summary>Removes a command bar.</summary>
        void RemoveCommandBar(ICommandBar commandBar);

        /// <summary>Removes the command bar with the key.</summary>
        void RemoveCommandBar(string key);

        /// <summary>Removes every command bar.</summary>
        void RemoveAllCommandBars();

        /// <summary>Adds a control template (or returns the one with the key).</summary>
        ICommandBarControlTemplate AddNewControlTemplate(string ctlId, string text, CommandBarControlTemplateStyle style);

        /// <summary>Gets the control template with the key, or null.</summary>
        ICommandBarControlTemplate GetControlTemplate(string key);

        /// <summary>Removes a control template from the host and from every bar and menu.</summary>
        void RemoveControlTemplate(ICommandBarControlTemplate controlTemplate);

        /// <summary>Removes the template with the key; nothing happens when there is none.</summary>
        void RemoveControlTemplate(string key);

        /// <summary>Removes every control template.</summary>
        void RemoveAllControlTemplates();

        /// <summary>Gives the control a context menu made of the children of the template.</summary>
        void AttachContextMenu(object control, string controlTemplateKey);

        /// <summary>Takes the context menu from the control.</summary>
        void DetachContextMenu(object control);
    }

    /// <summary>
    /// The command bar hosts of the work items.
    /// </summary>
    public interface ICommandBarManager
    {
        /// <summary>Gets the hosts.</summary>
        ReadOnlyCollection<ICommandBarHost> CommandBarHosts { get; }

        /// <summary>Adds a host for the work item (a key is made when none is given).</summary>
        ICommandBarHost AddNewHost(string key = null, UIWorkItem workItem = null, object contextData = null);

        /// <summary>Adds a host for the work item under a new key.</summary>
        ICommandBarHost AddNewHost(UIWorkItem workItem);

        /// <summary>Gets the host with the key, or null.</summary>
        ICommandBarHost GetHost(string key, WorkItemModel.WorkItem workItem);

        /// <summary>Removes a host.</summary>
        void RemoveHost(ICommandBarHost host, UIWorkItem workItem);

        /// <summary>Removes the host with the key; nothing happens when there is none.</summary>
        void RemoveHost(string key, UIWorkItem workItem);
    }
}
