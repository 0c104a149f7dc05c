namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    using Torderel.Framework.PresentationModel.CommandBars;

    /// <summary>
    /// Builds the menus, toolbars, context menus and the overview tree of the application from the
    /// configured functions (ComponentInfo and FunctionInfo setups).
    /// </summary>
    public interface IKonfigurationsManager
    {
        /// <summary>Builds the menu bar of the shell from the configured menu templates.</summary>
        void BuildMenuTemplate();

        /// <summary>Builds the toolbars of the shell from the configured toolbar templates.</summary>
        void BuildToolbarTemplate();

        /// <summary>Builds the overview tree from the configured tree templates.</summary>
        void BuildTreeTemplate();

        /// <summary>Adds a menu bar to a command bar host.</summary>
        /// <param name="host">The command bar host.</param>
        /// <param name="menubarkey">The key of the menu bar.</param>
        /// <returns>The menu bar.</returns>
        ICommandBar AddMenuBar(ICommandBarHost host, string menubarkey);

        /// <summary>Adds a toolbar to a command bar host.</summary>
        /// <param name="host">The command bar host.</param>
        /// <param name="commandbarkey">The key of the toolbar.</param>
        /// <returns>The toolbar.</returns>
        ICommandBar AddToolBar(ICommandBarHost host, string commandbarkey);

        /// <summary>Adds a menu item.</summary>
        /// <param name="menuItemParam">What the item is and where it goes.</param>
        /// <returns>The template of the item.</returns>
        ICommandBarControlTemplate AddMenuItem(MenuItemParam menuItemParam);

        /// <summary>Adds a toolbar item.</summary>
        /// <param name="toolItemParam">What the item is and where it goes.</param>
        /// <returns>The template of the item.</returns>
        ICommandBarControlTemplate AddToolItem(ToolItemParam toolItemParam);

        /// <summary>Gets an item of a command bar host by its key.</summary>
        /// <param name="cmdBarHost">The command bar host.</param>
        /// <param name="itemkey">The key of the item.</param>
        /// <returns>The template of the item, or null.</returns>
        ICommandBarControlTemplate GetCommandBarItem(ICommandBarHost cmdBarHost, string itemkey);

        /// <summary>Creates the standard context menu of a grid.</summary>
        /// <param name="param">The grid and its options.</param>
        /// <returns>The template of the context menu.</returns>
        ICommandBarControlTemplate CreateStandardGridContextMenu(ContextMenuGridParam param);

        /// <summary>Lets the status of the pop-up menus of a host be queried when they open.</summary>
        /// <param name="cbh">The command bar host.</param>
        /// <param name="performQueryStatus">Whether the status is queried at once.</param>
        void RegisterForPopupMenuAutoStating(ICommandBarHost cbh, bool performQueryStatus);
    }
}
