namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Which context menu the grid offers.
    /// </summary>
    public enum MenuStyle
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>None.</summary>
        None,
        /// <summary>Standard.</summary>
        Standard,
        /// <summary>Simple.</summary>
        Simple,
        /// <summary>Menu.</summary>
        Menu,
        /// <summary>MenuContextRoot.</summary>
        MenuContextRoot,
        /// <summary>BuiltIn.</summary>
        BuiltIn,
        /// <summary>DefaultMenues.</summary>
        DefaultMenues,
        /// <summary>ExplorerBar.</summary>
        ExplorerBar,
        /// <summary>ImageList.</summary>
        ImageList,
        /// <summary>NativeMenu.</summary>
        NativeMenu,
        /// <summary>Own.</summary>
        Own,
        /// <summary>Pixmap.</summary>
        Pixmap,
        /// <summary>Ribbon.</summary>
        Ribbon,
        /// <summary>Torderel.</summary>
        Torderel,
        /// <summary>UIOptions.</summary>
        UIOptions,
        /// <summary>UseStyleFromCommandBarHost.</summary>
        UseStyleFromCommandBarHost,
        /// <summary>VS2005.</summary>
        VS2005,
        /// <summary>WinForms.</summary>
        WinForms
    }
}
